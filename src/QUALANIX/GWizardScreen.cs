/*
 * Provides a base wizard screen on top of QIScreen. It adds a left-hand progress panel and routes
 * the progress heading and item calls to it. KickOffRunThread runs a subclass's Run override once,
 * on a background thread. The constructor hides OK and makes Next the Enter key target, and
 * minimizing the screen also minimizes its parent form.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;

namespace QUALANIX
{
	public class GWizardScreen : QIScreen
	{
		private System.ComponentModel.Container components = null;

	  
		protected GWizardProgress ProgressPanel;


		public GWizardScreen()
		{
			InitializeComponent();

			Buttons.Screen = this;
			// Wizard steps move forward with Next, so OK is hidden and Enter triggers Next.
			Buttons.OkBtn.Visible = false;

			this.AcceptButton = Buttons.NextBtn;
			this.Resize += new EventHandler(GWizardScreen_Resize);
		}

		private void GWizardScreen_Resize(object sender, EventArgs e)
		{
			try
			{
				if (this.WindowState == FormWindowState.Minimized)
				{
					
					// The cast assumes Parent is a Form; any exception, including a failed cast,
					// is logged rather than thrown.
					if (this.Parent != null)
					{
						((Form) this.Parent).WindowState =	FormWindowState.Minimized;
					}
				}
			}
			catch (Exception theException)
			{
				@global.Logger.ShowError(theException);
							
			}
		}


		public override void ProgressAddItem(string item)
		{
			ProgressPanel.MenuItem(item);
		}

		public override void ProgressAddHeading(string heading)
		{
			ProgressPanel.Heading(heading);
		}

		public override void ProgressAddHilightedItem(string item)
		{
			ProgressPanel.MenuItemHighlighted(item);
		}


		/// <summary>
		/// Starts the Run method on a new thread; later calls do nothing.
		/// </summary>
		public override void KickOffRunThread(object obj,EventArgs pa)
		{
			// The flag means repeated triggers start Run at most once per screen instance.
			if (started) return;
			started = true;
			// Run executes off the UI thread.
			Thread pt = new Thread(new ThreadStart(Run)); 
			pt.Start();
		}

		private bool started = false;

		public bool CalledFromWizard = true;

		/// <summary>
		/// Empty here; subclasses override it with the work KickOffRunThread launches.
		/// </summary>
		protected virtual void Run()
		{
		}


		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.ProgressPanel = new GWizardProgress();
			this.SuspendLayout();
			// 
			// WorkArea
			// 
			this.WorkArea.DockPadding.Bottom = 32;
			this.WorkArea.DockPadding.Top = 46;
			this.WorkArea.Location = new System.Drawing.Point(144, 48);
			this.WorkArea.Name = "WorkArea";
			this.WorkArea.Size = new System.Drawing.Size(448, 376);
			// 
			// Buttons
			// 
			this.Buttons.Name = "Buttons";
			// 
			// Banner
			// 
			this.Banner.Name = "Banner";
			// 
			// ProgressPanel
			// 
			this.ProgressPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left));
			this.ProgressPanel.BackColor = System.Drawing.Color.LightSteelBlue;
			this.ProgressPanel.Location = new System.Drawing.Point(0, 48);
			this.ProgressPanel.Name = "ProgressPanel";
			this.ProgressPanel.Size = new System.Drawing.Size(144, 376);
			this.ProgressPanel.TabIndex = 0;
			// 
			// GWizardScreen
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.AliceBlue;
			this.ClientSize = new System.Drawing.Size(570, 456);
			this.Controls.Add(this.ProgressPanel);
			this.Name = "GWizardScreen";
			this.Controls.SetChildIndex(this.ProgressPanel, 0);
			this.Controls.SetChildIndex(this.WorkArea, 0);
			this.Controls.SetChildIndex(this.Buttons, 0);
			this.Controls.SetChildIndex(this.Banner, 0);
			this.ResumeLayout(false);

		}
		#endregion
		#endregion Component Designer generated code
	}
}
