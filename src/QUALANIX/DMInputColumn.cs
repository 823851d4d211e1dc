using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace QUALANIX
{
	/// <summary>
	/// User control for setting up a match between a single column in the input dataset and a single QI variable
	/// </summary>
	public class DMInputColumn : UserControl
	{
		/// <summary>
		/// The box containing the control.
		/// </summary>
		private Panel MyBox;

		/// <summary>
		/// Label for the input variable.
		/// </summary>
		private Label InputVar;

		/// <summary>
		/// Column number on the input dataset this control applies to.
		/// </summary>
		public int column_number;

		/// <summary>
		/// The full column name (the label shows a trimmed version if it is too long).
		/// </summary>
		public string text;

		/// <summary>
		/// QI variable matched to this column, if any.
		/// </summary>
		public DMQIVariable qiv;

		/// <summary>
		/// Matching column header for the dataset viewer (Used when we are not using
		/// a template).
		/// </summary>
		public DataGridColumnStyle ViewerHeader;

		/// <summary>
		/// Refernece to the calling code's view of the data set.
		/// </summary>
		public DataGrid dataPreview;

		/// <summary>
		/// Location on this control to put the match.
		/// </summary>
		static Point QILocation = new Point( 200, 2 );

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Font currently assigned to the label by this control, if any.
		/// </summary>
		private Font labelFont = null;

		/// <summary>
		/// Constructor used to pass in a column name
		/// </summary>
		/// <param name="colno">Number of the column this control is working with</param>
		/// <param name="colname">Name of the column this control is working with</param>
		public DMInputColumn( int colno, String colname )
		{		
			String tcolname = colname;
			if ( tcolname.Length > @global.maxDisplayedColumnLength ) {
				tcolname = tcolname.Substring( 0, @global.maxDisplayedColumnLength ) + "...";
			}
			text = colname;
			column_number = colno;
			SetupGUI();
			InputVar.Text = colno + " : " + tcolname;
		}

		/// <summary>
		/// Constructor used when a name was not passed in
		/// </summary>
		/// <param name="colno">Number of the column this control is working with</param>
		public DMInputColumn( int colno ) 
		{
			column_number = colno;
			text = colno.ToString();
			SetupGUI();
			InputVar.Text = colno.ToString();
		}

		/// <summary>
		/// The meat of setting up the GUI, used by both constructors
		/// </summary>
		void SetupGUI()
		{
			// Initialize the GUI components
			InitializeComponent();

			// Configure MyBox to accept drops to it.
			MyBox.AllowDrop = true;

			// Setup some event handlers to handle drag-n-drop for us
			MyBox.DragDrop += new DragEventHandler( Match_DragDrop );
			MyBox.DragEnter += new DragEventHandler( Match_DragEnter );
			MyBox.DragLeave += new EventHandler( Match_DragLeave );
			MyBox.MouseLeave += new EventHandler( MyBox_MouseLeave );

			//setup the tooltips
			String tooltipString;
			if ( text != null ) {
				tooltipString = "Drag the MONAHRQ variable matching the input variable \"" + text + "\" here.";
			}
			else {
				tooltipString = "Drag the MONAHRQ variable in column " + column_number + " here.";
			}
			components = new System.ComponentModel.Container();
			ToolTip mytooltip = new ToolTip( components );
			mytooltip.SetToolTip( MyBox, tooltipString );
			ToolTip mytooltip2 = new ToolTip( components );
			mytooltip2.SetToolTip( InputVar, tooltipString );
		}

		/// <summary>
		/// Establishes a match between the column this control is working with and a QI variable.
		/// </summary>
		/// <param name="newlyMatchedQIV">The QI variable to match with.</param>
		public void SetQIMatch( DMQIVariable newlyMatchedQIV )
		{
			// First make sure we are unmatched before re-matching
			if ( qiv != null ) {
				qiv.UnMatch();
			}
			newlyMatchedQIV.UnMatch();

			// Change his column header
			this.ViewerHeader.HeaderText = newlyMatchedQIV.Text;
			if ( dataPreview != null ) {
				this.dataPreview.Refresh();
			}

			//do the actual matching.
			qiv = newlyMatchedQIV;
			qiv.MatchTo( this );

			// add the qi variable to the mybox, so when moved it still shows in right place
			qiv.Parent = MyBox;
			qiv.Location = QILocation;
		}

		/// <summary> 
		/// This is called when our QI variable is removed.
		/// </summary>
		public void SplatQIV()
		{
			// Change his column header
			this.ViewerHeader.HeaderText = "- " + column_number + " -";
			if ( dataPreview != null ) {
				this.dataPreview.Refresh();
			}
			qiv = null;
		}

		#region Scripts to handle the drag and drop on the MyBox control.

		/// <summary>
		/// Changes the appearance when they drag over the control (note: they are not dragging it).
		/// </summary>
		/// <param name="sender">The object that raised the event.</param>
		/// <param name="e">uses e.Effect</param>
		private void Match_DragEnter( object sender, DragEventArgs e )
		{
			Panel varBlob = ( Panel )sender;
			varBlob.BorderStyle = BorderStyle.Fixed3D;

			e.Effect = DragDropEffects.Move;
			//Also bold the label
			SetInputVarStyle( FontStyle.Bold );

		}

		/// <summary>
		/// Restores the control appearance when they drag off it.
		/// </summary>
		/// <param name="sender">The object that raised the event.</param>
		/// <param name="e">[unused].</param>
		private void Match_DragLeave( object sender, EventArgs e )
		{
			Panel varBlob = ( Panel )sender;
			varBlob.BorderStyle = BorderStyle.FixedSingle;
			//Remove bold from label
			SetInputVarStyle( FontStyle.Regular );
		}

		/// <summary>
		/// This handles the DragDrop event. Assumes the QI variable was passed as DMQIVariable
		/// </summary>
		/// <param name="sender">The panel which raised the event.</param>
		/// <param name="e">e.data is an DMQIVariable</param>
		private void Match_DragDrop( object sender, DragEventArgs e )
		{
			Panel mybox = ( Panel )sender;
			//Restore border
			mybox.BorderStyle = BorderStyle.FixedSingle;

			try {
				IDataObject di = e.Data;
				DMQIVariable qiv = di.GetData( "QUALANIX.DMQIVariable" ) as DMQIVariable;
				SetQIMatch( qiv );
				qiv.Vars.ShowVars();

			}
			catch ( Exception ex ) {
				@global.Logger.ShowError( "DMInputColumns::Match_DragDrop", "Moving a dataset column", ex );
			}
		}

		#endregion

		/// <summary>
		/// Removes the bold and restores the border when the mouse leaves
		/// </summary>
		/// <param name="sender">object which raised the event. Ignored in this case.</param>
		/// <param name="e">Ignored as well.</param>
		private void MyBox_MouseLeave( object sender, EventArgs e )
		{
			MyBox.BorderStyle = BorderStyle.FixedSingle;
			SetInputVarStyle( FontStyle.Regular );
		}

		/// <summary>
		/// Sets the label font style, releasing the font previously created for it.
		/// </summary>
		/// <param name="style">The style to apply.</param>
		private void SetInputVarStyle( FontStyle style )
		{
			if ( InputVar.Font.Style == style ) {
				return;
			}
			Font oldFont = labelFont;
			labelFont = new Font( InputVar.Font, style );
			InputVar.Font = labelFont;
			if ( oldFont != null ) {
				oldFont.Dispose();
			}
		}

		#region Code below is system generated

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing ) {
				if ( components != null ) {
					components.Dispose();
				}
				if ( labelFont != null ) {
					labelFont.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.MyBox = new System.Windows.Forms.Panel();
			this.InputVar = new System.Windows.Forms.Label();
			this.MyBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// MyBox
			// 
			this.MyBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.MyBox.Controls.Add( this.InputVar );
			this.MyBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.MyBox.Font = new System.Drawing.Font( "Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.MyBox.Location = new System.Drawing.Point( 0, 0 );
			this.MyBox.Name = "MyBox";
			this.MyBox.Size = new System.Drawing.Size( 392, 24 );
			this.MyBox.TabIndex = 0;
			// 
			// InputVar
			// 
			this.InputVar.ForeColor = System.Drawing.Color.SaddleBrown;
			this.InputVar.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.InputVar.Location = new System.Drawing.Point( 0, 0 );
			this.InputVar.Name = "InputVar";
			this.InputVar.Size = new System.Drawing.Size( 200, 23 );
			this.InputVar.TabIndex = 0;
			this.InputVar.Text = "File Variable Name";
			this.InputVar.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// DMInputColumn
			// 
			this.BackColor = System.Drawing.Color.WhiteSmoke;
			this.Controls.Add( this.MyBox );
			this.Name = "DMInputColumn";
			this.Size = new System.Drawing.Size( 392, 24 );
			this.MyBox.ResumeLayout( false );
			this.ResumeLayout( false );

		}
		#endregion
	}
}
