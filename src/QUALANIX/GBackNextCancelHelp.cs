/*
 * Provides a bar of wizard buttons that each close the owning QIScreen with its own DialogResult
 * after calling one of its hooks. Back, Cancel and the log button call CancelScreen; Next and Ok
 * first require ValidateUserInput and then call CompleteScreen. Screen must be set before any
 * button is clicked, because every handler goes through it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace QUALANIX
{
        public class GBackNextCancelHelp : UserControl
        {
            public System.Windows.Forms.Button HelpBtn;
            public System.Windows.Forms.Button CancelBtn;
            public System.Windows.Forms.Button NextBtn;
            public System.Windows.Forms.Button BackBtn;
            public System.Windows.Forms.Button OkBtn;
            public System.Windows.Forms.Button SaveBtn;
            public System.Windows.Forms.Button LogBtn;
            private string NextBlockedMessage;
            public QIScreen Screen;
            private Container components;

            public GBackNextCancelHelp()
            {
                InitializeComponent();

                SaveBtn.Visible = false; // some screens do not display the Save button
                LogBtn.Visible = false;
                               
            }

            private void BackBtn_Click(object sender , EventArgs e)
            {
                Screen.DialogResult = Wizard.BackResult;
                Screen.CancelScreen();
                Screen.Close();
            }

            private void CancelBtn_Click(object sender, EventArgs e)
            {
                Screen.DialogResult = DialogResult.Cancel;
                Screen.CancelPressed = true;
                Screen.CancelScreen();
                Screen.Close();
                
            }

            /// <summary>
            /// A message stored by DisableNext blocks Next: the click shows it and disables the
            /// button instead of validating. Passing null lets later clicks through again, but a
            /// button already disabled here stays disabled.
            /// </summary>
            private void NextBtn_Click(object sender, EventArgs e)
            {
                if (NextBlockedMessage == null)
                {
                    if (Screen.ValidateUserInput())
                    {
                        Screen.DialogResult = Wizard.NextResult;
                        Screen.CompleteScreen();
                        Screen.Close();
                    }
                }
                else
                {
                    MessageBox.Show(NextBlockedMessage);
                    NextBtn.Enabled = false;
                }
            }

            public void DisableNext(string message)
            {
                NextBlockedMessage = message;
            }

            private void OkBtn_Click(object sender, EventArgs e)
            {
                if (Screen.ValidateUserInput())
                {
                    // Ok closes with DialogResult.Yes, unlike Next, which uses Wizard.NextResult.
                    Screen.DialogResult = DialogResult.Yes;
                    Screen.CompleteScreen();
                    Screen.Close();
                }
            }

            private void SaveBtn_Click(object sender, EventArgs e)
            {
                Screen.SaveReport();
            }

            private void HelpBtn_Click(object sender, EventArgs e)
            {
                //only when help button is visible
                Screen.ShowHelpFromHlpFile();
            }

            protected override void Dispose(bool disposing)
            {
                if (disposing && (components != null))
                {
                    components.Dispose();
                }
                base.Dispose(disposing);
            }    
                
            
           
            /// <summary>
            /// Next and Ok share one location and would overlap if both were visible; Help starts
            /// hidden, and all buttons are anchored bottom-right so they keep their distance from
            /// the right edge when the bar widens.
            /// </summary>
            private void InitializeComponent()
            {
                this.HelpBtn = new System.Windows.Forms.Button();
                this.CancelBtn = new System.Windows.Forms.Button();
                this.NextBtn = new System.Windows.Forms.Button();
                this.BackBtn = new System.Windows.Forms.Button();
                this.OkBtn = new System.Windows.Forms.Button();
                this.SaveBtn = new System.Windows.Forms.Button();
                this.LogBtn = new System.Windows.Forms.Button();
                this.SuspendLayout();
                // 
                // HelpBtn
                // 
                this.HelpBtn.Anchor = ((AnchorStyles) ((AnchorStyles.Bottom | AnchorStyles.Right)));
                this.HelpBtn.Location = new System.Drawing.Point(428, 4);
                this.HelpBtn.Name = "HelpBtn";
                this.HelpBtn.Size = new System.Drawing.Size(77, 23);
                this.HelpBtn.TabIndex = 0;
                this.HelpBtn.Text = "Help";
                this.HelpBtn.Visible = false;
                this.HelpBtn.Click += new System.EventHandler(this.HelpBtn_Click);
                //
                // CancelBtn
                //
                this.CancelBtn.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
                this.CancelBtn.DialogResult = DialogResult.Cancel;
                this.CancelBtn.Location = new System.Drawing.Point(352, 4);
                this.CancelBtn.Name = "CancelBtn";
                this.CancelBtn.Size = new System.Drawing.Size(77, 23);
                this.CancelBtn.TabIndex = 0;
                this.CancelBtn.Text = "Cancel";
                this.CancelBtn.Click += new System.EventHandler(this.CancelBtn_Click);
                // 
                // NextBtn
                // 
                this.NextBtn.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
                this.NextBtn.Location = new System.Drawing.Point(272, 4);
                this.NextBtn.Name = "NextBtn";
                this.NextBtn.Size = new System.Drawing.Size(77, 23);
                this.NextBtn.TabIndex = 0;
                this.NextBtn.Text = "Next >";
                this.NextBtn.Click += new System.EventHandler(this.NextBtn_Click);
                // 
                // BackBtn
                // 
                this.BackBtn.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
                this.BackBtn.Location = new System.Drawing.Point(192, 4);
                this.BackBtn.Name = "BackBtn";
                this.BackBtn.Size = new System.Drawing.Size(77, 23);
                this.BackBtn.TabIndex = 0;
                this.BackBtn.Text = "< Back ";                
                this.BackBtn.Click += new System.EventHandler(this.BackBtn_Click);                
                //
                // OkBtn
                //
                this.OkBtn.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
                this.OkBtn.Location = new System.Drawing.Point(272, 4);
                this.OkBtn.Name = "OkBtn";
                this.OkBtn.Size = new System.Drawing.Size(77, 23);
                this.OkBtn.TabIndex = 1;
                this.OkBtn.Text = "Ok";
                this.OkBtn.Click +=new System.EventHandler(this.OkBtn_Click);
                //
                // SaveBtn
                //
                this.SaveBtn.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
                this.SaveBtn.Location = new System.Drawing.Point(8, 4);
                this.SaveBtn.Name = "SaveBtn";
                this.SaveBtn.Size = new System.Drawing.Size(77, 23);
                this.SaveBtn.TabIndex = 2;
                this.SaveBtn.Text = "Save Report";
                this.SaveBtn.Click += new System.EventHandler(this.SaveBtn_Click);
                //
                // LogBtn
                //
                this.LogBtn.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
                this.LogBtn.Location = new System.Drawing.Point(19, 4);
                this.LogBtn.Name = "LogBtn";
                this.LogBtn.Size = new System.Drawing.Size(145, 23);
                this.LogBtn.TabIndex = 3;
                this.LogBtn.Text = "View Session Log Now";
                this.LogBtn.Click +=new System.EventHandler(this.LogBtn_Click);
                // 
                // GBackNextCancelHelp
                //
                this.BackColor = System.Drawing.Color.LightSteelBlue;
                this.Controls.Add(this.LogBtn);
                this.Controls.Add(this.SaveBtn);
                this.Controls.Add(this.OkBtn);
                this.Controls.Add(this.BackBtn);
                this.Controls.Add(this.NextBtn);
                this.Controls.Add(this.CancelBtn);
                this.Controls.Add(this.HelpBtn);
                this.Name = "GBackNextCancelHelp";
                this.Size = new System.Drawing.Size(512, 30);
                this.ResumeLayout(false);
            }

            private void LogBtn_Click(object sender, EventArgs e)
            {
                // on the fly ability to jump to session log
                Screen.DialogResult = DialogResult.Abort;
                // Abort together with CancelPressed sets the jump to the session log apart from
                // Back, Next and Cancel.
                Screen.CancelPressed = true;
                // suppress the error message that automatically follows landing on SessionLog screen
                @global.WizardErrorOccurred = false;
                Screen.CancelScreen();
                Screen.Close();

            }
     
        }


    
}
