namespace QUALANIX
{
    partial class WCompositeMeasures
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label WindowTitle;
        private System.Windows.Forms.Label Instructions;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WCompositeMeasures));
            this.WindowTitle = new System.Windows.Forms.Label();
            this.Instructions = new System.Windows.Forms.Label();
            this.WorkArea.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Banner)).BeginInit();
            this.SuspendLayout();
            // 
            // ProgressPanel
            // 
            this.ProgressPanel.Size = new System.Drawing.Size(144, 469);
            // 
            // WorkArea
            // 
            this.WorkArea.AutoScroll = true;
            this.WorkArea.Controls.Add(this.Instructions);
            this.WorkArea.Controls.Add(this.WindowTitle);
            this.WorkArea.Location = new System.Drawing.Point(141, 48);
            this.WorkArea.Padding = new System.Windows.Forms.Padding(46);
            this.WorkArea.Size = new System.Drawing.Size(603, 469);
            // 
            // Buttons
            // 
            this.Buttons.Location = new System.Drawing.Point(0, 517);
            this.Buttons.Size = new System.Drawing.Size(744, 32);
            // 
            // Banner
            // 
            this.Banner.Size = new System.Drawing.Size(744, 46);
            // 
            // WindowTitle
            // 
            this.WindowTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.WindowTitle.Location = new System.Drawing.Point(74, 9);
            this.WindowTitle.Name = "WindowTitle";
            this.WindowTitle.Size = new System.Drawing.Size(320, 18);
            this.WindowTitle.TabIndex = 0;
            this.WindowTitle.Text = "Select Composite Indicators and Weights";
            // 
            // Instructions
            // 
            this.Instructions.Location = new System.Drawing.Point(8, 36);
            this.Instructions.Name = "Instructions";
            this.Instructions.Size = new System.Drawing.Size(507, 47);
            this.Instructions.TabIndex = 1;
            this.Instructions.Text = resources.GetString("Instructions.Text");
            // 
            // WCompositeMeasures
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.ClientSize = new System.Drawing.Size(744, 549);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "WCompositeMeasures";
            this.Text = "Select Composite Indicators";
            this.WorkArea.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Banner)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
