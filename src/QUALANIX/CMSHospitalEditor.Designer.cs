namespace QUALANIX
{
    partial class CMSHospitalEditor
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CMSHospitalEditor));
            this.WindowTitleLabel = new System.Windows.Forms.Label();
            this.dgvHosp = new System.Windows.Forms.DataGridView();
            this.dgvCMShopsital = new System.Windows.Forms.DataGridView();
            this.lblYrQtrInstruct = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.btnLoadFile = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.btnLoadFromFile = new System.Windows.Forms.Button();
            this.lblUserMsg = new System.Windows.Forms.Label();
            this.WorkArea.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Banner)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvHosp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvCMShopsital)).BeginInit();
            this.SuspendLayout();
            // 
            // WorkArea
            // 
            this.WorkArea.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.WorkArea.Controls.Add(this.lblUserMsg);
            this.WorkArea.Controls.Add(this.label3);
            this.WorkArea.Controls.Add(this.label2);
            this.WorkArea.Controls.Add(this.btnLoadFile);
            this.WorkArea.Controls.Add(this.dgvCMShopsital);
            this.WorkArea.Controls.Add(this.label1);
            this.WorkArea.Controls.Add(this.lblYrQtrInstruct);
            this.WorkArea.Controls.Add(this.WindowTitleLabel);
            this.WorkArea.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.WorkArea.Location = new System.Drawing.Point(0, 0);
            this.WorkArea.Padding = new System.Windows.Forms.Padding(46);
            this.WorkArea.Size = new System.Drawing.Size(866, 622);
            // 
            // Buttons
            // 
            this.Buttons.Location = new System.Drawing.Point(0, 623);
            this.Buttons.Size = new System.Drawing.Size(866, 32);
            // 
            // Banner
            // 
            this.Banner.Size = new System.Drawing.Size(1, 1);
            // 
            // WindowTitleLabel
            // 
            this.WindowTitleLabel.AutoSize = true;
            this.WindowTitleLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.WindowTitleLabel.Location = new System.Drawing.Point(10, 10);
            this.WindowTitleLabel.Name = "WindowTitleLabel";
            this.WindowTitleLabel.Size = new System.Drawing.Size(380, 20);
            this.WindowTitleLabel.TabIndex = 23;
            this.WindowTitleLabel.Text = "Edit CMS Hospital Names and Assign Regions";
            this.WindowTitleLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // dgvHosp
            // 
            this.dgvHosp.AllowUserToAddRows = false;
            this.dgvHosp.AllowUserToDeleteRows = false;
            this.dgvHosp.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvHosp.Location = new System.Drawing.Point(10, 153);
            this.dgvHosp.Name = "dgvHosp";
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dgvHosp.RowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvHosp.Size = new System.Drawing.Size(452, 376);
            this.dgvHosp.TabIndex = 28;
            // 
            // dgvCMShopsital
            // 
            this.dgvCMShopsital.AllowUserToAddRows = false;
            this.dgvCMShopsital.AllowUserToDeleteRows = false;
            this.dgvCMShopsital.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvCMShopsital.Location = new System.Drawing.Point(28, 153);
            this.dgvCMShopsital.Name = "dgvCMShopsital";
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dgvCMShopsital.RowsDefaultCellStyle = dataGridViewCellStyle2;
            this.dgvCMShopsital.Size = new System.Drawing.Size(801, 394);
            this.dgvCMShopsital.TabIndex = 42;
            // 
            // lblYrQtrInstruct
            // 
            this.lblYrQtrInstruct.AutoSize = true;
            this.lblYrQtrInstruct.Location = new System.Drawing.Point(25, 36);
            this.lblYrQtrInstruct.Name = "lblYrQtrInstruct";
            this.lblYrQtrInstruct.Size = new System.Drawing.Size(0, 16);
            this.lblYrQtrInstruct.TabIndex = 40;
            this.lblYrQtrInstruct.Visible = false;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(34, 46);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(798, 69);
            this.label1.TabIndex = 41;
            this.label1.Text = resources.GetString("label1.Text");
            // 
            // btnLoadFile
            // 
            this.btnLoadFile.AutoSize = true;
            this.btnLoadFile.BackColor = System.Drawing.Color.LightSteelBlue;
            this.btnLoadFile.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnLoadFile.Location = new System.Drawing.Point(115, 553);
            this.btnLoadFile.Name = "btnLoadFile";
            this.btnLoadFile.Size = new System.Drawing.Size(184, 27);
            this.btnLoadFile.TabIndex = 43;
            this.btnLoadFile.Text = "Link and Refresh List";
            this.btnLoadFile.UseVisualStyleBackColor = false;
            this.btnLoadFile.Visible = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(41, 128);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(206, 16);
            this.label2.TabIndex = 44;
            this.label2.Text = "CMS Hospital Compare Data";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(483, 591);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(372, 16);
            this.label3.TabIndex = 45;
            this.label3.Text = "Selecting Back or Next will save the changes you have made.";
            // 
            // btnLoadFromFile
            // 
            this.btnLoadFromFile.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnLoadFromFile.AutoSize = true;
            this.btnLoadFromFile.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnLoadFromFile.BackColor = System.Drawing.Color.LightSteelBlue;
            this.btnLoadFromFile.Location = new System.Drawing.Point(233, 627);
            this.btnLoadFromFile.Name = "btnLoadFromFile";
            this.btnLoadFromFile.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnLoadFromFile.Size = new System.Drawing.Size(86, 23);
            this.btnLoadFromFile.TabIndex = 46;
            this.btnLoadFromFile.Text = "Load From File";
            this.btnLoadFromFile.UseVisualStyleBackColor = false;
            this.btnLoadFromFile.Click += new System.EventHandler(this.btnLoadFromFile_Click);
            // 
            // lblUserMsg
            // 
            this.lblUserMsg.Location = new System.Drawing.Point(342, 564);
            this.lblUserMsg.Name = "lblUserMsg";
            this.lblUserMsg.Size = new System.Drawing.Size(490, 16);
            this.lblUserMsg.TabIndex = 46;
            // 
            // CMSHospitalEditor
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(866, 655);
            this.Controls.Add(this.btnLoadFromFile);
            this.Name = "CMSHospitalEditor";
            this.Text = "CMS Hospital Editor";
            this.Controls.SetChildIndex(this.WorkArea, 0);
            this.Controls.SetChildIndex(this.Buttons, 0);
            this.Controls.SetChildIndex(this.Banner, 0);
            this.Controls.SetChildIndex(this.btnLoadFromFile, 0);
            this.WorkArea.ResumeLayout(false);
            this.WorkArea.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Banner)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvHosp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvCMShopsital)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
