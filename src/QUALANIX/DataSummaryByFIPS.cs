/*
 * Displays a read-only summary per county from the FIPS_Imported table. When the form is first
 * shown it paints itself with the wait message and runs the query on the UI thread. It then binds
 * the result to the grid and swaps the wait message for the instructions label.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace QUALANIX
{
    public class DataSummaryByFIPS : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.DataGridView dgvData;
        private System.Windows.Forms.Label lblInstructions;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Label lblWait;
        private System.Data.SqlClient.SqlConnection conn;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.dgvData = new System.Windows.Forms.DataGridView();
            this.lblInstructions = new System.Windows.Forms.Label();
            this.btnClose = new System.Windows.Forms.Button();
            this.lblWait = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.dgvData)).BeginInit();
            this.SuspendLayout();
            // 
            // dgvData
            // 
            this.dgvData.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvData.Location = new System.Drawing.Point(37, 51);
            this.dgvData.Name = "dgvData";
            this.dgvData.Size = new System.Drawing.Size(729, 583);
            this.dgvData.TabIndex = 0;
            // 
            // lblInstructions
            // 
            this.lblInstructions.AutoSize = true;
            this.lblInstructions.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblInstructions.Location = new System.Drawing.Point(34, 17);
            this.lblInstructions.Name = "lblInstructions";
            this.lblInstructions.Size = new System.Drawing.Size(437, 16);
            this.lblInstructions.TabIndex = 1;
            this.lblInstructions.Text = "Click the top left square in the grid below to select all rows for copy/paste.";
            this.lblInstructions.Visible = false;
            // 
            // btnClose
            // 
            this.btnClose.BackColor = System.Drawing.Color.LightSteelBlue;
            this.btnClose.Location = new System.Drawing.Point(609, 12);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(116, 26);
            this.btnClose.TabIndex = 2;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = false;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // lblWait
            // 
            this.lblWait.AutoSize = true;
            this.lblWait.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblWait.ForeColor = System.Drawing.Color.Red;
            this.lblWait.Location = new System.Drawing.Point(12, 17);
            this.lblWait.Name = "lblWait";
            this.lblWait.Size = new System.Drawing.Size(318, 16);
            this.lblWait.TabIndex = 3;
            this.lblWait.Text = "Please wait while the county summary is produced...";
            // 
            // DataSummaryByFIPS
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.AliceBlue;
            this.ClientSize = new System.Drawing.Size(792, 646);
            this.Controls.Add(this.lblWait);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.lblInstructions);
            this.Controls.Add(this.dgvData);
            this.Name = "DataSummaryByFIPS";
            this.Text = "Data Summary by County FIPS";
            this.Shown += new System.EventHandler(this.DataSummaryByFIPS_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.dgvData)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Errors while building the controls are reported rather than thrown, so the form can
        /// still be created.
        /// </summary>
        public DataSummaryByFIPS()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                @global.Logger.ShowError(ex);
            }
        }
        /// <summary>
        /// The grid setup in ShowDataSummaryByFIPS depends on this column order, because headers
        /// and widths are set by position 0 to 6.
        /// </summary>
        private string DataQuery = "SELECT FIPS, County, stays, charges, mean_LOS, min_year, max_year FROM FIPS_Imported ORDER BY FIPS, County";

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void ShowDataSummaryByFIPS()
        {
            try
            {
                // The connection is kept in the conn field, and the command uses the short query
                // timeout from the options.
                conn = new SqlConnection(@global.dsn);
                conn.Open();
                SqlCommand cmd = new SqlCommand(DataQuery, conn);
                cmd.CommandTimeout = @global.options.QueryShortTimeout;
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                DataTable table = new DataTable();
                da.Fill(table);
                dgvData.DataSource = table;
                dgvData.Columns[0].ReadOnly = true;
                dgvData.Columns[0].Width = 60;
                dgvData.Columns[0].HeaderText = "FIPS";
                dgvData.Columns[1].ReadOnly = true;
                dgvData.Columns[1].Width = 200;
                dgvData.Columns[1].HeaderText = "County";
                dgvData.Columns[2].ReadOnly = true;
                dgvData.Columns[2].Width = 80;
                dgvData.Columns[2].HeaderText = "Discharges";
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
            catch
            {
                // Any failure, including a missing table, replaces the instructions text. The
                // Shown handler then makes that text visible, so the user sees this message
                // instead of a filled grid.
                lblInstructions.Text = "There are no FIPS data available";
            }
            finally
            {
                if (conn != null)
                {
                    conn.Dispose();
                }
            }
        }

        private void DataSummaryByFIPS_Shown(object sender, EventArgs e)
        {
            // Update forces the wait label to paint now; without it the form would stay blank
            // until the query returned.
            this.Update();
            ShowDataSummaryByFIPS();
            lblInstructions.Visible = true;
            lblWait.Visible = false;
        }
    }
}
