/*
 * A modal prompt offering Delete, Overwrite or Cancel for a target folder that is not empty. Each
 * button records its choice in mChoice and sets DialogResult, which ends ShowDialog (hiding the
 * form would leave its owner disabled under Mono), so the caller reads Choice afterwards. The
 * choice starts as "cancel", so on first use closing the window without pressing a button also
 * reads as cancel.
 */
namespace QUALANIX.Website_Maker
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Both Delete and Overwrite set DialogResult.OK, so a caller that checks only the result
    /// cannot tell them apart and must read Choice.
    /// </summary>
    public class WebWizDeleteOverwrite : Form
    {
        // Methods
        public WebWizDeleteOverwrite()
        {
            this.InitializeComponent();
            this.mChoice = "cancel";
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.mChoice = "cancel";
            base.DialogResult = DialogResult.Cancel;
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            this.mChoice = "delete";
            base.DialogResult = DialogResult.OK;
        }

        private void btnOverwrite_Click(object sender, EventArgs e)
        {
            this.mChoice = "overwrite";
            base.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Disposes the designer container only on an explicit dispose; the base Form disposes the
        /// child controls through its Controls collection.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a read-only multiline message box whose text comes from the form's resources
        /// under the key txtInfo.Text. Below it are three 75x23 buttons on one row at y=163,
        /// tabbing Delete, Overwrite, Cancel. Each button's Click event is wired to the handler
        /// that stores its choice.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager manager = new System.ComponentModel.ComponentResourceManager(typeof(WebWizDeleteOverwrite));
            this.txtInfo = new TextBox();
            this.btnDelete = new Button();
            this.btnOverwrite = new Button();
            this.btnCancel = new Button();
            base.SuspendLayout();
            this.txtInfo.BackColor = System.Drawing.Color.AliceBlue;
            this.txtInfo.Font = new System.Drawing.Font("Verdana", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.txtInfo.Location = new System.Drawing.Point(20, 13);
            this.txtInfo.Multiline = true;
            this.txtInfo.Name = "txtInfo";
            this.txtInfo.ReadOnly = true;
            this.txtInfo.Size = new System.Drawing.Size(0x23d, 109);
            this.txtInfo.TabIndex = 0;
            this.txtInfo.Text = manager.GetString("txtInfo.Text");
            this.btnDelete.BackColor = System.Drawing.Color.AliceBlue;
            this.btnDelete.Location = new System.Drawing.Point(20, 0xa3);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(0x4b, 0x17);
            this.btnDelete.TabIndex = 1;
            this.btnDelete.Text = "Delete";
            this.btnDelete.UseVisualStyleBackColor = false;
            this.btnDelete.Click += new EventHandler(this.btnDelete_Click);
            this.btnOverwrite.BackColor = System.Drawing.Color.AliceBlue;
            this.btnOverwrite.Location = new System.Drawing.Point(140, 0xa3);
            this.btnOverwrite.Name = "btnOverwrite";
            this.btnOverwrite.Size = new System.Drawing.Size(0x4b, 0x17);
            this.btnOverwrite.TabIndex = 2;
            this.btnOverwrite.Text = "Overwrite";
            this.btnOverwrite.UseVisualStyleBackColor = false;
            this.btnOverwrite.Click += new EventHandler(this.btnOverwrite_Click);
            this.btnCancel.BackColor = System.Drawing.Color.AliceBlue;
            this.btnCancel.Location = new System.Drawing.Point(0x206, 0xa3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(0x4b, 0x17);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.LightSteelBlue;
            base.ClientSize = new System.Drawing.Size(0x265, 210);
            base.Controls.Add(this.btnCancel);
            base.Controls.Add(this.btnOverwrite);
            base.Controls.Add(this.btnDelete);
            base.Controls.Add(this.txtInfo);
            base.Name = "WebWizDeleteOverwrite";
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Target Directory Not Empty";
            base.Load += new EventHandler(this.WebWizDeleteOverwrite_Load);
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        /// <summary>
        /// Clears the default text selection and takes the read-only text box out of the tab order,
        /// so the message is not shown highlighted and focus moves among the buttons.
        /// </summary>
        private void WebWizDeleteOverwrite_Load(object sender, EventArgs e)
        {
            this.txtInfo.Select(0, 0);
            this.txtInfo.TabStop = false;
        }

        // Properties
        public string Choice
        {
            get
            {
                // Read this after ShowDialog returns; it is "delete", "overwrite" or "cancel".
                return this.mChoice;
            }
        }


        // Fields
        private System.ComponentModel.IContainer components;
        private Button btnCancel;
        private Button btnDelete;
        private Button btnOverwrite;
        /// <summary>
        /// Holds the lower-case choice keyword. Only the constructor and the three Click handlers
        /// write it.
        /// </summary>
        private string mChoice;
        private TextBox txtInfo;
    }
}
