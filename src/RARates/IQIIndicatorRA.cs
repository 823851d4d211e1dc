/*
 * Writes the per-discharge input for risk adjustment of one indicator in a module. The constructor
 * loads the module's ra_formats table as a keyed lookup. IQISetModule then reads each discharge
 * that has a value for the indicator and maps its sex, age, MDC and APR-DRG risk codes to 0/1
 * covariates in ZCV and XCV. It writes one CSV line per discharge and finally calls
 * ExecuteRAPrediction. IQIIndicatorSpecific adds fixed exclusion slots to the same arrays. The
 * arrays, reader, writer and current-row values are shared class fields, so WriteDischargeHeader
 * needs Z, X, fInd and swQI set by IQISetModule first.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Windows.Forms;
using System.Text;
using QUALANIX;
using CPHRE.DataApplicationBlock;

namespace RARates
{
    class IQIIndicatorRA : QIRARates
    {
        /// <summary>
        /// Clears the module's work files first. The three-column primary key lets each lookup
        /// below be a Rows.Find on indicator, format and key value; duplicate key triples in
        /// ra_formats would make setting the key throw.
        /// </summary>
        public IQIIndicatorRA(string mod)
        {
            module = mod;
            raDefFolder = raFolder + module + "\\";
            raWorkFolder = raFolder + module + "\\work\\";
            conn = new SqlConnection(global.ExtractStringFromSS(global.dbSecureConnString));
            ClearModWorkFiles();

            query = "Select * from ra_formats where module = @module";
            try
            {
                dtRA = SqlHelper.ExecuteDataset(conn, CommandType.Text, query, new SqlParameter("@module", module)).Tables[0];
                DataColumn[] keys = new DataColumn[3];
                keys[0] = dtRA.Columns["indicator_number"];
                keys[1] = dtRA.Columns["format"];
                keys[2] = dtRA.Columns["key_value"];
                dtRA.PrimaryKey = keys;
            }
            catch (SqlException e)
            {
                throw new Exception("Getting IQI ra_formats. ", e);
            }
        }

        /// <summary>
        /// ZLen and XLen fix how many Z and X covariates each line carries. Old discharge_expected
        /// rows for this indicator are deleted first.
        /// </summary>
        public void IQISetModule(int N, string PS, int ZLen, int XLen)
        {
            indicator_number = N;
            // clean out discharge_expected
            query = "Delete discharge_expected " +
            "From discharge_expected disxp " +
            "  Join indicators indic on indic.id = disxp.indicator_id " +
            "  Where indic.module = @module And  " +
            "indic.indicator_number = @indicator_number";
            try
            {
                SqlHelper.ExecuteNonQuery(conn, CommandType.Text, query,
                    new SqlParameter("@module", module),
                    new SqlParameter("@indicator_number", indicator_number));
            }
            catch (SqlException e)
            {
                throw new Exception("IQICalcRARages.IQISetModule; Deleting discharge_expected for IQI" + indicator_number, e);
            }

            Z = ZLen;
            X = XLen;
            // Arrays are sized Z+1 and X+1 and used from index 1, so ra_formats indices must not
            // exceed Z (or X); 0 or below sets no flag.
            ZCV = new double[Z + 1];
            XCV = new double?[X + 1];
            // The module name followed by N names the discharge_main column for this indicator. It
            // is spliced into the query text because a column name cannot be a parameter.
            indicator = module + indicator_number;
            // Pads N to two digits: 8 gives "08", and 15 gives "015", which is cut to "15";
            // numbers above 99 keep only their last two digits.
            fInd = "0" + indicator_number;
            fInd = fInd.Substring(fInd.Length - 2, 2);

            HOSPID = "";
            KEY = "";
            // Null or 0 payer and race become category 6, null no_poa counts as 1, and DISCWT is
            // always 1. TRNSFER is 1 when atype is not 4 and asource is 2 or point_of_origin is 4.
            // NOPOUB04 is 1 when asource is non-zero but point_of_origin is 0. Rows come grouped
            // by HOSPID.
            query = "Select dm.row_number as [KEY],  dm.HOSPID,  lka.age_cat_id as POPCAT,   lka.age_cat_id as AGECAT,  sex as SEXCAT,  "
                + "   Case IsNull(dm.payer, 0)     When 0 Then 6     Else dm.payer End as PAYCAT,   "
                + "Case IsNull(dm.race, 0)     When 0 Then 6     Else dm.race End as RACECAT,   "
                + indicator + " as QIValue,  IsNull(apr_drg, 0) as APRDRG, IsNull(riskmort, 0) AS RISKMORT, IsNull(xriskmort, 0) AS XRISKMORT,  "
                + "1 as DISCWT, IsNull(no_poa,  1) as NOPOA,  MDRG, "
                + " Case     When (atype != 4 And (asource = 2 Or point_of_origin = 4)) Then 1     Else 0 End As TRNSFER,   "
                + "Case      When asource != 0 And point_of_origin = 0 Then 1     Else 0 End As NOPOUB04,   "
                + "Case When (select count(*) from discharge_diagnoses dd " +
                 " Join icd9cm_codes icd On icd.code = dd.Code  " +
                 " Where dd.row_number = dm.row_number  AND icd.set_name = 'PRAAARD') > 0 Then 1 else 0 End As RUPTURED,  "
                 + "IsNull(dm.MDC, 0) as MDC, dm.mdrg "
                 + " From discharge_main dm  Join lookup_age lka On dm.age = lka.age  Where "
                + indicator + " is not null "
                + " Order By dm.HOSPID,  dm.row_number";
            cmdInd = new SqlCommand(query, conn);
            cmdInd.CommandTimeout = QUALANIX.global.options.QueryFlagTimeout;

            // One work file per indicator, e.g. GEE_PIQ08.csv for indicator 8.
            swQI = new StreamWriter(raWorkFolder + "GEE_PIQ" + fInd + ".csv");
            rdrInd = null;
            try
            {
            conn.Open();
            try
            {
                rdrInd = cmdInd.ExecuteReader();
            }
            catch (SqlException e)
            {
                throw new Exception("IQICalcRates.IQISetModule; Get IQI" + fInd, e);
            }
            WriteDischargeHeader();

            while (rdrInd.Read() )
            {
                // The arrays are reused for each row, so Z flags reset to 0 here. X flags start as
                // null when there is no POA data and as 0 otherwise.
                for (int idx = 1; idx <= Z; ++idx) ZCV[idx] = 0;

                NOPOA = (bool)rdrInd["NOPOA"];

                for (int idx = 1; idx <= X; ++idx)
                {
                    XCV[idx] = null;
                    if (!NOPOA) XCV[idx] = 0;
                }

                KEY = rdrInd["KEY"].ToString();
                HOSPID = rdrInd["HOSPID"].ToString();
                POPCAT = int.Parse(rdrInd["POPCAT"].ToString());
                AGECAT = rdrInd["AGECAT"].ToString();
                SEXCAT = int.Parse(rdrInd["SEXCAT"].ToString());
                PAYCAT = int.Parse(rdrInd["PAYCAT"].ToString());
                RACECAT = int.Parse(rdrInd["RACECAT"].ToString());
                // bool.Parse accepts only True/False text, so the indicator column must be a bit;
                // null values were filtered out by the query.
                QIValue = bool.Parse(rdrInd["QIValue"].ToString());

                string APRDRG = rdrInd["APRDRG"].ToString();
                string RISKMORT = rdrInd["RISKMORT"].ToString();
                string XRISKMORT = rdrInd["XRISKMORT"].ToString();
                DISCWT = double.Parse(rdrInd["DISCWT"].ToString());
                TRNSFER = (rdrInd["TRNSFER"].ToString() == "1" ? true : false);
                NOPOUB04 = (rdrInd["NOPOUB04"].ToString() == "1" ? true : false);
                RUPTURED = (rdrInd["RUPTURED"].ToString() == "1" ? true : false);
                MDC = int.Parse(rdrInd["MDC"].ToString());
                MDRG = rdrInd["MDRG"].ToString();

                // Sex has no fallback row, so every SEXCAT value needs a ra_formats entry or the
                // row fails. Age and MDC fall back to their OTHER/other rows.
                SIDX = int.Parse(dtRA.Rows.Find(new object[] { N, "SEXCAT", SEXCAT })["ra_value"].ToString());

                drRA = dtRA.Rows.Find(new object[] { N, "POPCAT", POPCAT });
                if (drRA == null)
                {
                    AIDX = int.Parse(dtRA.Rows.Find(new object[] { N, "POPCAT", "OTHER" })["ra_value"].ToString());
                }
                else
                {
                    AIDX = int.Parse(drRA["ra_value"].ToString());
                }

                drRA = dtRA.Rows.Find(new object[] { N, "MDC", MDC });
                if (drRA == null)
                {
                    MIDX = int.Parse(dtRA.Rows.Find(new object[] { N, "MDC", "other" })["ra_value"].ToString());
                }
                else
                {
                    MIDX = int.Parse(drRA["ra_value"].ToString());
                }

                // The key is the APR-DRG padded or cut to three digits, followed by the mortality
                // risk level. APRDRG 45 with RISKMORT 3 gives "0453", and a missing DRG (0) gives
                // "000" plus the level. Unknown keys use the "other" row; XIDX below uses
                // XRISKMORT instead.
                string curKey = ("000" + APRDRG).Substring(APRDRG.Length, 3) + int.Parse(RISKMORT);
                drRA = dtRA.Rows.Find(new object[] { N, "APRDRG", curKey });
                if (drRA == null)
                {
                    drRA = dtRA.Rows.Find(new object[] { N, "APRDRG", "other" });
                }
                ZIDX = int.Parse(drRA["ra_value"].ToString());

                curKey = ("000" + APRDRG).Substring(APRDRG.Length, 3) + int.Parse(XRISKMORT);
                drRA = dtRA.Rows.Find(new object[] { N, "APRDRG", curKey });
                if (drRA == null)
                {
                    drRA = dtRA.Rows.Find(new object[] { N, "APRDRG", "other" });
                }
                XIDX = int.Parse(drRA["ra_value"].ToString());

                MIDX = int.Parse((dtRA.Rows.Find(new object[] { N, "MDC", MDC })!= null ? dtRA.Rows.Find(new object[] { N, "MDC", MDC })["ra_value"].ToString() : dtRA.Rows.Find(new object[] { N, "MDC", "other" })["ra_value"].ToString()));
                // Each positive index switches on one covariate. A DRG value of -1 hands the slot
                // to the MDC index: ZIDX -1 with MIDX 5 sets ZCV[5]. X flags reuse the sex and age
                // indices and are set only with POA data.
                if (SIDX > 0)
                    ZCV[SIDX] = 1;
                if (AIDX > 0)
                    ZCV[AIDX] = 1;
                if (ZIDX > 0)
                    ZCV[ZIDX] = 1;
                if (ZIDX == -1 && MIDX > 0)
                    ZCV[MIDX] = 1;
                if (!NOPOA)
                {
                    if (SIDX > 0)
                        XCV[SIDX] = 1;
                    if (AIDX > 0)
                        XCV[AIDX] = 1;
                    if (XIDX > 0)
                        XCV[XIDX] = 1;
                    if (XIDX == -1 && MIDX > 0)
                        XCV[MIDX] = 1;
                }
                IQIIndicatorSpecific();

                // QI is written as 1 or 0; P1 is empty without POA data and 0 otherwise.
                QI = (bool)QIValue ? "1" : "0";
                P1 = "";
                if (!NOPOA) P1 = "0";

                WriteDischarge();
            }
            }
            finally
            {
                // The writer, reader and connection close on success or failure.
                // ExecuteRAPrediction runs only after the work file is closed, and is skipped when
                // any row throws.
                swQI.Close();
                if (rdrInd != null) rdrInd.Close();
                conn.Close();
            }
            ExecuteRAPrediction(module, indicator_number);
        }

        /// <summary>
        /// Header order is KEY, HOSPID, YT plus fInd, P1, ZCV1 to ZCVZ, then XCV1 to XCVX. With Z =
        /// 2, X = 1 and fInd 08 this gives KEY,HOSPID,YT08,P1,ZCV1,ZCV2,XCV1; when X is 0 the line
        /// ends with a comma.
        /// </summary>
        private void WriteDischargeHeader()
        {
            StringBuilder strRow = new StringBuilder();
            strRow.Append("KEY,HOSPID,YT" + fInd + ",P1,");
            for (int idx = 1; idx <= Z; ++idx) strRow.Append("ZCV" + idx.ToString() + ",");
            for (int idx = 1; idx <= X; ++idx)
            {
                if (idx == X)
                {
                    strRow.Append("XCV" + idx.ToString());
                }
                else
                {
                    strRow.Append("XCV" + idx.ToString() + ",");
                }
            }
            swQI.WriteLine(strRow.ToString());
        }

        //Used (03Mar2008) to handle any data issues.
        private void IQIIndicatorSpecific()
        {
            // Slots are fixed per indicator, so Z (and X below) must reach the highest slot used,
            // e.g. 29 for indicator 17.
            switch (indicator_number)
            {
                case 11:   // we don't care if the case is "Ruptured" if it's present on admission
                    if (RUPTURED) ZCV[11] = 1;
                    break;
                case 13:   // no transfers in
                    if (TRNSFER) ZCV[16] = 1;
                    break;
                case 15:   //PDI AAA Repair  --if transferred in, exclude
                    if (TRNSFER) ZCV[26] = 1;
                    break;
                case 16:   // carveout exclustions
                    if (TRNSFER) ZCV[27] = 1;
                    if (NOPOUB04) ZCV[28] = 1;
                    break;
                case 17:   // carveout exclusions
                    if (NOPOUB04) ZCV[29] = 1;
                    break;
                case 18:   // carveout exclusions
                    if (TRNSFER) ZCV[24] = 1;
                    break;
                case 19:   // carveout exclusions
                    if (TRNSFER) ZCV[16] = 1;
                    if (NOPOUB04) ZCV[17] = 1;
                    break;
                case 20:  // carveout exclusions
                    if (TRNSFER) ZCV[28] = 1;
                    break;
                case 30:
                    if (TRNSFER) ZCV[20] = 1;
                    if (NOPOUB04) ZCV[21] = 1;
                    break;
            }
            // Without POA data the X flags are left null, as set in IQISetModule.
            if (NOPOA == false)
            {
                switch (indicator_number)
                {
                    case 11:   // we don't care if the case is "Ruptured" if it's present on admission
                        if (RUPTURED) XCV[11] = 1;
                        break;
                    case 13:   // no transfers in
                        if (TRNSFER) XCV[16] = 1;
                        break;
                    case 15:   //PDI AAA Repair  --if transferred in, exclude
                        if (TRNSFER) XCV[26] = 1;
                        break;
                    case 16:   // carveout exclustions
                        if (TRNSFER) XCV[27] = 1;
                        if (NOPOUB04) XCV[28] = 1;
                        break;
                    case 17:   // carveout exclusions
                        if (NOPOUB04) XCV[29] = 1;
                        break;
                    case 18:   // carveout exclusions
                        if (TRNSFER) XCV[24] = 1;
                        break;
                    case 19:   // carveout exclusions
                        if (TRNSFER) XCV[16] = 1;
                        if (NOPOUB04) XCV[17] = 1;
                        break;
                    case 20:  // carveout exclusions
                        if (TRNSFER) XCV[28] = 1;
                        break;
                    case 30:
                        if (TRNSFER) XCV[20] = 1;
                        if (NOPOUB04) XCV[21] = 1;
                        break;
                }
            }
        }
    }
}
