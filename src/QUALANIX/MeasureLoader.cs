/*
 * Lets the user pick an Access (.mdb) file and copies its measure, footnote and hospital data into
 * SQL Server tables. Clicking Load Data disables the button and calls Load_CMS_DB. Load_CMS_DB
 * opens a SQL Server connection from the global settings and empties Data_Hospital_Compare. It
 * then runs LoadTablesBulk, LoadFootnotesBulk and LoadHospitalsBulk in that order on the same
 * connection, records the result in global.options and flags matching topic measures. Each loader
 * opens its own Jet OLE DB connection to the file named in the Filename box, reads a table with a
 * data reader, turns each record into DataTable rows shaped like the destination table, and writes
 * them with SqlBulkCopy. Everything runs on the UI thread, so progress text goes through Log and
 * LogBold, and Application.DoEvents between batches keeps the window repainting.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Data;
using System.Drawing;
using System.IO;

namespace QUALANIX
{
    public partial class MeasureLoader : QIScreen
    {
        /// <summary>
        /// Read after each batch's Application.DoEvents in LoadTablesBulk. When it is true, the
        /// rows buffered for that batch are cleared without being written, and the section's count
        /// becomes -2.
        /// </summary>
        private bool StopMe = false;
        public int rowsRead;
        public int batch = 5000;                      // write to server every batch number of rows
        public int batchCheckPointInterval = 20000;
        public int maxRowsToLoad = 10000000;
        private string DataDir = global.ProgramFiles + @"BaseData\";
        private string ScriptsDir = global.ProgramFiles+@"SQLScripts\";

        /// <summary>
        /// Sets up the inherited button strip as a single-step screen. Ok, Back and Cancel are
        /// hidden, and Next is relabelled "Done" and made the form's AcceptButton, so pressing
        /// Enter triggers it. DialogResult starts as No.
        /// </summary>
        public MeasureLoader()
        {
            InitializeComponent();
            this.helpPage = Help.Program_Options;
            this.Buttons.Screen = this;
            this.Buttons.OkBtn.Visible = false;
            this.AcceptButton = this.Buttons.NextBtn;
            this.DialogResult = DialogResult.No;
            this.Buttons.NextBtn.Text = "Done";
            this.Buttons.BackBtn.Visible = false;
            this.Buttons.CancelBtn.Visible = false;
        }

        /// <summary>
        /// Builds a SqlClient connection string by plain concatenation. For example, MakeDSN("srv",
        /// "db", "1", "u", "p") gives "Data Source=srv;Initial Catalog=db;User Id=u;Password=p;".
        /// MakeDSN("srv", "db", "0", ...) gives "Data Source=srv;Initial Catalog=db;Integrated
        /// Security=SSPI", and login and pw are ignored in that case.
        /// </summary>
        public static string MakeDSN(string server, string db, string authType, string login, string pw)
        {
            // A null authType and the text "0" both choose Windows integrated security. Any other
            // value, including an empty string, chooses SQL login with the given credentials.
            if ((authType != null) && (!authType.Equals("0")))
            {
                return "Data Source=" + server + ";Initial Catalog=" + db + ";User Id=" + login + ";Password=" + pw + ";";
            }
            else
            {
                return "Data Source=" + server + ";Initial Catalog=" + db + ";Integrated Security=SSPI";
            }
        }

        #region IScreen Members

        /// <summary>
        /// Adds nothing beyond the base class. The data load runs from the Load Data button, not
        /// from completing the screen.
        /// </summary>
        public override void CompleteScreen()
        {
            base.CompleteScreen();
        }

        #endregion

        /// <summary>
        /// Write message to output window
        /// </summary>
        /// 
        public void Log(String msg)
        {
            // AppendText does not add a newline, so callers put "\n" in msg themselves.
            // ScrollToCaret and Refresh redraw the box right away, because the load runs on the UI
            // thread and would otherwise show nothing until it ends.
            this.LogWindow.AppendText(msg);
            this.LogWindow.ScrollToCaret();
            this.LogWindow.Refresh();
            // A bare "." goes only to the window and is kept out of the global log. Every other
            // message goes to both.
            if (!msg.Equals("."))
            {
                global.Logger.Log(msg);
            }
        }

        /// <summary>
        /// Write message to output window; Make the text bold and red
        /// </summary>
        /// 
        public void LogBold(String msg)
        {
            // Starts the highlighted text on a fresh line, whatever the previous Log call left at
            // the end of the box.
            this.LogWindow.AppendText("\n");
            // The current colour and font are saved here so they can be put back after the dark
            // red bold text. Later Log calls then append in the normal style.
            Color prev = this.LogWindow.SelectionColor;
            Font fontprev = this.LogWindow.SelectionFont;

            this.LogWindow.SelectionColor = Color.DarkRed;
            this.LogWindow.SelectionFont = new Font(fontprev, FontStyle.Bold);
            this.LogWindow.AppendText(msg+"\n");

            this.LogWindow.SelectionColor = prev;
            this.LogWindow.SelectionFont = fontprev;
            // Unlike Log, this always forwards the message to the global logger, with no filter
            // for "." progress dots.
            global.Logger.Log(msg);
            this.LogWindow.ScrollToCaret();
        }

        /// <summary>
        /// Runs the full load and returns true on success. It empties Data_Hospital_Compare, then
        /// calls LoadTablesBulk, LoadFootnotesBulk and LoadHospitalsBulk in that order on one open
        /// SqlConnection, which the bulk copies share. It stores the outcome in
        /// global.options.LoadedCMS and marks topic measures selected. A -1 from LoadTablesBulk or
        /// any exception sets LoadedCMS to 0 and returns false.
        /// </summary>
        private Boolean Load_CMS_DB()
        {
            SqlConnection conn = null;
            // LoadTablesBulk reads this array by index and expects a fixed field layout for each
            // position. For example, index 0 must have 10 fields and index 12 must have 5.
            // Reordering the entries or inserting a new one changes which parsing rules apply to
            // which table.
            String[] Tables = new String[] {
                                            "dbo_vwHQI_HOSP_MORTALITY_READM_XWLK" ,
                                            "dbo_vwHQI_STATE_MORTALITY_READM_SCRE" ,
                                            "dbo_vwHQI_US_NATIONAL_MORTALITY_READM_RATE",
                                            "dbo_vwHQI_HOSP_MSR_XWLK",
                                            "dbo_vwHQI_STATE_MSR_AVG",
                                            "dbo_vwHQI_PCTL_MSR_XWLK",
                                            "dbo_vwHQI_HOSP_STRUCTURAL_XWLK",
                                            "dbo_vwHQI_HOSP_HCAHPS_MSR",
                                            "dbo_vwHQI_STATE_HCAHPS_MSR",
                                            "dbo_vwHQI_US_NATIONAL_HCAHPS_MSR",
                                            "dbo_vwHQI_HOSP_IMG_XWLK",
                                            "dbo_vwHQI_STATE_IMG_AVG",
                                            "dbo_vwHQI_US_NATIONAL_IMG_AVG"
                                         };

            try
            {
                // The connection string comes from global.dbSecureConnString after passing through
                // global.ExtractStringFromSS. This connection is handed to every loader below.
                conn = new System.Data.SqlClient.SqlConnection(global.ExtractStringFromSS(global.dbSecureConnString));
                conn.Open();

                // The destination must be empty before LoadTablesBulk runs, because that method
                // only appends rows. The empty table also means its schema query brings back
                // columns and no data rows.
                SqlCommand cmd = new SqlCommand("TRUNCATE TABLE Data_Hospital_Compare", conn);
                cmd.CommandTimeout = global.options.QueryShortTimeout;
                int count = cmd.ExecuteNonQuery();

                count = LoadTablesBulk(Tables, conn);
                // Only -1 stops the load here. Any other result, including the -2 that
                // LoadTablesBulk returns after a stop, carries on to footnotes and hospitals.
                if (count == -1)
                {
                    global.options.LoadedCMS = 0;
                    global.options.SaveCMSLoadToDatabase();
                    return false;
                }
                // The footnote count is overwritten on the next line. The value saved to LoadedCMS
                // is the hospital count, or -1 if LoadHospitalsBulk failed.
                count = LoadFootnotesBulk(conn);
                count = LoadHospitalsBulk(conn);

                global.options.LoadedCMS = count;
                global.options.SaveCMSLoadToDatabase();

                // make selected = 'Y' for default CMS measures present in CMS Hospital data
                cmd = new SqlCommand("UPDATE web_topic_measures SET is_selected = 'Y' FROM web_topic_measures JOIN web_measures ON Code = M_Code AND ([Source] = 'CMS')", conn);
                // Sets is_selected to 'Y' on every web_topic_measures row whose Code matches an
                // M_Code in web_measures with Source 'CMS'. The number of affected rows is not
                // used.
                count = cmd.ExecuteNonQuery();

                Log("\nDONE with load process.\n");


                conn.Close();
                return true;
            }
            catch (Exception ex)
            {
                // Catches exceptions thrown directly in this method, such as a failed connection
                // open or a failed truncate or update. The loaders catch most of their own errors
                // and report them as -1 instead.
                global.Logger.ShowError(ex);
                global.options.LoadedCMS = 0;
                global.options.SaveCMSLoadToDatabase();
                return false;
            }
            finally
            {
                // Runs on every exit, including the early false return and the catch path. This
                // re-enables the Load Data button that btnLoadData_Click disabled. Calling Close
                // on a connection that is already closed is harmless.
                if (conn != null) conn.Close();
                btnLoadData.Enabled = true;
            }
        }

        /// <summary>
        /// Maps a condition text to a category number by its leading words. "Heart Failure ..."
        /// gives 2, "Surgical ..." gives 4, and anything unmatched, including an empty string,
        /// gives 0. The checks are case-sensitive prefix tests, tried in order.
        /// </summary>
        int getCondition(String s)
        {
            if (s.StartsWith("Heart Attack")) return 1;
            if (s.StartsWith("Heart Failure")) return 2;
            if (s.StartsWith("Pneumonia")) return 3;
            if (s.StartsWith("Surgical")) return 4;
            if (s.StartsWith("Children")) return 5;
            return 0;
        }

        /// <summary>
        /// Reads the thirteen tables in Tables from the .mdb file, working from index 12 down to 0.
        /// It converts each record into one or two rows of Data_Hospital_Compare and bulk-copies
        /// them in batches of `batch` source records. It also rebuilds the non-30DAY entries of
        /// Measures from tables 12, 9, 6 and 5. Because count is reset for each section, the return
        /// value is the count from the last section read, -2 if that last section was stopped, or
        /// -1 on any open, read, layout or conversion error.
        /// </summary>
        private int LoadTablesBulk(String[] Tables, SqlConnection conn)
        {
            // Used only to get the destination's column layout. Load_CMS_DB has just truncated the
            // table, so dt1 receives no rows, and NewRow produces rows whose columns line up by
            // position with Data_Hospital_Compare.
            string dataBaseSql = "SELECT * from Data_Hospital_Compare where MeasureCode = ''";
            int count = 0;
            int filelen = 0;
            bool reject = false;
            System.Data.SqlClient.SqlBulkCopy copy = null;
            OleDbConnection OLEDB_conn = null;
            OleDbDataReader reader = null;

            try
            {
                DataTable dt1 = new System.Data.DataTable();
                SqlDataAdapter da = new System.Data.SqlClient.SqlDataAdapter(dataBaseSql, conn);
                da.Fill(dt1);

                // filelen is used only in the rejection message at the end.
                filelen = dt1.Columns.Count;

                DataRow dr;
                // No column mappings are set, so SqlBulkCopy matches DataTable columns to table
                // columns by position. Every dr[n] below therefore depends on dt1 keeping the
                // destination's column order.
                copy = new SqlBulkCopy(conn);
                copy.DestinationTableName = "Data_Hospital_Compare";

                // Clears the Measures entries this method is about to re-insert. Rows whose code
                // starts with 30DAY are kept, since none of the sections below add those codes to
                // Measures.
                SqlCommand addmeas = new SqlCommand(@"  DELETE FROM [Measures] WHERE [MeasureCode] NOT LIKE '30DAY%'", conn);
                int dummy = addmeas.ExecuteNonQuery();

                // The Jet 4.0 OLE DB provider opens the Access file at whatever path the Filename
                // box holds. A missing or non-.mdb file fails at Open below.
                String OLEDB_sql = @"Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Filename.Text;
                OleDbCommand comm;
                String sql = null;

                try
                {
                    // Returning -1 from inside the outer try still runs the outer finally, which
                    // closes the reader, the OLE DB connection and the bulk copy.
                    OLEDB_conn = new OleDbConnection(OLEDB_sql);
                    OLEDB_conn.Open();
                }
                catch (Exception e)
                {
                    global.Logger.ShowError("Cannot open CMS Database", e);
                    return -1;
                }

                #region RHQDAPU External Dimension - Services(Structural) - Mort30_Imm_AMI_HF_PN_SurgComp (6),
                // US and Top10 measures - Table[12] - 5 fields
                // create new DB rows for US and Top10
                // 0 Nation_name       1 _measure_id             2 measure descr         3 nation rate (%)        4 top10%


                Log("Reading Table [" + Tables[12] + "] ...");

                // Table 12: each source record produces two rows, one labelled "US" that takes
                // field 3 as its value and one labelled "TOP10" that takes field 4. Both rows get
                // category 6.
                sql = @"SELECT * FROM [" + Tables[12] + "]";

                try
                {
                    comm = new OleDbCommand(sql, OLEDB_conn);
                    reader = comm.ExecuteReader();
                }
                catch (Exception e)
                {
                    global.Logger.ShowError("Cannot read CMS Table " + Tables[12], e);
                    return -1;
                }

                // Every section checks the field count before reading, because the fields are read
                // by position. A changed layout is reported and returns -1 instead of putting
                // values in the wrong columns.
                if (reader.FieldCount != 5)
                {
                    global.Logger.ShowError("Unexpected field count " + reader.FieldCount + " in table " + Tables[12]);
                    return -1;
                }

                count = 0;
                // The inherited CancelPressed flag ends the read loop early. The rows already
                // buffered are still written by the final flush after the loop, unless StopMe is
                // set.
                while (!CancelPressed && reader.Read())
                {
                    dr = dt1.NewRow();
                    dr[0] = "US";
                    dr[1] = 6;  // Complications_Services                
                    // Underscores in measure codes become hyphens, so a code such as "ABC_1" is
                    // stored as "ABC-1". Tables 12, 11, 10, 5, 4 and 3 do the same.
                    dr[2] = reader[1].ToString().Trim().Replace("_", "-");
                    // A null rate is stored as -1. Any other value must convert to a double, or
                    // the exception ends the whole method with -1.
                    dr[4] = reader.IsDBNull(3) ? -1 : Convert.ToDouble(reader[3]);
                    dr[3] = 0;
                    dr[5] = 0;
                    dr[6] = 0.0f;
                    dr[7] = 0.0f;
                    dt1.Rows.Add(dr);

                    dr = dt1.NewRow();
                    dr[0] = "TOP10";
                    dr[1] = 6;  // Complications_Services              
                    dr[2] = reader[1].ToString().Trim().Replace("_", "-");
                    dr[4] = reader.IsDBNull(4) ? -1 : Convert.ToDouble(reader[4]);
                    dr[3] = 0;
                    dr[5] = 0;
                    dr[6] = 0.0f;
                    dr[7] = 0.0f;
                    dt1.Rows.Add(dr);

                    // count counts source records, but each record adds two rows here. With batch
                    // = 5000, the flush at count 5000 therefore writes 10,000 rows.
                    count++;
                    // use different insert string to do one row at a time
                    String measName = reader[2].ToString().Trim();
                    // The Measures row is inserted right away with a parameterised command,
                    // outside the bulk copy. Names longer than 199 characters are cut to their
                    // first 199, so a 250-character name keeps characters 0 to 198.
                    addmeas = new SqlCommand("INSERT into Measures (MeasureCode, MeasureName) Values(@MeasureCode, @MeasureName)", conn);
                    addmeas.Parameters.AddWithValue("@MeasureCode", reader[1].ToString().Trim().Replace("_", "-"));
                    addmeas.Parameters.AddWithValue("@MeasureName", measName.Length > 199 ? measName.Substring(0, 199) : measName);
                    dummy = addmeas.ExecuteNonQuery();

                    //write to the table
                    if ((count % batch) == 0)
                    {
                        // Pumps pending window messages so the form repaints and clicks are
                        // handled during the long UI-thread loop. This is also what lets
                        // CancelPressed or StopMe change while the loop runs.
                        System.Windows.Forms.Application.DoEvents();
                        if (this.StopMe == true)
                        {
                            count = -2;
                            reject = true;
                        }
                        else
                        {
                            // Writes the buffered rows, and the next line empties dt1 so the same
                            // rows are not sent again. Memory therefore stays at about one batch.
                            copy.WriteToServer(dt1);
                        }
                        dt1.Clear();
                    }

                }

                //write to the table
                System.Windows.Forms.Application.DoEvents();
                // Writes whatever is left after the last full batch. For example, 12,345 records
                // with batch 5000 flush at 5000 and 10000, and the remaining 2,345 are written
                // here. If StopMe is set, the remainder is dropped and count becomes -2.
                if (this.StopMe == true)
                {
                    count = -2;
                }
                else
                {
                    copy.WriteToServer(dt1);
                }
                dt1.Clear();

                // Each section assigns a new reader to the same variable, and the finally block
                // closes only the last one. So each section closes its own reader before the next
                // ExecuteReader.
                reader.Close();
                Log("Loaded " + count.ToString() + " rows.\n");
                #endregion

                #region HQN_Hospitals (3) - Mortality -- Readmission -- Complications
                // state measures - Table[11] - 5 fields

                Log("Reading Table [" + Tables[11] + "] ...");

                // Table 11: one row per record, keyed by the value in field 0, with category 6 and
                // the code from field 2.
                sql = @"SELECT * FROM [" + Tables[11] + "]";

                try
                {
                    comm = new OleDbCommand(sql, OLEDB_conn);
                    reader = comm.ExecuteReader();
                }
                catch (Exception e)
                {
                    global.Logger.ShowError("Cannot read CMS Table " + Tables[11], e);
                    return -1;
                }

                if (reader.FieldCount != 5)
                {
                    global.Logger.ShowError("Unexpected field count " + reader.FieldCount + " in table " + Tables[11]);
                    return -1;
                }

                count = 0;
                while (!CancelPressed && reader.Read())
                {
                    int ival;
                    string tpstr;

                    dr = dt1.NewRow();
                    ival = 6; // Outcomes_Complications
                    tpstr = reader[3].ToString().Trim();

                    string meascd = reader[2].ToString().Trim().Replace("_", "-");

                    dr[0] = reader[0];
                    dr[1] = ival;  // Outcomes_Complications
                    dr[2] = meascd;
                    dr[3] = 0;

                    // Field 4 rules: null or empty gives 0.0, and text starting with "N" gives
                    // -1.0. Otherwise the text is parsed, so "12.5" becomes 12.5.
                    if (reader.IsDBNull(4) || (reader[4].ToString().Length == 0))
                    {
                        dr[4] = 0.0f;
                    }
                    else
                    {
                        tpstr = reader[4].ToString().Trim();
                        if (tpstr.StartsWith("N"))
                        {
                            dr[4] = -1.0f;
                        }
                        else
                        {
                            dr[4] = Convert.ToDouble(tpstr);
                        }
                    }

                    dr[5] = 0;
                    dr[6] = 0.0f;
                    dr[7] = 0.0f;

                    dt1.Rows.Add(dr);

                    count++;

                    //write to the table
                    if ((count % batch) == 0)
                    {
                        System.Windows.Forms.Application.DoEvents();
                        if (this.StopMe == true)
                        {
                            count = -2;
                            reject = true;
                        }
                        else
                        {
                            copy.WriteToServer(dt1);
                        }
                        dt1.Clear();
                    }
                }

                //write to the table
                System.Windows.Forms.Application.DoEvents();
                if (this.StopMe == true)
                {
                    count = -2;
                }
                else
                {
                    copy.WriteToServer(dt1);
                }
                dt1.Clear();

                reader.Close();

                Log("Loaded " + count.ToString() + " rows.\n");
                #endregion

                #region HQN_Hospitals (3) - Mortality -- Readmission -- Complications
                // Hospital measures - Table[10] - 9 fields

                Log("Reading Table [" + Tables[10] + "] ...");

                // Table 10: hospital-level rows with category 6. The code comes from field 4, the
                // value from field 6 and the count-like value from field 7.
                sql = @"SELECT * FROM [" + Tables[10] + "]";

                try
                {
                    comm = new OleDbCommand(sql, OLEDB_conn);
                    reader = comm.ExecuteReader();
                }
                catch (Exception e)
                {
                    global.Logger.ShowError("Cannot read CMS Table " + Tables[10], e);
                    return -1;
                }

                if (reader.FieldCount != 9)
                {
                    global.Logger.ShowError("Unexpected field count " + reader.FieldCount + " in table " + Tables[10]);
                    return -1;
                }

                count = 0;
                while (!CancelPressed && reader.Read())
                {
                    int nday = 6;    // Outcomes_Complications
                    String conv = reader[4].ToString().Trim().Replace("_", "-");
                    // avoid conversion error
                    String tp1 = (String)reader[0];
                    // The cast to String throws if field 0 is null, and the outer catch then ends
                    // the method with -1.
                    dr = dt1.NewRow();

                    // Drops the first and last characters when the value starts with a quote, so
                    // "'123456'" becomes "123456". Values without a leading quote are kept as they
                    // are.
                    if (tp1.StartsWith("'"))
                    {
                        dr[0] = tp1.Substring(1, tp1.Length - 2);
                    }
                    else
                    {
                        dr[0] = tp1;
                    }
                    dr[1] = nday;   // Outcomes_Complications
                    dr[2] = conv;
                    dr[3] = 0;

                    // Tables 10, 5, 3 and 0 fill column 8, with an empty string here. The other
                    // sections leave it unset.
                    dr[8] = "";

                    // A null value or text starting with "N" gives -1.0. Anything else must parse
                    // as a double.
                    if (reader.IsDBNull(6) || reader[6].ToString().Trim().StartsWith("N"))
                    {
                        dr[4] = -1.0f;
                    }
                    else
                    {
                        dr[4] = Convert.ToDouble(reader[6].ToString().Trim());
                    }

                    // Null or empty gives 0, "N..." gives -1, and anything else must parse as an
                    // integer, so "87" becomes 87 and "87.5" throws.
                    if (reader.IsDBNull(7) || (reader[7].ToString().Length == 0))
                    {
                        dr[5] = 0;
                    }
                    else
                    {
                        conv = reader[7].ToString().Trim();
                        if (conv.StartsWith("N"))
                        {
                            dr[5] = -1;
                        }
                        else
                        {
                            dr[5] = Convert.ToInt32(conv);
                        }
                    }

                    dr[6] = 0.0f;
                    dr[7] = 0.0f;

                    dt1.Rows.Add(dr);

                    count++;

                    //write to the table
                    if ((count % batch) == 0)
                    {
                        System.Windows.Forms.Application.DoEvents();
                        if (this.StopMe == true)
                        {
                            count = -2;
                            reject = true;
                        }
                        else
                        {
                            copy.WriteToServer(dt1);
                        }
                        dt1.Clear();
                    }
                }

                //write to the table
                System.Windows.Forms.Application.DoEvents();
                if (this.StopMe == true)
                {
                    count = -2;
                }
                else
                {
                    copy.WriteToServer(dt1);
                }
                dt1.Clear();

                reader.Close();

                Log("Loaded " + count.ToString() + " rows.\n");
                #endregion

                #region RHQDAPU External Dimension -- Services(Structural)
                // US Nation measures - Table[9] - 4 fields

                Log("Reading Table [" + Tables[9] + "] ...");

                // Table 9: national rows labelled "US" with category 0. Unlike tables 12 to 10,
                // the code in field 0 is used with its underscores unchanged.
                sql = @"SELECT * FROM [" + Tables[9] + "]";

                try
                {
                    comm = new OleDbCommand(sql, OLEDB_conn);
                    reader = comm.ExecuteReader();
                }
                catch (Exception e)
                {
                    global.Logger.ShowError("Cannot read CMS Table " + Tables[9], e);
                    return -1;
                }

                if (reader.FieldCount != 4)
                {
                    global.Logger.ShowError("Unexpected field count " + reader.FieldCount + " in table " + Tables[9]);
                    return -1;
                }

                count = 0;
                while (!CancelPressed && reader.Read())
                {
                    dr = dt1.NewRow();
                    dr[0] = "US";
                    dr[1] = 0;     // services structural measures
                    dr[2] = reader[0].ToString().Trim();
                    dr[4] = reader.IsDBNull(3) ? -1 : Convert.ToDouble(reader[3]);
                    dr[3] = 0;
                    dr[5] = 0;
                    dr[6] = 0.0f;
                    dr[7] = 0.0f;
                    dt1.Rows.Add(dr);
                    count++;

                    // Each record adds a Measures entry whose name joins fields 1 and 2 with a
                    // single space. For example, "A" and "B" become "A B".
                    addmeas = new SqlCommand("INSERT into Measures (MeasureCode, MeasureName) Values(@MeasureCode, @MeasureName)", conn);
                    addmeas.Parameters.AddWithValue("@MeasureCode", reader[0].ToString().Trim());
                    addmeas.Parameters.AddWithValue("@MeasureName", reader[1].ToString().Trim() + " " + reader[2].ToString().Trim());
                    dummy = addmeas.ExecuteNonQuery();

                    //write to the table
                    if ((count % batch) == 0)
                    {
                        System.Windows.Forms.Application.DoEvents();
                        if (this.StopMe == true)
                        {
                            count = -2;
                            reject = true;
                        }
                        else
                        {
                            copy.WriteToServer(dt1);
                        }
                        dt1.Clear();
                    }
                }

                //write to the table
                System.Windows.Forms.Application.DoEvents();
                if (this.StopMe == true)
                {
                    count = -2;
                }
                else
                {
                    copy.WriteToServer(dt1);
                }
                dt1.Clear();

                reader.Close();

                Log("Loaded " + count.ToString() + " rows.\n");
                #endregion

                #region RHQDAPU External Dimension -- Services(Structural)
                // state measures - Table[8] - 5 fields

                Log("Reading Table [" + Tables[8] + "] ...");

                // Table 8: state-level rows with category 0. The code comes from field 2, and the
                // value is the double in field 4, or -1 if it is null.
                sql = @"SELECT * FROM [" + Tables[8] + "]";

                try
                {
                    comm = new OleDbCommand(sql, OLEDB_conn);
                    reader = comm.ExecuteReader();
                }
                catch (Exception e)
                {
                    global.Logger.ShowError("Cannot read CMS Table " + Tables[8], e);
                    return -1;
                }

                if (reader.FieldCount != 5)
                {
                    global.Logger.ShowError("Unexpected field count " + reader.FieldCount + " in table " + Tables[8]);
                    return -1;
                }

                count = 0;
                while (!CancelPressed && reader.Read())
                {
                    String conv;

                    conv = reader[2].ToString().Trim();

                    dr = dt1.NewRow();

                    dr[0] = reader[0];
                    dr[1] = 0;  // services structural measure
                    dr[2] = conv;
                    dr[3] = 0;
                    dr[4] = reader.IsDBNull(4) ? -1 : Convert.ToDouble(reader[4]);
                    dr[5] = 0;
                    dr[6] = 0.0f;
                    dr[7] = 0.0f;

                    dt1.Rows.Add(dr);

                    count++;
                    //write to the table
                    if ((count % batch) == 0)
                    {
                        System.Windows.Forms.Application.DoEvents();
                        if (this.StopMe == true)
                        {
                            count = -2;
                            reject = true;
                        }
                        else
                        {
                            copy.WriteToServer(dt1);
                        }
                        dt1.Clear();
                    }
                }

                //write to the table
                System.Windows.Forms.Application.DoEvents();
                if (this.StopMe == true)
                {
                    count = -2;
                }
                else
                {
                    copy.WriteToServer(dt1);
                }
                dt1.Clear();
                reader.Close();

                Log("Loaded " + count.ToString() + " rows.\n");
                #endregion

                #region HQN_Hospitals (3) - Mortality -- Readmission_AMI
                // Hospital measures - Table[7] - at least 9 fields

                Log("Reading Table [" + Tables[7] + "] ...");

                // Table 7 accepts 9 or more fields, unlike the exact counts checked elsewhere.
                // Only fields 0, 2, 5, 6 and 7 are read.
                sql = @"SELECT * FROM [" + Tables[7] + "]";

                try
                {
                    comm = new OleDbCommand(sql, OLEDB_conn);
                    reader = comm.ExecuteReader();
                }
                catch (Exception e)
                {
                    global.Logger.ShowError("Cannot read CMS Table " + Tables[7], e);
                    return -1;
                }

                if (reader.FieldCount < 9)
                {
                    global.Logger.ShowError("Unexpected field count " + reader.FieldCount + " in table " + Tables[7]);
                    return -1;
                }

                count = 0;
                while (!CancelPressed && reader.Read())
                {
                    String conv, conv2, conv3;

                    conv = reader[6].ToString().Trim();
                    conv2 = reader[2].ToString().Trim();
                    // avoid conversion error
                    String tp1;
                    tp1 = (String)reader[0];

                    dr = dt1.NewRow();
                    if (tp1.StartsWith("'"))
                    {
                        dr[0] = tp1.Substring(1, tp1.Length - 2);
                    }
                    else
                    {
                        dr[0] = tp1;
                    }
                    dr[1] = 0;  // HQN_Hospitals and outcomes.Mortality_Readmission_imm
                    dr[2] = conv2;
                    // Column 3 is coded from the leading text of field 6: "300..." gives 3,
                    // "Between..." gives 2, "Fewer..." gives 1, and anything else gives 0.
                    dr[3] = conv.StartsWith("300") ? 3 : conv.StartsWith("Between") ? 2 : conv.StartsWith("Fewer") ? 1 : 0;
                    conv3 = reader[5].ToString().Trim();
                    // An empty value or text starting with "N" gives -1, so "N/A" becomes -1 and
                    // "4.2" becomes 4.2.
                    dr[4] = (conv3.Length == 0 || conv3.StartsWith("N")) ? -1 : Convert.ToDouble(conv3);
                    // A null gives -1. A non-numeric value throws, and the method then returns -1.
                    dr[5] = reader.IsDBNull(7) ? -1 : Convert.ToInt32(reader[7]);
                    dr[6] = 0.0f;
                    dr[7] = 0.0f;

                    dt1.Rows.Add(dr);

                    count++;
                    //write to the table
                    if ((count % batch) == 0)
                    {
                        System.Windows.Forms.Application.DoEvents();
                        if (this.StopMe == true)
                        {
                            count = -2;
                            reject = true;
                        }
                        else
                        {
                            copy.WriteToServer(dt1);
                        }
                        dt1.Clear();
                    }
                }

                //write to the table
                System.Windows.Forms.Application.DoEvents();
                if (this.StopMe == true)
                {
                    count = -2;
                }
                else
                {
                    copy.WriteToServer(dt1);
                }
                dt1.Clear();

                reader.Close();

                Log("Loaded " + count.ToString() + " rows.\n");
                #endregion

                #region RHQDAPU External Dimension -- Services(Structural)
                // Hospital measures - Table[6] - 5 fields

                Log("Reading Table [" + Tables[6] + "] ...");

                // Table 6: one row per record with category 0. No value is stored, and column 3
                // holds a response code derived from field 4.
                sql = @"SELECT * FROM [" + Tables[6] + "]";

                try
                {
                    comm = new OleDbCommand(sql, OLEDB_conn);
                    reader = comm.ExecuteReader();
                }
                catch (Exception e)
                {
                    global.Logger.ShowError("Cannot read CMS Table " + Tables[6], e);
                    return -1;
                }

                if (reader.FieldCount != 5)
                {
                    global.Logger.ShowError("Unexpected field count " + reader.FieldCount + " in table " + Tables[6]);
                    return -1;
                }

                count = 0;
                while (!CancelPressed && reader.Read())
                {
                    int nday;
                    string conv2, tp1;

                    conv2 = reader[2].ToString().Trim();
                    String toexp;
                    toexp = reader[4].ToString().Trim();
                    // "Not" must be tested before "No", because "Not..." also starts with "No" and
                    // would otherwise get 7. "Yes..." and "No..." both give 7, "Does..." gives 6,
                    // "Not..." gives 5, and anything else gives 8.
                    nday = toexp.StartsWith("Not") ? 5 : toexp.StartsWith("Does") ? 6 : toexp.StartsWith("Yes") ? 7 : toexp.StartsWith("No") ? 7 : 8;

                    tp1 = (String)reader[0];

                    dr = dt1.NewRow();
                    if (tp1.StartsWith("'"))
                    {
                        dr[0] = tp1.Substring(1, tp1.Length - 2);
                    }
                    else
                    {
                        dr[0] = tp1;
                    }
                    dr[1] = 0;      // services structural measures
                    dr[2] = conv2;
                    dr[3] = nday;   // response question or rest
                    dr[4] = 0.0f;
                    dr[5] = 0;
                    dr[6] = 0.0f;
                    dr[7] = 0.0f;

                    dt1.Rows.Add(dr);

                    count++;

                    // Only the first record's code and name are added to Measures, so this table
                    // adds at most one Measures entry.
                    if (count == 1)
                    {
                        addmeas = new SqlCommand("INSERT into Measures (MeasureCode, MeasureName) Values(@MeasureCode, @MeasureName)", conn);
                        addmeas.Parameters.AddWithValue("@MeasureCode", reader[2].ToString().Trim());
                        addmeas.Parameters.AddWithValue("@MeasureName", reader[3].ToString().Trim());
                        dummy = addmeas.ExecuteNonQuery();
                    }

                    //write to the table
                    if ((count % batch) == 0)
                    {
                        System.Windows.Forms.Application.DoEvents();
                        if (this.StopMe == true)
                        {
                            count = -2;
                            reject = true;
                        }
                        else
                        {
                            copy.WriteToServer(dt1);
                        }
                        dt1.Clear();
                    }
                }

                //write to the table
                System.Windows.Forms.Application.DoEvents();
                if (this.StopMe == true)
                {
                    count = -2;
                }
                else
                {
                    copy.WriteToServer(dt1);
                }
                dt1.Clear();

                reader.Close();

                Log("Loaded " + count.ToString() + " rows.\n");
                #endregion

                #region HQN_Hospitals (7) - Mortality -- Readmission -- Complications
                // National and Top 10% measures - Table[5] - 5 fields
                Log("Reading Table [" + Tables[5] + "] ...");

                // Table 5: national and top-10% rows. The location label comes from field 3, the
                // category from the condition text in field 1, and the code from field 2.
                sql = @"SELECT * FROM [" + Tables[5] + "]";

                try
                {
                    comm = new OleDbCommand(sql, OLEDB_conn);
                    reader = comm.ExecuteReader();
                }
                catch (Exception e)
                {
                    global.Logger.ShowError("Cannot read CMS Table " + Tables[5], e);
                    return -1;
                }

                if (reader.FieldCount != 5)
                {
                    global.Logger.ShowError("Unexpected field count " + reader.FieldCount + " in table " + Tables[5]);
                    return -1;
                }

                count = 0;
                while (!CancelPressed && reader.Read())
                {
                    int nday;
                    String conv, conv2, tcond;

                    conv = reader[3].ToString().Trim();

                    // "National..." becomes "US" and "Top..." becomes "TOP10". Any other text is
                    // stored as "XXX".
                    conv2 = conv.StartsWith("National") ? "US" : conv.StartsWith("Top") ? "TOP10" : "XXX";

                    nday = getCondition(reader[1].ToString());

                    dr = dt1.NewRow();
                    dr[0] = conv2;
                    dr[1] = nday;
                    dr[2] = reader[2].ToString().Trim().Replace("_", "-");

                    dr[3] = 0; //   outcomes_Mortality_Readmission_imm

                    dr[8] = "";
                    if (reader.IsDBNull(4) || (reader[4].ToString().Length == 0))
                    {
                        dr[4] = 0.0f;
                    }
					else
					{
                        tcond = reader[4].ToString();
                        // Keeps the text before the first '%', so "45%" becomes "45" and then
                        // 45.0. Text starting with "N" gives -1. An empty field gives 0.0 and
                        // never reaches this split.
                        string[] parts = tcond.Split('%');
                        
                        conv = parts[0];
                        if ( conv.StartsWith ("N"))
                        {
                            dr[4] = -1.0f;
                        }
                        else
                        {
                            dr[4] = Convert.ToDouble(conv);
                        }
					}

                    dr[5] = 0; // measure_sampleexternal
                    dr [6] = 0.0f;
                    dr [7] = 0.0f;
                    dt1.Rows.Add(dr);
                    count++;

                    // Only rows labelled "US" add a Measures entry, with the name taken from field
                    // 0. This keeps "TOP10" rows for the same code from inserting it again.
                    if (conv2.Equals("US"))
                    {
                        // measures are national
                        addmeas = new SqlCommand("INSERT into Measures (MeasureCode, MeasureName) Values(@MeasureCode, @MeasureName)", conn);
                        addmeas.Parameters.AddWithValue("@MeasureCode", reader[2].ToString().Trim().Replace("_", "-"));
                        addmeas.Parameters.AddWithValue("@MeasureName", reader[0].ToString().Trim());
                        dummy = addmeas.ExecuteNonQuery();
                    }


                    //write to the table
                    if ((count % batch) == 0)
                    {
                        System.Windows.Forms.Application.DoEvents();
                        if (this.StopMe == true)
                        {
                            count = -2;
                            reject = true;
                        }
                        else
                        {
                            copy.WriteToServer(dt1);
                        }
                        dt1.Clear();
                    }

                }

                //write to the table
                System.Windows.Forms.Application.DoEvents();
                if (this.StopMe == true)
                {
                    count = -2;
                }
                else
                {
                    copy.WriteToServer(dt1);
                }
                dt1.Clear();

                reader.Close();

                Log("Loaded " + count.ToString() + " rows.\n");
                #endregion

                #region HQN_Hospitals (7) - Mortality -- Readmission -- Complications
                // State measures - Table[4] - 5 fields

                Log("Reading Table [" + Tables[4] + "] ...");

                // Table 4: state rows. The category comes from the condition text in field 1 and
                // the code from field 3.
                sql = @"SELECT * FROM [" + Tables[4] + "]";

                try
                {
                    comm = new OleDbCommand(sql, OLEDB_conn);
                    reader = comm.ExecuteReader();
                }
                catch (Exception e)
                {
                    global.Logger.ShowError("Cannot read CMS Table " + Tables[4], e);
                    return -1;
                }

                if (reader.FieldCount != 5)
                {
                    global.Logger.ShowError("Unexpected field count " + reader.FieldCount + " in table " + Tables[4]);
                    return -1;
                }

                count = 0;
                while (!CancelPressed && reader.Read())
                {
                    int ival;
                    String conv, meascd;

                    // A condition that getCondition does not recognise gives category 0. The row
                    // is still loaded.
                    ival = getCondition(reader[1].ToString());

                    conv = reader[2].ToString().Trim();

                    meascd = reader[3].ToString().Trim().Replace("_", "-");

                    dr = dt1.NewRow();
                    dr[0] = reader[0];
                    dr[1] = ival;
                    dr[2] = meascd;

                    dr[3] = 0; // outcomes_Mortality_Readmission_imm

                    if (reader.IsDBNull(4) || (reader[4].ToString().Length == 0))
                    {
                        dr[4] = 0.0f;
                    }
                    else
                    {
                        conv = reader[4].ToString().Trim();
                        if (conv.StartsWith("N"))
                        {
                            dr[4] = -1.0f;
                        }
                        else
                        {
                            dr[4] = Convert.ToDouble(conv);
                        }
                    }
                    dr[5] = 0; // measure_sampleexternal
                    dr [6] = 0.0f;
                    dr [7] = 0.0f;


                    dt1.Rows.Add(dr);

                    count++;


                    //write to the table
                    if ((count % batch) == 0)
                    {
                        System.Windows.Forms.Application.DoEvents();
                        if (this.StopMe == true)
                        {
                            count = -2;
                            reject = true;
                        }
                        else
                        {
                            copy.WriteToServer(dt1);
                        }
                        dt1.Clear();
                    }

                }

                //write to the table
                System.Windows.Forms.Application.DoEvents();
                if (this.StopMe == true)
                {
                    count = -2;
                }
                else
                {
                    copy.WriteToServer(dt1);
                }
                dt1.Clear();

                reader.Close();

                Log("Loaded " + count.ToString() + " rows.\n");
                #endregion

                #region HQN_Hospitals (7) - Mortality -- Readmission -- Complications
                // Hospital measures - Table[3] - 8 fields

                Log("Reading Table [" + Tables[3] + "] ...");

                // Table 3: hospital rows with 8 fields. The condition is in field 2, the code in
                // field 3, the value in field 5 and the count in field 6.
                sql = @"SELECT * FROM [" + Tables[3] + "]";

                try
                {
                    comm = new OleDbCommand(sql, OLEDB_conn);
                    reader = comm.ExecuteReader();
                }
                catch (Exception e)
                {
                    global.Logger.ShowError("Cannot read CMS Table " + Tables[3], e);
                    return -1;
                }

                if (reader.FieldCount != 8)
                {
                    global.Logger.ShowError("Unexpected field count " + reader.FieldCount + " in table " + Tables[3]);
                    return -1;
                }

                count = 0;
                while (!CancelPressed && reader.Read())
                {
                    int ival;
                    string meascd;
                    string meantemp;

                    ival = getCondition(reader[2].ToString());

                    meascd = reader[3].ToString().Trim().Replace("_", "-");

                    // avoid conversion error
                    String tp1;

                    // The cast throws if field 0 is null, which ends the method with -1.
                    tp1 = (String)reader[0];


                    dr = dt1.NewRow();
                    if (tp1.StartsWith("'"))
                    {
                        dr[0] = tp1.Substring(1, tp1.Length - 2);
                    }
                    else
                    {
                        dr[0] = tp1;
                    }
                    dr[1] = ival;
                    dr[2] = meascd;

                    dr[3] = 0; //  outcomes_Mortality_Readmission_imm

                    dr[8] = "";

                    if (reader.IsDBNull(5))
                    {
                        dr[4] = -1.0f;
                    }
                    else
                    {
                        // because of CMS issue for check mark for "Not Applicable".
                        string[] parts = reader[5].ToString().Split ('%');
                        // Keeps the text before any '%', so "12.3%" becomes 12.3, and text
                        // starting with "N" gives -1. Unlike field 6, an empty string here is not
                        // caught and fails to parse.
                        meantemp = parts[0];
                        if (meantemp.StartsWith("N"))
                        {
                            dr[4] = -1.0f;
                        }
                        else
                        {
                            dr[4] = Convert.ToDouble (meantemp);
                        }
                    }

                    if (reader.IsDBNull(6) || (reader[6].ToString().Length == 0))
                    {
                        dr[5] = 0; // measure_sampleexternal
                    }
                    else
                    {
                        // because of CMS issue for check mark for "Not Applicable".
                        string[] parts = reader[6].ToString().Split (' ');
                        // Keeps the first space-separated word, so "123 xyz" becomes 123. A first
                        // word starting with "N" gives -1.
                        meantemp = parts[0];
                        if (meantemp.StartsWith("N"))
                        {
                            dr[5] = -1;
                        }
                        else
                        {
                            dr[5] = Convert.ToInt32(meantemp);
                        }
                    }

                    dr [6] = 0.0f;
                    dr [7] = 0.0f;

                    dt1.Rows.Add(dr);

                    count++;


                    //write to the table
                    if ((count % batch) == 0)
                    {
                        System.Windows.Forms.Application.DoEvents();
                        if (this.StopMe == true)
                        {
                            count = -2;
                            reject = true;
                        }
                        else
                        {
                            copy.WriteToServer(dt1);
                        }
                        dt1.Clear();
                    }
                }


                System.Windows.Forms.Application.DoEvents();
                if (this.StopMe == true)
                {
                    count = -2;
                }
                else
                {
                    copy.WriteToServer(dt1);
                }
                dt1.Clear();

                reader.Close();

                Log("Loaded " + count.ToString() + " rows.\n");
                #endregion

                #region HQN_Hospitals (7) - Mortality -- Readmission -- Complications
                // US national rates - Table[2] - 3 fields

                Log("Reading Table [" + Tables[2] + "] ...");

                // Table 2: national rates. No code is read from the file. The code is built from
                // the condition and from one character of the measure text.
                sql = @"SELECT * FROM [" + Tables[2] + "]";

                try
                {
                    comm = new OleDbCommand(sql, OLEDB_conn);
                    reader = comm.ExecuteReader();
                }
                catch (Exception e)
                {
                    global.Logger.ShowError("Cannot read CMS Table " + Tables[2], e);
                    return -1;
                }

                if (reader.FieldCount != 3)
                {
                    global.Logger.ShowError("Unexpected field count " + reader.FieldCount + " in table " + Tables[2]);
                    return -1;
                }


                count = 0;
                while (!CancelPressed && reader.Read())
                {
                    int ival;
                    String nday, ts1;
                    // HQN_Hospitals

                    ival = getCondition(reader[0].ToString());
                    // Category 1 gives "HA" and 2 gives "HF". Every other result of getCondition,
                    // including 0 for unrecognised text, gives "Pn".
                    nday = (ival == 1) ? "HA" : (ival == 2) ? "HF" : "Pn";

                    // Looks at the 17th character (index 16). If it is "D", the prefix is
                    // 30DAY_MORT_, so condition 2 gives "30DAY_MORT_HF". Otherwise the prefix is
                    // 30DAY_READM_. Text shorter than 17 characters throws and ends the method
                    // with -1.
                    ts1 = reader[1].ToString().Substring(16, 1).Equals("D") ? "30DAY_MORT_" : "30DAY_READM_";

                    dr = dt1.NewRow();
                    dr[0] = "US";
                    dr[1] = ival;
                    dr[2] = ts1 + nday;

                    dr[3] = 0; //  outcomes_Mortality_Readmission_imm
                    dr[5] = 0; // no sample etc.
                    // This rate is converted with no null check, so a null field throws and the
                    // method returns -1.
                    dr[4] = Convert.ToDouble(reader[2]);

                    dr[6] = 0.0f;
                    dr[7] = 0.0f;

                    dt1.Rows.Add(dr);

                    count++;


                    //write to the table
                    if ((count % batch) == 0)
                    {
                        System.Windows.Forms.Application.DoEvents();
                        if (this.StopMe == true)
                        {
                            count = -2;
                            reject = true;
                        }
                        else
                        {
                            copy.WriteToServer(dt1);
                        }
                        dt1.Clear();
                    }

                }

                System.Windows.Forms.Application.DoEvents();
                if (this.StopMe == true)
                {
                    count = -2;
                }
                else
                {
                    copy.WriteToServer(dt1);
                }
                dt1.Clear();

                reader.Close();

                Log("Loaded " + count.ToString() + " rows.\n");
                #endregion

                #region  HQN_Hospitals (7) - Mortality -- Readmission
                // State measures - Table[1] - 5 fields

                Log("Reading Table [" + Tables[1] + "] ...");

                // Table 1: state rows. They use the same 30DAY code construction as table 2, with
                // the condition in field 1 and the measure text in field 2.
                sql = @"SELECT * FROM [" + Tables[1] + "]";

                try
                {
                    comm = new OleDbCommand(sql, OLEDB_conn);
                    reader = comm.ExecuteReader();
                }
                catch (Exception e)
                {
                    global.Logger.ShowError("Cannot read CMS Table " + Tables[1], e);
                    return -1;
                }

                if (reader.FieldCount != 5)
                {
                    global.Logger.ShowError("Unexpected field count " + reader.FieldCount + " in table " + Tables[1]);
                    return -1;
                }


                count = 0;
                while (!CancelPressed && reader.Read())
                {
                    int nday;
                    String ts1, tmm;


                    nday = getCondition(reader[1].ToString());
                    // The category variable is reused here. It holds the condition code up to this
                    // point and is then overwritten with the comparison code for column 3.
                    ts1 = (nday == 1) ? "HA" : (nday == 2) ? "HF" : "Pn";
                    ts1 = (reader[2].ToString().Substring(16, 1).Equals("D") ? "30DAY_MORT_" : "30DAY_READM_") + ts1;

                    dr = dt1.NewRow();
                    dr[0] = reader[0];
                    dr[1] = nday;
                    dr[2] = ts1;

                    tmm = reader[3].ToString().Substring(0, 2);
                    // The first two characters of field 3 choose the code: "Be" gives 1, "No"
                    // gives 2, "Wo" gives 3, and anything else gives 0. Text shorter than two
                    // characters makes Substring throw.
                    nday = tmm.Equals("Be") ? 1 : tmm.Equals("No") ? 2 : tmm.Equals("Wo") ? 3 : 0;

                    dr[3] = nday;
                    // Field 4 is copied as read, without conversion, and the bulk copy converts it
                    // to the destination column's type.
                    dr[5] = reader[4];
                    dr[4] = 0.0f;

                    dr[6] = 0.0f;
                    dr[7] = 0.0f;

                    dt1.Rows.Add(dr);

                    count++;


                    //write to the table
                    if ((count % batch) == 0)
                    {
                        System.Windows.Forms.Application.DoEvents();
                        if (this.StopMe == true)
                        {
                            count = -2;
                            reject = true;
                        }
                        else
                        {
                            copy.WriteToServer(dt1);
                        }
                        dt1.Clear();
                    }

                }

                //write to the table
                System.Windows.Forms.Application.DoEvents();
                if (this.StopMe == true)
                {
                    count = -2;
                }
                else
                {
                    copy.WriteToServer(dt1);
                }
                dt1.Clear();

                reader.Close();

                Log("Loaded " + count.ToString() + " rows.\n");
                #endregion

                #region  HQN_Hospitals (7) - Mortality -- Readmission
                // Hospital measures - Table[0] - 10 fields

                Log("Reading Table [" + Tables[0] + "] ...");

                // Table 0: hospital rows with 10 fields, using the same 30DAY code construction
                // from the condition in field 2 and the measure text in field 3.
                sql = @"SELECT * FROM [" + Tables[0] + "]";

                try
                {
                    comm = new OleDbCommand(sql, OLEDB_conn);
                    reader = comm.ExecuteReader();
                }
                catch (Exception e)
                {
                    global.Logger.ShowError("Cannot read CMS Table " + Tables[0], e);
                    return -1;
                }

                if (reader.FieldCount != 10)
                {
                    global.Logger.ShowError("Unexpected field count " + reader.FieldCount + " in table " + Tables[0]);
                    return -1;
                }


                count = 0;
                while (!CancelPressed && reader.Read())
                {
                    int ival, nnn;
                    String ts1, tss, tmm;

                    //HQN_Hospitals
                    ival = getCondition(reader[2].ToString());
                    tss = (ival == 1) ? "HA" : (ival == 2) ? "HF" : "Pn";
                    ts1 = (reader[3].ToString().Substring(16, 1).Equals("D") ? "30DAY_MORT_" : "30DAY_READM_") + tss;

                    String tp1;
                    tp1 = (String)reader[0];


                    dr = dt1.NewRow();
                    if (tp1.StartsWith("'"))
                    {
                        dr[0] = tp1.Substring(1, tp1.Length - 2);
                    }
                    else
                    {
                        dr[0] = tp1;
                    }
                    dr[1] = ival;
                    dr[2] = ts1;

                    // Column 8 takes the trimmed text of field 9, or an empty string when it is
                    // null.
                    dr[8] = reader.IsDBNull(9) ? "" : reader[9].ToString().Trim();

                    // An empty comparison field marks the row as code 4, with -1 in every numeric
                    // column.
                    if (reader[4].ToString().Length == 0)
                    {
                        dr[3] = 4;
                        dr[4] = -1.0f;
                        dr[5] = -1;
                        dr[6] = -1.0f;
                        dr[7] = -1.0f;
                    }
                    else
                    {
                        tmm = reader[4].ToString().Substring(0, 2);
                        // "N/" is checked first and gives 4. Then "Be" gives 1, "No" gives 2 and
                        // "Wo" gives 3, and anything else gives 0.
                        nnn = tmm.Equals("N/") ? 4 : tmm.Equals("Be") ? 1 : tmm.Equals("No") ? 2 : tmm.Equals("Wo") ? 3 : 0;
                        dr[3] = nnn;    // response question or rest

                        // Field 8 is copied as read, whatever the comparison code.
                        dr[5] = reader[8];
                        // Code 4 is the only value at or above 4. It stores -1 in columns 4, 6 and
                        // 7 instead of copying fields 5 to 7.
                        if (nnn >= 4)
                        {
                            dr[4] = -1.0f;
                            dr[6] = -1.0f;
                            dr[7] = -1.0f;
                        }
                        else
                        {
                            dr[4] = reader[5];
                            dr[6] = reader[6];
                            dr[7] = reader[7];
                        }
                    }

                    dt1.Rows.Add(dr);

                    count++;

                    //write to the table
                    if ((count % batch) == 0)
                    {
                        System.Windows.Forms.Application.DoEvents();
                        if (this.StopMe == true)
                        {
                            count = -2;
                            reject = true;
                        }
                        else
                        {
                            copy.WriteToServer(dt1);
                        }
                        dt1.Clear();
                    }
                }

                //write to the table
                System.Windows.Forms.Application.DoEvents();

                if (this.StopMe == true)
                {
                    count = -2;
                }
                else
                {
                    copy.WriteToServer(dt1);
                }
                dt1.Clear();

                reader.Close();

                Log("Loaded " + count.ToString() + " rows.\n");
                #endregion

                // These closes run only on the success path. The finally block below repeats them
                // for every path.
                OLEDB_conn.Close();

                copy.Close();
                da.Dispose();
            }

            catch (Exception e)
            {
                // Any exception that the per-section checks did not handle ends here, including
                // failed conversions, short strings and failed bulk writes. The message shows how
                // many records the current section had counted.
                Log("\nError loading data: " + count.ToString() + "\n" + e.Message + "\n");
                return -1;
            }
            finally
            {
                // Closing an already closed reader, connection or bulk copy does nothing.
                if (reader != null) reader.Close();
                if (OLEDB_conn != null) OLEDB_conn.Close();
                if (copy != null) copy.Close();
            }
            // A count of -2 means StopMe was seen at the last section's final flush, and it is
            // returned as is.
            if (count == (-2))
            {
                Log("\nUser abort load process.\n");
            }
            else if (reject == true)
            {
                Log("\nRejected input data, too many fields (" + filelen.ToString() + ") at line " + count.ToString());
                count = -1;
            }

            return count;
        }

        /// <summary>
        /// Replaces Hospitals_CMS with the records of dbo_vwHQI_HOSP from the .mdb file, buffering
        /// every row in memory and writing them with one bulk copy. It returns the number of
        /// hospitals read, or -1 on any failure. Load_CMS_DB stores that result in LoadedCMS.
        /// </summary>
        private int LoadHospitalsBulk(SqlConnection conn)
        {
            String sql = null;
            int count = 0;
            int filelen = 0;
            bool reject = false;
            try
            {
                #region read and load Master hospital file
                String cn;
                
                // The fill runs before the truncate below and is used for the column layout.
                // NewRow then gives rows that line up by position with Hospitals_CMS for the bulk
                // copy.
                cn = @"SELECT * from Hospitals_CMS where Provider = ''";

                DataTable dt = new System.Data.DataTable();
                SqlDataAdapter da = new System.Data.SqlClient.SqlDataAdapter(cn, conn);
                da.Fill(dt);

                filelen = dt.Columns.Count;

                DataRow dr;
                System.Data.SqlClient.SqlBulkCopy copy = new SqlBulkCopy(conn);
                copy.DestinationTableName = "Hospitals_CMS";
                // The table is emptied before the source file is even opened. If opening or
                // reading the file fails afterwards, Hospitals_CMS is left empty.
                SqlCommand trunc = new SqlCommand("TRUNCATE TABLE Hospitals_CMS", conn);
                trunc.ExecuteNonQuery();


                String OLEDB_sql = @"Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Filename.Text;
                OleDbConnection OLEDB_conn;
                OleDbCommand comm;
                OleDbDataReader reader;
                String tableSql = null;


                try
                {
                    OLEDB_conn = new OleDbConnection(OLEDB_sql);
                    OLEDB_conn.Open();
                }
                catch (Exception e)
                {
                    global.Logger.ShowError("Cannot open CMS Database", e);
                    return -1;
                }

                #region dbo_vwHQI_HOSP(Not Case Sensitive) 
                // Hospitals_CMS - Table 0
                
                Log("Reading Table [dbo_vwHQI_HOSP] ...");

                tableSql = @"SELECT * FROM [dbo_vwHQI_HOSP]";

                try
                {
                    comm = new OleDbCommand(tableSql, OLEDB_conn);
                    reader = comm.ExecuteReader();
                }
                catch (Exception e)
                {
                    global.Logger.ShowError("Cannot read CMS Table dbo_vwHQI_HOSP", e);
                    return -1;
                }

                // The source must have exactly 13 fields. Fields 2 to 4 and 10 to 12 are not read,
                // and the remaining columns are filled with fixed values.
                if (reader.FieldCount != 13)
                {
                    global.Logger.ShowError("Unexpected field count " + reader.FieldCount + " in table dbo_vwHQI_HOSP");
                    return -1;
                }

                count = 0;
                while (!CancelPressed && reader.Read())
                {
                    String tp;

                    dr = dt.NewRow();
                    dr[0] = 0; // Source_ID

                    // remove these single quotes baked into all the values in these fields
                    tp = (String)reader[0];
                    // Strips the surrounding quotes, so "'010001'" becomes "010001". Unquoted
                    // values are kept as they are.
                    if ( tp.StartsWith ("'"))
                    {
                        dr[1] = tp.Substring(1, tp.Length - 2);
                    }
                    else
                    {
                        dr[1] = tp;
                    }

                    dr[2] = reader[1].ToString().Trim();
                    dr[3] = reader[5].ToString().Trim();		    // city
                    dr[4] = reader[6].ToString().Trim();			// census_place  shorthand for 'tbl element'
                    dr[5] = reader[7].ToString().Trim();			// fips state code
                    dr[6] = "";										// census block group for Qualifying Project
                    dr[7] = reader[8].ToString().Trim();			// fips county code
                    dr[8] = reader[9].ToString().Trim();			// census_metrostatus, shorthand for CBSA code
                    dr[9] = "Y";									// census_classcode shorthand for participation indicator
                    dr[10] = 0;										// building status shorthand for zip code, int
                    dr[11] = "Y";									// voluntary_participate
                    dt.Rows.Add(dr);

                    count++;
                }
                // There is no batching here, so all hospital rows are held in dt until this single
                // write.
                copy.WriteToServer(dt);
                dt.Clear();

                reader.Close();

                Log("Loaded " + count.ToString() + " Hospitals.\n");
                #endregion

                OLEDB_conn.Close();

                copy.Close();
                da.Dispose();

                #endregion

            }

            catch (Exception e)
            {
                // Returns -1 after logging. sql is never assigned in this method, so the message
                // ends with an empty value.
                Log("\nError loading data.\n" + e.Message + "\n" + sql);
                return -1;
            }
            if (count == (-2))
            {
                Log("\nUser abort load process.\n");
            }
            else if (reject == true)
            {
                Log("\nRejected input data, too many fields (" + filelen.ToString() + ") at line " + count.ToString());
                count = -1;
            }

            return count;
        }

        /// <summary>
        /// Replaces the FootNotes table with the two trimmed text fields of each record in
        /// dbo_vwHQI_FTNT, using one bulk copy. It returns the number of footnotes read, or -1 on
        /// failure. Load_CMS_DB discards this result.
        /// </summary>
        private int LoadFootnotesBulk(SqlConnection conn)
        {
            String sql = null;
            int count = 0;
            int filelen = 0;
            bool reject = false;
            try
            {
                #region read and load footnotes file
                String cn;

                // Used only to get the FootNotes column layout, so the two values set on each row
                // line up by position with the destination columns.
                cn = @"SELECT * from FootNotes where FootNote = ''";

                DataTable dt = new System.Data.DataTable();
                SqlDataAdapter da = new System.Data.SqlClient.SqlDataAdapter(cn, conn);
                da.Fill(dt);

                filelen = dt.Columns.Count;

                DataRow dr;
                System.Data.SqlClient.SqlBulkCopy copy = new SqlBulkCopy(conn);
                copy.DestinationTableName = "FootNotes";
                // The table is emptied before the .mdb file is opened. A later failure leaves
                // FootNotes empty.
                SqlCommand trunc = new SqlCommand("TRUNCATE TABLE FootNotes", conn);
                trunc.ExecuteNonQuery();


                String OLEDB_sql = @"Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Filename.Text;
                OleDbConnection OLEDB_conn;
                OleDbCommand comm;
                OleDbDataReader reader;
                String tableSql = null;


                try
                {
                    OLEDB_conn = new OleDbConnection(OLEDB_sql);
                    OLEDB_conn.Open();
                }
                catch (Exception e)
                {
                    global.Logger.ShowError("Cannot open CMS Database", e);
                    return -1;
                }

                #region dbo_vwHQI_FTNT
                // Footnotes - Table 0
                
                Log("Reading Table [dbo_vwHQI_FTNT] ...");

                tableSql = @"SELECT * FROM [dbo_vwHQI_FTNT]";

                try
                {
                    comm = new OleDbCommand(tableSql, OLEDB_conn);
                    reader = comm.ExecuteReader();
                }
                catch (Exception e)
                {
                    global.Logger.ShowError("Cannot read CMS Table dbo_vwHQI_FTNT", e);
                    return -1;
                }

                // Exactly two fields are expected. They are copied by position into the first two
                // destination columns.
                if (reader.FieldCount != 2)
                {
                    global.Logger.ShowError("Unexpected field count " + reader.FieldCount + " in table dbo_vwHQI_FTNT");
                    return -1;
                }

                count = 0;
                while (!CancelPressed && reader.Read())
                {
                    dr = dt.NewRow();
                    dr[0] = reader[0].ToString().Trim();
                    dr[1] = reader[1].ToString().Trim();
                    dt.Rows.Add(dr);

                    count++;
                }
                // All footnotes are buffered and written in one call, with no batching or StopMe
                // check.
                copy.WriteToServer(dt);
                dt.Clear();

                reader.Close();

                Log("Loaded " + count.ToString() + " Footnotes.\n");
                #endregion

                OLEDB_conn.Close();

                copy.Close();
                da.Dispose();

                #endregion

            }

            catch (Exception e)
            {
                Log("\nError loading data.\n" + e.Message + "\n" + sql);
                return -1;
            }
            if (count == (-2))
            {
                Log("\nUser abort load process.\n");
            }
            else if (reject == true)
            {
                Log("\nRejected input data, too many fields (" + filelen.ToString() + ") at line " + count.ToString());
                count = -1;
            }

            return count;
        }

        #region Methods
        /// <summary>
        /// Opens the file dialog at the path already typed in the box. An existing file is
        /// preselected, and an existing folder becomes the starting directory. The choice is copied
        /// back only when the dialog is not cancelled and returns a non-empty name.
        /// </summary>
        private void BrowseFilenameBtn_Click(object sender, System.EventArgs e)
        {
			// update filename strings...	
			if ( File.Exists ( Filename.Text))
			{
				DialogFile.FileName = Filename.Text;
			}
			else if ( Directory.Exists ( Filename.Text))
			{
				DialogFile.InitialDirectory = Filename.Text;
			}
            this.DialogFile.ValidateNames = true;
            DialogResult res = DialogFile.ShowDialog();
            if (res != DialogResult.Cancel && !DialogFile.FileName.Equals(""))
            {
                Filename.Text = DialogFile.FileName;
            }
        }


        /// <summary>
        /// The button is disabled before loading because Application.DoEvents inside the load can
        /// process another click, which would start a second load on top of the first. Load_CMS_DB
        /// re-enables it in its finally block.
        /// </summary>
        private void btnLoadData_Click(object sender, EventArgs e)
        {
            btnLoadData.Enabled = false;

            Load_CMS_DB();
        }
        #endregion

    }
}
