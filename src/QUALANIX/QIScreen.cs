/*
 * A base form that lays out a banner strip, a work panel and a GBackNextCancelHelp bar docked at
 * the bottom, and offers virtual hooks that derived screens override; by default these do nothing
 * or accept input. The form hands itself to the bar through Buttons.Screen, and the Closing
 * handler records in WindowClosed that the form has been closed.
 */
using System;
using System.Drawing;
using System.Diagnostics;
using System.ComponentModel;
using System.Windows.Forms;

namespace QUALANIX
{
	public class QIScreen : System.Windows.Forms.Form
	{
		protected System.Windows.Forms.Panel WorkArea;
		public GBackNextCancelHelp Buttons;
		protected System.Windows.Forms.PictureBox Banner;
		protected int helpPage = Help.UseForDefault;
		public bool CancelPressed = false;
		public bool WindowClosed = false;



		#region "  Win Form Designer generated code "

		public QIScreen()
			: base()
		{
			InitializeComponent();
			// Buttons is created inside InitializeComponent, so this link can only be set after
			// that call.
			Buttons.Screen = this;
			Buttons.OkBtn.Visible = false;

			// Pressing Enter anywhere on the form clicks NextBtn.
			this.AcceptButton = Buttons.NextBtn;
			// add a listener to closing event
			
			this.Closing += this.QIScreen_Closing;
		}

		//Form overrides dispose to clean up the component list.
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}	

		/// <summary>
		/// Required by the Win Form Designer
		/// </summary>
		private System.ComponentModel.Container components = null;

		[System.Diagnostics.DebuggerStepThrough()]private void InitializeComponent()
		{
			this.WorkArea = new System.Windows.Forms.Panel();
			this.Banner = new System.Windows.Forms.PictureBox();
			this.Buttons = new GBackNextCancelHelp();
			((System.ComponentModel.ISupportInitialize)(this.Banner)).BeginInit();
			this.SuspendLayout();
			// 
			// WorkArea
			// 
			this.WorkArea.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.WorkArea.BackColor = System.Drawing.Color.AliceBlue;
			this.WorkArea.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.WorkArea.Location = new System.Drawing.Point(0, 48);
			this.WorkArea.Name = "WorkArea";
			this.WorkArea.Padding = new System.Windows.Forms.Padding(0, 46, 0, 32);
			this.WorkArea.Size = new System.Drawing.Size(576, 376);
                        this.WorkArea.TabIndex = 4;
			// 
			// Banner
			// 
			this.Banner.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.Banner.BackColor = System.Drawing.Color.FromArgb(((int)(3)), ((int)(67)), ((int)(138)));
			this.Banner.Location = new System.Drawing.Point(0, 0);
			this.Banner.Name = "Banner";
			this.Banner.Size = new System.Drawing.Size(776, 46);
			this.Banner.TabIndex = 7;
			this.Banner.TabStop = false;
			// 
			// Buttons
			// 
			this.Buttons.BackColor = System.Drawing.Color.LightSteelBlue;
			this.Buttons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.Buttons.Location = new System.Drawing.Point(0, 424);
			this.Buttons.Name = "Buttons";
			this.Buttons.Size = new System.Drawing.Size(570, 32);
			this.Buttons.TabIndex = 6;
			// 
			// QIScreen
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.AliceBlue;
			this.ClientSize = new System.Drawing.Size(570, 456);
			this.Controls.Add(this.Banner);
			this.Controls.Add(this.Buttons);
			this.Controls.Add(this.WorkArea);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "QIScreen";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Set The Title";
			((System.ComponentModel.ISupportInitialize)(this.Banner)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		public virtual void CompleteScreen()
		{
		}

		public virtual bool ValidateUserInput()
		{
			// Accepts all input unless a derived screen overrides this.
			return true;
		}

		public virtual void CancelScreen()
		{
		}

		public virtual void SaveReport()
		{
		}

		// add an item to the progress screen
		public virtual void ProgressAddItem(string item)
		{
		}

		// add a heading line to the progress screen
		public virtual void ProgressAddHeading(string heading)
		{
		}
		public virtual void ProgressAddHilightedItem(string item)
		{
		}

		// this is the first thing called after a screen is loaded
		public virtual void KickOffRunThread(object obj, EventArgs pa)
		{
		}
		
		// set the Screens Load Event Handler to the KickOffRunThread method
		public void SetLoadHandler()
		{
			// Load fires once, when the form is first shown, so this must be called before that.
			// Each call adds another subscription, so calling it twice runs KickOffRunThread
			// twice.
			this.Load += this.KickOffRunThread;
		}
		
		// Help functions

		public void ShowHelpFromHlpFile()
		{
			if (helpPage == Help.UseForDefault)
			{
				global.Logger.Log("Showing default help page");
			}
			// The default page is logged but still shown.
			Help.Show(helpPage, this.Handle.ToInt32());
		}

		public virtual void ShowHelp()
		{
			MessageBox.Show("\n\nHelp text for this screen is not yet available\n\n");
		}
		// track if close button was pressed
		void QIScreen_Closing( object sender, System.ComponentModel.CancelEventArgs e )
		{
			// Closing fires for any close, including a call to Close, not only the title-bar
			// button.
			WindowClosed = true;
		}
	}
}
