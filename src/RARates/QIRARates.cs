/*
 * Runs a risk-adjusted rate prediction step and loads its results into the database. The
 * constructor finds an external prediction executable and checks its file size.
 * WriteDischargeHeader and WriteDischarge write per-discharge covariate rows to the open swQI
 * writer. ExecuteRAPrediction runs the executable against an XML definition for the current module
 * and indicator. ReadRA reads each indicator's rates for the module, reads that indicator's GEE
 * individual-predictions CSV and inserts one discharge_expected row per CSV record. The methods
 * share module, fInd, conn and the folder fields, so fInd has to be set for an indicator before
 * its header, rows or prediction run are produced.
 */
using System;
using System.IO;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Text;
using QUALANIX;
using ZENVITRA.DataApplicationBlock;

namespace RARates
{
    class QIRARates
    {
        protected bool NOPRDAY, TRNSFER, NOPOUB04, RUPTURED;
        protected string raDefFolder;
        protected string raWorkFolder;
        protected string raFolder = global.ProgramFiles + @"rawork\";
        protected string raPrediction;
        protected string module;
        protected int indicator_number, indicator_id;
        protected string indicator;
        protected double intercept_term, pop_rate, intercept_term_wopoa, pop_rate_wopoa;
        protected string KEY, HOSPID, AGECAT;
        protected int SEXCAT, PAYCAT, RACECAT;
        protected string P1;
        protected int POPCAT, ADDRAPR, MDC;
        protected bool NOPOA;
        protected string MDRG;
        protected int SIDX, AIDX, DIDX, MIDX, XIDX, ZIDX, PIDX, BIDX;
        protected bool? QIValue;
        protected string QValue;
        /// <summary>
        /// Z and X are the counts of base and ACS covariates; the writers index ZCV and XCV from 1
        /// to Z and X, so the arrays need lengths of at least Z+1 and X+1.
        /// </summary>
        protected int Z, X;
        /// <summary>
        /// This is the two-digit indicator suffix that ReadRA sets; it is used in the output column
        /// name and in every work and definition file name.
        /// </summary>
        protected string fInd;
        protected StreamWriter swQI;
        protected SqlConnection conn;
        protected SqlDataReader rdrInd;
        protected SqlCommand cmdInd;
        protected DataTable dtRA;
        protected DataRow drRA;
        protected string query;
        protected double DISCWT = 1.0;
        protected string QI;
        protected double[] ZCV;
        protected double?[] XCV;

        public QIRARates()
        {
            ZENVITRA.RijndaelEncryption.RijndaelEncryptionClass RM = new ZENVITRA.RijndaelEncryption.RijndaelEncryptionClass();

            // The executable name is stored encrypted and is decrypted at run time, then placed
            // under the rawork folder in ProgramFiles.
            raPrediction = global.ProgramFiles + @"rawork\" + RM.DecryptASCIIString(QUALANIX.global.RAPMN);

            // Check the length of the encrypted module.  If it is wrong,
            // something has gone wrong in distribution packaging.
            // If it's not the exact length, it's not going to decrypt
            // correctly and it could do who knows what.
            FileInfo f = new FileInfo(raPrediction);

            // Only a file of exactly this byte count is accepted; if the file is absent,
            // FileInfo.Length throws FileNotFoundException before this check is reached.
            if (f.Length != 187904)
            {
                throw new InvalidProgramException("Prediction Module identity error");
            }
        }
        protected void ClearModWorkFiles()
        {
            // Remove the existing work files, keeping the regression analysis files, definitions and executables

            if (raWorkFolder == "")
                return;

            DirectoryInfo d = new DirectoryInfo(raWorkFolder);

            FileInfo[] f = d.GetFiles();
            foreach (FileInfo fd in f)
            {
                // The two regression CSV names are matched case-insensitively, but ".def" and
                // ".exe" are case-sensitive substrings. "A.DEF" is therefore deleted, while
                // "a.def.bak" is kept.
                if((!fd.Name.ToLower().Contains("regressionanalysisgee.csv")) && !fd.Name.Contains(".def") && !fd.Name.Contains(".exe") && !fd.Name.ToLower().Contains("regressionanalysis.csv")) {
                    try
                    {
                        fd.Delete();
                    }
                    catch (Exception ex)
                    {
                        // The first file that cannot be deleted stops the loop, and any files
                        // deleted before it stay deleted.
                        throw new Exception("Cannot remove existing regression analysis work file: " + fd.Name + "_local", ex);
                    }
                }
            }
        }
        /// <summary>
        /// Maps the module name to the prefix used in definition and result file names. An unknown
        /// or null module returns "", so the file names then begin with the indicator suffix alone.
        /// </summary>
        protected string GetSASMOD()
        {
            string raMod = "";
            switch (module)
            {
                case "IQI":
                    raMod = "PIQ";
                    break;
                case "NQI":
                    raMod = "PNQ";
                    break;
                case "PDI":
                    raMod = "PPD";
                    break;
                case "PSI":
                    raMod = "PPS";
                    break;
            }
            return raMod;
        }
        protected void WriteDischargeHeader()
        {
            StringBuilder sb = new StringBuilder();
            // With fInd "05", Z=2 and X=3, the header is
            // "KEY,HOSPID,YT05,P1,ZCV1,ZCV2,XCV1,XCV2,XCV3". When X is 0, the line ends with a
            // trailing comma.
            sb.Append("KEY,HOSPID,YT" + fInd + ",P1,");
            for (int Ip = 1; Ip <= Z; Ip++)
                sb.Append("ZCV" + Ip.ToString() + ",");

            for (int Ip = 1; Ip <= X; Ip++)
            {
                if (Ip == X)
                    sb.Append("XCV" + Ip.ToString());
                else
                    sb.Append("XCV" + Ip.ToString() + ",");
            }
            swQI.WriteLine(sb.ToString());
        }
        protected void WriteDischarge()
        {
            // We're writing the records out in a form that SAS will be able to read
            // BUT, we're going to write them out as numerics.  Any base covariate is
            // a specific value.  The ACS covariates are all 1 or 0.
            StringBuilder sb = new StringBuilder();

            // These columns line up with WriteDischargeHeader, and QI fills the YT column.
            sb.Append(KEY + "," + HOSPID + "," + QI + "," + P1 + ",");
            for (int Ip = 1; Ip <= Z; Ip++)
                sb.Append(ZCV[Ip].ToString() + ",");

            for (int Ip = 1; Ip <= X; Ip++)
            {
                if (Ip == X)
                    sb.Append(Convert.IsDBNull(XCV[Ip]) ? "" : XCV[Ip].ToString());
                else
                    sb.Append(Convert.IsDBNull(XCV[Ip]) ? "" : XCV[Ip].ToString() + ",");
            }

            swQI.WriteLine(sb.ToString());
        }
        protected void ExecuteRAPrediction(string module, int indicator_number)
        {
            // The file code comes from the module field through GetSASMOD, plus the current fInd.
            // For example, PSI with fInd "05" gives PPS05.
            string raMod = GetSASMOD() + fInd;

            Process rp = new Process();
            // Set window visibility per options
            if (QUALANIX.global.options.ViewPredictionConsole)
            {
                rp.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
            } else
            {
                rp.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            }
            rp.StartInfo.FileName = raPrediction;
            // The quoted argument is the path Prediction_<code>.xml in raDefFolder; the quotes
            // keep paths that contain spaces intact.
            rp.StartInfo.Arguments = "\"" + raDefFolder + "Prediction_" + raMod + ".xml\"";
            try
            {
                rp.Start();
                // The call blocks until the prediction run ends, so its output files exist before
                // ReadRA reads them.
                rp.WaitForExit();

                int ExitCode = rp.ExitCode;
                if (ExitCode != 0)
                {
                    throw new Exception("QUALANIXPrediction returned an error of " + ExitCode + " for " + raMod + ".  The latest Prediction Module may not be loaded - otherewise, please contact QUALANIX Quality Indicators Support at support@qi-support.example");
                }
            }
            catch (Exception ex)
            {
                // Start failures and nonzero exit codes are both wrapped here, so callers always
                // get a message that names the file code, with the detail in the inner exception.
                throw new Exception("QUALANIXPrediction " + raMod, ex);
            }
            finally
            {
                // Close releases the process handle whether the run succeeded or threw.
                rp.Close();
            }
        }
        public void ReadRA()
        {
            string raMod = "";
            string raCSVIndividual;
            string[] varrray;
            string line;

            // Create the read-only cursor for reading the indicator rates
            query = "Select ind.id, ind.indicator_number, irt.intercept_term, irt.pop_rate, irt.intercept_term_wopoa, irt.pop_rate_wopoa " +
                " From indicators ind " +
                " Right Join indicator_rates irt On ind.id = irt.indicator_id " +
            " Where ind.module = @module and irt.has_poa = 'N' ";
            DataTable d = null;

            try
            {
                // A null module is sent as "", which matches no indicators, so nothing is
                // inserted.
                d = SqlHelper.ExecuteDataset(conn, CommandType.Text, query, new SqlParameter("@module", module ?? "")).Tables[0];
            }
            catch (SqlException ex)
            {
                throw new Exception(module + "CalcRates.ReadRA; Get IQI Indicator Rates", ex);
            }

            // Create the insert cursor
            query = "INSERT INTO discharge_expected (indicator_id, row_number, wtd_num, rate, weight, wtd_num_wopoa, rate_wopoa, weight_wopoa) " +
                " VALUES (@indicator_id, @row_number, @wtd_num, @rate, @weight, @wtd_num_wopoa, @rate_wopoa, @weight_wopoa)";
            // A single command is built with typed parameters, and only their values change for
            // each CSV row.
            SqlCommand cmd = new SqlCommand(query, conn);
            SqlParameter pindicator_id = new SqlParameter("@indicator_id", SqlDbType.Int);
            SqlParameter prow_number = new SqlParameter("@row_number", SqlDbType.Int);
            SqlParameter prate = new SqlParameter("@rate", SqlDbType.Float);
            SqlParameter pweight = new SqlParameter("@weight", SqlDbType.Float);
            SqlParameter prate_wopoa = new SqlParameter("@rate_wopoa", SqlDbType.Float);
            SqlParameter pweight_wopoa = new SqlParameter("@weight_wopoa", SqlDbType.Float);
            SqlParameter pwtd_num = new SqlParameter("@wtd_num", SqlDbType.Float);
            SqlParameter pwtd_num_wopoa = new SqlParameter("@wtd_num_wopoa", SqlDbType.Float);
            cmd.Parameters.Add(pindicator_id);
            cmd.Parameters.Add(prow_number);
            cmd.Parameters.Add(prate);
            cmd.Parameters.Add(pweight);
            cmd.Parameters.Add(prate_wopoa);
            cmd.Parameters.Add(pweight_wopoa);
            cmd.Parameters.Add(pwtd_num);
            cmd.Parameters.Add(pwtd_num_wopoa);
            cmd.CommandTimeout = QUALANIX.global.options.QueryFlagTimeout;

            // The connection stays open only for the insert loop, and the finally block closes it
            // even when parsing or an insert fails.
            conn.Open();
            try
            {
            foreach(DataRow dr in d.Rows)
            {
                indicator_id = int.Parse(dr["id"].ToString());
                indicator_number = int.Parse(dr["indicator_number"].ToString());
                // A null rate column becomes 0.0.
                intercept_term = double.Parse(dr["intercept_term"] == DBNull.Value ? "0.0" : dr["intercept_term"].ToString());
                pop_rate = double.Parse(dr["pop_rate"] == DBNull.Value ? "0.0" : dr["pop_rate"].ToString());
                intercept_term_wopoa = double.Parse(dr["intercept_term_wopoa"] == DBNull.Value ? "0.0" : dr["intercept_term_wopoa"].ToString());
                pop_rate_wopoa = double.Parse(dr["pop_rate_wopoa"] == DBNull.Value ? "0.0" : dr["pop_rate_wopoa"].ToString());

                pindicator_id.Value = indicator_id;

                fInd = "0" + indicator_number.ToString();
                // This keeps the last two digits after zero-padding: 5 gives "05", 12 gives "012"
                // and then "12", and 123 gives "23".
                fInd = fInd.Substring(Math.Max(0, fInd.Length - 2));

                raMod = GetSASMOD() + fInd;

                // Get values from GEE individual file.
                raCSVIndividual = raWorkFolder + "GEE_" + raMod + "_IndividualPredictions.csv";

                double wtd_num;
                double wtd_num_wopoa;
                double? rate;
                double? rate_wopoa;
                double? weight;
                double? weight_wopoa;

                double predicted;
                double xVal;
                double discwt;
                String exclRaw;

                // These values are reset for each indicator. Because discwt is fixed at 1.0, the
                // weights are not scaled.
                rate = 0.0;
                rate_wopoa = 0.0;
                weight = 0.0;
                weight_wopoa = 0.0;
                discwt = 1.0;
                predicted = 0.0;
                exclRaw = "";

                // Get ACS individual predictions                
                FileInfo fiv = new FileInfo(raCSVIndividual);
                // When an indicator has no individual-predictions file, it is skipped and gets no
                // rows.
                if (fiv.Exists)
                {
                    System.IO.StreamReader srv = new System.IO.StreamReader(raCSVIndividual);
                    try
                    {

                    line = srv.ReadLine();
                    // The first read discards the CSV header and the second reads the first data
                    // row. A file that holds only a header inserts nothing.
                    line = srv.ReadLine();

                    while (line != null)
                    {
                        // Fields 0, 2, 3, 5, 7, 8 and 10 are read, so every nonblank row needs at
                        // least 11 fields or indexing throws.
                        varrray = line.Split(new string[] { "," }, StringSplitOptions.None);
                        prow_number.Value = varrray[0];

                        // A row with an empty first field is skipped; for example, a blank line
                        // splits to a single "".
                        if (prow_number.Value.ToString() != "")
                        {
                            xVal = double.Parse(varrray[2]);
                            wtd_num = double.Parse(varrray[5]);
                            // The unadjusted weighted numerator comes from column 2, and the
                            // adjusted one comes from column 5.
                            wtd_num_wopoa = xVal;
                            rate_wopoa = ((pop_rate_wopoa / (pop_rate_wopoa - intercept_term_wopoa)) * double.Parse(varrray[3]));
                            // Columns 7 and 3 are scaled by pop_rate/(pop_rate-intercept). With
                            // pop_rate 0.2 and intercept 0.1 the factor is 2, so 0.15 becomes 0.3.
                            // If the two values are equal, including both defaulting to 0, the
                            // double division gives Infinity or NaN rather than throwing.
                            rate = ((pop_rate / (pop_rate - intercept_term)) * double.Parse(varrray[7]));
                            exclRaw = varrray[8];
                            predicted = double.Parse(varrray[10]);

                            // If the exclusion field is blank, the weight is 1 minus the predicted
                            // value, so a prediction of 0.25 gives 0.75. Otherwise it is 1 minus
                            // the exclusion value.
                            if (exclRaw == "")
                            {
                                weight = ((1.0 - predicted) * discwt);
                            } else
                            {
                                weight = ((1.0 - double.Parse(exclRaw)) * discwt);
                            }
                            weight_wopoa = discwt;

                            // Insert discharge_expected
                            prate.Value = rate;
                            pweight.Value = weight;
                            prate_wopoa.Value = rate_wopoa;
                            pweight_wopoa.Value = weight_wopoa;
                            pwtd_num.Value = wtd_num;
                            pwtd_num_wopoa.Value = wtd_num_wopoa;

                            try
                            {
                                cmd.ExecuteNonQuery();
                            }
                            catch (SqlException ex)
                            {
                                // One failed insert stops the whole load, and the exception
                                // carries the insert statement text.
                                throw new Exception(module + "CalcRARates.ReadRA; " + cmd.CommandText, ex);
                            }
                        }
                        line = srv.ReadLine();
                    }
                    }
                    finally
                    {
                    // The reader is closed even when a parse or an insert throws.
                    srv.Close();
                    }
                }
            }
            }
            finally
            {
            conn.Close();
            }
        }
    }
}
