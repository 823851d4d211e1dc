/*
 * Provides a user control showing one named group box that holds an ordered list of SSStratifier
 * labels. The user builds and reorders the list by drag and drop. Dropping on the box appends a
 * stratifier or moves it to the end, and dropping on an existing label inserts the dragged one
 * before that label. Both paths go through InsertBefore, which keeps each name at most once and
 * enforces @global.MAXSTRATS. RedrawStrats then lays the labels out as a staircase, resizes the
 * control, and asks the owning window to rearrange its sets when the height changes. GetStrats
 * reads the final order back as names.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace QUALANIX
{
	public class SSStratifierSet : System.Windows.Forms.UserControl
	{
		public static System.Drawing.Font regularFont = new Font ("Microsoft Sans Serif", 10, FontStyle.Regular, GraphicsUnit.Point, 0);
		public static System.Drawing.Font boldFont = new Font ("Microsoft Sans Serif", 10, FontStyle.Bold, GraphicsUnit.Point, 0);
		/// <summary>
		/// These static layout values are shared by every instance, so changing one affects all
		/// sets.
		/// </summary>
		public static System.Drawing.Size StratSize = new Size (150, 25);
		public static System.Drawing.Point InitialPoint = new Point (15,25);
		public static System.Drawing.Point StratIndent = new Point (15,40);
		public static int ExtraSpaceY = 50;
		private const int stratSpacing = 10;
		public static System.Drawing.Color StratBg = Color.LightGray;
		public static System.Drawing.Color StratFg = Color.Black;
		public static System.Drawing.Color NormalForeColor = Color.Blue;
		public System.Windows.Forms.GroupBox Box;
		/// <summary>
		/// Holds the placeholder text saved on drag enter, so that Restore can put it back on leave
		/// or drop.
		/// </summary>
		private string OldMessage;
		private WSelectStratifiers window;
		System.Windows.Forms.Label Placeholder;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Set only by the three-argument constructor; otherwise it stays null.
		/// </summary>
		public string target;
		/// <summary>
		/// Ordered SSStratifier controls; list order is display order and the order GetStrats
		/// returns.
		/// </summary>
		ArrayList StratLabels;
		public SSStratifierSet(string name, WSelectStratifiers window)
		{
			InitializeComponent();
			this.window = window;
			Box.Text = name;
			this.StratLabels = new ArrayList();
			// The box is sized to fill the control, and RedrawStrats keeps the two sizes in step.
			Box.Size = this.Size;
			Box.AllowDrop = true;
			Box.DragDrop+=new DragEventHandler(this.SSS_DragDrop); 
			Box.DragEnter +=new DragEventHandler(this.SSS_DragEnter);  
			Box.DragLeave +=new EventHandler(this.SSS_DragLeave); 
			
		}
		public SSStratifierSet(string name, WSelectStratifiers window, string target)
		{
			InitializeComponent();
			this.window = window;
			Box.Text = name;
			this.StratLabels = new ArrayList();
			Box.Size = this.Size;
			Box.AllowDrop = true;
			Box.DragDrop+=new DragEventHandler(this.SSS_DragDrop); 
			Box.DragEnter +=new DragEventHandler(this.SSS_DragEnter);  
			Box.DragLeave +=new EventHandler(this.SSS_DragLeave); 
			this.target = target;
		}
		/// <summary>
		/// Adds a stratifier to the end of our list.
		/// </summary>
		/// <param name="name"></param>
		public void AddStratifier(string name)
		{
			this.InsertBefore (name, null);
		}
		/// <summary>
		/// A null stratToInsertBefore means "append to the end". An existing label with the same
		/// text is taken out first, so a move reuses the control and never creates a duplicate.
		/// </summary>
		public void InsertBefore (string stratToInsert, string stratToInsertBefore)
		{
			if (stratToInsert == stratToInsertBefore)
				return;
			// if it's the last thing, and we're moving to the bottom and done, then return
			if (stratToInsertBefore == null && StratLabels.Count > 0)
			{
				SSStratifier strat = (SSStratifier)StratLabels [StratLabels.Count-1];
				if (strat.Text == stratToInsert) return;
			}
			// Check to see if already inserted.  If so, re move it
			SSStratifier SSSToMove = null;
			for (int i = 0; i < StratLabels.Count; i++)
			{
				SSStratifier defPair = (SSStratifier)StratLabels[i];
				if (defPair.Text == stratToInsert)
				{
					SSSToMove = (SSStratifier)StratLabels[i];
					StratLabels.RemoveAt(i);
					break;
				}
			}
			// check to see if too many
			if (this.StratLabels.Count >= @global.MAXSTRATS)
			{
				MessageBox.Show ("Cannot add another stratifier.  You already have the maximum number (" + @global.MAXSTRATS + ")");
				return;
			}
			// create a new one
			if (SSSToMove == null)
			{
				SSSToMove = new SSStratifier (this, stratToInsert, -1);
			}
			// add it to stratLabels either at the end or before the specified one
			if (stratToInsertBefore == null)
			{
				this.StratLabels.Add (SSSToMove);
			}
			else
			{
				for (int i = 0; i < StratLabels.Count; i++)
				{
					SSStratifier defPair = (SSStratifier)StratLabels[i];
					if (defPair.Text == stratToInsertBefore)
					{
						StratLabels.Insert(i, SSSToMove);
						break;
					}
				}				
			}
			// redraw the labels
			this.RedrawStrats();
		}
		/// <summary>
		/// Compares by reference. The removed control is disposed and the layout redrawn; a
		/// stratifier not in the list is ignored.
		/// </summary>
		public void RemoveStrat (SSStratifier strat)
		{
			for (int i = 0; i < StratLabels.Count; i++)
			{
				if (strat == StratLabels[i])
				{
					StratLabels.RemoveAt(i);
					strat.Dispose();
					RedrawStrats();
					break;
				}
			}
		}
		private void RedrawStrats()
		{
			int oldHeight = Height;
			this.SuspendLayout();
			// reposition the stratifiers
			Point current = SSStratifierSet.InitialPoint;
			int i;
			for (i = 0; i < StratLabels.Count; i++)
			{
				SSStratifier definition = (SSStratifier)StratLabels[i];
				definition.Location = current;
				// Each label sits lower and 15 pixels further right than the one before. For
				// example, with labels 25 high the first goes at (15,25) and the second at
				// (30,60).
				current.Y += definition.Height+SSStratifierSet.stratSpacing;
				current.X += SSStratifierSet.StratIndent.X;
				definition.UnHighlightForInsert();
			}
			// move the placeholder below them
			Placeholder.Location = current;
			// resize myself appropriately
			int newBoxHeight = Placeholder.Location.Y + Placeholder.Height;
			// The height covers the placeholder's bottom edge plus 25 top margin and 50 extra
			// space. With the placeholder at Y 60 and 23 high, that is 83 + 75 = 158.
			this.Size = new Size (this.Size.Width, newBoxHeight + SSStratifierSet.InitialPoint.Y +SSStratifierSet.ExtraSpaceY);
			Box.Size = this.Size;
			this.ResumeLayout();
			// The owning window is told only when the height actually changed, since only then do
			// neighbouring sets need to move.
			if (this.Height != oldHeight)
			{
				window.ArrangeSets();
			}

		}
		private void SSS_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			this.OldMessage = this.Placeholder.Text;
			Placeholder.Text = "Add/move stratifier to the bottom";
			Placeholder.ForeColor = Color.Red;
			e.Effect = DragDropEffects.Move;
			GroupBox gb = sender as GroupBox;
			gb.ForeColor = Color.Red;
		}
		/// <summary>
		/// Returns null, not an empty array, when no stratifiers have been added.
		/// </summary>
		public string[] GetStrats ()
		{
			if (StratLabels.Count == 0)
			{
				return null;
			}
			string [] array = new string[StratLabels.Count];
			for (int i = 0; i < StratLabels.Count; i++)
			{
				array[i] = ((SSStratifier)StratLabels[i]).Text;
			}
			return array;
		}
		private void Restore (GroupBox gg)
		{
			gg.ForeColor = NormalForeColor;
			Placeholder.Text =  this.OldMessage;
			Placeholder.ForeColor = Color.Black;
		}
		private void SSS_DragLeave(object sender, System.EventArgs e)
		{
			GroupBox gg = sender as GroupBox;
			this.Restore (gg);
		}
		private void SSS_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			GroupBox gg = sender as GroupBox;
			this.Restore (gg);
			try
			{
				IDataObject iData = e.Data;
				// If the drag carries no SSStratifier, v is null and reading Text throws. The
				// catch below logs that error, so nothing is added.
				SSStratifier v = iData.GetData("QUALANIX.SSStratifier") as SSStratifier;
				string stratName = v.Text;
				this.AddStratifier(stratName);
			}
			catch (Exception ex)
			{
				@global.Logger.ShowError("Error dropping a stratifier", ex);
			}
		}
		/// <summary>
		/// These public handlers expect sender to be an SSStratifier. They highlight the target
		/// label while the drag is over it.
		/// </summary>
		public void strat_DragEnter (object sender, System.Windows.Forms.DragEventArgs e)
		{
			e.Effect = DragDropEffects.Move;
			SSStratifier strat = sender as SSStratifier;
			strat.HighlightForInsert();
		}
		public void strat_DragLeave(object sender, System.EventArgs e)
		{
			SSStratifier definition = sender as SSStratifier;
			definition.UnHighlightForInsert();
		}		
		public void strat_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			SSStratifier definition = sender as SSStratifier;
			definition.UnHighlightForInsert();
			try
			{
				IDataObject iData = e.Data;
				SSStratifier v = iData.GetData("QUALANIX.SSStratifier") as SSStratifier;
				// The dragged stratifier is placed directly above the label it was dropped on.
				// Dropping a label on itself does nothing, because the names are equal.
				this.InsertBefore(v.Text, definition.Text);
			}
			catch (Exception ex)
			{
				@global.Logger.ShowError(ex);
			}
		}


		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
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
            this.Box = new System.Windows.Forms.GroupBox();
            this.Placeholder = new System.Windows.Forms.Label();
            this.Box.SuspendLayout();
            this.SuspendLayout();
            // 
            // Box
            // 
            this.Box.Controls.Add(Placeholder);
            this.Box.ForeColor = System.Drawing.Color.Blue;
            this.Box.Location = new System.Drawing.Point(0, 0);
            this.Box.Name = "Box";
            this.Box.Size = new System.Drawing.Size(400, 150);
            this.Box.TabIndex = 0;
            this.Box.TabStop = false;
            this.Box.Text = " Stratifier Set #";
            // 
            // Placeholder
            // 
            this.Placeholder.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, 0);
            this.Placeholder.ForeColor = System.Drawing.Color.Black;
            this.Placeholder.Location = new System.Drawing.Point(8, 48);
            this.Placeholder.Name = "Placeholder";
            this.Placeholder.Size = new System.Drawing.Size(224, 23);
            this.Placeholder.TabIndex = 0;
            this.Placeholder.Text = "Drag in the next level of stratification";
            // 
            // SSStratifierSet
            // 
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.Controls.Add(this.Box);
            this.Name = "SSStratifierSet";
            this.Size = new System.Drawing.Size(400, 150);
            this.Box.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion
	}
}
