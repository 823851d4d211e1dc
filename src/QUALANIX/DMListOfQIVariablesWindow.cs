using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;

namespace QUALANIX
{
	/// <summary>
	/// The list of QI variables of the data mapper: every variable that is not matched to an
	/// input column is shown here, one under the other, to be dragged onto an input column.
	/// A variable dropped back onto the list is unmatched.
	/// </summary>
	public class DMListOfQIVariablesWindow : System.Windows.Forms.UserControl
	{
		private ArrayList Vars = new ArrayList();

		public DMListOfQIVariablesWindow()
		{
			this.AllowDrop = true;
			this.DragEnter += new DragEventHandler(List_DragEnter);
			this.DragDrop += new DragEventHandler(List_DragDrop);
		}

		public void SetVars( ArrayList qiVariables )
		{
			this.Vars = qiVariables;
			ShowVars();
		}

		/// <summary> Lays out the variables that are not matched to an input column. </summary>
		public void ShowVars()
		{
			this.SuspendLayout();
			Point loc = new Point(2 + this.AutoScrollPosition.X, 2 + this.AutoScrollPosition.Y);
			foreach (DMQIVariable qiv in Vars)
			{
				if (qiv.matchedInputVar != null)
					continue;
				qiv.Parent = this;
				qiv.Location = loc;
				loc.Y += qiv.Size.Height + 2;
			}
			this.ResumeLayout();
		}

		private void List_DragEnter( object sender, DragEventArgs e )
		{
			if (e.Data.GetDataPresent("QUALANIX.DMQIVariable"))
				e.Effect = DragDropEffects.Move;
		}

		private void List_DragDrop( object sender, DragEventArgs e )
		{
			DMQIVariable qiv = e.Data.GetData("QUALANIX.DMQIVariable") as DMQIVariable;
			if (qiv != null && qiv.UnMatch())
				ShowVars();
		}
	}
}
