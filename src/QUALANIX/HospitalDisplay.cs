/*
 * Shows every row of discharge_hospital as name, masked name and id in a read-only grid. The grid
 * sits on a single-page QIScreen whose only button closes it, and the data is loaded once in the
 * constructor.
 */
using System.Data;
using System.Drawing;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace QUALANIX
{
    public class HospitalDisplay : QUALANIX.QIScreen
    {
        /// <summary>
        /// Opened and closed inside the constructor, and kept as a field so that Dispose can reach
        /// it afterwards.
        /// </summary>
        private System.Data.SqlClient.SqlConnection conn;
        private System.Windows.Forms.Label lblInstructions;

        private System.Windows.Forms.DataGridView dgvHospitals;
        private System.ComponentModel.Container components;

        public HospitalDisplay()

        {
            // Back and Next are hidden, so only the Cancel button, relabelled Close, remains.
            helpPage = Help.About_the_Software;
            Buttons.BackBtn.Visible = false;
            Buttons.NextBtn.Visible = false;
            Buttons.CancelBtn.Text = "Close";

            try
            {
                InitializeComponent();
                // The query text is already set here, because field initializers run before the
                // constructor body.
                conn = new SqlConnection(@global.ExtractStringFromSS(@global.dbSecureConnString));
                conn.Open();
                SqlCommand cmd = new SqlCommand(hospquery, conn);
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                DataTable table = new DataTable();
                // Fill loads every row of discharge_hospital into the table. The query has no
                // ORDER BY, so the rows come in whatever order the server returns.
                da.Fill(table);
                // The connection can close before binding because the filled DataTable needs no
                // open connection for the grid to display it.
                conn.Close();
                // Binding creates the columns in query order, so indexes 0 to 2 are the name
                // column, MaskedName and hospid. Reordering the query would put these headers and
                // widths on the wrong columns.
                dgvHospitals.DataSource = table;
                dgvHospitals.Columns[0].ReadOnly = true;
                dgvHospitals.Columns[0].Width = 440;
                dgvHospitals.Columns[0].HeaderText = "Hospital Name";
                dgvHospitals.Columns[1].ReadOnly = true;
                dgvHospitals.Columns[1].Width = 180;
                dgvHospitals.Columns[1].HeaderText = "Masked Hospital Name";
                dgvHospitals.Columns[2].ReadOnly = true;
                dgvHospitals.Columns[2].Width = 80;
                dgvHospitals.Columns[2].HeaderText = "Hospital ID";
                dgvHospitals.RowHeadersWidth = 24;

                

            }
            catch (SqlException ex)
            {                
                // Only SqlException is caught and reported here; any other exception leaves the
                // constructor.
                @global.Logger.ShowError(ex);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                // On success the constructor has already closed conn. Disposing it here covers the
                // path where an exception skipped that Close.
                if (conn != null)
                {
                    conn.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The grid and label go into the base class's WorkArea. The base Banner is shrunk to 1 by
        /// 1, so the work area starts near the top of the window.
        /// </summary>
        private void InitializeComponent()
        {
            this.dgvHospitals = new System.Windows.Forms.DataGridView();
            this.lblInstructions = new System.Windows.Forms.Label();
            this.WorkArea.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Banner)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvHospitals)).BeginInit();
            this.SuspendLayout();
            // 
            // WorkArea
            // 
            this.WorkArea.Controls.Add(this.lblInstructions);
            this.WorkArea.Controls.Add(this.dgvHospitals);
            this.WorkArea.Location = new System.Drawing.Point(0, 3);
            this.WorkArea.Size = new System.Drawing.Size(792, 612);
            // 
            // Buttons
            // 
            this.Buttons.Location = new System.Drawing.Point(0, 621);
            this.Buttons.Size = new System.Drawing.Size(792, 32);
            // 
            // Banner
            // 
            this.Banner.Size = new System.Drawing.Size(1, 1);
            // 
            // dgvHospitals
            // 
            this.dgvHospitals.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvHospitals.Location = new System.Drawing.Point(17, 4);
            this.dgvHospitals.Name = "dgvHospitals";
            this.dgvHospitals.Size = new System.Drawing.Size(751, 571);
            this.dgvHospitals.TabIndex = 12;
            // 
            // lblInstructions
            // 
            this.lblInstructions.AutoSize = true;
            this.lblInstructions.Location = new System.Drawing.Point(14, 585);
            this.lblInstructions.Name = "lblInstructions";
            this.lblInstructions.Size = new System.Drawing.Size(440, 16);
            this.lblInstructions.TabIndex = 13;
            this.lblInstructions.Text = "Click the top left square in the grid above to select all rows for copy/paste.";
            // 
            // HospitalDisplay
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
            this.BackColor = System.Drawing.Color.AliceBlue;           
            this.ClientSize = new System.Drawing.Size(792, 653);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "HospitalDisplay";
            this.Text = "Hospital Display";
            this.WorkArea.ResumeLayout(false);
            this.WorkArea.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Banner)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvHospitals)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// HospitalsMasked picks realname rather than name for the first column. Both forms build
        /// the masked name from web_id, so web_id 12 shows as Hospital 12.
        /// </summary>
        private string hospquery = (@global.options.HospitalsMasked
            ? "SELECT realname, 'Hospital ' + CAST(web_id AS varchar) AS MaskedName, hospid FROM discharge_hospital"
            : "SELECT name, 'Hospital ' + CAST(web_id AS varchar) AS MaskedName, hospid FROM discharge_hospital");
    }
}
