/*
 * Builds, in a rich text box, a report of why one discharge row is or is not counted by one
 * quality indicator. The constructor calls ShowCase, which opens its own SqlConnection and passes
 * it to every helper. ShowCase prints the indicator header, the case fields and the procedure and
 * diagnosis table, then runs inclusions, exclusions and flags for each child indicator and then
 * for the parent. Each stage loads its rules through GetRules, and ShowRule checks every clause of
 * a rule with its own query against the row, printing each clause in YesColor or NoColor.
 * HasInclusion and pallitiveTracking must be set before those stages run.
 */
using System;
using System.Collections;
using System.Windows.Forms;			// message boxes
using System.Drawing;
using System.Data;
using System.Data.SqlClient;

namespace QUALANIX
{
	/// <summary>
	/// Form used to show case details.
	/// </summary>
	public class WCaseFlagDetails : CaseDetailsScreen
	{
		/// <summary>
		/// Set in ShowCase from the indicator's denominator_target: true when it is null or
		/// "Provider". When false, ShowCase skips DoInclusions and treats the case as included.
		/// </summary>
		private bool HasInclusion;                //whether this indicator has any inclusion rules
        private ArrayList lookups;

        /// <summary>
        /// One indicator_rules row, together with the descriptions of its code sets from the joined
        /// set tables. A null option field means that clause is absent from the rule, and ShowRule
        /// tests each option for null before it evaluates the clause.
        /// </summary>
        private class Rule
        {
            public int id;
            public string clause_type;
            public string where_clause;
            public string proc_set_1_option;
            public string proc_set_1;
            public string proc_set_2_option;
            public string proc_set_2;
            public string diag_set_1_option;
            public string diag_set_1;
            public string diag_set_2_option;
            public string diag_set_2;
            /// <summary>
            /// Stays 0 when the column is null, because GetRules only assigns it for a non-null
            /// value.
            /// </summary>
            public int proc_date_offset;
            public string two_proc_option;
            public string two_diag_option;
            public string drg_set_option;
            public string drg_set;
            public string msdrg_set_option;
            public string msdrg_set;
            public string mdrg_set_option;
            public string mdrg_set;
            public string sql_statement;
            public string diag_set_1_description;
            public string diag_set_2_description;
            public string proc_set_1_description;
            public string proc_set_2_description;
            public string drg_description;
            public string msdrg_description;
            public string mdrg_description;


            public Rule()
            {
            }
        }

		//
		// Class constructor.  
		//
		public WCaseFlagDetails(int rowNumber, string module, int indicatorNumber, int drg_ver, bool PallitiveTracking)
            : base(rowNumber, module, indicatorNumber, drg_ver)
		{

            // The fields are assigned before ShowCase runs, because ShowCase and the rule queries
            // read pallitiveTracking and isORPROC.
            @global.Logger.LogHeading("Case Information for " + module + indicatorNumber + ", Row " + rowNumber);
			this.myHelp = Help.Case_Details_;
            this.pallitiveTracking = PallitiveTracking;

            // isORPROC is a column name spliced into the OR-procedure queries, so PDI cases test
            // the pediatric flag column. This assignment runs after the field initializer and
            // overrides it.
            if (this.module.Equals("PDI"))
                isORPROC = "is_ped_orproc";
            else
                isORPROC = "is_orproc";

            this.Text = module + indicatorNumber + " Case Details" + " - Row " + rowNumber;

			// The whole report is written into the box while the form is being constructed.
			ShowCase();
		}

        private string isORPROC = "is_orproc";
        private bool pallitiveTracking;


        /// <summary>
        /// Returns the rules of one clause type for an indicator, ordered by id, using a connection
        /// the caller has already opened. A SqlException is not caught here and reaches the caller.
        /// The reader is closed in the finally block so that the connection can run its next
        /// command.
        /// </summary>
        public ArrayList GetRules(SqlConnection conn, string module, int indicatorNumber, string clauseType)
        {
            SqlCommand cmd = null;
            SqlDataReader reader = null;
            ArrayList list = new ArrayList();

            try
            {

                String sql;

                // Gets all the inclusion and exclusion clauses for the current indicator
                sql =
                          " SELECT  ir.id,"
                        + "           ir.clause_type,"
                        + "           ir.where_clause,  ir.proc_set_1_option,"
                        + "           ir.proc_set_1,  ir.proc_set_2_option,"
                        + "           ir.proc_set_2,  ir.diag_set_1_option,"
                        + "           ir.diag_set_1,  ir.diag_set_2_option,"
                        + "           ir.diag_set_2,  ir.two_proc_option,"
                        + "           ir.two_diag_option, "
                        + " ir.msdrg_set_option, "
                        + " ir.msdrg_set, "
                        + " ir.drg_set_option, "
                        + "           ir.drg_set, "
                        + " ir.mdrg_set_option,"
                        + " ir.mdrg_set, "
                        + " ir.sql_statement, "

                        + " diag1.description AS diag_set_1_description, "
                        + " diag2.description AS diag_set_2_description, "
                        + " proc1.description AS proc_set_1_description, "
                        + " proc2.description AS proc_set_2_description, "
                        + " msdrg.description AS msdrg_description, "
                        + " drg.description AS drg_description, "
                        + " mdrg.description AS mdrg_description, "
                        + " ir.proc_date_offset "
                        + " FROM "
                        + " indicator_rules ir "
                        + " LEFT OUTER JOIN icd9cm_sets AS diag1 ON ir.diag_set_1 = diag1.name "
                        + " LEFT OUTER JOIN icd9cm_sets AS diag2 ON ir.diag_set_2 = diag2.name "
                        + " LEFT OUTER JOIN icd9cm_sets AS proc1 ON ir.proc_set_1 = proc1.name "
                        + " LEFT OUTER JOIN icd9cm_sets AS proc2 ON ir.proc_set_2 = proc2.name "
                        + " LEFT OUTER JOIN msdrg_sets AS msdrg ON ir.msdrg_set = msdrg.name "
                        + " LEFT OUTER JOIN drg_sets AS drg ON ir.drg_set = drg.name "
                        + " LEFT OUTER JOIN mdrg_sets AS mdrg ON ir.mdrg_set = mdrg.name "
                        + " WHERE "
                        + " ir.module = @MODULE AND ir.indicator_number = @IND_NUMBER"
                        + " AND ir.task = 'Indicators' ";

                // For Exclusion when palliative tracking is off, a UNION branch adds Flag rules
                // whose pal_code is SET_PAL_ONLY and whose diag_set_1 is not PALLIAD, so those
                // flag rules are also shown and applied as exclusions.
                string unionRules = "";

                if (clauseType == "Exclusion" && !pallitiveTracking)
                {
                    // Built from the base query before the clause-type filter is appended below,
                    // so this branch carries its own clause_type = 'Flag' test and not
                    // @CLAUSE_TYPE.
                    unionRules = " UNION " + sql + "  AND ir.clause_type = 'Flag' AND (ir.pal_code  = " + "'" + "SET_PAL_ONLY" + "'" + " AND diag_set_1 != " + "'" + "PALLIAD" + "'" + ") ";
                }

                // The main branch keeps only rules with no pal_code or with SET_PAL_WITH_QI.
                sql = sql + " AND ir.clause_type = @CLAUSE_TYPE" + " AND (ir.pal_code is null OR ir.pal_code  = " + "'" + "SET_PAL_WITH_QI" + "'" + ") ";

                // The ORDER BY comes after the UNION, so it sorts the combined rows by id.
                sql = sql + unionRules + " ORDER BY  ir.id ";


                cmd = new SqlCommand(
                           sql,
                           conn);
                cmd.Parameters.AddWithValue("@MODULE", module);
                cmd.Parameters.AddWithValue("@IND_NUMBER", indicatorNumber);
                cmd.Parameters.AddWithValue("@CLAUSE_TYPE", clauseType);
                cmd.CommandTimeout = @global.options.QueryShortTimeout;

                reader = cmd.ExecuteReader();

                Rule r;
                while (reader.Read()) // the active inclusion clauses
                {

                    r = new Rule();
                    // GetSqlInt16 needs a smallint id column; reading .Value on a null id throws.
                    r.id = reader.GetSqlInt16(0).Value;
                    r.clause_type = valFrom(reader["clause_type"]);
                    r.where_clause = valFrom(reader["where_clause"]);
                    r.proc_set_1_option = valFrom(reader["proc_set_1_option"]);
                    r.proc_set_1 = valFrom(reader["proc_set_1"]);
                    r.proc_set_2_option = valFrom(reader["proc_set_2_option"]);
                    r.proc_set_2 = valFrom(reader["proc_set_2"]);
                    r.diag_set_1_option = valFrom(reader["diag_set_1_option"]);
                    r.diag_set_1 = valFrom(reader["diag_set_1"]);
                    r.diag_set_2_option = valFrom(reader["diag_set_2_option"]);
                    r.diag_set_2 = valFrom(reader["diag_set_2"]);
                    r.two_proc_option = valFrom(reader["two_proc_option"]);
                    r.two_diag_option = valFrom(reader["two_diag_option"]);
                    r.drg_set_option = valFrom(reader["drg_set_option"]);
                    r.drg_set = valFrom(reader["drg_set"]);
                    r.msdrg_set_option = valFrom(reader["msdrg_set_option"]);
                    r.msdrg_set = valFrom(reader["msdrg_set"]);
                    r.mdrg_set_option = valFrom(reader["mdrg_set_option"]);
                    r.mdrg_set = valFrom(reader["mdrg_set"]);
                    r.sql_statement = valFrom(reader["sql_statement"]);

                    // The cast to short needs a smallint column; a null offset leaves the default
                    // 0.
                    if (reader["proc_date_offset"] != System.DBNull.Value)
                        r.proc_date_offset = (short)reader["proc_date_offset"];

                    r.diag_set_1_description = valFrom(reader["diag_set_1_description"]);
                    r.diag_set_2_description = valFrom(reader["diag_set_2_description"]);
                    r.proc_set_1_description = valFrom(reader["proc_set_1_description"]);
                    r.proc_set_2_description = valFrom(reader["proc_set_2_description"]);
                    r.drg_description = valFrom(reader["drg_description"]);
                    r.msdrg_description = valFrom(reader["msdrg_description"]);
                    r.mdrg_description = valFrom(reader["mdrg_description"]);

                    list.Add(r);
                }

            }
            finally
            {
                if (reader != null && !reader.IsClosed)
                    reader.Close();
            }

            return list;
        } // GetRules(...) -------------------------------------------------------


        /// <summary>
        /// Prints a flag name in LabelFont, then its value in DataFont, followed by a link to the
        /// code set that defines the flag.
        /// </summary>
        private void ShowFlag(string var, string set_type, string set_name, bool val)
        {
            box.SelectionFont = LabelFont;
            box.AppendText("\t" + var + ":");
            box.SelectionFont = DataFont;
            box.AppendText("\t" + val + "\t(");
            Link(set_type, set_name);
            box.AppendText(")\n");

        } // ShowFlag(...)


        /// <summary>
        /// Prints a lookup flag as its id followed by its description in parentheses. For example,
        /// birth weight category 3 prints as 3, two spaces, then the category name in brackets.
        /// </summary>
        private void ShowFlag(string var, int lookup_value_id, string lookup_desc)
        {
            box.SelectionFont = LabelFont;
            box.AppendText("\t" + var + ":");
            box.SelectionFont = DataFont;
            box.AppendText("\t" + lookup_value_id + "  (" + lookup_desc + ")" + "\n");

        } //ShowFlag(...)


        /// <summary>
        /// Prints a flag with its boolean value and no set link.
        /// </summary>
        private void ShowFlag(string var, bool val)
        {
            box.SelectionFont = LabelFont;
            box.AppendText("\t" + var + ":");
            box.SelectionFont = DataFont;
            box.AppendText("\t" + val + "\n");

        } // ShowFlag(...)


        //
        // Displays the current case on the screen.
        //
		public void ShowCase()
        {

			// setup the tabs for the header

			SqlConnection conn = new SqlConnection(global.ExtractStringFromSS(global.dbSecureConnString));
			// One reader variable is reused for every query. Each reader is closed before the next
			// ExecuteReader, because by default a SqlConnection allows only one open reader at a
			// time.
			SqlDataReader reader = null;
			// Declared outside the try block so that the SqlException handler can log the last
			// query ShowCase built.
			string sql = null;

			try
            {
				conn.Open();

				// Show the indicator's description
				sql = "SELECT ind.description, ind.denominator_target, ind.name, ex.rate * ex.weight AS wtd_rate, "
					+ " ind.risk_adjust_discharge, ind.risk_adjust_pop, ind.id AS ind_id "
					+ " FROM indicators ind "
					+ " LEFT OUTER JOIN discharge_expected ex ON ex.indicator_id = ind.id AND ex.row_number = @ROW_NUMBER" 
					+ " WHERE ind.indicator_number = @IND_NUMBER AND ind.module = @MODULE";

				SqlCommand cmd = new SqlCommand(sql, conn);
                cmd.Parameters.AddWithValue("@ROW_NUMBER", rowNumber);
                cmd.Parameters.AddWithValue("@IND_NUMBER", indicatorNumber);
                cmd.Parameters.AddWithValue("@MODULE", module);
                cmd.CommandTimeout = @global.options.QueryShortTimeout;
				reader = cmd.ExecuteReader();

                // With no indicator row the method shows an error and returns, and the finally
                // block closes the reader and the connection.
                if (!reader.Read())                         // the active inclusion clauses
                {
                    @global.Logger.ShowError("Could not retrieve indicator : " + module + indicatorNumber);
                    return;
                }

                // Reads by ordinal: 0 is the description and 2 is the name. GetString throws on a
                // null value.
                string shortDescription = reader.GetString(0);
				string name = reader.GetString(2);
                // -1 marks a missing rate. The value is printed only when it is above zero, so a
                // zero rate is hidden as well. For example, rate 0.02 with weight 1.5 gives 0.03,
                // which prints as 3 %.
                double predictedProbability = (reader["wtd_rate"] == System.DBNull.Value) ? -1 : (double)reader["wtd_rate"];

                HasInclusion = ((reader.IsDBNull(1)) || (reader.GetString(1).Equals("Provider")));

                // Each risk flag counts as true only for the exact string Y. If both are set, the
                // error is shown but the report continues.
                this.riskAdjustDischarge = reader["risk_adjust_discharge"] != System.DBNull.Value && (string) reader["risk_adjust_discharge"] == "Y";
                this.riskAdjustPop = reader["risk_adjust_pop"] != System.DBNull.Value && (string) reader["risk_adjust_pop"] == "Y";

                if (riskAdjustDischarge && riskAdjustPop)
                {
                    @global.Logger.ShowError("Error in database.  Indicator " + module + indicatorNumber + " is risk adjusted by pop and discharge.");
                }

                // The cast to byte needs a tinyint id column.
                this.indId = (byte)reader["ind_id"];

                // Closed here so that the connection is free for the case query.
                reader.Close();

				Header(module + " " + indicatorNumber + " - " + name);
                box.AppendText("\n" + shortDescription + "\n\n");


                // The DRG columns depend on drg_ver: version 25 and above reads ms_drg and
                // msdrg_desc, and lower versions read drg and drg_desc. The joins below and the
                // display further down use the same test, so all three places must change
                // together.
                sql = "SELECT " 
					+ "   key_id, sex, year, dqtr, payer, age, "
					+ "   ageday, atype, asource, los, disp, "
					+ "   has_medical_drg, has_surgical_drg, has_or_proc, " 
					+ "   has_pediatric_medical_drg, has_surgical_drg, has_pediatric_or_proc, " 
					+ "   has_adult_drg, is_newborn, is_neonate, bw.id bwhtcat_id, bw.name bwhtcat, ";

                if (drg_ver >= 25)
                    sql = sql + " dm.ms_drg, dm.mdc, msdrg_desc, mdc_desc, ldrg.mdrg ";
                else
                    sql = sql + " dm.drg, dm.mdc, drg_desc, mdc_desc, ldrg.mdrg ";

                sql = sql
					+ " FROM discharge_main dm ";

                if (drg_ver >= 25)
                    sql = sql + " JOIN lookup_msdrg ldrg ON ldrg.ms_drg = dm.ms_drg ";
                else
                    sql = sql + " JOIN lookup_drg ldrg ON ldrg.drg = dm.drg ";

				// These are inner joins to the DRG and MDC lookups, so a row whose codes have no
				// lookup entry returns nothing and is reported as missing. Birth weight is a left
				// join, so a null category still keeps the row.
				sql = sql
					+ " JOIN lookup_mdc lmdc ON lmdc.mdc = dm.mdc "
					+ " LEFT OUTER JOIN lookup_birthweight_cat bw ON bw.id = dm.bwhtcat "
					+ " WHERE row_number = @ROW_NUMBER"; 
			
				cmd = new SqlCommand(sql, conn);
                cmd.Parameters.AddWithValue("@ROW_NUMBER", rowNumber);
                cmd.CommandTimeout = @global.options.QueryShortTimeout;
				reader = cmd.ExecuteReader();

                // A missing row is only logged, not shown as an error, and the report ends after
                // the indicator header.
                if (!reader.Read())
                {
                    @global.Logger.Log("Error in ShowCase() - row " + rowNumber + " is missing.");
                    return;
                }

                // Show the key information for the current case
                SubsectionHeader("Case Details");
                box.SelectionTabs = CaseDetailsScreen.DetailsTabs;

                // Each call prints two label and value pairs on one line, laid out with
                // DetailsTabs.
                NameValNameVal("Key", reader["key_id"], "LOS", reader["los"]);
                NameValNameVal("Row", rowNumber, "Sex", reader["sex"]);
                NameValNameVal("Age", reader["age"], "Disposition", reader["disp"]);
                NameValNameVal("Age in Days", reader["ageday"], "Admission Type", reader["atype"]);
				NameValNameVal("Year", reader["year"], "Admission Source", reader["asource"]);
				NameValNameVal("Quarter", reader["dqtr"], "Primary Payer", reader["payer"]);
				CR();
				
                if (drg_ver >= 25)
                    NameValLookup("MS DRG", reader["ms_drg"], reader["msdrg_desc"]);
                else
                    NameValLookup("CMS DRG", reader["drg"], reader["drg_desc"]);

				NameValLookup("MDC", reader["mdc"], reader["mdc_desc"]);
				NameVal("MDRG", reader["mdrg"]);

                if (predictedProbability > 0)
                    box.AppendText(
                          "\n\tPredicted Probability\t"
                        + (predictedProbability * 100)
                        + " %    \n\n");

                // Show any relevant variables for the indicator
                if (this.module.Equals("PSI"))
                {
                    bool has_medical_drg = (reader["has_medical_drg"] != System.DBNull.Value) && (bool) reader["has_medical_drg"];
                    bool has_surgical_drg = (reader["has_surgical_drg"] != System.DBNull.Value) && (bool) reader["has_surgical_drg"];
                    bool has_or_proc = (reader["has_or_proc"] != System.DBNull.Value) && (bool) reader["has_or_proc"];
                    SubsectionHeader("PSI Temp Variables");
                    box.SelectionTabs = CaseDetailsScreen.FlagsTabs;
                    ShowFlag("has_medical_drg", "DRG", "MEDICDR", has_medical_drg);
                    ShowFlag("has_surgical_drg", "DRG", "SURGIDR", has_surgical_drg);
                    ShowFlag("has_or_proc", "Procedure", "ORPROC", has_or_proc);
                }
                else if (this.module.Equals("PDI"))
                {
                    bool has_pediatric_medical_drg = (reader["has_pediatric_medical_drg"] != System.DBNull.Value) && (bool) reader["has_pediatric_medical_drg"];
                    bool has_surgical_drg = (reader["has_surgical_drg"] != System.DBNull.Value) && (bool) reader["has_surgical_drg"];
                    bool has_pediatric_or_proc = (reader["has_pediatric_or_proc"] != System.DBNull.Value) && (bool) reader["has_pediatric_or_proc"];
                    bool has_adult_drg = (reader["has_adult_drg"] != System.DBNull.Value) && (bool)reader["has_adult_drg"];
                    bool is_newborn = (reader["is_newborn"] != System.DBNull.Value) && (bool)reader["is_newborn"];
                    bool is_neonate = (reader["is_neonate"] != System.DBNull.Value) && (bool)reader["is_neonate"];
                    // The cast to byte needs a tinyint category id. A null id becomes 0, which
                    // hides the category line below.
                    int bwhtcat_id = (reader["bwhtcat_id"] == System.DBNull.Value) ? 0 : (byte) reader["bwhtcat_id"];
                    string bwhtcat = (reader["bwhtcat"] != System.DBNull.Value) ? (string) reader["bwhtcat"] : null;

                    SubsectionHeader("PDI Temp Variables");
                    box.SelectionTabs = CaseDetailsScreen.FlagsTabs;
                    ShowFlag("has_pediatric_medical_drg", "DRG", "PED MEDICDR", has_pediatric_medical_drg);
                    ShowFlag("has_surgical_drg", "DRG", "SURGIDR", has_surgical_drg);
                    ShowFlag("has_pediatric_or_proc", "Procedure", "PED ORPROC", has_pediatric_or_proc);
                    ShowFlag("has_adult_drg", "DRG", "ADULTDR", has_adult_drg);
                    ShowFlag("is_newborn", is_newborn);
                    ShowFlag("is_neonate", is_neonate);
                    if (bwhtcat_id != 0) // Don't show birth weight category if it's not set                   
                        ShowFlag("bwhtcat", bwhtcat_id, bwhtcat);
                }

                // Check for some inconsistency in the database
                if (reader.Read()) 
                {
                    @global.Logger.Log("Error in ShowCase() - duplicate rows for row number " + rowNumber + ".  Using first case.");
                }
                reader.Close();
                
                
                // The procedure and diagnosis table is printed before any rule, so the rule
                // sections further down can be read against it.
                SubsectionHeader("Procedures and Diagnoses");
                ShowProcsAndDiags(conn);

				// Get all the child indicators of the parent indicator
				sql = "SELECT ind.indicator_number, ind.description "
					+ " FROM indicators ind "
					+ " WHERE ind.parent_indicator = @IND_NUMBER AND ind.module = @MODULE";

				cmd = new SqlCommand(sql, conn);
                cmd.Parameters.AddWithValue("@IND_NUMBER", indicatorNumber);
                cmd.Parameters.AddWithValue("@MODULE", module);
                cmd.CommandTimeout = @global.options.QueryShortTimeout;
				reader = cmd.ExecuteReader();

				ArrayList childIndNums = new ArrayList();
				ArrayList childIndDescriptions = new ArrayList();
				while (reader.Read()) {
					// GetInt16 stores a boxed short, so the unboxing further down must cast to
					// short; a direct cast to int would throw.
					childIndNums.Add(reader.GetInt16(0));
					childIndDescriptions.Add(reader.GetString(1));
				}
				reader.Close();

				// Run the rules for each child
				for (int i=0; i < childIndNums.Count; i++) {
					int childNum = (short) childIndNums[i];
					string childDescription = (string) childIndDescriptions[i];
					SubHeader(childDescription);

					// With no inclusion rules, a child is treated as included without running any
					// inclusion query.
					bool included = true;
                    if (this.HasInclusion) included = DoInclusions(conn, module, childNum);
					bool excluded = DoExclusions(conn, module, childNum, included);
					DoFlags(conn, module, childNum, included, excluded);

				}
                // The parent's subheader is printed only when child sections came before it, to
                // mark where the parent's own rules begin.
                if (childIndNums.Count > 0)
                    SubHeader(module + indicatorNumber);

            //
            // Get the cases for the parent indicator.
            //

            // Do the inclusions (as appropriate)
                bool inc = true;
                // The parent's result is only logged; ShowCase returns nothing to the caller.
                if (this.HasInclusion) inc = DoInclusions(conn, module, indicatorNumber);

            // Do the exclusions
                bool exc = DoExclusions(conn, module, indicatorNumber, inc);

            // Do the flags
                bool flag = DoFlags(conn, module, indicatorNumber, inc, exc);

            // Log the overall result
                @global.Logger.Log("Included=" + inc + ", Excluded=" + exc + ", Flagged=" + flag);

            }
            catch (SqlException e)
            {
                // sql holds the last query ShowCase built itself, so an exception raised inside a
                // helper is logged with that text.
                @global.Logger.ShowSQLError(sql, e);
            }
            catch (System.Exception e)
            {
                @global.Logger.ShowError(e);
            }
            finally
            {
                // This inner try makes a failure while closing the reader or the connection get
                // logged instead of leaving the finally block.
                try
                {
                    if (reader != null && !reader.IsClosed)
                        reader.Close();

                    if (conn != null && conn.State == System.Data.ConnectionState.Open)
                        conn.Close();

                }
                catch (System.Exception e)
                {
                    @global.Logger.ShowError(e);
                }
            }
        } // ShowCase(...) -------------------------------------------------------------------



        /// <summary>
        /// Collects the names of the procedure sets that matter for this indicator and prints the
        /// diagnoses and procedures side by side, marking each procedure with the relevant sets it
        /// belongs to. It runs on the caller's open connection and does not catch exceptions.
        /// </summary>
        private void ShowProcsAndDiags(SqlConnection conn)
        {
            SqlCommand cmd;
            SqlDataReader reader;
            string sql;

            // The OR-procedure set always comes first: PED ORPROC for PDI and ORPROC otherwise.
            // The UNION then adds every distinct proc_set_1 and proc_set_2 named by any rule of
            // this indicator, and it drops duplicates.
            if (module.Equals("PDI"))
            {
                sql = "SELECT 'PED ORPROC' ";
            }
            else
            {
                sql = "SELECT 'ORPROC' ";
            }

            sql = sql
                + " UNION SELECT DISTINCT proc_set_1 FROM indicator_rules "
                + " WHERE proc_set_1 IS NOT NULL " +
                  " AND indicator_number = @IND_NUMBER AND module = @MODULE " +
                " UNION SELECT DISTINCT proc_set_2 FROM indicator_rules "
                + " WHERE proc_set_2 IS NOT NULL "
                  + " AND indicator_number = @IND_NUMBER AND module = @MODULE";

            string relevantProcSets = null;
            ArrayList procSetNames = new ArrayList();

            cmd = new SqlCommand(sql, conn);
            cmd.Parameters.AddWithValue("@IND_NUMBER", indicatorNumber);
            cmd.Parameters.AddWithValue("@MODULE", module);
            cmd.CommandTimeout = @global.options.QueryShortTimeout;
            reader = cmd.ExecuteReader();

            // The literal SELECT always returns a row, so this first Read always finds a set name.
            reader.Read();
            procSetNames.Add(reader.GetString(0));
            // Builds one parameter name per set. For example, three set names produce (@SET0,
            // @SET1, @SET2), and the loop further down binds each name to its value.
            relevantProcSets = "@SET0";

            while (reader.Read())
            {
                // Count is read before Add, so each parameter number matches the index of the name
                // it binds.
                relevantProcSets = relevantProcSets + ", @SET" + procSetNames.Count;
                procSetNames.Add(reader.GetString(0));
            }
            reader.Close();

            relevantProcSets = "(" + relevantProcSets + ")";

            // The LEFT JOIN keeps procedures that belong to no relevant set, with a null set_name,
            // and returns one row per procedure and matching set. SIGN(num - 1) puts the principal
            // procedure first, then the others by day and number. For example, num 1 on day 5, num
            // 2 on day 4 and num 3 on day 0 come out in the order 1, 3, 2.
            sql =
                " SELECT dp.num, icd.set_name, dp.code, dp.prday "
                + " FROM discharge_procedures dp "
                + " LEFT OUTER JOIN icd9cm_codes icd ON icd.code = dp.code "
                + " AND icd.set_name IN " + relevantProcSets
                + " WHERE row_number = @ROW_NUMBER "
                + " ORDER BY SIGN(dp.num - 1), dp.prday, dp.num ";

            cmd = new SqlCommand(sql, conn);
            cmd.Parameters.AddWithValue("@ROW_NUMBER", rowNumber);
            for (int s = 0; s < procSetNames.Count; s++)
                cmd.Parameters.AddWithValue("@SET" + s, procSetNames[s]);
            cmd.CommandTimeout = @global.options.QueryShortTimeout;
            reader = cmd.ExecuteReader();

            ArrayList proc_num = new ArrayList();
            ArrayList proc_code = new ArrayList();
            ArrayList proc_prday = new ArrayList();
            ArrayList pro_sets = new ArrayList();

            // Consecutive rows with the same procedure number are merged into one entry, with
            // their set names joined by commas. Because last_proc_num starts at -1, the first
            // change of number does not store an empty entry.
            int last_proc_num = -1;
            string sets = "";

            while (reader.Read())
            {
                // GetByte needs a tinyint num column.
                int this_proc_num = reader.GetByte(0);
                string proc_set = (reader.IsDBNull(1) ? null : reader.GetString(1));

                if (this_proc_num != last_proc_num)
                {
                    if (last_proc_num > 0)
                        pro_sets.Add(sets);

                    last_proc_num = this_proc_num;
                    proc_num.Add(this_proc_num.ToString());
                    proc_code.Add(reader["code"].ToString());
                    proc_prday.Add(reader.IsDBNull(3) ? "" : reader[3].ToString());
                    // A procedure that belongs to no relevant set leaves sets null, and the table
                    // then prints no set list for it.
                    sets = proc_set;
                }
                else
                    sets = sets + ", " + proc_set;
            }
            reader.Close();
            // Stores the last group. When there are no procedures, this adds one unused entry,
            // because the print loop is bounded by proc_code.
            pro_sets.Add(sets);


            // Get the Present on Admission fields and POA indicators
            sql = "SELECT num, code, poa FROM discharge_diagnoses WHERE row_number = @ROW_NUMBER ORDER BY num";

            cmd = new SqlCommand(sql, conn);
            cmd.Parameters.AddWithValue("@ROW_NUMBER", rowNumber);
            cmd.CommandTimeout = @global.options.QueryShortTimeout;
            reader = cmd.ExecuteReader();

            ArrayList diag_num = new ArrayList();
            ArrayList diag_code = new ArrayList();
            ArrayList diag_poa = new ArrayList();

            while (reader.Read())
            {
                diag_num.Add(reader["num"].ToString());
                diag_code.Add(reader["code"].ToString());
                // A null POA value is printed as a dash.
                diag_poa.Add((reader["poa"] == System.DBNull.Value) ? "-" : reader["poa"].ToString());
            }

            reader.Close();

            // Now show the tables "side by side"
            int[] tabs = { 30, 80, 170, 300, 350, 400, 450 };

            string lbl = "\t#\tDiagnosis\tPOA    \t#\tDay\tProcedure\n";

            box.SelectionTabs = tabs;
            box.SelectionFont = LabelFont;
            box.AppendText(lbl);
            box.SelectionFont = DataFont;

            // sql is reused here as the text buffer for the table.
            sql = "";

            // Runs to the length of the longer list. Once the diagnoses run out, three tabs keep
            // the procedure columns aligned.
            for (int i = 0; i < proc_code.Count || i < diag_code.Count; i++)
            {
                if (i < diag_code.Count)							// Add the Dianosis Codes and POA to the list
                    sql = sql
                        + "\t" + (string)diag_num[i]
                        + "\t" + (string)diag_code[i]
                        + "\t" + (string)diag_poa[i];
                else
                    sql = sql + "\t\t\t";

                if (i < proc_code.Count)							// Add Procedure Codes and POA
                {
                    sql = sql
                        + "\t" + (string)proc_num[i]
                        + "\t" + (string)proc_prday[i]
                        + "\t" + (string)proc_code[i];
                    // pro_sets runs parallel to proc_code, so index i gives this procedure's set
                    // names.
                    if (pro_sets[i] != null)
                        sql = sql + "\t(" + pro_sets[i].ToString() + ")";
                }
                sql = sql + "\n";
            }

            box.AppendText(sql + "\n\n");
        } // ShowProcsAndDiags(...) ---------------------------------------



        /// <summary>
        /// Any passing rule includes the case: rules are joined by OR, while ShowRule joins the
        /// clauses inside a rule by AND. The rules are fetched before HasInclusion is tested.
        /// </summary>
        private bool DoInclusions(SqlConnection conn, string module, int indicator_number)
        {
                bool anyIncludes = true;                    // assume included unless rule says otherwise

                // get the inclusion rules...
                ArrayList inclusions = GetRules(conn, module, indicator_number, "Inclusion");

                if (HasInclusion)
                {
                    int inc = 0;
                    // With HasInclusion set but no inclusion rules returned, the case ends up not
                    // included.
                    anyIncludes = false;							                                        // set false until a rule passes

                    Header("Inclusion Rules");
                    foreach (Rule rule in inclusions)
                    {
                        RuleHeader("Inclusion " + ++inc);
                        bool passes = ShowRule(rule, conn);
                        // ShowRule is called before the OR, so every rule is still queried and
                        // printed after one has already passed.
                        anyIncludes = (anyIncludes || passes);					// any passing rule includes the case in the denominator
                        RuleFooter("Inclusion " + inc + " Result = " +  passes, passes);
                    }

                    box.SelectionColor = (anyIncludes) ? YesColor : NoColor;                   // show whether the case is included

                    if (anyIncludes)
                        box.AppendText("Case meets denominator inclusion criteria before exclusion\n\n");
                    else
                        box.AppendText("Case is not included\n\n");
                }

                return anyIncludes;
        } // DoInclusions(...) -------------------------------------------



        /// <summary>
        /// Exclusion rules are printed and evaluated even for a case that was never included. The
        /// return value reflects the rules alone, and included only changes the message printed.
        /// </summary>
        private bool DoExclusions(SqlConnection conn, string module, int indicator_number, bool included)
        {

            int exc = 0;
            ArrayList exclusions = GetRules(conn, module, indicator_number, "Exclusion");

            bool excluded = false;
            Header("Exclusion Rules");
            foreach (Rule rule in exclusions)
            {
                RuleHeader("Exclusion " + ++exc);					// show the current exclusion rule
                bool passes = ShowRule(rule, conn);					// does the case meet this exclusion criterion?
                excluded = (excluded || passes);					// any passing rule excludes the case

                RuleFooter("Exclusion " + exc + " Result = " + passes, passes);
            }

            // Green only when the case stays in the denominator.
            box.SelectionColor = (included && !excluded) ? YesColor : NoColor;	// show whether the case is excluded

            if (included && !excluded)
                box.AppendText("Case is not excluded\n\n");					// show that the case is not excluded

            if (included)
            {
                if (excluded)
                    box.AppendText("Case is excluded from the numerator and denominator\n\n");	// show that the case is excluded from the numerator and denominator
            }

            if (!included)
                box.AppendText("Case was never included\n\n");					// show that the case was never included

            return excluded;

        } // DoExclusions(...) -------------------------------------------


        /// <summary>
        /// Flag rules are evaluated and printed whatever the earlier results were. The method
        /// returns the raw flag result, and included and excluded only choose the message and its
        /// color.
        /// </summary>
        private bool DoFlags(SqlConnection conn, string module, int indicator_number, bool included, bool excluded)
        {
            int flg = 0;
            
            ArrayList flags = GetRules(conn, module, indicator_number, "Flag");

            bool flagged = false;
            Header("Flag Rules");

            foreach (Rule rule in flags)
            {
                RuleHeader("Flag " + ++flg);
                bool passes = ShowRule(rule, conn);
                flagged = (flagged || passes);

                RuleFooter("Flag " + flg + " Result = " + passes, passes);
            }

            // Green only when the case counts in the numerator: included, not excluded and
            // flagged.
            box.SelectionColor = (included && !excluded && flagged == true) ? YesColor : NoColor;

            if (included && !excluded)
            {
                if (flagged)
                    box.AppendText("Case is flagged for the numerator\n\n");
            }

            if (!included || excluded)
            {
                    box.AppendText("Case is not in the denominator so it can not be flagged\n\n");
            }

            if (included && !excluded && !flagged)
            {
                    box.AppendText("Case is not flagged for the numerator\n\n");
            }
            
            return flagged;

        } // DoFlags(...) --------------------------------------------------------------
               

        /// <summary>
        /// Evaluates one set clause through GetMatchingCodes, then prints a sentence for the
        /// option, a link to the set, any comment, and the codes that matched, all indented to the
        /// second rule tab. An unknown option logs an error, but the clause still returns the match
        /// result.
        /// </summary>
        private bool Describe(SqlConnection conn, string option, string codetype, string codeset, string description)
        {
            string codelist;
            int numMatches;
            int prevIndent = box.SelectionIndent;

            box.SelectionIndent = RuleHeaderTabs[1];
            bool pass = GetMatchingCodes(conn, option, codetype, codeset, out codelist, out numMatches);
            box.SelectionColor = (pass) ? YesColor : NoColor;

            if (option == "Any"	|| (option == "Secondary") || (option == "Primary"))
                box.AppendText(option + " " + codetype + " above matches a " + codetype);
            else if ((option == "None of") || (option == "None Of"))
                box.AppendText("No " + codetype + " matches a " + codetype);
            else if (option == "Not Primary")
                box.AppendText("Primary " + codetype);
            else if (option == "Primary or POA")
                box.AppendText("Primary DX or Secondary DX that is POA");
            else if (option == "Secondary AND POA")
                box.AppendText("Secondary DX that is POA");
            else if (option == "Secondary POA")
                box.AppendText("Secondary DX that is POA");
            else if (option == "Match" && codetype == "DRG")
                box.AppendText("DRG matches a DRG");
            else if (option == "Match" && codetype == "MSDRG")
                box.AppendText("MS-DRG matches a MS-DRG");
            else if (option == "Match" && codetype == "MDRG")
                box.AppendText("Modified DRG matches a Modified DRG");
            else if (option == "Secondary AND NOT POA")
                box.AppendText("Secondary DX that is not POA");
            else
                @global.Logger.ShowError("Unknown option in describe: " + option + " for " + codetype + " " + codeset);

            box.AppendText(" in set ");
            Link(codetype, codeset);
            
            // A comment of a single character is not printed.
            if (description != null && description.Length > 1)	
                box.AppendText("\nComments: \"" + description + "\"\n");
            else
                box.AppendText("\n");
            // For the None of and Not Primary options a pass means zero matches, so a code list
            // appears only when the clause fails.
            if (numMatches > 0)					// List out the matching codes
                box.AppendText(codelist);
            // Restores the indent so that the next clause starts where the caller left it.
            box.SelectionIndent = prevIndent;
            return pass;

        } // Describe(...) ---------------------------------------------------------


        /// <summary>
        /// Passes when the row has at least one OR procedure and every OR procedure's code belongs
        /// to proc_set_1. The LEFT JOIN returns a null icd.code for an OR procedure outside the
        /// set, and that null is what fails the clause.
        /// </summary>
        private bool DescribeOnlyORPROC(SqlConnection conn, string proc_set_1, string description)
		{

		    int prevIndent = box.SelectionIndent;
            box.SelectionIndent = RuleHeaderTabs[1];

            try
            {
                
                // Find all the orproc codes
    		    string sql = 
      		        " SELECT dp.code, icd.code, icd.description "
      		        + " FROM discharge_procedures dp "
      		        + " LEFT OUTER JOIN icd9cm_codes icd ON icd.code = dp.code " 
      		        + " AND icd.set_name = @PROC_SET_1"
                    + " WHERE dp.row_number = @ROW_NUMBER AND " + isORPROC + " = 1";
		
                SqlCommand cmd = new SqlCommand(sql, conn);
                cmd.Parameters.AddWithValue("@PROC_SET_1",proc_set_1);
                cmd.Parameters.AddWithValue("@ROW_NUMBER",rowNumber);
                @global.Logger.ShowQuery("Only ORPROCs", sql);
                cmd.CommandTimeout = @global.options.QueryShortTimeout;
                SqlDataReader reader = cmd.ExecuteReader();


				bool foundOrProc = false;
				bool foundOtherOrProc = false;
				string codes = "";
				while (reader.Read()) {
					foundOrProc = true;
					// Each OR procedure is printed with its code and a tag: (ORPROC) alone when it
					// is outside the set, or the set name and code description when it is inside.
					codes = codes + "\t" + reader[0].ToString();
					if (reader.IsDBNull(1)) {
						foundOtherOrProc = true;
						codes = codes + "\t" + "(ORPROC)" + "\n";
					}
					else {
						codes = codes + "\t" + "(ORPROC, " + proc_set_1 + ")";
						if (!reader.IsDBNull(2)) 
							codes = codes + ": " + reader.GetString(2);
						codes = codes + "\n";
					}
				}
				reader.Close();
				// With no OR procedures on the row the clause fails, because foundOrProc stays
				// false.
				if (!foundOrProc)
					codes = codes + "\t" + "- no orproc procedures -" + "\n";
				
				// For example, two OR procedures with one inside the set and one outside set both
				// flags true, so the clause fails.
				bool pass = foundOrProc && !foundOtherOrProc;
				box.SelectionColor = pass ? YesColor : NoColor;
			    box.AppendText("The only operating room procedures are in the set ");
			    Link("Procedure",proc_set_1);
                
			    if (description != null && description.Length > 1)
				    box.AppendText("\nComments: \"" + description + "\"\n");
			    else
				    box.AppendText("\n");
			    
			    box.AppendText(codes + "\n");

                return pass;

            } catch(SqlException e) {
                @global.Logger.ShowError(e);
                return false;
            } catch(Exception e) {
                @global.Logger.ShowError(e);
                return false;
            } finally {
                box.SelectionIndent = prevIndent;

            }
        } // DescribeOnlyORPROC(...) -------------------------------------


        /// <summary>
        /// Passes when the earliest procedure of proc_set comes at least proc_date_offset days
        /// after the first OR procedure on the row. The first OR procedure is one with no earlier
        /// OR procedure. When either day is null, a non-principal set procedure still counts. For
        /// example, with the first OR procedure on day 2 and an offset of 3, a set procedure on day
        /// 6 passes because 6 &gt;= 5, and one on day 4 fails.
        /// </summary>
        private bool DescribeProcWithDateOffset(SqlConnection conn, string two_proc_option, int proc_date_offset, string proc_set, string description)
        {

            int prevIndent = box.SelectionIndent;
            box.SelectionIndent = RuleHeaderTabs[1];

		    string sql =
                    " SELECT * FROM discharge_procedures orproc "
                  + " JOIN discharge_procedures AS prc ON prc.row_number = @ROW_NUMBER "
                  + " JOIN icd9cm_codes icd ON icd.code = prc.code "

                  + " WHERE orproc.row_number = @ROW_NUMBER AND orproc." + isORPROC + " = 1 "
                  + " AND icd.set_name = @PROC_SET "

                  + " AND (prc.prday "				//' Occurs the proper number of days or days later
                  	  + " >= orproc.prday + @PROC_DATE_OFFSET "
                      + " OR prc.prday IS NULL AND prc.num > 1"   // prday is usually -1
                      + " OR orproc.prday IS NULL AND prc.num > 1 )"

                  + " AND NOT EXISTS ("				//' Occurs with the earliest day
                  + " SELECT * FROM discharge_procedures pri " 
                  + " JOIN icd9cm_codes pri_icd ON pri.code = pri_icd.code "
                  + " WHERE " 
                  + " pri_icd.set_name = @PROC_SET "
                  + " AND pri.row_number = @ROW_NUMBER AND pri.prday < prc.prday "
			      + " )"
                  					//' Before or on the same day as the first orproc
                  + " AND NOT EXISTS ("
			      + " SELECT * FROM discharge_procedures pri " 
                  + " WHERE " 
			      + "   pri." + isORPROC + " = 1 "
                  + " AND pri.row_number = @ROW_NUMBER AND ("
			      + "    pri.prday < orproc.prday "
			      + "    OR orproc.prday IS NULL AND pri.prday IS NOT NULL)"
			      + "  )";
		
			SqlCommand cmd = new SqlCommand(sql, conn);
            cmd.Parameters.AddWithValue("@ROW_NUMBER",rowNumber);
            cmd.Parameters.AddWithValue("@PROC_SET",proc_set);
            cmd.Parameters.AddWithValue("@PROC_DATE_OFFSET",proc_date_offset);
            @global.Logger.ShowQuery("Proc with date offset", sql);
            cmd.CommandTimeout = @global.options.QueryShortTimeout;
			SqlDataReader reader = cmd.ExecuteReader();
			
			bool success = false;
			// Any returned row is enough to pass.
			if (reader.Read()) {
				success = true;
			}
			reader.Close();

			box.SelectionColor = success ? YesColor : NoColor;
		
			box.AppendText("Procedure in set ");
			Link("Procedure",proc_set);
			box.AppendText(" occurs at least " + proc_date_offset + " days after the first orproc\n");

			box.SelectionColor = success ? YesColor : NoColor;
			if (description != null && description.Length > 1)
				box.AppendText("Comments: \"" + description + "\"\n");
        
			// The codes are listed with the Any option, so the list shows every member of the set
			// on the record, not only those that meet the offset.
			string codes;
			int numMatches;
			// Only the code list and its count are used here; the pass result of this call is
			// ignored.
			GetMatchingCodes(conn, "Any", "Procedure", proc_set, out codes, out numMatches);
			
			if (numMatches > 0)					// List out the matching codes
				box.AppendText(codes);

            box.SelectionIndent = prevIndent;

			return success;

        } // DescribeProcWithDateOffset(...) ------------------------------


        /// <summary>
        /// Passes when some proc_set_1 procedure falls before the first OR procedure, or on the
        /// same day for the On Or Before option. A principal set procedure with no day always
        /// counts. OR procedures whose codes are in proc_set_2 are not taken as the first OR
        /// procedure.
        /// </summary>
        private bool DescribeORPROCComparison(SqlConnection conn, string two_proc_option, string proc_set_1, string proc_set_2, 
			string description1, string description2)
		{

            int prevIndent = box.SelectionIndent;
            box.SelectionIndent = RuleHeaderTabs[1];

		    // Only these two options are accepted; any other value is logged and fails the clause.
		    if (!two_proc_option.Equals("Before First ORPROC") && !two_proc_option.Equals("On Or Before First ORPROC"))
		    {
			    @global.Logger.ShowError("Invalid orproc option: " + two_proc_option);
			    return false;
		    }

            
		    // For each proc_set_1 procedure with a known day, the inner NOT EXISTS looks for a
		    // first OR procedure, meaning one with no earlier OR procedure, that would rule the
		    // procedure out.
		    string sql = 
		          "SELECT * FROM discharge_procedures dp "
				+ "JOIN icd9cm_codes cm ON cm.code = dp.code "
				+ " WHERE cm.set_name = @PROC_SET_1 AND dp.row_number = @ROW_NUMBER AND ("
				+ "  dp.prday IS NULL AND dp.num = 1 "
				+ "  OR dp.prday IS NOT NULL AND NOT EXISTS ("
				+ "SELECT * FROM discharge_procedures dp_or "
				+ " WHERE dp_or." + isORPROC + " = 1 " 
				+ " AND " 
				+ " dp_or.row_number = @ROW_NUMBER AND NOT EXISTS ("
				+ "  SELECT * FROM discharge_procedures pri " 
				+ "   WHERE "
				+ "   pri." + isORPROC + " = 1 "
				+ " AND pri.row_number = @ROW_NUMBER AND ("
				+ "    pri.prday < dp_or.prday "
				+ "    OR dp_or.prday IS NULL AND pri.prday IS NOT NULL)"
				+ "  )";

		      // An OR procedure whose code is in proc_set_2 cannot rule the procedure out.
		      sql = sql
                  + " AND NOT EXISTS ("
				  + " SELECT * FROM icd9cm_codes cm3 "
				  + "  WHERE cm3.code = dp_or.code "
				  + "  AND cm3.set_name = @PROC_SET_2)";

		      // For Before First ORPROC, a first OR procedure on the same day or earlier rules the
		      // procedure out; the other option only lets a strictly earlier one do so. For
		      // example, with the first OR procedure on day 3, a set procedure on day 3 fails
		      // under Before First ORPROC and passes under On Or Before First ORPROC.
		      if (two_proc_option.Equals("Before First ORPROC"))
                  sql = sql + " AND (dp_or.prday <= dp.prday " +
                        " OR " +
                        " dp_or.prday IS NULL AND dp.num <> 1 ))";
			else
				  sql = sql + " AND (dp_or.prday < dp.prday " +
						" OR " +
						" dp_or.prday IS NULL AND dp.num <> 1 ))";

		      // Closes the group opened after the row_number test.
		      sql = sql
				  + ")";

		    // n counts the qualifying procedures, and the clause passes when it is above zero.
		    string codelist = "";
		    int n = 0;

            SqlDataReader reader = null;
            try
            {
                SqlCommand cmd = new SqlCommand(sql, conn);
                cmd.Parameters.AddWithValue("@ROW_NUMBER",rowNumber);
                cmd.Parameters.AddWithValue("@PROC_SET_1",proc_set_1);
                cmd.Parameters.AddWithValue("@PROC_SET_2",proc_set_2);
                @global.Logger.ShowQuery("Get 'before orproc' procedures", sql);
                cmd.CommandTimeout = @global.options.QueryShortTimeout;
                reader = cmd.ExecuteReader();

                while (reader.Read())
                {
                    codelist = codelist + "\t" + reader["code"].ToString() + "\t" + reader["description"].ToString() + "\n";
                    n++;
                }
                reader.Close();
            }
            catch (SqlException e)
            {
                @global.Logger.ShowError(e);
                return false;
            }

		    box.SelectionColor = n > 0 ? YesColor : NoColor;
		    
		    box.AppendText("A procedure in ");
			Link("Procedure",proc_set_1);
			if (two_proc_option.Equals("On Or Before First ORPROC"))
				box.AppendText(" occurred before or on the same day as the first operating room procedure");
			else
				box.AppendText(" occurred before the first operating room procedure");
		    box.AppendText("\n");

		    Link("Procedure", proc_set_1);
		    box.SelectionColor = n > 0 ? YesColor : NoColor;
		    
			// Unlike in Describe, the comment is printed even when the description is null or
			// short.
			box.AppendText(" Comments: \"" + description1 + "\"\n");
			string codes;
			int numMatches = 0;
			GetMatchingCodes(conn, "Any", "Procedure", proc_set_1, out codes, out numMatches);
			
			if (numMatches > 0)					// List out the matching codes
				box.AppendText(codes);
    		
			// The second set is listed only when it differs from the first, so the same codes are
			// not printed twice.
			if (!proc_set_1.Equals(proc_set_2)) {
				box.AppendText("\n");				
				Link("Procedure", proc_set_2);
				box.SelectionColor = n > 0 ? YesColor : NoColor;
				box.AppendText(" Comments: \"" + description2 + "\"\n");
				int numMatches2 = 0;
				GetMatchingCodes(conn, "Any", "Procedure", proc_set_2, out codes, out numMatches2);
			
				if (numMatches2 > 0)					// List out the matching codes
					box.AppendText(codes);
			}

            box.SelectionIndent = prevIndent;
            return (n > 0);
		} // DescribeORPROCComparison(...) -------------------------------------


        /// <summary>
        /// Passes when some proc_set_1 procedure falls before the earliest proc_set_2 procedure, or
        /// on the same day for the Before Or On Same Day As option. A principal proc_set_1
        /// procedure also passes when its own day or the proc_set_2 day is null, which includes the
        /// case of no proc_set_2 procedure at all. For example, a set 1 procedure on day 1 and the
        /// earliest set 2 procedure on day 3 pass under either option, and the same day 3 passes
        /// only under the second option.
        /// </summary>
        private bool DescribeTwoProc(SqlConnection conn, string two_proc_option, string proc_set_1, string proc_set_2,
			string description1, string description2)
        {

            int prevIndent = box.SelectionIndent;
            box.SelectionIndent = RuleHeaderTabs[1];
    
		    int n = 0;

		    if (!two_proc_option.Equals("Before Or On Same Day As") && !two_proc_option.Equals("Before"))
		    {
			    @global.Logger.ShowError("Invalid two proc option: " + two_proc_option);
			    return false;
		    }

		    // The operator is spliced into the SQL; the check above limits it to < or <=.
		    string comparison = "<";
		    if (two_proc_option.Equals("Before Or On Same Day As")) 
				comparison = "<=";
		
		    string sql = 
				    " SELECT cm.code, cm.description, cm.set_name "
				  + " FROM discharge_procedures proc1 " 
				  + "   JOIN icd9cm_codes cm ON cm.code = proc1.code "
				  + " AND cm.set_name = @PROC_SET_1 " 
				  + " LEFT OUTER JOIN discharge_procedures proc2 ON proc2.row_number = @ROW_NUMBER "
				  + " AND EXISTS(SELECT * FROM icd9cm_codes cm2 "
				  + " WHERE cm2.code = proc2.code "
				  + " AND cm2.set_name = @PROC_SET_2) " 
				  + " WHERE "
				  + " proc1.row_number = @ROW_NUMBER AND ("
				  + " (proc1.num = 1 "
				  + " AND (proc1.prday IS NULL OR proc2.prday is null)) OR "
				  + " proc1.prday " + comparison + " proc2.prday "
				  + " AND NOT EXISTS "
				  + " ( "
				  + " SELECT * FROM discharge_procedures earlier "
				  + " JOIN icd9cm_codes cmearlier ON earlier.code = cmearlier.code "
				  + " AND earlier.row_number = @ROW_NUMBER"
				  + " WHERE " 
				  + " cmearlier.set_name = @PROC_SET_2 AND earlier.prday < proc2.prday)"
				  + ")";

            SqlDataReader reader = null;
			string codelist = "";
            
            try
            {
                SqlCommand cmd = new SqlCommand(sql, conn);
                cmd.Parameters.AddWithValue("@PROC_SET_1",proc_set_1);
                cmd.Parameters.AddWithValue("@PROC_SET_2",proc_set_2);
                cmd.Parameters.AddWithValue("@ROW_NUMBER",rowNumber);
                @global.Logger.ShowQuery("Get 'before' procedures", sql);
                cmd.CommandTimeout = @global.options.QueryShortTimeout;
                reader = cmd.ExecuteReader();

                while (reader.Read())
                {
                    codelist = codelist + "\t" + reader["code"].ToString() + "\t" + reader["description"].ToString() + "\n";
                    n++;
                }
                reader.Close();
            }
            catch (SqlException e)
            {
                @global.Logger.ShowError(e);
                return false;
            }

		    box.SelectionColor = n > 0 ? YesColor : NoColor;

			box.AppendText("A procedure in ");
			Link("Procedure",proc_set_1);
			box.AppendText(" occurred before");
			if (two_proc_option.Equals("Before Or On Same Day As"))
				box.AppendText(" or on the same day as");
			box.AppendText(" a procedure in set ");
			Link("Procedure",proc_set_2);
			box.AppendText("\n");

			Link("Procedure",proc_set_1);
			box.SelectionColor = n > 0 ? YesColor : NoColor;
			box.AppendText(" Comments: \"" + description1 + "\"\n");
			string codes;
			int numMatches = 0;
			GetMatchingCodes(conn, "Any", "Procedure", proc_set_1, out codes, out numMatches);
			
			if (numMatches > 0)					// List out the matching codes
				box.AppendText(codes);
    		
			if (!proc_set_1.Equals(proc_set_2)) {
				box.AppendText("\n");				
				Link("Procedure",proc_set_2);
				box.SelectionColor = n > 0 ? YesColor : NoColor;
				box.AppendText(" Comments: \"" + description2 + "\"\n");
				int numMatches2 = 0;
				GetMatchingCodes(conn, "Any", "Procedure", proc_set_2, out codes, out numMatches2);
			
				if (numMatches2 > 0)					// List out the matching codes
					box.AppendText(codes);
			}
			box.SelectionIndent = prevIndent;

            return (n > 0);
        } // DescribeTwoProc(...) ------------------------------------------------------


        /// <summary>
        /// Every clause present in the rule must pass, in a fixed order: the procedure sets, the
        /// diagnosis sets, the where clause, the three DRG kinds and then the two-procedure
        /// options. A rule with no clauses at all passes. There is no short circuit: every clause
        /// is queried and printed even after one has failed.
        /// </summary>
        private bool ShowRule(Rule rule, SqlConnection conn)
        {
            bool passes = true;

            // cnt counts the clauses shown so far, so that ShowTheWordAnd prints a separator
            // before every clause after the first.
            int cnt = 0;
            if (rule.proc_set_1_option != null)
            {
                cnt = cnt + 1;
                bool ruleresult;
                // Only ORPROC has its own query; every other option for the first procedure set
                // goes through Describe.
                if (rule.proc_set_1_option.Equals("Only ORPROC"))
                {
                    ruleresult = DescribeOnlyORPROC(conn, rule.proc_set_1, rule.proc_set_1_description);
                }
                else
                {
                    ruleresult = Describe(conn, rule.proc_set_1_option, "Procedure", rule.proc_set_1, rule.proc_set_1_description);
                }
                passes = (passes && ruleresult);
            }

            if (rule.proc_set_2_option != null)
            {
                ShowTheWordAnd(++cnt);
                bool ruleresult = Describe(conn, rule.proc_set_2_option, "Procedure", rule.proc_set_2, rule.proc_set_2_description);
                passes = (passes && ruleresult);
            }

            if (rule.diag_set_1_option != null)
            {
                ShowTheWordAnd(++cnt);
                bool ruleresult = Describe(conn, rule.diag_set_1_option, "Diagnosis", rule.diag_set_1, rule.diag_set_1_description);
                passes = (passes && ruleresult);
            }

            if (rule.diag_set_2_option != null)
            {
                ShowTheWordAnd(++cnt);
                bool ruleresult = Describe(conn, rule.diag_set_2_option, "Diagnosis", rule.diag_set_2, rule.diag_set_2_description);
                passes = (passes && ruleresult);
            }

            // The where clause is SQL text run against the case's discharge_main row.
            if (rule.where_clause != null)
            {
                ShowTheWordAnd(++cnt);
                bool ruleresult = ShowWhereClause(conn, rule.where_clause);
                passes = (passes && ruleresult);
            }


            if (rule.drg_set_option != null)
            {
                ShowTheWordAnd(++cnt);
                bool ruleresult = Describe(conn,rule.drg_set_option,"DRG" ,rule.drg_set,rule.drg_description);
                passes = (passes && ruleresult);
            }

            if (rule.msdrg_set_option != null)
            {
                ShowTheWordAnd(++cnt);
                bool ruleresult = Describe(conn,rule.msdrg_set_option,"MSDRG",rule.msdrg_set,rule.msdrg_description);
                passes = (passes && ruleresult);
            }

            if (rule.mdrg_set_option != null)
            {
                ShowTheWordAnd(++cnt);
                bool ruleresult = Describe(conn,rule.mdrg_set_option,"MDRG",rule.mdrg_set,rule.mdrg_description);
                passes = (passes && ruleresult);
            }

            // After ORPROC Plus checks proc_set_2 against the first OR procedure using the rule's
            // day offset.
            if (rule.two_proc_option != null && rule.two_proc_option.Equals("After ORPROC Plus"))
            {
                ShowTheWordAnd(++cnt);
                bool ruleresult = DescribeProcWithDateOffset(conn, rule.two_proc_option, rule.proc_date_offset, rule.proc_set_2, rule.proc_set_2_description);
                passes = (passes && ruleresult);
            }

            // These two options compare proc_set_1 with the first OR procedure, ignoring OR
            // procedures in proc_set_2.
            if (rule.two_proc_option != null)
            {
                if (rule.two_proc_option.Equals("Before First ORPROC") || rule.two_proc_option.Equals("On Or Before First ORPROC"))
                {
                    ShowTheWordAnd(++cnt);
                    bool ruleresult = DescribeORPROCComparison(conn, rule.two_proc_option, rule.proc_set_1, rule.proc_set_2, 
                        rule.proc_set_1_description, rule.proc_set_2_description);
                    passes = (passes && ruleresult);
                }
            }

            // These two options compare proc_set_1 directly with the earliest proc_set_2
            // procedure.
            if (rule.two_proc_option != null)
            {
                if (rule.two_proc_option.Equals("Before Or On Same Day As") || rule.two_proc_option.Equals("Before"))
                {
                    ShowTheWordAnd(++cnt);
                    bool ruleresult = DescribeTwoProc(conn, rule.two_proc_option, rule.proc_set_1, rule.proc_set_2, 
                        rule.proc_set_1_description, rule.proc_set_2_description);
                    passes = (passes && ruleresult);
                }
            }

            return passes;

        } // ShowRule(...) ---------------------------------------------


        /// <summary>
        /// Prints AND between the clauses of one rule, in black at a 75-pixel indent. The caller's
        /// color, font and indent are restored afterwards so that the next clause keeps its own
        /// formatting.
        /// </summary>
        private void ShowTheWordAnd(int numClauses)
        {
            if (numClauses < 2)
                return;

            Color prevColor = box.SelectionColor;
            Font prevFont = box.SelectionFont;
            int prevIndent = box.SelectionIndent; 
			
            box.SelectionColor = Color.Black;
            box.SelectionIndent = 75;
            box.AppendText("\nAND\n");
            
            box.SelectionColor = prevColor;
            box.SelectionFont = prevFont;
            box.SelectionIndent = prevIndent;
            return;

        } // ShowTheWordAnd(...) ------------------------------------------


        /// <summary>
        /// Finds the row's codes in codeSet for the given code type and option, and returns them as
        /// tab-separated lines with their count. codelist stays null when nothing matches. For None
        /// of, None Of and Not Primary the result is reversed: for example, under Not Primary a
        /// principal diagnosis in the set returns one row and the clause fails.
        /// </summary>
        private bool GetMatchingCodes(SqlConnection conn, string option, string codetype, string codeSet, out string codelist, out int numMatches)
		{
			codelist = null;
			numMatches = 0;

			SqlDataReader reader;
			string sql;

            sql = " SELECT dd.num, dd.code, codes.description ";

            if (codetype == "Procedure" || codetype == "Diagnosis")
            {
                sql = sql
                    + " FROM " + ((codetype == "Procedure") ? "discharge_procedures" : "discharge_diagnoses") + " dd "
				    + " JOIN icd9cm_codes codes ON dd.code = codes.code " 
				    + " WHERE dd.row_number = @ROW_NUMBER AND codes.set_name = @CODE_SET";

                // Primary and Not Primary both look only at position 1; Not Primary gets its
                // meaning from the reversed result at the end.
                if (option.Equals("Primary") || option.Equals("Not Primary"))
                    sql = sql + " AND dd.num = 1 ";
			
                if (option.Equals("Primary or POA"))
                    sql = sql + " AND (dd.num = 1 OR dd.poa = '1') ";

                if (option.Equals("Secondary AND POA"))
                    sql = sql + " AND (dd.num > 1 AND dd.poa = '1') ";

                // In SQL a null POA makes poa != '1' unknown, so a secondary code with no POA
                // value does not match here.
                if (option.Equals("Secondary AND NOT POA"))
                    sql = sql + " AND (dd.num > 1 AND dd.poa != '1') ";

                // ISNULL treats a missing POA as present on admission, so only an explicit 0
                // excludes the code.
                if (option.Equals("Secondary POA"))
                    sql = sql + " AND (dd.num > 1 AND ISNULL(dd.poa, '1') <> '0') ";
			
                if (option.Equals("Secondary"))
                    sql = sql + " AND dd.num > 1 ";
			
                sql = sql + " ORDER BY dd.num";
            }
            else if (codetype == "DRG")
            {

                sql = " SELECT dd.drg as code, dd.description " +
                        " FROM discharge_main mm " +
                        " JOIN drg_codes dd ON dd.drg = mm.drg " +
                      " WHERE mm.row_number = @ROW_NUMBER " +
                        " AND dd.set_name = @CODE_SET";

            }
            else if (codetype == "MSDRG")
            {

                sql = " SELECT dd.ms_drg as code, dd.description " +
                        " FROM discharge_main mm " +
                        " JOIN msdrg_codes dd ON dd.ms_drg = mm.ms_drg " +
                      " WHERE mm.row_number = @ROW_NUMBER " +
                        " AND dd.set_name = @CODE_SET";

            }
            else if (codetype == "MDRG")
            {
                // MDRG membership goes through the DRG lookup that matches drg_ver: lookup_drg up
                // to version 24 and lookup_msdrg from 25.
                if (drg_ver <= 24)
                    sql = " SELECT dd.drg as code, dd.drg_desc AS description " +
                            " FROM discharge_main mm " +
                            " JOIN lookup_drg dd ON dd.drg = mm.drg " +
                          " join mdrg_codes mdrgc ON mdrgc.mdrg = dd.mdrg" +
                          " WHERE mm.row_number = @ROW_NUMBER " +
                            " AND mdrgc.set_name = @CODE_SET";

                else if (drg_ver >= 25)
                    sql = " SELECT dd.ms_drg as code, dd.msdrg_desc AS description " +
                            " FROM discharge_main mm " +
                            " JOIN lookup_msdrg dd ON dd.ms_drg = mm.ms_drg " +
                          " join mdrg_codes mdrgc ON mdrgc.mdrg = dd.mdrg" +
                          " WHERE mm.row_number = @ROW_NUMBER " +
                            " AND mdrgc.set_name = @CODE_SET";

            }
            
            SqlCommand cmd = new SqlCommand(sql, conn);
            cmd.Parameters.AddWithValue("@ROW_NUMBER",rowNumber);
            // A null set name is bound as DBNull. Under the default ANSI null handling, set_name =
            // NULL matches nothing, so no codes are found.
            cmd.Parameters.AddWithValue("@CODE_SET", (object)codeSet ?? System.DBNull.Value);
            
            @global.Logger.ShowQuery("Get matching codes.  Option = " + option, sql);
            cmd.CommandTimeout = @global.options.QueryShortTimeout;
            reader = cmd.ExecuteReader();

            while (reader.Read())									// Match criterion
            {
                // In C#, concatenating onto a null string treats it as empty, so the first match
                // starts the list.
                codelist = codelist + "\t" + reader["code"].ToString() + "\t" + reader["description"].ToString() + "\n";
                numMatches = numMatches + 1;
            }
            
            reader.Close();
			
            if (option.Equals("None Of") || option.Equals("None of") || option.Equals("Not Primary"))
                return (codelist == null);
			else
                return (codelist != null);

        } // GetMatchingCodes(...) ---------------------------------------------
		

        /// <summary>
        /// Passes when the case's discharge_main row satisfies the rule's where clause, which is
        /// spliced in as SQL text. For example, a clause such as age &gt;= 65 returns the row for a
        /// case aged 70 and passes. A SqlException prints its message in the box and fails the
        /// clause, and the finally block restores the indent and color either way.
        /// </summary>
        private bool ShowWhereClause(SqlConnection conn, string where_clause)
        {

            
            int prevIndent = box.SelectionIndent;
            Color prevColor = box.SelectionColor;

            try
            {

                string sql =
                      " SELECT row_number "
                    + " FROM discharge_main " 
                    + " WHERE row_number = @ROW_NUMBER AND (" + where_clause + ")";

                SqlCommand cmd = new SqlCommand(sql, conn);
                cmd.Parameters.AddWithValue("@ROW_NUMBER",rowNumber);
                cmd.CommandTimeout = @global.options.QueryShortTimeout;
                SqlDataReader reader = cmd.ExecuteReader();

                bool pass = false;
                // Any returned row means the clause holds for this case.
                if (reader.Read())
                {
                    pass = true;
                }

                reader.Close();

                box.SelectionIndent = RuleHeaderTabs[1];
                box.SelectionColor = pass ? YesColor : NoColor;
                box.AppendText(where_clause + "\n");

                return pass;
            }
            catch (SqlException e)
            {
                // Shown in the box rather than the log, so the failed clause is visible at its
                // place in the rule.
                box.AppendText("Error in Where Clause: " + e.Message);
                return false;

            }
            finally
            {
                box.SelectionIndent = prevIndent;
                box.SelectionColor = prevColor;

            }

        } // ShowWhereClause(...) ------------------------------------------------------

  	} // WCaseFlagDetails {} ------------------------------------------ END OF CLASS



} // QUALANIX {} ------------------------------------------------- END OF NAMESPACE
