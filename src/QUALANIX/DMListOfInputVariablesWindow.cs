/*
 * Shows a scrolling list of input-column controls, stacked top to bottom inside the Box panel.
 * SetVars copies the supplied columns into Cols, gives each one its stage header style and the
 * shared preview grid, and then positions them. MatchQIToInputByNumber looks up a column by its
 * 1-based number, so SetVars must run first; until then Cols is null.
 */
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace QUALANIX
{
	/// <summary>
	/// Summary description for DMListOfInputVariablesWindow.
	/// </summary>
	public class DMListOfInputVariablesWindow : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Panel Box;
		/// <summary>
		/// Filled by SetVars in the same order as the inputColumns list, so index 0 holds column
		/// number 1.
		/// </summary>
		public DMInputColumn[] Cols;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null; 

		public DMListOfInputVariablesWindow()
		{
			InitializeComponent();
		}

		public void SetVars( ArrayList inputColumns, DataGridColumnStyle[] colStylesForStageHeaders, System.Windows.Forms.DataGrid previewGrid )
		{
			// colStylesForStageHeaders is read with the same index as inputColumns, so it needs at
			// least as many entries.
			this.Cols = new DMInputColumn[inputColumns.Count];
			for(int x = 0; x < inputColumns.Count; x++ )
			{
				this.Cols[x] = (DMInputColumn)inputColumns[x];
				this.Cols[x].ViewerHeader = colStylesForStageHeaders[x];
				this.Cols[x].dataPreview = previewGrid;
			}

			// Starting at x -1 and stepping by height minus 1 makes neighbouring controls overlap
			// by one pixel. With heights of 20 the tops fall at Y 0, 19 and 38.
			Point loc = new Point(-1, 0);
			
			// Layout is suspended on both the panel and the grid while every control is placed,
			// then resumed once.
			this.Box.SuspendLayout();
			previewGrid.SuspendLayout();
			for(int i = 0; i < this.Cols.Length; ++i)
			{
				Cols[i].Location = loc;
				loc.Y += (Cols[i].Size.Height - 1);
				Cols[i].Parent = this.Box;
			}
			this.Box.ResumeLayout();
			previewGrid.ResumeLayout();
		}

		public void MatchQIToInputByNumber( DMQIVariable var, int col )
		{
			// col is 1-based, so col 3 reads Cols[2] and col equal to Cols.Length reads the last
			// entry.
			if(col > Cols.Length)
			{
				global.Logger.ShowError("The QI Variable says it's matched to a column (" + col + ") that does not exist");
				return;
			}
			
			Cols[col-1].SetQIMatch( var );
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.Box = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// 
			// Box
			// 
			this.Box.AutoScroll = true;
			this.Box.Dock = System.Windows.Forms.DockStyle.Fill;
			this.Box.Location = new System.Drawing.Point(0, 0);
			this.Box.Name = "Box";
			this.Box.Size = new System.Drawing.Size(416, 360);
			this.Box.TabIndex = 0;
			// 
			// DMListOfInputVariablesWindow
			// 
			this.AutoScroll = true;
			this.BackColor = System.Drawing.Color.WhiteSmoke;
			this.Controls.Add(this.Box);
			this.Name = "DMListOfInputVariablesWindow";
			this.Size = new System.Drawing.Size(416, 360);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
