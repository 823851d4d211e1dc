/*
 * Builds a covariate file for one indicator of a module, one line per qualifying discharge, and
 * then hands it to the risk-adjustment prediction step. The constructor loads the module's
 * ra_formats mapping table once into dtRA. PDISetModule then does several steps in order: it
 * clears earlier expected values for the indicator, streams the discharges from SQL and turns each
 * row's categories into the 1-based covariate vectors ZCV and XCV. IndicatorSpecific adds the
 * indicator's own covariates on top, and WriteDischarge writes the row. The per-row fields are
 * shared class state overwritten on every reader row, so header, row writes and
 * ExecuteRAPrediction must run in that order inside one PDISetModule call.
 */
using System;
using System.IO;
using System.Data;
using System.Data.SqlClient;
using QUALANIX;
using ZENVITRA.DataApplicationBlock;


namespace RARates
{
    /// <summary>
    /// Relies on fields inherited from QIRARates (connection, folders, ZCV/XCV, per-row values such
    /// as KEY and NOPOA) and adds the category, comorbidity and prior-count fields that only these
    /// indicators read.
    /// </summary>
    class PDIIndicatorRA : QIRARates
    {
        /// <summary>
        /// Category codes of the current discharge, read from the query and mapped through dtRA to
        /// covariate positions.
        /// </summary>
        int AGEDCAT, PAGECAT, BWHTCAT;
        /// <summary>
        /// True when the current discharge has a non-primary discharge_matching_sets row of the
        /// same set name; rewritten on every row.
        /// </summary>
        bool CCS39, CCS52, CCS58, CCS62, CCS63, CCS65, CCS81,
               CCS82, CCS83, CCS95, CCS103, CCS108, CCS133, CCS138,
               CCS151, CCS213, CCS214, CCS217, CCS221, CCS224;
        /// <summary>
        /// Same test limited to rows with poa = '1'. These are refreshed only when the discharge
        /// has POA data, so on NOPOA rows they keep the previous discharge's values, which
        /// IndicatorSpecific does not read because it reads them only under !NOPOA.
        /// </summary>
        bool XCCS39, XCCS52, XCCS58, XCCS62, XCCS63, XCCS65, XCCS81,
              XCCS82, XCCS83, XCCS95, XCCS103, XCCS108, XCCS133,
              XCCS138, XCCS151, XCCS213, XCCS214, XCCS217, XCCS221, XCCS224;
        /// <summary>
        /// Prior-count category codes for hospital (HPPD) and group (GPPD) columns. The query turns
        /// nulls into 0, and IndicatorSpecific reacts only to codes of 2 or more, so 0 and 1 add no
        /// covariate.
        /// </summary>
        int HPPD01, HPPD06, HPPD10, GPPD01, GPPD02, GPPD08, GPPD10,
            GPPD11, GPPD12;

        /// <summary>
        /// Prepares the state every PDISetModule call needs: the module name, the folders, the
        /// connection and the module's ra_formats table.
        /// </summary>
        public PDIIndicatorRA(string mod)
        {
            module = mod;
            // Both folders are plain concatenations onto the inherited raFolder, so raFolder needs
            // its trailing separator or it fuses with the module name; with module "PDI" the work
            // folder is raFolder + "PDI\work\".
            raDefFolder = raFolder + module + "\\";
            raWorkFolder = raFolder + module + "\\work\\";
            // The connection is created here but not opened; PDISetModule opens it only around its
            // reader loop.
            conn = new SqlConnection(global.ExtractStringFromSS(global.dbSecureConnString));
            // Runs once per instance, before any indicator is processed by PDISetModule.
            ClearModWorkFiles();
            // Loads every ra_formats row of the module in one query; each PDISetModule call then
            // selects its own indicator through the key instead of querying again.
            query = "Select * from ra_formats where module = @module";
            try
            {
                // Only the first table is kept; a SqlException is wrapped with a message naming
                // this step.
                dtRA = SqlHelper.ExecuteDataset(conn, CommandType.Text, query, new SqlParameter("@module", module)).Tables[0];
            }
            catch (SqlException ex)
            {
                throw new Exception("getting PDI ra_formats", ex);
            }
            // The composite key (indicator_number, format, key_value) is what lets PDISetModule
            // use Rows.Find. Setting it throws if two rows share the same triple, so ra_formats
            // may hold at most one row per indicator, format and key value.
            DataColumn[] keys = new DataColumn[3];
            keys[0] = dtRA.Columns["indicator_number"];
            keys[1] = dtRA.Columns["format"];
            keys[2] = dtRA.Columns["key_value"];
            dtRA.PrimaryKey = keys;
        }

        /// <summary>
        /// Runs one indicator end to end. N picks the ra_formats rows and the indicator columns,
        /// while ZLen and XLen size the covariate vectors. The method ends by calling
        /// ExecuteRAPrediction once the CSV is closed.
        /// </summary>
        public void PDISetModule(int N, string PS, int ZLen, int XLen)
        {
            // indicator_number drives both the delete below and the IndicatorSpecific switch, so
            // it must be set before either runs.
            indicator_number = N;
            // Expected values already stored for this module and indicator are deleted first, so
            // none from an earlier run survive this one.
            query = "Delete discharge_expected From discharge_expected disxp " +
              " Join indicators indic on indic.id = disxp.indicator_id " +
              " Where indic.module = @module" +
              " And  indic.indicator_number = " + indicator_number.ToString();
            try
            {
                SqlHelper.ExecuteNonQuery(conn, CommandType.Text, query, new SqlParameter("@module", module));
            }
            catch (SqlException ex)
            {
                // The message names the indicator. Nothing else has run yet at this point, so no
                // CSV exists after this failure.
                throw new Exception("PDICalcRARages.PDISetModule; Deleting discharge_expected for PDI" + indicator_number.ToString(), ex);
            }
            // Z and X bound the per-row resets and must cover the highest position any ra_value or
            // IndicatorSpecific writes.
            Z = ZLen;
            X = XLen;
            // Both arrays are one longer than the counts because covariates are addressed from 1
            // and index 0 is never written; ZLen 34 gives ZCV[0..34].
            ZCV = new double[Z + 1];
            // Entries are nullable so a discharge without POA data can carry missing values
            // instead of zeros.
            XCV = new Nullable<double>[X + 1];
            // indicator names the discharge_main columns the query reads, the indicator itself and
            // its _pal companion; module "PDI" with N 6 gives "PDI6" and "PDI6_pal".
            indicator = module + indicator_number.ToString();
            // Two-digit suffix for the file name. N 6 gives "06" and so GEE_PPD06.csv; N 12 gives
            // "012", cut to "12". For N of 100 or more only the last two digits remain, e.g. 123
            // becomes "23".
            fInd = "0" + indicator_number.ToString();
            fInd = fInd.Substring(fInd.Length - 2, 2);
            HOSPID = "";
            // Cleared so no value from a previous indicator is present before the first row is
            // read.
            KEY = "";

            // Returns one row per discharge whose indicator column is not null, ordered by HOSPID
            // then row_number. Ages are bucketed into PAGECAT: 0–<1→1, 1–<3→2, 3–<6→3, 6–<13→4,
            // 13–<18→5, anything else 0. Payer or race of 0 or null becomes 6. TRNSFER needs atype
            // other than 4 with asource 2 or point_of_origin 4. NOPRDAY is 1 unless some procedure
            // has a non-null prday of 0 or more. The join drops discharges whose age has no
            // lookup_age row.
            query = "Select dm.row_number as [KEY]," +
                    "  dm.HOSPID, " +
                    " lka.age_cat_id as POPCAT, " +
                    "  (Case " +
                    "       When dm.age >= 0 And dm.age < 1 Then 1 " +
                    "       When dm.age >=1 And dm.age < 3 Then 2 " +
                    "       When dm.age >=3 And dm.age < 6 Then 3 " +
                    "       When dm.age >=6 And dm.age < 13 Then 4 " +
                    "       When dm.age >=13 And dm.age < 18 Then 5 else 0 end) AS PAGECAT, " +
                    "  sex as SEXCAT, " +
                    "  agedaycat AS AGEDCAT, BWHTCAT, " +
                    " IsNull(hpd1, 0) As HPPD01, IsNull(hpd6, 0) As HPPD06, IsNull(hpd10, 0) As HPPD10, " +
            " IsNull(pdi1_risk_cat, 0) As GPPD01, IsNull(pdi2_risk_cat, 0) As GPPD02, IsNull(pdi8_risk_cat, 0) As GPPD08, " +
            " IsNull(pdi10_risk_cat, 0) As GPPD10, IsNull(pdi11_risk_cat, 0) As GPPD11, IsNull(pdi12_risk_cat, 0) As GPPD12, " +
            " Case IsNull(dm.payer, 0) " +
            "    when null Then 6 " +
            "    When 0 Then 6 " +
            "    Else dm.payer End as PAYCAT, " +
            "  Case IsNull(dm.race, 0) " +
            "    when null Then 6 " +
            "    When 0 Then 6 " +
            "    Else dm.race End as RACECAT, " +

            "  " + indicator + " as QIValue, " + indicator + "_pal as QValue,  apr_drg as APRDRG, RISKMORT, XRISKMORT, " +
                    " 1 as DISCWT, IsNull(no_poa,  1) as NOPOA, " +
                    " MDRG, " +
                    " Case " +
                    "    When (atype != 4 And (asource = 2 Or point_of_origin = 4)) Then 1 " +
                    "    Else 0 End As TRNSFER, " +
                    " Case " +
                    "     When asource != 0 And point_of_origin = 0 Then 1 " +
                    "    Else 0 End As NOPOUB04, " +
                    " IsNull(dm.MDC, 0) as MDC, dm.mdrg, " +
                    " Case When (select count(dspr.prday) from discharge_procedures dspr Where dspr.row_number = dm.row_number And dspr.prday is not null and prday >= 0) > 0 " +
                    "                 Then 0 else 1 " +
                    "             End As NOPRDAY, " +
                    " Case When (select count(*) from discharge_matching_sets dms Where dms.row_number = dm.row_number AND is_primary = 'N' And set_name = 'CCS39') > 0  Then 1 else 0 End As CCS39, " +
                    " Case When (select count(*) from discharge_matching_sets dms Where dms.row_number = dm.row_number AND is_primary = 'N' And set_name = 'CCS52') > 0  Then 1 else 0 End As CCS52, " +
                    " Case When (select count(*) from discharge_matching_sets dms Where dms.row_number = dm.row_number AND is_primary = 'N' And set_name = 'CCS58') > 0  Then 1 else 0 End As CCS58, " +
                    " Case When (select count(*) from discharge_matching_sets dms Where dms.row_number = dm.row_number AND is_primary = 'N' And set_name = 'CCS62') > 0  Then 1 else 0 End As CCS62, " +
                    " Case When (select count(*) from discharge_matching_sets dms Where dms.row_number = dm.row_number AND is_primary = 'N' And set_name = 'CCS63') > 0  Then 1 else 0 End As CCS63, " +
                    " Case When (select count(*) from discharge_matching_sets dms Where dms.row_number = dm.row_number AND is_primary = 'N' And set_name = 'CCS65') > 0  Then 1 else 0 End As CCS65, " +
                    " Case When (select count(*) from discharge_matching_sets dms Where dms.row_number = dm.row_number AND is_primary = 'N' And set_name = 'CCS81') > 0  Then 1 else 0 End As CCS81, " +
                    " Case When (select count(*) from discharge_matching_sets dms Where dms.row_number = dm.row_number AND is_primary = 'N' And set_name = 'CCS82') > 0  Then 1 else 0 End As CCS82, " +
                    " Case When (select count(*) from discharge_matching_sets dms Where dms.row_number = dm.row_number AND is_primary = 'N' And set_name = 'CCS83') > 0  Then 1 else 0 End As CCS83, " +
                    " Case When (select count(*) from discharge_matching_sets dms Where dms.row_number = dm.row_number AND is_primary = 'N' And set_name = 'CCS95') > 0  Then 1 else 0 End As CCS95, " +
                    " Case When (select count(*) from discharge_matching_sets dms Where dms.row_number = dm.row_number AND is_primary = 'N' And set_name = 'CCS103') > 0  Then 1 else 0 End As CCS103, " +
                    " Case When (select count(*) from discharge_matching_sets dms Where dms.row_number = dm.row_number AND is_primary = 'N' And set_name = 'CCS108') > 0  Then 1 else 0 End As CCS108, " +
                    " Case When (select count(*) from discharge_matching_sets dms Where dms.row_number = dm.row_number AND is_primary = 'N' And set_name = 'CCS133') > 0  Then 1 else 0 End As CCS133, " +
                    " Case When (select count(*) from discharge_matching_sets dms Where dms.row_number = dm.row_number AND is_primary = 'N' And set_name = 'CCS138') > 0  Then 1 else 0 End As CCS138, " +
                    " Case When (select count(*) from discharge_matching_sets dms Where dms.row_number = dm.row_number AND is_primary = 'N' And set_name = 'CCS151') > 0  Then 1 else 0 End As CCS151, " +
                    " Case When (select count(*) from discharge_matching_sets dms Where dms.row_number = dm.row_number AND is_primary = 'N' And set_name = 'CCS213') > 0  Then 1 else 0 End As CCS213, " +
                    " Case When (select count(*) from discharge_matching_sets dms Where dms.row_number = dm.row_number AND is_primary = 'N' And set_name = 'CCS214') > 0  Then 1 else 0 End As CCS214, " +
                    " Case When (select count(*) from discharge_matching_sets dms Where dms.row_number = dm.row_number AND is_primary = 'N' And set_name = 'CCS217') > 0  Then 1 else 0 End As CCS217, " +
                    " Case When (select count(*) from discharge_matching_sets dms Where dms.row_number = dm.row_number AND is_primary = 'N' And set_name = 'CCS221') > 0  Then 1 else 0 End As CCS221, " +
                    " Case When (select count(*) from discharge_matching_sets dms Where dms.row_number = dm.row_number AND is_primary = 'N' And set_name = 'CCS224') > 0  Then 1 else 0 End As CCS224, " +
                    " Case When (select count(*) from discharge_matching_sets dms Where dms.row_number = dm.row_number AND is_primary = 'N'  And  dms.poa = '1' And set_name = 'CCS39') > 0 Then 1 else 0 End As XCCS39, " +
                    " Case When (select count(*) from discharge_matching_sets dms Where dms.row_number = dm.row_number AND is_primary = 'N'  And  dms.poa = '1' And set_name = 'CCS52') > 0 Then 1 else 0 End As XCCS52, " +
                    " Case When (select count(*) from discharge_matching_sets dms Where dms.row_number = dm.row_number AND is_primary = 'N'  And  dms.poa = '1' And set_name = 'CCS58') > 0 Then 1 else 0 End As XCCS58, " +
                    " Case When (select count(*) from discharge_matching_sets dms Where dms.row_number = dm.row_number AND is_primary = 'N'  And  dms.poa = '1' And set_name = 'CCS62') > 0 Then 1 else 0 End As XCCS62, " +
                    " Case When (select count(*) from discharge_matching_sets dms Where dms.row_number = dm.row_number AND is_primary = 'N'  And  dms.poa = '1' And set_name = 'CCS63') > 0 Then 1 else 0 End As XCCS63, " +
                    " Case When (select count(*) from discharge_matching_sets dms Where dms.row_number = dm.row_number AND is_primary = 'N'  And  dms.poa = '1' And set_name = 'CCS65') > 0 Then 1 else 0 End As XCCS65, " +
                    " Case When (select count(*) from discharge_matching_sets dms Where dms.row_number = dm.row_number AND is_primary = 'N'  And  dms.poa = '1' And set_name = 'CCS81') > 0 Then 1 else 0 End As XCCS81, " +
                    " Case When (select count(*) from discharge_matching_sets dms Where dms.row_number = dm.row_number AND is_primary = 'N'  And  dms.poa = '1' And set_name = 'CCS82') > 0 Then 1 else 0 End As XCCS82, " +
                    " Case When (select count(*) from discharge_matching_sets dms Where dms.row_number = dm.row_number AND is_primary = 'N'  And  dms.poa = '1' And set_name = 'CCS83') > 0 Then 1 else 0 End As XCCS83, " +
                    " Case When (select count(*) from discharge_matching_sets dms Where dms.row_number = dm.row_number AND is_primary = 'N'  And  dms.poa = '1' And set_name = 'CCS95') > 0 Then 1 else 0 End As XCCS95, " +
                    " Case When (select count(*) from discharge_matching_sets dms Where dms.row_number = dm.row_number AND is_primary = 'N'  And  dms.poa = '1' And set_name = 'CCS103') > 0 Then 1 else 0 End As XCCS103, " +
                    " Case When (select count(*) from discharge_matching_sets dms Where dms.row_number = dm.row_number AND is_primary = 'N'  And  dms.poa = '1' And set_name = 'CCS108') > 0 Then 1 else 0 End As XCCS108, " +
                    " Case When (select count(*) from discharge_matching_sets dms Where dms.row_number = dm.row_number AND is_primary = 'N'  And  dms.poa = '1' And set_name = 'CCS133') > 0 Then 1 else 0 End As XCCS133, " +
                    " Case When (select count(*) from discharge_matching_sets dms Where dms.row_number = dm.row_number AND is_primary = 'N'  And  dms.poa = '1' And set_name = 'CCS138') > 0 Then 1 else 0 End As XCCS138, " +
                    " Case When (select count(*) from discharge_matching_sets dms Where dms.row_number = dm.row_number AND is_primary = 'N'  And  dms.poa = '1' And set_name = 'CCS151') > 0 Then 1 else 0 End As XCCS151, " +
                    " Case When (select count(*) from discharge_matching_sets dms Where dms.row_number = dm.row_number AND is_primary = 'N'  And  dms.poa = '1' And set_name = 'CCS213') > 0 Then 1 else 0 End As XCCS213, " +
                    " Case When (select count(*) from discharge_matching_sets dms Where dms.row_number = dm.row_number AND is_primary = 'N'  And  dms.poa = '1' And set_name = 'CCS214') > 0 Then 1 else 0 End As XCCS214, " +
                    " Case When (select count(*) from discharge_matching_sets dms Where dms.row_number = dm.row_number AND is_primary = 'N'  And  dms.poa = '1' And set_name = 'CCS217') > 0 Then 1 else 0 End As XCCS217, " +
                    " Case When (select count(*) from discharge_matching_sets dms Where dms.row_number = dm.row_number AND is_primary = 'N'  And  dms.poa = '1' And set_name = 'CCS221') > 0 Then 1 else 0 End As XCCS221, " +
                    " Case When (select count(*) from discharge_matching_sets dms Where dms.row_number = dm.row_number AND is_primary = 'N'  And  dms.poa = '1' And set_name = 'CCS224') > 0 Then 1 else 0 End As XCCS224 " +


                    " From discharge_main dm " +
                    " Join lookup_age lka On dm.age = lka.age " +

                    " Where " + indicator + " is not null " +
                    " Order By dm.HOSPID, " +
                    " dm.row_number";

            // The writer is opened before the try. Once inside, the finally closes both writer and
            // connection even if a row fails to parse.
            swQI = new StreamWriter(raWorkFolder + "GEE_PPD" + fInd + ".csv");
            try
            {
            cmdInd = new SqlCommand(query, conn);
            // The reader uses the configurable QueryFlagTimeout instead of the command's default
            // timeout.
            cmdInd.CommandTimeout = global.options.QueryFlagTimeout;
            rdrInd = null;
            // Opened explicitly because ExecuteReader needs an open connection; the finally below
            // closes it.
            conn.Open();
            try
            {
                // A failure here is wrapped with the indicator name. The finally then closes the
                // writer, leaving an empty CSV because the header has not been written yet.
                rdrInd = cmdInd.ExecuteReader();
            }
            catch (SqlException ex)
            {
                throw new Exception("PDICalcRARages.PDISetModule; Get " + indicator, ex);
            }

            // Written once, before the first discharge row.
            WriteDischargeHeader();

            // For each discharge: reset the vectors, copy the row into shared fields, map
            // categories to positions through dtRA, add indicator-specific covariates, then write
            // the row.
            while (rdrInd.Read())
            {
                // Initialize Z and X Variables
                for (int i = 1; i <= Z; i++)
                {
                    // Reset on every row because the steps below only ever set positions; without
                    // it a covariate from the previous discharge would carry over.
                    ZCV[i] = 0;
                }
                // The direct cast needs the column to arrive as a SQL bit. A null no_poa was
                // already turned into 1 by the query, so an unknown POA status counts as no POA
                // data.
                NOPOA = (bool)rdrInd["NOPOA"];
                // XCV starts as all null when the discharge has no POA data and all 0 otherwise;
                // with X 3 and NOPOA true, XCV[1..3] stay null for the whole row.
                for (int i = 1; i <= X; i++)
                {
                    XCV[i] = null;
                    if (!NOPOA) XCV[i] = 0;
                }

                KEY = rdrInd["KEY"].ToString(); HOSPID = rdrInd["HOSPID"].ToString();
                // Values are parsed through ToString, so a null in one of these columns becomes ""
                // and int.Parse throws FormatException, ending the run.
                PAGECAT = int.Parse(rdrInd["PAGECAT"].ToString());
                SEXCAT = int.Parse(rdrInd["SEXCAT"].ToString());
                // PAYCAT and RACECAT arrive already mapped, with 0 or null turned into 6 by the
                // query.
                PAYCAT = int.Parse(rdrInd["PAYCAT"].ToString());
                RACECAT = int.Parse(rdrInd["RACECAT"].ToString());

                //  QI Value
                QIValue = bool.Parse(rdrInd["QIValue"].ToString());

                //  Patient Safety
                QValue = (rdrInd["QValue"] == DBNull.Value) ? "" : (bool.Parse(rdrInd["QValue"].ToString()) ? "1" : "0");

                //  Discharge Weight
                DISCWT = double.Parse(rdrInd["DISCWT"].ToString());

                //  Source/Type
                TRNSFER = (rdrInd["TRNSFER"].ToString() == "1" ? true : false);
                // The CASE columns are integers; comparing their text to "1" turns them into
                // bools, and any other value gives false.
                NOPOUB04 = (rdrInd["NOPOUB04"].ToString() == "1" ? true : false);
                NOPRDAY = (rdrInd["NOPRDAY"].ToString() == "1" ? true : false);

                // Hospital Prior PDI counts
                HPPD01 = int.Parse(rdrInd["HPPD01"].ToString());
                HPPD06 = int.Parse(rdrInd["HPPD06"].ToString());
                HPPD10 = int.Parse(rdrInd["HPPD10"].ToString());

                // Group Prior PDI counts
                GPPD01 = int.Parse(rdrInd["GPPD01"].ToString());
                // Null group counts became 0 in the query, so these parses fail only on
                // non-numeric text.
                GPPD02 = int.Parse(rdrInd["GPPD02"].ToString());
                GPPD08 = int.Parse(rdrInd["GPPD08"].ToString());
                GPPD10 = int.Parse(rdrInd["GPPD10"].ToString());
                GPPD11 = int.Parse(rdrInd["GPPD11"].ToString());
                GPPD12 = int.Parse(rdrInd["GPPD12"].ToString());

                //  MDC and MDRG
                MDC = int.Parse(rdrInd["MDC"].ToString());
                // MDRG stays text because it is used as the key of the MDRG lookup; MDC is parsed
                // to int.
                MDRG = rdrInd["MDRG"].ToString();

                //  AGEDCAT  & BWHTCAT
                AGEDCAT = int.Parse(rdrInd["AGEDCAT"].ToString());
                BWHTCAT = int.Parse(rdrInd["BWHTCAT"].ToString());

                // Comorbidities
                CCS39 = (rdrInd["CCS39"].ToString() == "1" ? true : false);
                CCS52 = (rdrInd["CCS52"].ToString() == "1" ? true : false);
                CCS58 = (rdrInd["CCS58"].ToString() == "1" ? true : false);
                CCS62 = (rdrInd["CCS62"].ToString() == "1" ? true : false);
                CCS63 = (rdrInd["CCS63"].ToString() == "1" ? true : false);
                CCS65 = (rdrInd["CCS65"].ToString() == "1" ? true : false);
                CCS81 = (rdrInd["CCS81"].ToString() == "1" ? true : false);
                CCS82 = (rdrInd["CCS82"].ToString() == "1" ? true : false);
                CCS83 = (rdrInd["CCS83"].ToString() == "1" ? true : false);
                CCS95 = (rdrInd["CCS95"].ToString() == "1" ? true : false);
                CCS103 = (rdrInd["CCS103"].ToString() == "1" ? true : false);
                CCS108 = (rdrInd["CCS108"].ToString() == "1" ? true : false);
                CCS133 = (rdrInd["CCS133"].ToString() == "1" ? true : false);
                CCS138 = (rdrInd["CCS138"].ToString() == "1" ? true : false);
                CCS151 = (rdrInd["CCS151"].ToString() == "1" ? true : false);
                CCS213 = (rdrInd["CCS213"].ToString() == "1" ? true : false);
                CCS214 = (rdrInd["CCS214"].ToString() == "1" ? true : false);
                CCS217 = (rdrInd["CCS217"].ToString() == "1" ? true : false);
                CCS221 = (rdrInd["CCS221"].ToString() == "1" ? true : false);
                CCS224 = (rdrInd["CCS224"].ToString() == "1" ? true : false);


                // Comorbidities present on admission
                if (!NOPOA)
                {
                    // Read only when POA data exists, the same guard that keeps XCV filled.
                    XCCS39 = (rdrInd["XCCS39"].ToString() == "1" ? true : false);
                    XCCS52 = (rdrInd["XCCS52"].ToString() == "1" ? true : false);
                    XCCS58 = (rdrInd["XCCS58"].ToString() == "1" ? true : false);
                    XCCS62 = (rdrInd["XCCS62"].ToString() == "1" ? true : false);
                    XCCS63 = (rdrInd["XCCS63"].ToString() == "1" ? true : false);
                    XCCS65 = (rdrInd["XCCS65"].ToString() == "1" ? true : false);
                    XCCS81 = (rdrInd["XCCS81"].ToString() == "1" ? true : false);
                    XCCS82 = (rdrInd["XCCS82"].ToString() == "1" ? true : false);
                    XCCS83 = (rdrInd["XCCS83"].ToString() == "1" ? true : false);
                    XCCS95 = (rdrInd["XCCS95"].ToString() == "1" ? true : false);
                    XCCS103 = (rdrInd["XCCS103"].ToString() == "1" ? true : false);
                    XCCS108 = (rdrInd["XCCS108"].ToString() == "1" ? true : false);
                    XCCS133 = (rdrInd["XCCS133"].ToString() == "1" ? true : false);
                    XCCS138 = (rdrInd["XCCS138"].ToString() == "1" ? true : false);
                    XCCS151 = (rdrInd["XCCS151"].ToString() == "1" ? true : false);
                    XCCS213 = (rdrInd["XCCS213"].ToString() == "1" ? true : false);
                    XCCS214 = (rdrInd["XCCS214"].ToString() == "1" ? true : false);
                    XCCS217 = (rdrInd["XCCS217"].ToString() == "1" ? true : false);
                    XCCS221 = (rdrInd["XCCS221"].ToString() == "1" ? true : false);
                    XCCS224 = (rdrInd["XCCS224"].ToString() == "1" ? true : false);
                }

                //		'# SEXCAT for selected age categories
                drRA = dtRA.Rows.Find(new object[] { N, "SEXCAT", SEXCAT });
                // SEXCAT has no OTHER fallback, so every SEXCAT value needs its own ra_formats row
                // for this indicator or Find returns null and this line throws
                // NullReferenceException.
                SIDX = int.Parse(drRA["ra_value"].ToString());

                //		'# PAGECAT for selected age categories
                drRA = dtRA.Rows.Find(new object[] { N, "PAGECAT", PAGECAT });
                // A value with no row of its own falls back to the format's OTHER row, and this
                // holds for PAGECAT and the lookups below. If OTHER is also absent the chained
                // Find returns null and indexing it throws. PAGECAT 0 (age 18 or more) uses OTHER
                // unless 0 has its own row.
                if (drRA == null)
                    PIDX = int.Parse(dtRA.Rows.Find(new object[] { N, "PAGECAT", "OTHER" })["ra_value"].ToString());
                else
                    PIDX = int.Parse(drRA["ra_value"].ToString());

                //		'# AGEDCAT for selected age categories
                drRA = dtRA.Rows.Find(new object[] { N, "AGEDCAT", AGEDCAT });
                if (drRA == null)
                    AIDX = int.Parse(dtRA.Rows.Find(new object[] { N, "AGEDCAT", "OTHER" })["ra_value"].ToString());
                else
                    AIDX = int.Parse(drRA["ra_value"].ToString());

                //		'# BWHTCAT for selected age categories
                BIDX = 0;
                drRA = dtRA.Rows.Find(new object[] { N, "BWHTCAT", BWHTCAT });
                // Same fallback as PAGECAT; the BIDX reset above is overwritten by both branches.
                if (drRA == null)
                    BIDX = int.Parse(dtRA.Rows.Find(new object[] { N, "BWHTCAT", "OTHER" })["ra_value"].ToString());
                else
                    BIDX = int.Parse(drRA["ra_value"].ToString());


                //		'# MDRG indicators
                DIDX = 0;
                drRA = dtRA.Rows.Find(new object[] { N, "MDRG", MDRG });
                // An ra_value of -1 here is a marker rather than a position: it is what lets the
                // MDC mapping take effect below.
                if (drRA == null)
                    DIDX = int.Parse(dtRA.Rows.Find(new object[] { N, "MDRG", "OTHER" })["ra_value"].ToString());
                else
                    DIDX = int.Parse(drRA["ra_value"].ToString());

                //		'# MDC indicators instead of MDRG
                MIDX = 0;
                drRA = dtRA.Rows.Find(new object[] { N, "MDC", MDC });
                // MDC is resolved for every row, so each MDC value needs a row or an OTHER
                // fallback even when the MDRG result makes MIDX irrelevant.
                if (drRA == null)
                    MIDX = int.Parse(dtRA.Rows.Find(new object[] { N, "MDC", "OTHER" })["ra_value"].ToString());
                else
                    MIDX = int.Parse(drRA["ra_value"].ToString());


                // Each mapped ra_value names a 1-based position that is set to 1. Values of 0 or
                // less add nothing, and a value above Z throws IndexOutOfRangeException. A SEXCAT
                // row with ra_value 2 and a PAGECAT OTHER row with 0 set only ZCV[2].
                if (SIDX > 0) ZCV[SIDX] = 1;
                if (PIDX > 0) ZCV[PIDX] = 1;
                if (AIDX > 0) ZCV[AIDX] = 1;
                if (BIDX > 0) ZCV[BIDX] = 1;
                if (DIDX > 0) ZCV[DIDX] = 1;
                // If MDRG maps to -1 and MDC maps to 6, ZCV[6] becomes 1. If MDRG maps to 5, the
                // MDC index is ignored even when positive.
                if (DIDX == -1 && MIDX > 0) ZCV[MIDX] = 1;
                // The same positions go into XCV only when POA data exists, so without it the
                // whole vector stays null; every position must also fit within X.
                if (!NOPOA)
                {
                    //	'# SEXCAT for selected age categories
                    if (SIDX > 0) XCV[SIDX] = 1;
                    if (PIDX > 0) XCV[PIDX] = 1;
                    if (AIDX > 0) XCV[AIDX] = 1;
                    if (BIDX > 0) XCV[BIDX] = 1;
                    if (DIDX > 0) XCV[DIDX] = 1;
                    if (DIDX == -1 && MIDX > 0) XCV[MIDX] = 1;
                }

                // Put Indicator specific risk adjustment factors.
                IndicatorSpecific();

                // IndicatorSpecific ran just before, after the lookups, so its fixed values can
                // overwrite a position a lookup set. QI becomes "1" or "0".
                QI = ((bool)QIValue) ? "1" : "0";
                // QValue is "" when the _pal column was null, otherwise "1" or "0".
                this.P1 = QValue;
                // For indicator 6 the _pal value is replaced: "0" when the discharge has POA data,
                // "" when it does not.
                if (indicator_number == 6)
                {
                    if (!NOPOA)
                        this.P1 = "0";
                    else
                        this.P1 = "";
                }
                // Must run inside the loop because the next Read overwrites every shared field
                // this row was built from.
                WriteDischarge();
            }

            }
            finally
            {
            // Closing the writer flushes the CSV before the prediction step runs.
            swQI.Close();
            conn.Close();
            }

            // Reached only when the whole loop finished without an exception; any failure above
            // skips prediction for this indicator.
            ExecuteRAPrediction(module, indicator_number);
        }

        //	PDI specific coding of the patient risk adjustment variables
        private void IndicatorSpecific()
        {
            // Adds covariates at fixed positions chosen by indicator_number; indicators without a
            // case, such as 3, 4 or 7, get nothing here. Positions must fit in Z: indicator 12
            // writes up to ZCV[34], so ZLen must be at least 34 for it.
            switch (indicator_number)
            {
                // HPPD01 mapping: 2→8, 3→9, 4 or 5→10, 6→11, 7→12. Codes 0 or 1 set none of these,
                // leaving only ZCV[7] = 0.5, which every row of indicator 1 receives.
                case 1:
                    ZCV[7] = 0.5; // '# Non-trauma trans indicator
                    if (HPPD01 == 2) ZCV[8] = 1;
                    if (HPPD01 == 3) ZCV[9] = 1;  // '# Hospital Risk code - count 25
                    if ((HPPD01 == 4) || (HPPD01 == 5)) ZCV[10] = 1;  // '# Hospital Risk code - count 25
                    if (HPPD01 == 6) ZCV[11] = 1; // '# Hospital Risk code - count 26+
                    if (HPPD01 == 7) ZCV[12] = 1; // '# Hospital Risk code - count 26+
                    break;
                case 2: //  ' PDI 2
                    // Set to 0.5 on every discharge of indicator 2, replacing whatever a lookup
                    // put at position 4.
                    ZCV[4] = 0.5;  // '# Unspecified anemias indicator
                    if (GPPD02 == 2) ZCV[5] = 1; // '# Group unspecified anemia counts
                    break;
                case 5: //  ' PDI 5
                    ZCV[3] = 0.5; // '# Stcst 5 without discharge on day of birth indicator
                    break;
                // A transferred discharge with HPPD06 5 and CCS217 gets ZCV[9], ZCV[11] and
                // ZCV[15] set to 1, whatever its POA status, because the unrestricted CCS flags
                // are used here.
                case 6:
                    if (CCS217) ZCV[9] = 1; // '# CCS 217 Shock
                    if (CCS221) ZCV[10] = 1; // '# CCS 221 Other complications of obstetrical surgical and perineal wounds
                    if (TRNSFER) ZCV[11] = 1; // '# asource = 2 or point_of_origin = 4
                    if (HPPD06 == 2) ZCV[12] = 1; // '# hospital count of indicator 6 = 0 or 1
                    if (HPPD06 == 3) ZCV[13] = 1; // '# hospital count of gind6 = 2
                    if (HPPD06 == 4) ZCV[14] = 1; // '# hospital count of gind6 = 3
                    // Codes 5 and 6 share position 15; 2, 3 and 4 have their own; 0 and 1 add
                    // nothing.
                    if ((HPPD06 == 5) || (HPPD06 == 6)) ZCV[15] = 1; // '# hospital count of gind6 = 4 or >= 5
                    break;
                case 8: //  ' PDI 8
                    ZCV[2] = 0.5; // '# ASTHMA126 Hsp count indicator
                    break;
                case 9:
                    if (CCS52) ZCV[8] = 1; // '# DGIMENT15 Diverticulosis and diverticulitis
                    if (CCS58) ZCV[9] = 1; // '# FLDELECT83 Fluid and electrolyte disorders
                    if (CCS65) ZCV[10] = 1; // '# GENINFIT13 Other UTI infections
                    if (CCS82) ZCV[11] = 1; // '# PNCELREM156 Aspiration pneumonia
                    if (CCS95) ZCV[12] = 1; // '# SKNINFEC197 Bacterial skin infections
                    if (CCS133) ZCV[13] = 1; // '# Volulme depletion 253
                    if (CCS217) ZCV[14] = 1; // '# shock
                    if (CCS224) ZCV[15] = 1; // '# Complications of surgical procedures/medcal care 254
                    // TRNSFER is the query's test, which also requires atype other than 4; it does
                    // not depend on POA.
                    if (TRNSFER) ZCV[16] = 1;   // '# asource = 2 or point_of_origin = 4
                    break;
                case 10:
                    if (CCS62) ZCV[4] = 1; // '# Essential Hypertension with Complications 98
                    if (CCS83) ZCV[5] = 1; // '# CKD stage 5 157
                    if (CCS108) ZCV[6] = 1; // '# CHF
                    if (CCS151) ZCV[7] = 1; // '# Liver_disease 6
                    if (CCS213) ZCV[8] = 1; // '# Other Cancer
                    if (TRNSFER) ZCV[9] = 1; // '# asource = 2 or point_of_origin = 4
                    // GPPD10 codes pair up: 2 or 3 → ZCV[10], 4 or 5 → ZCV[11]; other codes set
                    // neither.
                    if ((GPPD10 == 2) || (GPPD10 == 3)) ZCV[10] = 1; // '# group indicator 10 = 1 or 2
                    if ((GPPD10 == 4) || (GPPD10 == 5)) ZCV[11] = 1; // '# group indicator 10 = 3 or >= 4
                    if ((HPPD10 == 2) || (HPPD10 == 3)) ZCV[12] = 1; // '# hospital count of indicator 10 = 1 or 2
                    break;
                case 11:
                    // Both positions are fixed at 0.5 for every discharge of indicator 11.
                    ZCV[1] = 0.5; // '# Paternity test indicator
                    ZCV[2] = 0.5; // '# Cesarean delivery indicator
                    break;
                case 12:
                    // Indicator 12 uses positions 17 to 34 here, so positions below 17 can be set
                    // only by the ra_formats lookups.
                    if (CCS39) ZCV[17] = 1; // '# CCS Category 39 126
                    if (CCS52) ZCV[18] = 1; // '# CCS Category 52 129
                    if (CCS58) ZCV[19] = 1; // '# CCS Category 58 131
                    if (CCS63) ZCV[20] = 1; // '# CCS Category 63 133
                    if (CCS81) ZCV[21] = 1; // '# CCS Category 81 135
                    if (CCS82) ZCV[22] = 1; // '# CCS Category 82 136
                    if (CCS83) ZCV[23] = 1; // '# CCS Category 83 137
                    if (CCS103) ZCV[24] = 1; // '# CCS Category 103 141
                    if (CCS138) ZCV[25] = 1; // '# CCS Category 138 144
                    if (CCS151) ZCV[26] = 1; // '# CCS Category 151 145
                    if (CCS213) ZCV[27] = 1; // '# CCS Category 213 151
                    if (CCS214) ZCV[28] = 1; // '# CCS Category 214 152
                    if (CCS217) ZCV[29] = 1; // '# CCS Category 217 154
                    if (TRNSFER) ZCV[30] = 1; // '# Transfer indicator
                    if (NOPOUB04) ZCV[31] = 1;   // '# Source of admission missing and Point of origin not 1
                    if (NOPRDAY) ZCV[32] = 1; // '# If NOPRDAY = 1, Any missing prday and valid proc_1 to proc_20
                    // GPPD12 codes 2 and 3 each set their own position; any other code sets
                    // neither.
                    if (GPPD12 == 2) ZCV[33] = 1; // '# group indicator number 12 pdi from 148 to 318
                    if (GPPD12 == 3) ZCV[34] = 1; // '# group indicator number 12 pdi greater than 319
                    break;
            }
            //	'# Comorbidities present on admission


            if (!NOPOA)
            {
                // Mirror of the switch above for XCV, run only with POA data. Diagnosis covariates
                // use the poa-restricted XCCS flags, while TRNSFER, NOPOUB04, NOPRDAY and the
                // HPPD/GPPD codes are shared with ZCV. For indicator 6, CCS217 coded without poa =
                // '1' sets ZCV[9] but not XCV[9].
                switch (indicator_number)
                {
                    case 1:
                        XCV[7] = 0.5; // '# Non-trauma trans indicator
                        // HPPD01 mapping matches the ZCV case exactly, since hospital counts do
                        // not depend on POA.
                        if (HPPD01 == 2) XCV[8] = 1;
                        if (HPPD01 == 3) XCV[9] = 1;      //  ' Hospital Risk code - count 25
                        if ((HPPD01 == 4) || (HPPD01 == 5)) XCV[10] = 1; //  ' Hospital Risk code - count 25
                        if (HPPD01 == 6) XCV[11] = 1;     // '# Hospital Risk code - count 26+
                        if (HPPD01 == 7) XCV[12] = 1;     // '# Hospital Risk code - count 26+
                        break;
                    case 2: // ' PDI 2
                        XCV[4] = 0.5; // '# Unspecified anemias indicator
                        if (GPPD02 == 2) XCV[5] = 1; // '# Group unspecified anemia counts
                        break;
                    case 5: // ' PDI 5
                        XCV[3] = 0.5; //  ' Stcst 5 without discharge on day of birth indicator
                        break;
                    case 6:
                        if (XCCS217) XCV[9] = 1; // '# CCS 217 Shock
                        if (XCCS221) XCV[10] = 1; // '# CCS 221 Other complications of obstetrical surgical and perineal wounds
                        // TRNSFER is not POA-dependent, so XCV[11] equals ZCV[11] whenever POA
                        // data exists.
                        if (TRNSFER) XCV[11] = 1; // '# asource = 2 or point_of_origin = 4
                        if (HPPD06 == 2) XCV[12] = 1; // '# hospital count of indicator 6 = 0 or 1
                        if (HPPD06 == 3) XCV[13] = 1; // '# hospital count of gind6 = 2
                        if (HPPD06 == 4) XCV[14] = 1; // '# hospital count of gind6 = 3
                        if ((HPPD06 == 5) || (HPPD06 == 6)) XCV[15] = 1; // '# hospital count of gind6 = 4 or >= 5
                        break;
                    case 8:  // ' PDI 8
                        XCV[2] = 0.5; // '# ASTHMA126 Hosp Count  indicator
                        break;
                    case 9:
                        if (XCCS52) XCV[8] = 1; // '# DGIMENT15 Diverticulosis and diverticulitis
                        if (XCCS58) XCV[9] = 1; // '# FLDELECT83 Fluid and electrolyte disorders
                        if (XCCS65) XCV[10] = 1; // '# GENINFIT13 Other UTI infections
                        if (XCCS82) XCV[11] = 1; // '# PNCELREM156 Aspiration pneumonia
                        if (XCCS95) XCV[12] = 1; // '# SKNINFEC197 Bacterial skin infections
                        if (XCCS133) XCV[13] = 1; // '# Volulme depletion 253
                        if (XCCS217) XCV[14] = 1; // '# shock
                        if (XCCS224) XCV[15] = 1; // '# Complications of surgical procedures/medcal care 254
                        // As in indicator 6, XCV[16] always matches ZCV[16] on rows with POA data.
                        if (TRNSFER) XCV[16] = 1;   // '# asource = 2 or point_of_origin = 4
                        break;
                    case 10:
                        if (XCCS62) XCV[4] = 1; // '# Essential Hypertension with Complications 98
                        if (XCCS83) XCV[5] = 1; // '# CKD stage 5 157
                        if (XCCS108) XCV[6] = 1; // '# CHF
                        if (XCCS151) XCV[7] = 1; // '# Liver_disease 6
                        if (XCCS213) XCV[8] = 1; // '# Other Cancer
                        if (TRNSFER) XCV[9] = 1; // '# asource = 2 or point_of_origin = 4
                        if ((GPPD10 == 2) || (GPPD10 == 3)) XCV[10] = 1; // '# group indicator 10 = 1 or 2
                        // Same code pairing as for ZCV: GPPD10 4 or 5 sets position 11.
                        if ((GPPD10 == 4) || (GPPD10 == 5)) XCV[11] = 1; // '# group indicator 10 = 3 or >= 4
                        if ((HPPD10 == 2) || (HPPD10 == 3)) XCV[12] = 1; // '# hospital count of indicator 10 = 1 or 2
                        break;
                    case 11:
                        XCV[1] = 0.5; // '# Paternity test indicator
                        XCV[2] = 0.5; // '# Cesarean delivery indicator
                        break;
                    case 12:
                        // XCV must hold at least 34 positions for indicator 12, so XLen needs to
                        // be 34 or more as well.
                        if (XCCS39) XCV[17] = 1; // '# CCS Category 39 126
                        if (XCCS52) XCV[18] = 1; // '# CCS Category 52 129
                        if (XCCS58) XCV[19] = 1; // '# CCS Category 58 131
                        if (XCCS63) XCV[20] = 1; // '# CCS Category 63 133
                        if (XCCS81) XCV[21] = 1; // '# CCS Category 81 135
                        if (XCCS82) XCV[22] = 1; // '# CCS Category 82 136
                        if (XCCS83) XCV[23] = 1; // '# CCS Category 83 137
                        if (XCCS103) XCV[24] = 1; // '# CCS Category 103 141
                        if (XCCS138) XCV[25] = 1; // '# CCS Category 138 144
                        if (XCCS151) XCV[26] = 1; // '# CCS Category 151 145
                        if (XCCS213) XCV[27] = 1; // '# CCS Category 213 151
                        if (XCCS214) XCV[28] = 1; // '# CCS Category 214 152
                        if (XCCS217) XCV[29] = 1; // '# CCS Category 217 154
                        // Transfer, missing-origin, missing-procedure-day and group codes are
                        // copied unchanged from the ZCV logic; only positions 17 to 29 depend on
                        // POA.
                        if (TRNSFER) XCV[30] = 1; // '# Transfer indicator
                        if (NOPOUB04) XCV[31] = 1;   // '# Source of admission missing and Point of origin not 1
                        if (NOPRDAY) XCV[32] = 1; // '# If NOPRDAY = 1, Any missing prday and valid proc_1 to proc_20
                        if (GPPD12 == 2) XCV[33] = 1; // '# group indicator number 12 pdi from 148 to 318
                        if (GPPD12 == 3) XCV[34] = 1; // '# group indicator number 12 pdi greater than 319
                        break;
                }
            }
        }
    }
}
