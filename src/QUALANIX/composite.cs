/*
 * Computes a reliability-weighted composite score for one composite and returns one result row for
 * each stratifier combination found in report_data. The constructor must run first: it loads each
 * component indicator's weight and population rate, fixes component_count, and fills signal_matrix
 * from the stored signal array. GetComposite then handles each distinct strat1–strat3 combination
 * in turn. For each one it resets per-indicator state, computes every indicator's risk-adjusted
 * rate, noise variance and reliability weight, and accumulates COMP1 and COMP1WHT.
 * compute_composite_rates then adds the variance, standard error and 95% bounds. weight,
 * reliability_weight and signal_matrix are indexed by the 1-based indicator sequence, not the
 * indicator number.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;

namespace QUALANIX 
{
    internal class composite
    {
        /// <summary>
        /// Holds the latest error text; it is set by the constructor, GetIndicatorWeights and
        /// GetComposite and never cleared.
        /// </summary>
        public string error_message = "";

        public bool composite_error;
        
        private int[] IndLoc = new int[99];

        private enum ErrorMessage { AllOK, NoIndicators, NoSignal, NoVariance, etc };
        
        private string module = "";
        private int composite_id; 
        private string composite_name = "";
        private int component_count;

        private ArrayList composites = new ArrayList();
        private ArrayList indicators = new ArrayList();

        #region Indicator Class
        /// <summary>
        /// One component of the composite. indicator_number, weight, indicator_sequence and
        /// pop_rate are loaded once by GetIndicatorWeights. The other fields are per-combination
        /// results that reset_component_vars zeroes before each stratifier combination.
        /// </summary>
        private class Component_Indicator
        {
            public int indicator_number;
            public double weight;
            /// <summary>
            /// The 1-based position in the weights query's ordering; it indexes weight,
            /// reliability_weight and signal_matrix.
            /// </summary>
            public int indicator_sequence;
            public double pop_rate;
            public double reliability_weight;
            public double noise_varience;
            public double risk_adj_ratio;
            public double reliability_adj_ratio;
            public double weighted_denominator;
            public double risk_adjusted_rate;
            public int observed_denominator;
            public double risk_adj_ci_high;
        }
        #endregion
        
        #region Constructor
        /// <summary>
        /// reads the indicator weights and the signal array
        /// </summary>
        public composite(int CompositeID)
        {
            // This must be set first, because every query below builds its SQL from composite_id.
            composite_id = CompositeID;

            if (!GetIndicatorWeights())
                composite_error = false;

            // The two signal steps size their arrays from component_count, so they must follow
            // GetIndicatorWeights.
            if (!SASSignal())
            {
                error_message = "Siganal array not found";
                composite_error = false;
                return;
            }

            if (!GetSignalVarience())
            {
                error_message = "Siganal Varience error";
                composite_error = false;
                return;
            }

            composite_error = true;
        }
        #endregion

        #region Get Indicator Weights
        /// <summary>
        /// reads the indicator weights
        /// </summary>
        /// <returns></returns>
        private bool GetIndicatorWeights()
        {
            SqlConnection conn = null;
            SqlCommand cmd = null;
            string strSQL = null;
            SqlDataReader myReader = null;

            int i = 0;
            try
            {
                conn = new SqlConnection(@global.ExtractStringFromSS(@global.dbSecureConnString));

                // Each row is one component indicator joined to its population rates. The two
                // subqueries repeat the component count and the highest indicator number on every
                // row, so the first row alone can size the arrays. Ordering by module and
                // indicator number fixes each indicator's sequence.
                strSQL = "select ci.module, cmp.short_name, ci.indicator_number, ci.weight, ci.weight_wopoa, pop.pop_rate, pop.has_poa, pop.pop_rate_wopoa, ind.risk_adj_method, " +
                    " (select count(*) from composite_indicators Where composite_id = " + composite_id + ") As component_count, " +
                    " (select max(indicator_number) " +
                    " from composite_indicators where composite_id = " + composite_id + ") As MaxIndicatorNumber " +
                    " from indicator_rates pop " +
                    " JOIN ra_parameters parm ON pop.has_poa = parm.has_poa OR pop.has_poa = 'X' " +
                    " Join composite_indicators ci " +
                    " On pop.module = ci.module " +
                    "And pop.indicator_number = ci.indicator_number " +
                    " Join composites cmp On ci.composite_id = cmp.id " +
                    " Join indicators ind ON pop.indicator_id = ind.id " +
                    " Where ci.composite_id = " + composite_id +
                    " AND ( has_povcat = 'X' OR has_povcat = 'N') " +
                    " ORDER BY ci.module, ci.indicator_number ";

                conn.Open();

                cmd = new SqlCommand(strSQL, conn);
                myReader = cmd.ExecuteReader();
                i = 0;
                while (myReader.Read())
                {
                    if (i == 0)
                    {
                        // weight has MaxIndicatorNumber+1 slots but is indexed by the sequence i
                        // below, so slot 0 is unused. These casts unbox, so the columns must be
                        // smallint and int, or InvalidCastException is thrown.
                        weight = new double[(short)myReader["MaxIndicatorNumber"] + 1];
                        component_count = (int)myReader["component_count"];
                        if (component_count == 0)
                        {
                            error_message = "No component count";
                            // Returning here still runs the finally block, so the reader and the
                            // connection are closed.
                            return false;
                        }
                    }

                    i++;

                    Component_Indicator ourCI = new Component_Indicator();

                    ourCI.indicator_number = (short)myReader["indicator_number"];
                    // i has just been incremented, so the first indicator gets sequence 1.
                    ourCI.indicator_sequence = i;

                    // The UsePOARateCalc option picks the column pair: weight and pop_rate when it
                    // is set, weight_wopoa and pop_rate_wopoa otherwise. A null rate becomes 0.
                    if (!@global.options.UsePOARateCalc)
                        ourCI.weight = (double)myReader["weight_wopoa"];
                    else
                        ourCI.weight = (double)myReader["weight"];

                    weight[i] = ourCI.weight;

                    if (!@global.options.UsePOARateCalc)
                        ourCI.pop_rate = (myReader["pop_rate_wopoa"] == DBNull.Value) ? 0.0 : (double)myReader["pop_rate_wopoa"];
                    else
                        ourCI.pop_rate = (myReader["pop_rate"] == DBNull.Value) ? 0.0 : (double)myReader["pop_rate"];

                    indicators.Add(ourCI);

                    // These are overwritten on every row, so the last row's values are kept.
                    module = myReader["module"].ToString();
                    composite_name = myReader["short_name"].ToString();
                }
            }
            finally
            {
                if (myReader != null)
                    myReader.Close();

                if (conn != null)
                    conn.Close();
            }

            // An empty result also returns true, leaving weight null and component_count 0.
            return true;
        }
        #endregion

        #region Get Main Composite result
        /// <summary>
        /// Call this once per instance and after the constructor. Each call adds the same column
        /// names again, which DataTable rejects with a DuplicateNameException. All values are
        /// stored as preformatted strings.
        /// </summary>
        public DataTable GetComposite()
        {
            dtComposite.Columns.Add("composite_name", typeof(string));
            dtComposite.Columns.Add("strat1", typeof(string));
            dtComposite.Columns.Add("strat2", typeof(string));
            dtComposite.Columns.Add("strat3", typeof(string));
            dtComposite.Columns.Add("strat4", typeof(string));
            dtComposite.Columns.Add("strat5", typeof(string));
            dtComposite.Columns.Add("strat6", typeof(string));
            dtComposite.Columns.Add("strat7", typeof(string));
            dtComposite.Columns.Add("strat8", typeof(string));
            dtComposite.Columns.Add("strat9", typeof(string));
            dtComposite.Columns.Add("strat10", typeof(string));
            dtComposite.Columns.Add("COMP1", typeof(string));
            dtComposite.Columns.Add("COMP1VAR", typeof(string));
            dtComposite.Columns.Add("COMP1SE", typeof(string));
            dtComposite.Columns.Add("COMP1WHT", typeof(string));
            dtComposite.Columns.Add("COMP1LB", typeof(string));
            dtComposite.Columns.Add("COMP1UB", typeof(string));

            if (!GetCompositeInticators())
            {
                error_message = "No composite indicators found";
                composite_error = true;
                return null;
            }

            return dtComposite;
        }
        #endregion

        #region Get Composite Indicators
        /// <summary>
        /// Adds one dtComposite row per stratifier combination. The only return is true at the end;
        /// any database error propagates as an exception.
        /// </summary>
        private bool GetCompositeInticators()
        {
            SqlConnection conn = null;
            SqlCommand cmd = null;
            SqlDataReader myReader = null;
            string strSQL = null;
            double risk_adj_ci_high = 0;
            double expected_numerator = 0;

            double expected_dse = 0;
            double expected_rate = 0;
            int observed_denominator = 0;

            int observed_numerator = 0;
            
            double observed_rate = 0;
            double risk_adjusted_rate = 0;
            double numerator_expected_var = 0;
            SqlConnection connComp = null;

            try
            {
            conn = new SqlConnection(@global.ExtractStringFromSS(@global.dbSecureConnString));
            conn.Open();

            // Find out the various stratifiers combinations, since the same 
            //    report can have many, if you do a TOTAL row

            strSQL = "Select Distinct strat1, strat2, strat3 from report_data " +
                " where (strat1 != 'TOTAL' or strat1 is null) " +
                " AND (strat2 != 'TOTAL' or strat2 is null) " +
                " AND (strat3 != 'TOTAL' or strat3 is null) " +
                " Order By strat1, strat2, strat3";

            // Combinations with TOTAL in any stratifier are excluded, and this query filters by
            // neither report nor composite.
            cmd = new SqlCommand(strSQL, conn);
            myReader = cmd.ExecuteReader();

            string strat1, strat2, strat3;

            // A second connection is needed because myReader keeps conn busy for the whole loop. A
            // SqlConnection without MARS allows only one open data reader.
            connComp = new SqlConnection(@global.ExtractStringFromSS(@global.dbSecureConnString));
            connComp.Open();
            while (myReader.Read())
            {
                // ToString turns a database null into an empty string, and the filters below map
                // that back to "is null".
                strat1 = myReader["strat1"].ToString();
                strat2 = myReader["strat2"].ToString();
                strat3 = myReader["strat3"].ToString();

                // The report_data conditions, including the stratifier filters appended below, sit
                // in the LEFT JOIN's ON clause. So every component indicator of the composite
                // yields a row even without matching data, filled with the zero ISNULL defaults.
                strSQL = "Select " +
                 " ci.module, ci.indicator_number, " +
                 "ISNULL(rd.strat1, @strat1) AS strat1, " +
                 " ISNULL(rd.strat2, @strat2) AS strat2, " +
                 " ISNULL(rd.strat3, @strat3) AS strat3, " +
                 " ISNULL(rd.risk_adjusted_rate, 0.0) AS rd_risk_adjusted_rate, " +
                 " ISNULL(rd.observed_denominator, 0) AS observed_denominator, " +
                 " ISNULL(rd.observed_numerator, 0) AS observed_numerator, " +
                 " ISNULL(rd.expected_numerator, 0.0) AS expected_numerator, " +
                 " ISNULL(rd.observed_rate, 0.0) AS observed_rate, " +
                 " ISNULL(rd.expected_dse, 0.0) AS expected_dse," +
                 " ISNULL(rd.sort_order, 0) AS sort_order " +
                 " FROM composite_indicators ci " +
                 "left Join report_data rd " +
                 " On rd.module = ci.module " +
                 " And rd.indicator_number = ci.indicator_number " +
                 " AND report_id = 1 " +
                 " And rd.observed_denominator > 0 AND rd.expected_rate > 0 ";

                if (strat1 == "")
                    strSQL += " AND strat1 is null ";
                else
                    strSQL += " AND strat1 = @strat1 ";

                if (strat2 == "")
                    strSQL += " AND strat2 is null ";
                else
                    strSQL += " AND strat2 = @strat2 ";

                if (strat3 == "")
                    strSQL += " AND strat3 is null ";
                else
                    strSQL += " AND strat3 = @strat3 ";

                // The WHERE clause comes only after all ON conditions; a stratifier test placed
                // after it would drop the unmatched indicators.
                strSQL +=
                " Where  ci.composite_id = " + composite_id +
                " ORDER BY ci.module, ci.indicator_number ";

                // Zeroes per-indicator results and the COMP1 totals, so each combination starts
                // from zero.
                reset_component_vars();

                SqlCommand cmdComp = null;
                SqlDataReader myReaderComp = null;

                cmdComp = new SqlCommand(strSQL, connComp);
                cmdComp.Parameters.AddWithValue("@strat1", strat1);
                cmdComp.Parameters.AddWithValue("@strat2", strat2);
                cmdComp.Parameters.AddWithValue("@strat3", strat3);
                myReaderComp = cmdComp.ExecuteReader();

                Component_Indicator ourCI = null;
                bool isStratified = false;
                while (myReaderComp.Read())
                {
                    // The unbox requires smallint. The lookup returns the first component with
                    // this number, and the code below dereferences it, so the number must be in
                    // the loaded list.
                    int indNum = (short)myReaderComp["indicator_number"];
                    ourCI = GetComponentByIndicatorNumber(indNum);

                    observed_denominator = (myReaderComp["observed_denominator"] == DBNull.Value) ? 0 : (int)myReaderComp["observed_denominator"];
                    observed_numerator = (myReaderComp["observed_numerator"] == DBNull.Value) ? 0 : (int)myReaderComp["observed_numerator"];
                    expected_numerator = (myReaderComp["expected_numerator"] == DBNull.Value) ? 0 : (double)myReaderComp["expected_numerator"];
                    expected_dse = (myReaderComp["expected_dse"] == DBNull.Value) ? 0 : (double)myReaderComp["expected_dse"];
                    if (myReaderComp["rd_risk_adjusted_rate"] != DBNull.Value)
                        risk_adjusted_rate = (double)myReaderComp["rd_risk_adjusted_rate"];
                    if (!isStratified)
                        isStratified = ((int)myReaderComp["sort_order"]) > 0;

                    observed_rate = 0;
                    expected_rate = 0;
                    risk_adjusted_rate = 0;

                    // Worked example: 5 observed and 4.0 expected events among 100 cases give
                    // observed_rate 0.05 and expected_rate 0.04. With pop_rate 0.03,
                    // risk_adjusted_rate is 0.05/0.04*0.03 = 0.0375.
                    if (observed_denominator != 0)
                    {
                        observed_rate = (double)observed_numerator * 1.0 / observed_denominator;
                        expected_rate = expected_numerator * 1.0 / observed_denominator;
                    }
                    if (expected_rate != 0)
                        risk_adjusted_rate = observed_rate / expected_rate * ourCI.pop_rate;

                    // This is the upper 95% limit. Continuing the example with expected_dse 4:
                    // sqrt 2 / 100 * 0.03 / 0.04 = 0.015, times 1.96 gives 0.0294, so the limit is
                    // 0.0669. It is 0 when there is no denominator or expected rate.
                    if ((observed_denominator > 0) && expected_rate > 0)
                        risk_adj_ci_high = risk_adjusted_rate + (1.96 * (Math.Sqrt(expected_dse) / observed_denominator * ourCI.pop_rate / expected_rate));
                    else
                        risk_adj_ci_high = 0;

                    ourCI.risk_adj_ci_high = risk_adj_ci_high;
                    ourCI.observed_denominator = observed_denominator;
                    ourCI.risk_adjusted_rate = risk_adjusted_rate;

                    compute_indicator_rates(ourCI);
                }
                myReaderComp.Close();

                // This runs only after every indicator of the combination is processed, because it
                // reads all their reliability weights.
                compute_composite_rates();

                #region add new row to datatable

                DataRow drComposite = dtComposite.NewRow();
                drComposite["composite_name"] = composite_name;
                drComposite["strat1"] = strat1;
                drComposite["strat2"] = strat2;
                drComposite["strat3"] = strat3;
                // Values are fixed-point strings with seven decimals, except COMP1WHT, which has
                // four.
                drComposite["COMP1"] = COMP1.ToString("F7");
                drComposite["COMP1VAR"] = COMP1VAR.ToString("F7");
                drComposite["COMP1SE"] = COMP1SE.ToString("F7");
                drComposite["COMP1WHT"] = COMP1WHT.ToString("F4");
                drComposite["COMP1LB"] = COMP1LB.ToString("F7");
                drComposite["COMP1UB"] = COMP1UB.ToString("F7"); 

                dtComposite.Rows.Add(drComposite);                

                #endregion
            }

            }
            finally
            {
                if (myReader != null)
                    myReader.Close();
                if (connComp != null)
                    connComp.Close();

                if (conn != null)
                    if (conn.State == ConnectionState.Open)
                        conn.Close();
            }

            return true;
        }
        #endregion

        #region SAS Signal
        /// <summary>
        /// Creates the signal array
        /// </summary>
        private bool SASSignal()
        {
            // Numbers the upper-triangle cells row by row from 1 and leaves cells below the
            // diagonal at 0. For 3 components, row 1 gets 1, 2, 3, row 2 gets 4, 5 at columns 2–3,
            // and row 3 gets 6.
            short ITEL = 1;
            SgLoc = new int[component_count + 1, component_count + 1];
            for (int i = 1; i <= component_count; i++)
            {
                for (int j = 1; j <= component_count; j++)
                {
                    if (j < i)
                        SgLoc[i, j] = 0;
                    else
                    {
                        SgLoc[i, j] = ITEL;
                        ITEL = (short)(ITEL + 1);
                    }
                }
            }

            return true;
        }
        #endregion

        #region Get Signal Variance
        /// <summary>
        /// Reads the signal array
        /// </summary>
        private bool GetSignalVarience()
        {
            int usePOA;
            int work_size;

            // WorkSize(n+1) is (n+1)(n+2)/2; for 3 components that is 10 slots.
            work_size = WorkSize(component_count + 1);
            Signal_Varience = new double[work_size];
            
            SqlConnection conn = null;
            SqlCommand cmd = null;
            string strSQL = null;
            SqlDataReader myReader = null;

            // Selects the stored signal array that matches the weight and rate columns chosen in
            // GetIndicatorWeights.
            if (@global.options.UsePOARateCalc)
                usePOA = 1;
            else
                usePOA = 0;

            try
            {
            conn = new SqlConnection(@global.ExtractStringFromSS(@global.dbSecureConnString));
            conn.Open();

            // Each lookup row supplies up to five values in column_1 to column_5, read in row
            // order. column_1 is cast without a null check.
            strSQL = "select * from lookup_signal_array Where composite_id = " + composite_id + " And UsePOA = " + usePOA.ToString() + " Order By row";

            cmd = new SqlCommand(strSQL, conn);
            myReader = cmd.ExecuteReader();
            int matrix_col = 1;
            int matrix_row = 1;
            int simple_array_row = 1;
            while (myReader.Read())
            {
                // The flat copy starts at index 1 and advances five slots per lookup row, even
                // when a column is null.
                Signal_Varience[simple_array_row++] = (double)myReader["column_1"];
                if (myReader["column_2"] != DBNull.Value)
                    Signal_Varience[simple_array_row] = (double)myReader["column_2"];
                simple_array_row++;
                if (myReader["column_3"] != DBNull.Value)
                    Signal_Varience[simple_array_row] = (double)myReader["column_3"];
                simple_array_row++;
                if (myReader["column_4"] != DBNull.Value)
                    Signal_Varience[simple_array_row] = (double)myReader["column_4"];
                simple_array_row++;
                if (myReader["column_5"] != DBNull.Value)
                    Signal_Varience[simple_array_row] = (double)myReader["column_5"];
                simple_array_row++;

                // The same values fill the upper triangle of signal_matrix row by row. After each
                // value the column moves right, and past column component_count the cursor drops
                // to the next row's diagonal. For 3 components the order is (1,1), (1,2), (1,3),
                // (2,2), (2,3), (3,3). The cursor advances even for null values.
                signal_matrix[matrix_row,matrix_col] = (double)myReader["column_1"];
                if (matrix_col >= component_count)
                {
                    matrix_row++;
                    matrix_col = matrix_row;
                }
                else
                    matrix_col++;

                if (myReader["column_2"] != DBNull.Value)
                    signal_matrix[matrix_row, matrix_col] = (double)myReader["column_2"];
                if (matrix_col >= component_count)
                {
                    matrix_row++;
                    matrix_col = matrix_row;
                }
                else
                    matrix_col++;

                if (myReader["column_3"] != DBNull.Value)
                    signal_matrix[matrix_row, matrix_col] = (double)myReader["column_3"];
                if (matrix_col >= component_count)
                {
                    matrix_row++;
                    matrix_col = matrix_row;
                }
                else
                    matrix_col++;

                if (myReader["column_4"] != DBNull.Value)
                    signal_matrix[matrix_row, matrix_col] = (double)myReader["column_4"];
                if (matrix_col >= component_count)
                {
                    matrix_row++;
                    matrix_col = matrix_row;
                }
                else
                    matrix_col++;

                if (myReader["column_5"] != DBNull.Value)
                    signal_matrix[matrix_row, matrix_col] = (double)myReader["column_5"];
                if (matrix_col >= component_count)
                {
                    matrix_row++;
                    matrix_col = matrix_row;
                }
                else
                    matrix_col++;
                

            }
            }
            finally
            {
                if (myReader != null)
                    if (!myReader.IsClosed)
                        myReader.Close();

                if (conn != null)
                    if (conn.State == ConnectionState.Open)
                        conn.Close();
            }

            return true;
        }
        #endregion

        #region Compute indicator rates
        /// <summary>
        /// Expects risk_adjusted_rate, risk_adj_ci_high and observed_denominator to be set for the
        /// current combination.
        /// </summary>
        private bool compute_indicator_rates(Component_Indicator comp_indicator)
        {
            // Recovers the variance of the risk-adjusted ratio from the upper limit's half-width.
            // In the example, (0.0669−0.0375)/(1.96*0.03) = 0.5, which squares to 0.25. A zero
            // pop_rate gives NaN or infinity here.
            comp_indicator.noise_varience = square((comp_indicator.risk_adj_ci_high - comp_indicator.risk_adjusted_rate) / (1.96 * comp_indicator.pop_rate));

            // Reliability is signal/(signal+noise) using the diagonal signal value, so a signal of
            // 0.25 with noise of 0.25 gives 0.5. Indicators with 2 or fewer cases get 0, which
            // keeps their ratio at 1 and their denominator out of COMP1WHT.
            if (comp_indicator.observed_denominator > 2)
                comp_indicator.reliability_weight = signal_matrix[comp_indicator.indicator_sequence, comp_indicator.indicator_sequence] / (signal_matrix[comp_indicator.indicator_sequence, comp_indicator.indicator_sequence] + comp_indicator.noise_varience);
            else
                comp_indicator.reliability_weight = 0.0;

            reliability_weight[comp_indicator.indicator_sequence] = comp_indicator.reliability_weight;

            comp_indicator.risk_adj_ratio = comp_indicator.risk_adjusted_rate * 1.0 / comp_indicator.pop_rate;

            // Shrinks the ratio toward 1 by the reliability: 1.25*0.5 + 1*0.5 = 1.125.
            comp_indicator.reliability_adj_ratio = comp_indicator.risk_adj_ratio * comp_indicator.reliability_weight + 1.0 * (1 - comp_indicator.reliability_weight);

            if (comp_indicator.observed_denominator > 2)
                comp_indicator.weighted_denominator = comp_indicator.observed_denominator * comp_indicator.weight;
            else
                comp_indicator.weighted_denominator = 0;

            // With a weight of 0.4, this adds 0.45 to COMP1.
            COMP1 = COMP1 + (comp_indicator.reliability_adj_ratio * comp_indicator.weight);
            COMP1WHT = COMP1WHT + comp_indicator.weighted_denominator;
            return true;
        }
        #endregion

        #region Compute composite rates
        /// <summary>
        /// Reads only the upper triangle of signal_matrix, because the column i+j−1 runs from i to
        /// component_count.
        /// </summary>
        private bool compute_composite_rates()
        {
            int i, j, count,count2;

            // 66 slots equals WorkSize(11), so at most 11 components fit.
            double[] Work_array = new double[66];

            count = 0;
            for (i = 1; i <= component_count; i++)
                for (j = 1; j <= component_count + 1 - i; j++)
                {
                    // The diagonal term is weight_i² * S[i,i] * (1−r_i). For a pair (i,k) with k =
                    // i+j−1 the term is weight_i * S[i,k] * (1−r_i) * (1−r_k) * weight_k. For 3
                    // components the six terms cover (1,1), (1,2), (1,3), (2,2), (2,3) and (3,3).
                    if (j == 1)
                    {
                        Work_array[count] = weight[i] * signal_matrix[i, i + j - 1] * (1 - reliability_weight[i]) * weight[i];
                    }
                    else
                    {
                        Work_array[count] = weight[i] * signal_matrix[i, i + j - 1] * (1 - reliability_weight[i]) * (1 - reliability_weight[j + i - 1]) * weight[j + i - 1];
                    }
                    count++;
                }
            // count2 equals the number of terms written above, n(n+1)/2.
            count2 = WorkSize(component_count);
            for (count = 0; count < count2; count++)
                COMP1VAR = COMP1VAR + Work_array[count];

            // reset_component_vars zeroed COMP1VAR, so this is this combination's variance only;
            // the bounds are COMP1 ± 1.96 standard errors.
            COMP1SE = Math.Sqrt(COMP1VAR);
            COMP1LB = COMP1 - 1.96 * COMP1SE;
            COMP1UB = COMP1 + 1.96 * COMP1SE;

            return true;
        }
        #endregion

        #region square
        private double square(double number)
        {
            return number * number;
        }
        #endregion

        #region WorkSize
        /// <summary>
        /// sum of the integers from 1 to n
        /// </summary>
        private int WorkSize(int n)
        {
            // Example: WorkSize(4) = 4+3+2+1 = 10. An n of 0 or less returns 0.
            int ret = 0;
            for (; n > 0; n--)
                ret += n;

            return ret;
        }
        #endregion

        #region GetComponentByIndicatorNumber
        private Component_Indicator GetComponentByIndicatorNumber(int IndNum)
        {
            // This is a linear search. A duplicate number resolves to the earlier entry, and an
            // absent number yields null.
            foreach(Component_Indicator ind in indicators)
            {
                if (ind.indicator_number == IndNum)
                    return ind;
            }
            return null;
        }
        #endregion

        #region reset_component_vars
        private void reset_component_vars()
        {
            // The loaded fields (number, weight, sequence, pop_rate) are kept; only the computed
            // results are zeroed.
            foreach (Component_Indicator ind in indicators)
            {
                ind.risk_adjusted_rate = 0;
                ind.observed_denominator = 0;
                ind.risk_adj_ci_high = 0;
                ind.noise_varience = 0;
                ind.reliability_weight = 0;
                ind.risk_adj_ratio = 0;
                ind.reliability_adj_ratio = 0;
                ind.weighted_denominator = 0;
            }
            COMP1 = 0;
            COMP1LB = 0;
            COMP1SE = 0;
            COMP1UB = 0;
            COMP1VAR = 0;
            COMP1WHT = 0;
        }
        #endregion
        
        // Variables for the composite
        private double[,] signal_matrix = new double[20, 20];
        /// <summary>
        /// Indexed by indicator sequence, like signal_matrix. Index 0 is unused, so both hold at
        /// most 19 components.
        /// </summary>
        private double[] reliability_weight = new double[20];
        private double[] weight;
        private int [,] SgLoc;
        private double[] Signal_Varience;

        private double COMP1;
        private double COMP1SE;
        private double COMP1LB;
        private double COMP1UB;
        /// <summary>
        /// These two are public, so after GetComposite a caller can read the totals of the last
        /// combination processed.
        /// </summary>
        public double COMP1VAR;
        public double COMP1WHT;

        /// <summary>
        /// Its columns are added by GetComposite, and its rows by GetCompositeInticators, one per
        /// stratifier combination.
        /// </summary>
        System.Data.DataTable dtComposite = new DataTable();
    }
}
