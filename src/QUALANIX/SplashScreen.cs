/*
 * Shows a fixed-size, always-on-top welcome window and reports how it was dismissed through
 * DialogResult. The constructor first loads the designer controls, then adjusts the description
 * text and presets the result. The checkbox handler writes the user's choice into the global
 * SkipSplash option.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace QUALANIX
{
    public class SplashScreen : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label Program_Description;
        private System.Windows.Forms.PictureBox QUALANIX_Logo;
        private System.Windows.Forms.PictureBox OBNERIA_Logo;
        private System.Windows.Forms.CheckBox ShowAtStartup;
        private System.Windows.Forms.Label Start_Instructions;
        private System.Windows.Forms.Button CloseButton;
        private System.Windows.Forms.Panel QUALANIX_Panel;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public SplashScreen()
        {
            InitializeComponent();
            // The prefix is added to the text loaded from resources, so this must run after
            // InitializeComponent.
            Program_Description.Text = "MONAHRQv3" + Program_Description.Text;
            // The window reports No unless a handler or the Close button, which is bound to
            // Cancel, replaces it.
            DialogResult = DialogResult.No;
        }

        private void ShowAtStartup_CheckedChanged(object sender, System.EventArgs e)
        {
            // A ticked box means "show", so SkipSplash stores the inverse. The box starts ticked,
            // so unticking it sets SkipSplash to true.
            global.options.SkipSplash = !ShowAtStartup.Checked;
        }



        private void QI_Start_Link_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            DialogResult = DialogResult.Yes;
            this.Close();
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The designer container is released only on explicit disposal. On the finalizer path,
            // only the base cleanup runs.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = 
                new System.ComponentModel.ComponentResourceManager(typeof(SplashScreen));
            this.ShowAtStartup = new System.Windows.Forms.CheckBox();
            this.Program_Description = new System.Windows.Forms.Label();
            this.Start_Instructions = new System.Windows.Forms.Label();
            this.CloseButton = new System.Windows.Forms.Button();
            this.QUALANIX_Logo = new System.Windows.Forms.PictureBox();
            this.QUALANIX_Panel = new System.Windows.Forms.Panel();
            this.OBNERIA_Logo = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.QUALANIX_Logo)).BeginInit();
            this.QUALANIX_Panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OBNERIA_Logo)).BeginInit();
            this.SuspendLayout();
            // 
            // ShowAtStartup
            // 
            this.ShowAtStartup.Checked = true;
            this.ShowAtStartup.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ShowAtStartup.Location = new System.Drawing.Point(16, 301);
            this.ShowAtStartup.Name = "ShowAtStartup";
            this.ShowAtStartup.Size = new System.Drawing.Size(173, 24);
            this.ShowAtStartup.TabIndex = 1;
            this.ShowAtStartup.Text = "Show this message at startup";
            this.ShowAtStartup.CheckedChanged += new System.EventHandler(this.ShowAtStartup_CheckedChanged);
            // 
            // Program_Description
            // 
            this.Program_Description.Location = new System.Drawing.Point(8, 91);
            this.Program_Description.Name = "Program_Description";
            this.Program_Description.Size = new System.Drawing.Size(243, 129);
            this.Program_Description.TabIndex = 3;
            this.Program_Description.Text = resources.GetString("Program_Description.Text");
            this.Program_Description.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // Start_Instructions
            // 
            this.Start_Instructions.Location = new System.Drawing.Point(11, 226);
            this.Start_Instructions.Name = "Start_Instructions";
            this.Start_Instructions.Size = new System.Drawing.Size(349, 56);
            this.Start_Instructions.TabIndex = 4;
            this.Start_Instructions.Text = resources.GetString("Start_Instructions.Text");
            // 
            // CloseButton
            // 
            this.CloseButton.BackColor = System.Drawing.Color.PowderBlue;
            this.CloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CloseButton.Location = new System.Drawing.Point(254, 302);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(75, 23);
            this.CloseButton.TabIndex = 6;
            this.CloseButton.Text = "Close";
            this.CloseButton.UseVisualStyleBackColor = false;
            // 
            // QUALANIX_Logo
            // 
            this.QUALANIX_Logo.Image = ((System.Drawing.Image)(resources.GetObject("QUALANIX_Logo.Image")));
            this.QUALANIX_Logo.Location = new System.Drawing.Point(0, 0);
            this.QUALANIX_Logo.Name = "QUALANIX_Logo";
            this.QUALANIX_Logo.Size = new System.Drawing.Size(372, 88);
            this.QUALANIX_Logo.TabIndex = 7;
            this.QUALANIX_Logo.TabStop = false;
            // 
            // QUALANIX_Panel
            // 
            this.QUALANIX_Panel.BackColor = System.Drawing.Color.PowderBlue;
            this.QUALANIX_Panel.Controls.Add(this.QUALANIX_Logo);
            this.QUALANIX_Panel.Location = new System.Drawing.Point(0, 0);
            this.QUALANIX_Panel.Name = "QUALANIX_Panel";
            this.QUALANIX_Panel.Size = new System.Drawing.Size(372, 88);
            this.QUALANIX_Panel.TabIndex = 10;
            // 
            // OBNERIA_Logo
            // 
            this.OBNERIA_Logo.Image = ((System.Drawing.Image)(resources.GetObject("OBNERIA_Logo.Image")));
            this.OBNERIA_Logo.Location = new System.Drawing.Point(254, 98);
            this.OBNERIA_Logo.Name = "OBNERIA_Logo";
            this.OBNERIA_Logo.Size = new System.Drawing.Size(104, 104);
            this.OBNERIA_Logo.TabIndex = 12;
            this.OBNERIA_Logo.TabStop = false;
            // 
            // SplashScreen
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.Azure;
            this.ClientSize = new System.Drawing.Size(369, 353);
            this.Controls.Add(this.QUALANIX_Panel);
            this.Controls.Add(this.CloseButton);
            this.Controls.Add(this.Start_Instructions);
            this.Controls.Add(this.Program_Description);
            this.Controls.Add(this.ShowAtStartup);
            this.Controls.Add(this.OBNERIA_Logo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "SplashScreen";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "QUALANIX Welcome";
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this.QUALANIX_Logo)).EndInit();
            this.QUALANIX_Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OBNERIA_Logo)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
