using System;
using System.Windows.Forms;
using System.Drawing;

namespace QUALANIX
{
	/// <summary>
	/// A linkable label used to draw the QI Variables for the data mapper.
	/// There are two methods:
	///    MatchTo(InputVar) and UnMatch()
	/// which, respectively, associate this quality indicator variable
	/// with an input column (that indicates in which column of data
	/// this variable can be found), and remove that association.
	/// </summary>
	public class DMQIVariable : Label
	{
		public bool required;					// is this a required variable
		static Color UnSelectedBackColor = Color.WhiteSmoke;
		static Color SelectedBackColor   = Color.Yellow;
		static Font OptionalFont = new Font("Microsoft Sans Serif", 9F,
			FontStyle.Regular, GraphicsUnit.Point,((Byte)(0)));
		static Font RequiredFont = new Font("Microsoft Sans Serif", 9F,
			FontStyle.Bold, GraphicsUnit.Point,((Byte)(0)));

		static Size BoxSize = new Size(170, 18);
		public DMInputColumn matchedInputVar;  // The variable from the input file that matched this
		public DMListOfQIVariablesWindow Vars;

		public String description;
		public String datatype;

		public DMQIVariable(bool required, String text, String description, String datatype, DMListOfQIVariablesWindow vars) {
			this.required = required;
			this.Text = text;
			this.Vars = vars;  // this allows a match to remove it from whence it came.
			this.description = description;
			this.datatype = datatype;

			AllowDrop = false;  // can't drop things on us!

			// Register event handlers for label
			this.MouseDown += new MouseEventHandler(DS_MouseDown);
			this.QueryContinueDrag += new  QueryContinueDragEventHandler(DS_QueryContinueDrag);
			this.MouseUp += new MouseEventHandler(DS_MouseUp);
			this.MouseMove += new MouseEventHandler(DS_MouseMove);
			this.GiveFeedback += new GiveFeedbackEventHandler(DS_GiveFeedback);

			// Configure label
			BorderStyle = BorderStyle.FixedSingle;
			Font = required ? RequiredFont : OptionalFont;
			Size = BoxSize;
			TabIndex = 0;
			TextAlign = ContentAlignment.MiddleCenter;
			BorderStyle = BorderStyle.FixedSingle;
			BackColor = UnSelectedBackColor;
			Name = "DMQIVariable";

			ToolTip T = new ToolTip();
			String QIVariableHeaderText = "QI Variable: "+this.description+"\nType: ";
			if (datatype.Equals("ENUM")) {
				QIVariableHeaderText = QIVariableHeaderText+"string - List of values";
			} else {
				QIVariableHeaderText = QIVariableHeaderText+datatype.ToLower();
			}

			T.ShowAlways = true;
			T.SetToolTip(this, QIVariableHeaderText);
			T.InitialDelay = 200;
		}

		/**
		 * Indicate that this QI has been connected to an input var.
		 */
		public void MatchTo(DMInputColumn inp) {
			matchedInputVar = inp;
		}

		/**
		 * Disconnect te QI var and the input var.
		 * Returns true iff the match was removed.
		 */
		public bool UnMatch() {
			if (matchedInputVar == null)
				return false;
			matchedInputVar.SplatQIV();
			matchedInputVar = null;
			Parent = null;
			return true;
		}

		public void UnHighlight() 
		{
			BackColor = UnSelectedBackColor;
		}

		#region Drag and Drop event handlers

		// When the mouse button is pressed we select this window.
		private void DS_MouseDown(object s, MouseEventArgs e) 
		{
			BackColor = SelectedBackColor;
		}

		// This is called before the mouse up.
		// To prevent a highlight persisting *after* mouse up, we
		// have to set the label color to default on the Mouse Up.
		private void DS_MouseUp(object s, MouseEventArgs e) 
		{
			BackColor = UnSelectedBackColor;
		}

		// Only allow drag if left button is pressed
		private void DS_MouseMove(object sender, MouseEventArgs e) 
		{
			Label label = sender as Label;

			// Drag only if left button is pressed
			if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
				label.DoDragDrop(sender, DragDropEffects.Move);
		}

		// When we are in the middle of a drag and drop, this event allows us to
		// be sure that we don't move the mouse out of the window.
		private void DS_QueryContinueDrag(object sender,  QueryContinueDragEventArgs e) 
		{
			if (e.Action==DragAction.Cancel || e.Action==DragAction.Drop)
				UnHighlight();

			// if the mouse leaves the panel window, abort the drag and drop
			Control p = sender as Control;
			if (p != null) {
				Form f = p.FindForm();
				if (Control.MousePosition.X < f.DesktopBounds.Left 
					|| Control.MousePosition.X > f.DesktopBounds.Right
					|| Control.MousePosition.Y < f.DesktopBounds.Top
					|| Control.MousePosition.Y > f.DesktopBounds.Bottom)
					e.Action=DragAction.Cancel;
			}
		}


		private void DS_GiveFeedback(object s, GiveFeedbackEventArgs e)
		{
			e.UseDefaultCursors = true;		// it is the 'drag' icon
		}


		#endregion

	}
}
