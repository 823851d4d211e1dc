/*
 * Builds one CSV of model inputs per indicator and then runs the prediction step on it. The
 * constructor must run first: it sets the connection and the folders, and it loads the module's
 * rows from ra_formats into dtRA, keyed by indicator number, format and key value. NQISetModule
 * first deletes the indicator's stored expected rows. It then reads every discharge whose
 * indicator column is not null and maps each category code through dtRA to a covariate position.
 * It sets those positions to 1 in ZCV, and in XCV only when present-on-admission data exists.
 * IndicatorSpecific then adds fixed terms, WriteDischarge writes the row, and ExecuteRAPrediction
 * runs after the file and connection are closed.
 */
using System;
using System.Linq;
using System.IO;
using System.Data;
using System.Data.SqlClient;
using QUALANIX;
using CPHRE.DataApplicationBlock;

namespace RARates
{
    class NQIIndicatorRA : QIRARates
    {
        /// <summary>
        /// Category codes for the current discharge. They are overwritten on every row and read by
        /// the dtRA lookups and by IndicatorSpecific.
        /// </summary>
        int AGEDCAT, PAGECAT, BWHTCAT, CONGCAT;

        //**************************************************************************
        public NQIIndicatorRA(String mod)
        {
            module = mod;
            // The work folder, a subfolder of the module folder, is where NQISetModule writes its
            // CSV.
            raDefFolder = raFolder + module + "\\";
            raWorkFolder = raFolder + module + "\\work\\";

            conn = new SqlConnection(
                    global.ExtractStringFromSS(global.dbSecureConnString));

            ClearModWorkFiles();

            //Get all format selections
            query = "Select * from ra_formats where module = @module";
            try
            {
                dtRA = SqlHelper.ExecuteDataset(
                    conn, CommandType.Text, query,
                    new SqlParameter("@module", module)).Tables[0];
            }
            catch (SqlException exception)
            {
                throw new Exception("getting NQI formats; " + query, exception);
            }
            // The composite key lets every Rows.Find in the loop take an object[] of indicator
            // number, format name and key value, in that order. If the table holds duplicate
            // triples, setting PrimaryKey throws.
            DataColumn[] keys = new DataColumn[3];
            keys[0] = dtRA.Columns["indicator_number"];
            keys[1] = dtRA.Columns["format"];
            keys[2] = dtRA.Columns["key_value"];
            dtRA.PrimaryKey = keys;
        }
        //**************************************************************************
        public void NQISetModule(int N, String PS, int ZLen, int XLen)
        {
            // Stored in a shared field because the SQL text, the file name and IndicatorSpecific
            // all read it.
            indicator_number = N;
            // Removes the previously stored expected values for this module and indicator before
            // the recomputed ones are produced.
            query = "Delete discharge_expected " +
                    "From discharge_expected disxp " +
                    "  Join indicators indic on indic.id = disxp.indicator_id " +
                    "  Where indic.module = @module And " +
                    "  indic.indicator_number = " + indicator_number.ToString();
            try
            {
                SqlHelper.ExecuteNonQuery(conn, CommandType.Text, query,
                    new SqlParameter("@module", module));
            }
            catch (SqlException exception)
            {
                throw new Exception("NQICalcRARages.NQISetModule; " +
                    "Delete discharge_expected for NQI" + 
                    indicator_number.ToString(), exception);
            }


            // Arrays are sized one past Z and X so that positions 1..Z and 1..X can be used as
            // given, with index 0 left for the intercept. For example, ZLen 30 gives 31 slots.
            // Indicator 2 writes up to slot 30, so it needs ZLen and XLen of at least 30.
            Z = ZLen; X = XLen;

            ZCV = new double[Z + 1];
            // Nullable because null marks a discharge with no present-on-admission data.
            XCV = new double?[X + 1];

            // The indicator name is also the SQL column read below. For example, N 2 gives the
            // columns module+"2" and module+"2_pal".
            indicator = module + indicator_number.ToString();
            // Zero-pads to two characters: 2 gives "02" and 12 gives "12". Numbers of 100 or more
            // keep only their last two digits.
            fInd = "0" + indicator_number.ToString();
            fInd = fInd.Substring(fInd.Length - 2, 2);

            HOSPID = "";
            KEY = "";
            // PAGECAT buckets the age in years: 0 to under 1 gives 1, 1–2 gives 2, 3–5 gives 3,
            // 6–12 gives 4, 13–17 gives 5, and anything else gives 0. An age of 4 gives 3. A null
            // or 0 payer or race becomes 6.
            query = "Select dm.row_number as [KEY], " +
                "  dm.HOSPID, " +
                " lka.age_cat_id as POPCAT,  " +
                " (Case When dm.age >= 0 And dm.age < 1 Then 1 " +
                  "When dm.age >=1 And dm.age < 3 Then 2 " +
                  "When dm.age >=3 And dm.age < 6 Then 3 " +
                  "When dm.age >=6 And dm.age < 13 Then 4 " +
                  "When dm.age >=13 And dm.age < 18 Then 5 else 0 end) AS PAGECAT, " +
                " sex as SEXCAT, " +
                " agedaycat AS AGEDCAT, BWHTCAT, " +
                " Case IsNull(dm.payer, 0) " +
                "    When 0 Then 6 " +
                "    Else dm.payer End as PAYCAT,  " +
                " Case IsNull(dm.race, 0) " +
                "    When 0 Then 6 " +
                "    Else dm.race End as RACECAT,  " +
                " ";// how we get the value for the QI indicator

            // NOPOA defaults to 1 when no_poa is null. TRNSFER is 1 when atype is not 4 and either
            // asource is 2 or point_of_origin is 4. NOPRDAY is 1 when no procedure has a non-null,
            // non-negative prday. CONGCAT takes the first matching set from 1 to 8, so codes in
            // both CONGN2D and CONGN5D give 2. The inner join drops ages missing from lookup_age.
            // Ordering by HOSPID groups the CSV rows by hospital.
            query = query + indicator + " as QIValue, " + indicator + 
                    "_pal as QValue, " +
                " apr_drg as APRDRG, RISKMORT, XRISKMORT, " +
                " 1 as DISCWT, " +
                " IsNull(no_poa, 1) as NOPOA, " +
                " MDRG, " +
                " Case " +
                "    When (atype != 4 And (asource = 2 Or point_of_origin = 4)) Then 1 " +
                "    Else 0 End As TRNSFER,  " +
                " Case " +
                "     When asource != 0 And point_of_origin = 0 Then 1 " +
                "    Else 0 End As NOPOUB04,  " +
                " IsNull(dm.MDC, 0) as MDC,  dm.mdrg, " +
                " Case When (select count(dspr.prday) " +
                          "from discharge_procedures dspr " +
                          "Where dspr.row_number = dm.row_number And dspr.prday is not null and prday >= 0) > 0 " +
                     "Then 0 " +
                     "else 1 End As NOPRDAY, " +
                " Case " +
                "  When (select count(*) from discharge_diagnoses dd " + 
                "            Join icd9cm_codes icd On icd.code = dd.code " +
                "            Where dm.row_number = dd.row_number And icd.set_name = 'CONGN1D') > 0 Then 1 " +
                "  When (select count(*) from discharge_diagnoses dd " + 
                "            Join icd9cm_codes icd On icd.code = dd.code " +
                "            Where dm.row_number = dd.row_number And icd.set_name = 'CONGN2D') > 0 Then 2 " +
                "  When (select count(*) from discharge_diagnoses dd " + 
                "            Join icd9cm_codes icd On icd.code = dd.code " +
                "            Where dm.row_number = dd.row_number And icd.set_name = 'CONGN3D') > 0 Then 3 " +
                "  When (select count(*) from discharge_diagnoses dd " + 
                "            Join icd9cm_codes icd On icd.code = dd.code " +
                "            Where dm.row_number = dd.row_number And icd.set_name = 'CONGN4D') > 0 Then 4 " +
                "  When (select count(*) from discharge_diagnoses dd " + 
                "            Join icd9cm_codes icd On icd.code = dd.code " +
                "            Where dm.row_number = dd.row_number And icd.set_name = 'CONGN5D') > 0 Then 5 " +
                "  When (select count(*) from discharge_diagnoses dd " + 
                "            Join icd9cm_codes icd On icd.code = dd.code " +
                "            Where dm.row_number = dd.row_number And icd.set_name = 'CONGN6D') > 0 Then 6 " +
                "  When (select count(*) from discharge_diagnoses dd " + 
                "            Join icd9cm_codes icd On icd.code = dd.code " +
                "            Where dm.row_number = dd.row_number And icd.set_name = 'CONGN7D') > 0 Then 7 " +
                "  When (select count(*) from discharge_diagnoses dd " + 
                "            Join icd9cm_codes icd On icd.code = dd.code " +
                "            Where dm.row_number = dd.row_number And icd.set_name = 'CONGN8D') > 0 Then 8 " +
                "  else 0 End As CONGCAT " +
                "From discharge_main dm " +
                " Join lookup_age lka On dm.age = lka.age " +
                " Where " + 
                indicator + " is not null " +
                " Order By dm.HOSPID, " +
                " dm.row_number";

            // For example, this gives GEE_PNQ02.csv for indicator 2. The file is opened before the
            // try, so the finally can close it even if opening the connection fails.
            swQI = new StreamWriter(raWorkFolder +
                "GEE_PNQ" + fInd + ".csv");
            cmdInd = new SqlCommand(query, conn);
            cmdInd.CommandTimeout = QUALANIX.global.options.QueryFlagTimeout; ;
            rdrInd = null;

            try
            {
            // The connection stays open for the whole reader loop. The finally closes both the
            // writer and the connection on success or on any exception.
            conn.Open();
            try
            {
                rdrInd = cmdInd.ExecuteReader();
            }
            catch (SqlException exception)
            {
                throw new Exception("NQICalcRARages.NQISetModule; Get NQI" + fInd,
                    exception);
            }
            // The header goes out before the first discharge row.
            WriteDischargeHeader();
            while (rdrInd.Read())
            {
                //Z[0] is the intercept in the model
                for (int q = 1; q <= Z; q++)
                {
                    // The arrays are reused across discharges, so every slot is reset here.
                    // Without this, flags from the previous discharge would carry over.
                    ZCV[q] = 0;
                }
                NOPOA = (Boolean)rdrInd["NOPOA"];
                // When POA data is missing, every XCV slot stays null for this discharge.
                // Otherwise each slot starts at 0 and can be set to 1 below.
                for (int q = 1; q <= X; q++)
                {
                    XCV[q] = null;
                    if (!NOPOA)
                    {
                        XCV[q] = 0;
                    }
                }
                KEY = rdrInd["KEY"].ToString();
                HOSPID = rdrInd["HOSPID"].ToString();
                PAGECAT = int.Parse(rdrInd["PAGECAT"].ToString());
                SEXCAT = int.Parse(rdrInd["SEXCAT"].ToString());
                PAYCAT = int.Parse(rdrInd["PAYCAT"].ToString());
                RACECAT = int.Parse(rdrInd["RACECAT"].ToString());
                QIValue = bool.Parse(rdrInd["QIValue"].ToString());
                // Gives an empty string when the column is null, otherwise "1" or "0".
                QValue = (rdrInd["QValue"] == DBNull.Value ? "" : (bool.Parse(rdrInd["QValue"].ToString()) ? "1" : "0"));
                DISCWT = double.Parse(rdrInd["DISCWT"].ToString());
                TRNSFER = rdrInd["TRNSFER"].ToString() == "1" ? true : false;
                NOPOUB04 = rdrInd["NOPOUB04"].ToString() == "1" ? true : false;
                NOPRDAY = rdrInd["NOPRDAY"].ToString() == "1" ? true : false; 
                CONGCAT = int.Parse(rdrInd["CONGCAT"].ToString());
                MDC = int.Parse(rdrInd["MDC"].ToString());
                MDRG = rdrInd["MDRG"].ToString();
                AGEDCAT = int.Parse(rdrInd["AGEDCAT"].ToString());
                BWHTCAT = int.Parse(rdrInd["BWHTCAT"].ToString());

                // Unlike the lookups below, this one has no OTHER fallback. A sex code missing
                // from ra_formats makes Find return null, and the indexer then throws, ending the
                // run.
                SIDX = int.Parse(dtRA.Rows.Find(new object[] { N, "SEXCAT", SEXCAT })["ra_value"].ToString());

                // Tries the exact category first and falls back to the row keyed "OTHER". The
                // ra_value found is a covariate position.
                drRA = dtRA.Rows.Find(new object[] { N, "PAGECAT", PAGECAT });
                if (drRA == null)
                {
                    PIDX = int.Parse(dtRA.Rows.Find(new object[] { N, "PAGECAT", "OTHER" })["ra_value"].ToString());
                }
                else
                {
                    PIDX = int.Parse(drRA["ra_value"].ToString());
                }

                drRA = dtRA.Rows.Find(new object[] { N, "AGEDCAT", AGEDCAT });
                if (drRA == null)
                {
                    AIDX = int.Parse(dtRA.Rows.Find(new object[] { N, "AGEDCAT", "OTHER" })["ra_value"].ToString());
                }
                else
                {
                    AIDX = int.Parse(drRA["ra_value"].ToString());
                }

                BIDX = 0;
                drRA = dtRA.Rows.Find(new object[] { N, "BWHTCAT", BWHTCAT });
                if (drRA == null)
                {
                    BIDX = int.Parse(dtRA.Rows.Find(new object[] { N, "BWHTCAT", "OTHER" })["ra_value"].ToString());
                }
                else
                {
                    BIDX = int.Parse(drRA["ra_value"].ToString());
                }

                // For the MDRG format, a ra_value of -1 means the DRG has no own slot and the MDC
                // slot is used instead (see below).
                DIDX = 0;   // Initialize DIDX until we determine of DRG exists
                drRA = dtRA.Rows.Find(new object[] { N, "MDRG", MDRG });
                if (drRA == null)
                {
                    DIDX = int.Parse(dtRA.Rows.Find(new object[] { N, "MDRG", "OTHER" })["ra_value"].ToString());
                }
                else
                {
                    DIDX = int.Parse(drRA["ra_value"].ToString());
                }

                MIDX = 0;   // Initialize MIDX until we determine if the group exists
                drRA = dtRA.Rows.Find(new object[] {N, "MDC", MDC});
                if (drRA == null)
                {
                    MIDX = int.Parse(dtRA.Rows.Find(new object[] {N, "MDC", "OTHER"})["ra_value"].ToString());
                }
                else
                {
                    MIDX = int.Parse(drRA["ra_value"].ToString());
                }

                // Only positive positions are set. For example, SIDX 3 and PIDX 7 give ZCV[3] =
                // ZCV[7] = 1 with every other slot left at 0. A value of 0 or below adds nothing.
                if (SIDX > 0)
                {
                    ZCV[SIDX] = 1;                   
                }
                if (PIDX > 0)
                {
                    ZCV[PIDX] = 1;
                }
                if (AIDX > 0)
                {
                    ZCV[AIDX] = 1;
                }
                if (BIDX > 0)
	            {
                    ZCV[BIDX] = 1;
	            }
                if (DIDX > 0)
                {
                    ZCV[DIDX] = 1;
                }
                // The MDC slot is used only when the MDRG mapping is exactly -1. An MDRG mapped to
                // 0 sets neither a DRG slot nor an MDC slot.
                if (DIDX == -1 && MIDX > 0)
                {
                    ZCV[MIDX]  = 1;
                }


                // XCV mirrors ZCV only for discharges that have POA data, so rows without it keep
                // all-null XCV values.
                if (!NOPOA)
                {
                    if (SIDX > 0)
                    {
                        XCV[SIDX] = 1;
                    }
                    if (PIDX > 0)
                    {
                        XCV[PIDX] = 1;
                    }
                    if (AIDX > 0)
                    {
                        XCV[AIDX] = 1;
                    }
                    if (BIDX > 0)
                    {
                        XCV[BIDX] = 1;
                    }
                    if (DIDX > 0)
                    {
                        XCV[DIDX] = 1;
                    }
                    if (DIDX == -1 && MIDX > 0)
                    {
                        XCV[MIDX] = 1;
                    }
                }

                // Runs after the generic flags, so its fixed values can overwrite a 1 already
                // placed in the same slot.
                IndicatorSpecific();

                QI = (QIValue == true ? "1" : "0");
                P1 = QValue;
                // Indicator 2 ignores QValue. P1 becomes "0" when POA data exists and "" when it
                // does not.
                if (indicator_number == 2)
                {
                    if (!NOPOA)
                    {
                        P1 = "0";
                    }
                    else
                    {
                        P1 = "";
                    }
                }
                // Writes one CSV row per discharge from the values set above.
                WriteDischarge();

            }
           
            }
            finally
            {
            swQI.Close();
            conn.Close();
            }

            // Reached only after the loop finished without an exception, the file was closed and
            // the connection was closed.
            ExecuteRAPrediction(module, indicator_number);
        }
        //****************************************************************************
        private void IndicatorSpecific()
        {
            // Uses fixed covariate positions per indicator. Indicator numbers other than 1, 2 and
            // 3 get only the generic flags.
            switch (indicator_number)
            {
                case 1:
                    // Sets slots 1 and 2 to 0.5, replacing any 1 the generic mapping put there.
                    ZCV[1] = 5E-1;
                    ZCV[2] = 5E-1;
                    break;
                case 2:
                    ZCV[19] = 5E-1;
                    // For indicator 2, CONGCAT k from 1 to 8 sets slot 19+k; for example, CONGCAT
                    // 4 sets ZCV[23]. TRNSFER, NOPOUB04 and NOPRDAY take slots 28, 29 and 30.
                    if (CONGCAT == 1)
                        ZCV[20] = 1;
                    if (CONGCAT == 2)
                        ZCV[21] = 1;
                    if (CONGCAT == 3)
                        ZCV[22] = 1;
                    if (CONGCAT == 4)
                        ZCV[23] = 1;
                    if (CONGCAT == 5)
                        ZCV[24] = 1;
                    if (CONGCAT == 6)
                        ZCV[25] = 1;
                    if (CONGCAT == 7)
                        ZCV[26] = 1;
                    if (CONGCAT == 8)
                        ZCV[27] = 1;
                    if (TRNSFER)
                        ZCV[28] = 1;
                    if (NOPOUB04)
                        ZCV[29] = 1;
                    if (NOPRDAY)
                        ZCV[30] = 1;
                    break;
                case 3:
                    ZCV[5] = 5E-1;
                    // For indicator 3, only CONGCAT 1, 5 and 8 have slots (6, 7 and 8). Other
                    // congenital categories add nothing.
                    if (CONGCAT == 1)
                        ZCV[6] = 1;
                    if (CONGCAT == 5)
                        ZCV[7] = 1;
                    if (CONGCAT == 8)
                        ZCV[8] = 1;
                    if (TRNSFER)
                        ZCV[9] = 1;
                    if (NOPOUB04)
                        ZCV[10] = 1;
                    break;
            }

            // The same positions are written to XCV only when POA data exists. Otherwise XCV keeps
            // its null values.
            if (!NOPOA)
            {
                switch (indicator_number)
                {
                    case 1:
                        XCV[1] = 5E-1;
                        XCV[2] = 5E-1;
                        break;
                    case 2:
                        XCV[19] = 5E-1;
                        if (CONGCAT == 1)
                            XCV[20] = 1;
                        if (CONGCAT == 2)
                            XCV[21] = 1;
                        if (CONGCAT == 3)
                            XCV[22] = 1;
                        if (CONGCAT == 4)
                            XCV[23] = 1;
                        if (CONGCAT == 5)
                            XCV[24] = 1;
                        if (CONGCAT == 6)
                            XCV[25] = 1;
                        if (CONGCAT == 7)
                            XCV[26] = 1;
                        if (CONGCAT == 8)
                            XCV[27] = 1;
                        if (TRNSFER)
                            XCV[28] = 1;
                        if (NOPOUB04)
                            XCV[29] = 1;
                        if (NOPRDAY)
                            XCV[30] = 1;
                        break;
                    case 3:
                        XCV[5] = 5E-1;
                        if (CONGCAT == 1)
                            XCV[6] = 1;
                        if (CONGCAT == 5)
                            XCV[7] = 1;
                        if (CONGCAT == 8)
                            XCV[8] = 1;
                        if (TRNSFER)
                            XCV[9] = 1;
                        if (NOPOUB04)
                            XCV[10] = 1;
                        break;
                }
            }
       }
    }
}
