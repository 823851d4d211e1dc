namespace QUALANIX
{
    partial class BenchmarkVolumeIndicator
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.IndicatorName = new System.Windows.Forms.Label();
            this.HospCount = new System.Windows.Forms.Label();
            this.HospMean = new System.Windows.Forms.Label();
            this.LitRange = new System.Windows.Forms.Label();
            this.LowerBound = new System.Windows.Forms.TextBox();
            this.UpperBound = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // IndicatorName
            // 
            this.IndicatorName.Location = new System.Drawing.Point(3, 3);
            this.IndicatorName.Name = "IndicatorName";
            this.IndicatorName.Size = new System.Drawing.Size(141, 23);
            this.IndicatorName.TabIndex = 0;
            this.IndicatorName.Text = "Indicator Name";
            // 
            // HospCount
            // 
            this.HospCount.Location = new System.Drawing.Point(168, 1);
            this.HospCount.Name = "HospCount";
            this.HospCount.Size = new System.Drawing.Size(54, 23);
            this.HospCount.TabIndex = 1;
            this.HospCount.Text = "999";
            // 
            // HospMean
            // 
            this.HospMean.Location = new System.Drawing.Point(228, 1);
            this.HospMean.Name = "HospMean";
            this.HospMean.Size = new System.Drawing.Size(54, 23);
            this.HospMean.TabIndex = 2;
            this.HospMean.Text = "999";
            // 
            // LitRange
            // 
            this.LitRange.Location = new System.Drawing.Point(301, 1);
            this.LitRange.Name = "LitRange";
            this.LitRange.Size = new System.Drawing.Size(73, 23);
            this.LitRange.TabIndex = 3;
            this.LitRange.Text = "999 - 999";
            // 
            // LowerBound
            // 
            this.LowerBound.Location = new System.Drawing.Point(427, 0);
            this.LowerBound.MaxLength = 5;
            this.LowerBound.Name = "LowerBound";
            this.LowerBound.Size = new System.Drawing.Size(80, 21);
            this.LowerBound.TabIndex = 4;
            // 
            // UpperBound
            // 
            this.UpperBound.Location = new System.Drawing.Point(534, 1);
            this.UpperBound.MaxLength = 5;
            this.UpperBound.Name = "UpperBound";
            this.UpperBound.Size = new System.Drawing.Size(80, 21);
            this.UpperBound.TabIndex = 5;
            // 
            // BenchmarkVolumeIndicator
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.UpperBound);
            this.Controls.Add(this.LowerBound);
            this.Controls.Add(this.LitRange);
            this.Controls.Add(this.HospMean);
            this.Controls.Add(this.HospCount);
            this.Controls.Add(this.IndicatorName);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "BenchmarkVolumeIndicator";
            this.Size = new System.Drawing.Size(634, 24);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label IndicatorName;
        private System.Windows.Forms.Label HospCount;
        private System.Windows.Forms.Label HospMean;
        private System.Windows.Forms.Label LitRange;
        public System.Windows.Forms.TextBox LowerBound;
        public System.Windows.Forms.TextBox UpperBound;

    }
}
