/*
 * View Measure Data: a read-only grid of the measure values that the Hospital Compare and QI
 * measure loaders put into web_data, with the measure's type and name from web_measures. The
 * query runs when the form is first shown.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace QUALANIX
{
    public class DataViewer : System.Windows.Forms.Form
    {
        private System.Windows.Forms.DataGridView dgvData;
        private System.Windows.Forms.Label lblInstructions;
        private System.Windows.Forms.Button btnClose;

        public DataViewer()
        {
            InitializeComponent();
            // The query runs on Shown rather than in the constructor, so the form and its "Reading
            // the measure data..." label are on screen while the fill runs. Shown is raised only
            // the first time the form is displayed.
            this.Shown += new EventHandler(DataViewer_Shown);
        }

        private void DataViewer_Shown(object sender, EventArgs e)
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(global.dsn))
                {
                    string sql = "SELECT wm.MeasureType, wd.MeasureCode, wm.WebName, wd.provider_ID, wd.Strat_ID, " +
                        "wd.observed_numerator, wd.observed_denominator, wd.observed_rate, wd.risk_adjusted_rate, " +
                        "wd.expected_rate, wd.Peer_Rating, wd.Nat_Rating " +
                        "FROM web_data wd JOIN web_measures wm ON wd.MeasureCode = wm.Code " +
                        "ORDER BY wm.MeasureType, wd.MeasureCode, wd.provider_ID, wd.Strat_ID";
                    // Fill opens the closed connection itself and closes it again, so no explicit
                    // Open is needed.
                    SqlDataAdapter da = new SqlDataAdapter(sql, conn);
                    da.SelectCommand.CommandTimeout = global.options.QueryLongTimeout;
                    DataTable dt = new DataTable();
                    da.Fill(dt);
                    // Binding the table lets the grid generate one column per selected field, in
                    // SELECT order and under the selected names.
                    dgvData.DataSource = dt;
                    lblInstructions.Text = dt.Rows.Count + " measure values loaded.";
                }
            }
            catch (Exception ex)
            {
                // On any failure the error is logged and shown, the grid stays empty, and the
                // label replaces the loading text.
                global.Logger.ShowError("Reading the measure data", ex);
                lblInstructions.Text = "The measure data could not be read.";
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void InitializeComponent()
        {
            this.dgvData = new System.Windows.Forms.DataGridView();
            this.lblInstructions = new System.Windows.Forms.Label();
            this.btnClose = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dgvData)).BeginInit();
            this.SuspendLayout();
            this.dgvData.AllowUserToAddRows = false;
            this.dgvData.ReadOnly = true;
            this.dgvData.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvData.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.dgvData.Location = new System.Drawing.Point(12, 51);
            this.dgvData.Name = "dgvData";
            this.dgvData.Size = new System.Drawing.Size(860, 583);
            this.lblInstructions.AutoSize = true;
            this.lblInstructions.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.lblInstructions.Location = new System.Drawing.Point(12, 17);
            this.lblInstructions.Name = "lblInstructions";
            this.lblInstructions.Text = "Reading the measure data...";
            this.btnClose.BackColor = System.Drawing.Color.LightSteelBlue;
            this.btnClose.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnClose.Location = new System.Drawing.Point(756, 12);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(116, 26);
            this.btnClose.Text = "Close";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            this.ClientSize = new System.Drawing.Size(884, 646);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.lblInstructions);
            this.Controls.Add(this.dgvData);
            this.Name = "DataViewer";
            this.Text = "View Measure Data";
            this.StartPosition = FormStartPosition.CenterParent;
            ((System.ComponentModel.ISupportInitialize)(this.dgvData)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
