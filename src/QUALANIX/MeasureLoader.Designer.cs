namespace QUALANIX
{
    partial class MeasureLoader
    {
        private System.Windows.Forms.OpenFileDialog DialogFile;
        private System.Windows.Forms.Label ServerLabel;
        private System.Windows.Forms.GroupBox ChangeDatabaseGB;
        private System.Windows.Forms.RichTextBox LogWindow;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.Button btnLoadData;
        private System.Windows.Forms.Label DatabaseInstructions;
        private System.Windows.Forms.Button BrowseFilenameBtn;
        private System.Windows.Forms.LinkLabel lnkGetDB;
        private System.Windows.Forms.Label lblWarning;
        private System.Windows.Forms.TextBox Filename;
        private System.ComponentModel.Container components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MeasureLoader));
            this.DialogFile = new System.Windows.Forms.OpenFileDialog();
            this.ChangeDatabaseGB = new System.Windows.Forms.GroupBox();
            this.lnkGetDB = new System.Windows.Forms.LinkLabel();
            this.BrowseFilenameBtn = new System.Windows.Forms.Button();
            this.Filename = new System.Windows.Forms.TextBox();
            this.btnLoadData = new System.Windows.Forms.Button();
            this.DatabaseInstructions = new System.Windows.Forms.Label();
            this.ServerLabel = new System.Windows.Forms.Label();
            this.LogWindow = new System.Windows.Forms.RichTextBox();
            this.lblStatus = new System.Windows.Forms.Label();
            this.lblWarning = new System.Windows.Forms.Label();
            this.WorkArea.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Banner)).BeginInit();
            this.ChangeDatabaseGB.SuspendLayout();
            this.SuspendLayout();
            // 
            // WorkArea
            // 
            this.WorkArea.Controls.Add(this.lblStatus);
            this.WorkArea.Controls.Add(this.LogWindow);
            this.WorkArea.Controls.Add(this.ChangeDatabaseGB);
            this.WorkArea.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.WorkArea.Location = new System.Drawing.Point(1, 1);
            this.WorkArea.Size = new System.Drawing.Size(864, 620);
            // 
            // Buttons
            // 
            this.Buttons.Location = new System.Drawing.Point(0, 623);
            this.Buttons.Size = new System.Drawing.Size(866, 32);
            this.Buttons.TabIndex = 10;
            // 
            // Banner
            // 
            this.Banner.Size = new System.Drawing.Size(1, 1);
            // 
            // DialogFile
            // 
            this.DialogFile.Filter = "Hospital Compare Access Database (*.mdb) |*.mdb";
            // 
            // ChangeDatabaseGB
            // 
            this.ChangeDatabaseGB.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ChangeDatabaseGB.Controls.Add(this.lblWarning);
            this.ChangeDatabaseGB.Controls.Add(this.lnkGetDB);
            this.ChangeDatabaseGB.Controls.Add(this.BrowseFilenameBtn);
            this.ChangeDatabaseGB.Controls.Add(this.Filename);
            this.ChangeDatabaseGB.Controls.Add(this.btnLoadData);
            this.ChangeDatabaseGB.Controls.Add(this.DatabaseInstructions);
            this.ChangeDatabaseGB.Controls.Add(this.ServerLabel);
            this.ChangeDatabaseGB.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ChangeDatabaseGB.Location = new System.Drawing.Point(11, 15);
            this.ChangeDatabaseGB.Name = "ChangeDatabaseGB";
            this.ChangeDatabaseGB.Size = new System.Drawing.Size(814, 240);
            this.ChangeDatabaseGB.TabIndex = 4;
            this.ChangeDatabaseGB.TabStop = false;
            this.ChangeDatabaseGB.Text = "Load the CMS Hospital Compare Data";
            // 
            // lnkGetDB
            // 
            this.lnkGetDB.AutoSize = true;
            this.lnkGetDB.Location = new System.Drawing.Point(62, 92);
            this.lnkGetDB.Name = "lnkGetDB";
            this.lnkGetDB.Size = new System.Drawing.Size(206, 16);
            this.lnkGetDB.TabIndex = 21;
            this.lnkGetDB.TabStop = true;
            this.lnkGetDB.Text = "http://www.qualityportal.example";
            // 
            // BrowseFilenameBtn
            // 
            this.BrowseFilenameBtn.Location = new System.Drawing.Point(715, 131);
            this.BrowseFilenameBtn.Name = "BrowseFilenameBtn";
            this.BrowseFilenameBtn.Size = new System.Drawing.Size(81, 24);
            this.BrowseFilenameBtn.TabIndex = 20;
            this.BrowseFilenameBtn.Text = "Browse...";
            this.BrowseFilenameBtn.Click += new System.EventHandler(this.BrowseFilenameBtn_Click);
            // 
            // Filename
            // 
            this.Filename.CausesValidation = false;
            this.Filename.Location = new System.Drawing.Point(148, 130);
            this.Filename.Name = "Filename";
            this.Filename.Size = new System.Drawing.Size(554, 22);
            this.Filename.TabIndex = 19;
            // 
            // btnLoadData
            // 
            this.btnLoadData.AutoSize = true;
            this.btnLoadData.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnLoadData.Location = new System.Drawing.Point(329, 168);
            this.btnLoadData.Name = "btnLoadData";
            this.btnLoadData.Size = new System.Drawing.Size(157, 25);
            this.btnLoadData.TabIndex = 16;
            this.btnLoadData.Text = "Load Data";
            this.btnLoadData.UseVisualStyleBackColor = true;
            this.btnLoadData.Click += new System.EventHandler(this.btnLoadData_Click);
            // 
            // DatabaseInstructions
            // 
            this.DatabaseInstructions.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DatabaseInstructions.Location = new System.Drawing.Point(18, 27);
            this.DatabaseInstructions.Name = "DatabaseInstructions";
            this.DatabaseInstructions.Size = new System.Drawing.Size(774, 56);
            this.DatabaseInstructions.TabIndex = 8;
            this.DatabaseInstructions.Text = resources.GetString("DatabaseInstructions.Text");
            // 
            // ServerLabel
            // 
            this.ServerLabel.BackColor = System.Drawing.Color.Azure;
            this.ServerLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ServerLabel.Location = new System.Drawing.Point(15, 133);
            this.ServerLabel.Name = "ServerLabel";
            this.ServerLabel.Size = new System.Drawing.Size(130, 16);
            this.ServerLabel.TabIndex = 3;
            this.ServerLabel.Text = "Database File (.mdb)";
            this.ServerLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // LogWindow
            // 
            this.LogWindow.Location = new System.Drawing.Point(18, 288);
            this.LogWindow.Name = "LogWindow";
            this.LogWindow.ReadOnly = true;
            this.LogWindow.Size = new System.Drawing.Size(807, 310);
            this.LogWindow.TabIndex = 9;
            this.LogWindow.Text = "";
            // 
            // lblStatus
            // 
            this.lblStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblStatus.Location = new System.Drawing.Point(15, 267);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(326, 18);
            this.lblStatus.TabIndex = 62;
            this.lblStatus.Text = "Status Messages:";
            // 
            // lblWarning
            // 
            this.lblWarning.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblWarning.Location = new System.Drawing.Point(21, 206);
            this.lblWarning.Name = "lblWarning";
            this.lblWarning.Size = new System.Drawing.Size(775, 22);
            this.lblWarning.TabIndex = 22;
            this.lblWarning.Text = "Load this file before defining regions. Otherwise you must reselect the HRR/HSA method if you used either region type.";
            this.lblWarning.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // MeasureLoader
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.AliceBlue;
            this.ClientSize = new System.Drawing.Size(866, 655);
            this.Name = "MeasureLoader";
            this.Text = "Hospital Compare Data";
            this.WorkArea.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Banner)).EndInit();
            this.ChangeDatabaseGB.ResumeLayout(false);
            this.ChangeDatabaseGB.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
