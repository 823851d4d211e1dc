/*
 * Shows the counties stored in FIPS_Imported, with their stays, charges and selected flag, in an
 * editable grid, and writes the user's edits back to that table when the wizard step completes.
 * The constructor fills a DataSet through an adapter and binds the DataSet's first table to the
 * grid. CompleteScreen later reuses the same adapter and DataSet, so both must stay alive for the
 * whole screen. Only rows the user changed are sent back.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;

namespace QUALANIX
{
    public class WebWizFIPS : GWizardScreen
    {
        #region Private Members
        private System.Data.SqlClient.SqlConnection conn;
        /// <summary>
        /// Holds the rows loaded in the constructor; the grid edits them in place, and
        /// CompleteScreen reads their change state.
        /// </summary>
        private DataSet ImportDS = new DataSet();
        /// <summary>
        /// Kept from the constructor so CompleteScreen can build update commands from its select
        /// statement.
        /// </summary>
        private System.Data.SqlClient.SqlDataAdapter ImportDA;

        private System.Windows.Forms.Label WindowTitleLabel;
        private Label lblDataNotReady;
        private Label lblYrQtrInstruct;
        private DataGridView dgvRegion;
        private Label lblRegionGrid;
        private Label lblStar;
        private System.ComponentModel.IContainer components;
        #endregion


        #region Constructors/Destructors/Initialization
        public WebWizFIPS()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();

            // Set the help page that is associated with this screen.
            helpPage = Help.Input_File_Format;

            // open a connection
            conn = new System.Data.SqlClient.SqlConnection(global.dsn);

            SqlDataReader dr = null;
            try
            {
                // The column order here fixes the grid indexes used below: 0 FIPS, 1 County, 2
                // stays, 3 charges, 4 selected.
                SqlCommand sc = new SqlCommand("SELECT FIPS, County, stays, charges, selected FROM FIPS_Imported ORDER BY FIPS", conn);
                ImportDA = new System.Data.SqlClient.SqlDataAdapter(sc);

                // Fill opens the closed connection and closes it again; if the query throws, the
                // grid stays unbound and the column setup is skipped.
                ImportDA.Fill(ImportDS);
                dgvRegion.DataSource = ImportDS.Tables[0];
                dgvRegion.Columns[0].ReadOnly = true;
                dgvRegion.Columns[0].Width = 65;
                dgvRegion.Columns[0].HeaderText = "FIPS";
                dgvRegion.Columns[1].ReadOnly = true;
                dgvRegion.Columns[1].Width = 200;
                dgvRegion.Columns[1].HeaderText = "County";
                dgvRegion.Columns[2].Width = 70;
                // The asterisks on Stays and Selected point to the note shown in lblStar under the
                // grid.
                dgvRegion.Columns[2].HeaderText = "Stays*";
                dgvRegion.Columns[2].Selected = true;
                dgvRegion.Columns[3].Width = 90;
                dgvRegion.Columns[3].HeaderText = "Charges";
                dgvRegion.Columns[3].Selected = true;
                dgvRegion.Columns[4].Width = 70;
                dgvRegion.Columns[4].HeaderText = "Selected*";
                dgvRegion.Columns[4].Selected = true;

                sc.Connection.Close();
            }
            catch (SqlException Ex)
            {
                global.Logger.ShowError(Ex);
            }

            finally
            {
                // close objects

                try
                {
                    if (dr != null)
                    {
                        dr.Close();
                    }

                    // Closes the connection if an exception left it open; any error while closing
                    // is ignored.
                    if (conn.State == ConnectionState.Open)
                    {
                        conn.Close();
                    }
                }
                catch
                {

                }
            }         
        
        }
        #endregion


        #region Actions
        /// <summary>
        /// Accepts any grid values, so no checks run before CompleteScreen saves them.
        /// </summary>
        public override bool ValidateUserInput()
        {
            return true;
        }

        public override void CompleteScreen()
        {

            try
            {
                
                // The builder attaches itself to the adapter and supplies the UPDATE command from
                // the select text, which Update needs because the adapter was built with a select
                // only.
                SqlCommandBuilder cb = new System.Data.SqlClient.SqlCommandBuilder(ImportDA);

                // GetChanges returns null when no row was edited, so Update is skipped if every
                // value is left as loaded.
                DataSet dsChangedWeb = ImportDS.GetChanges();
                if (dsChangedWeb != null)
                {
                    ImportDA.Update(dsChangedWeb);
                }

            }
            catch (SqlException Ex)
            {
                // A failed save is only reported, and base.CompleteScreen still runs.
                global.Logger.ShowError(Ex);
            }


            base.CompleteScreen();
        }

        #endregion


        #region Dispose
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion


        #region Designer Code
        private void InitializeComponent()
        {
            this.WindowTitleLabel = new System.Windows.Forms.Label();
            this.dgvRegion = new System.Windows.Forms.DataGridView();
            this.lblRegionGrid = new System.Windows.Forms.Label();
            this.lblStar = new System.Windows.Forms.Label();
            this.lblDataNotReady = new System.Windows.Forms.Label();
            this.lblYrQtrInstruct = new System.Windows.Forms.Label();
            this.WorkArea.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Banner)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvRegion)).BeginInit();
            this.SuspendLayout();
            // 
            // ProgressPanel
            // 
            this.ProgressPanel.Size = new System.Drawing.Size(144, 1596);
            // 
            // WorkArea
            // 
            this.WorkArea.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left;
            this.WorkArea.Controls.Add(this.lblYrQtrInstruct);
            this.WorkArea.Controls.Add(this.lblDataNotReady);
            this.WorkArea.Controls.Add(this.lblStar);
            this.WorkArea.Controls.Add(this.lblRegionGrid);
            this.WorkArea.Controls.Add(this.dgvRegion);
            this.WorkArea.Controls.Add(this.WindowTitleLabel);
            this.WorkArea.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.WorkArea.Padding = new System.Windows.Forms.Padding(46);
            this.WorkArea.Size = new System.Drawing.Size(722, 574);
            // 
            // Buttons
            // 
            this.Buttons.Location = new System.Drawing.Point(0, 623);
            this.Buttons.Size = new System.Drawing.Size(866, 32);
            // 
            // Banner
            // 
            this.Banner.Size = new System.Drawing.Size(1704, 46);
            // 
            // WindowTitleLabel
            //
            this.WindowTitleLabel.AutoSize = true;
            this.WindowTitleLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.WindowTitleLabel.Location = new System.Drawing.Point(12, 12);
            this.WindowTitleLabel.Name = "WindowTitleLabel";
            this.WindowTitleLabel.Size = new System.Drawing.Size(319, 20);
            this.WindowTitleLabel.TabIndex = 23;
            this.WindowTitleLabel.Text = "Select Counties to Present on Website";
            this.WindowTitleLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.WindowTitleLabel.DoubleClick += new System.EventHandler(this.WindowTitleLabel_DoubleClick);
            // 
            // dgvRegion
            // 
            this.dgvRegion.AllowUserToAddRows = false;
            this.dgvRegion.AllowUserToDeleteRows = false;
            this.dgvRegion.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvRegion.Location = new System.Drawing.Point(28, 84);
            this.dgvRegion.Name = "dgvRegion";
            this.dgvRegion.Size = new System.Drawing.Size(668, 458);
            this.dgvRegion.TabIndex = 28;
            // 
            // lblRegionGrid
            // 
            this.lblRegionGrid.AutoSize = true;
            this.lblRegionGrid.Location = new System.Drawing.Point(25, 62);
            this.lblRegionGrid.Name = "lblRegionGrid";
            this.lblRegionGrid.Size = new System.Drawing.Size(210, 16);
            this.lblRegionGrid.TabIndex = 29;
            this.lblRegionGrid.Text = "Counties encountered in your data";
            // 
            // lblStar
            // 
            this.lblStar.AutoSize = true;
            this.lblStar.Location = new System.Drawing.Point(29, 549);
            this.lblStar.Name = "lblStar";
            this.lblStar.Size = new System.Drawing.Size(410, 16);
            this.lblStar.TabIndex = 30;
            this.lblStar.Text = "* Change Selected value to \'N\' to remove counties from web pages. ";
            // 
            // lblDataNotReady
            // 
            this.lblDataNotReady.ForeColor = System.Drawing.Color.Red;
            this.lblDataNotReady.Location = new System.Drawing.Point(22, 36);
            this.lblDataNotReady.Name = "lblDataNotReady";
            this.lblDataNotReady.Size = new System.Drawing.Size(507, 16);
            this.lblDataNotReady.TabIndex = 32;
            this.lblDataNotReady.Text = "Your data has not been completely loaded and set up for processing.";
            this.lblDataNotReady.Visible = false;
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
            // WebWizFIPS
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(866, 655);
            this.Name = "WebWizFIPS";
            this.Text = "Website Wizard";
            this.WorkArea.ResumeLayout(false);
            this.WorkArea.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Banner)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvRegion)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private void WindowTitleLabel_DoubleClick(object sender, EventArgs e)
        {

        }
    }
}
