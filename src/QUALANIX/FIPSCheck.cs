/*
 * Builds a read-only summary screen of discharge records grouped by county FIPS code. The
 * constructor hides navigation, builds the controls, runs one aggregate query, binds the result to
 * the grid and then labels and sizes the grid columns by position. SQL errors are reported through
 * the logger, and the connection is disposed afterward whenever one was created.
 */
using System.Drawing; 
using System.ComponentModel; 
using System.Windows.Forms; 
using System.Data.SqlClient; 
using System.Data; 

namespace QUALANIX
{
	public class FIPSCheck : QIScreen
	{		

		private SqlConnection conn;

		#region Control Properties and Controls

		private Label lblInstructions;
		private DataGridView dgvData;

		private Container components = null;
		#endregion

		/// <summary>
		/// The RIGHT JOIN keeps every pstco group even when lookup_county has no matching
		/// fips_stco, so unmatched codes show a blank county name.
		/// </summary>
		string DataQuery = "SELECT county_desc, pstco, stays, charges, mean_LOS, min_year, max_year FROM lookup_county C RIGHT JOIN (SELECT pstco, count(row_number) as stays, sum(totchg) as charges, \r\n        avg(los) as mean_LOS, min(year) as min_year, max(year) as max_year  FROM discharge_main GROUP BY pstco) D ON fips_stco = pstco ORDER BY pstco";
		
		public FIPSCheck()
		{
			helpPage = Help.About_the_Software;

			// Only the Close button is left, since this screen is a single view.
			Buttons.BackBtn.Visible = false;
			Buttons.NextBtn.Visible = false;
			Buttons.CancelBtn.Text = "Close";
			
			
			try
			{
                InitializeComponent();

                conn = new SqlConnection(global.ExtractStringFromSS(global.dbSecureConnString));
				conn.Open();

				SqlCommand cmd = new SqlCommand(DataQuery, conn);

				SqlDataAdapter adap = new SqlDataAdapter(cmd);
				DataTable dt = new DataTable(); 
				adap.Fill(dt);

				dgvData.DataSource = dt;
				// Indexes 0 to 6 follow the SELECT column order, so changing that order would
				// mislabel the columns.
				dgvData.Columns[0].ReadOnly = true;
				dgvData.Columns[0].Width = 200;
				dgvData.Columns[0].HeaderText = "County";
				dgvData.Columns[1].ReadOnly = true;
				dgvData.Columns[1].Width = 60;
				dgvData.Columns[1].HeaderText = "FIPS";
				dgvData.Columns[2].ReadOnly = true;
				dgvData.Columns[2].Width = 80;
				dgvData.Columns[2].HeaderText = "Stays";
				dgvData.Columns[3].ReadOnly = true;
				dgvData.Columns[3].Width = 80;
				dgvData.Columns[3].HeaderText = "Total Charges";
				dgvData.Columns[4].ReadOnly = true;
				dgvData.Columns[4].Width = 80;
				dgvData.Columns[4].HeaderText = "Mean LOS";
				dgvData.Columns[5].ReadOnly = true;
				dgvData.Columns[5].Width = 80;
				dgvData.Columns[5].HeaderText = "Min Yr";
				dgvData.Columns[6].ReadOnly = true;
				dgvData.Columns[6].Width = 80;
				dgvData.Columns[6].HeaderText = "Max Yr";
			}
			catch (SqlException Ex)
			{
				global.Logger.ShowError(Ex);
			}
			finally
			{
				if (conn != null)
				{
					conn.Dispose();
				}
			}
			
		}

		
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Layout stays suspended until the grid and label are added to WorkArea.
		/// </summary>
		private void InitializeComponent()
		{
			this.dgvData = new System.Windows.Forms.DataGridView();
            this.lblInstructions = new System.Windows.Forms.Label();
            this.WorkArea.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Banner)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvData)).BeginInit();
            this.SuspendLayout();
            // 
            // WorkArea
            // 
            this.WorkArea.Controls.Add(this.lblInstructions);
            this.WorkArea.Controls.Add(this.dgvData);
            this.WorkArea.Size = new System.Drawing.Size(792, 567);
            // 
            // Buttons
            // 
            this.Buttons.Location = new System.Drawing.Point(0, 621);
            this.Buttons.Size = new System.Drawing.Size(792, 32);
            // 
            // Banner
            // 
            this.Banner.Size = new System.Drawing.Size(792, 46);
            // 
            // dgvData
            // 
            this.dgvData.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvData.Location = new System.Drawing.Point(17, 4);
            this.dgvData.Name = "dgvData";
            this.dgvData.Size = new System.Drawing.Size(751, 520);
            this.dgvData.TabIndex = 12;
            // 
            // lblInstructions
            // 
            this.lblInstructions.AutoSize = true;
            this.lblInstructions.Location = new System.Drawing.Point(38, 539);
            this.lblInstructions.Name = "lblInstructions";
            this.lblInstructions.Size = new System.Drawing.Size(440, 16);
            this.lblInstructions.TabIndex = 13;
            this.lblInstructions.Text = "Click the top left square in the grid above to select all rows for copy/paste.";
            // 
            // FIPSCheck
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
            this.BackColor = System.Drawing.Color.AliceBlue;
            this.ClientSize = new System.Drawing.Size(792, 653);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "FIPSCheck";
            this.Text = "Discharge Summary by FIPS";
            this.WorkArea.ResumeLayout(false);
            this.WorkArea.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Banner)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvData)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
