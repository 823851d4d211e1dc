/*
 * Builds a provider-level report in the database. Run opens a connection, clears old reports and
 * loads indicator definitions into the inherited indicators field. It then calls
 * BuildProviderReports, which reads the Provider stratifier configuration, turns it into SQL
 * fragments, and inserts one grouped set of report_data rows for each provider indicator that is
 * not a composite. Failures come back through the buildFailed flag, which Run checks to choose
 * between the error exit and the completion steps. In batch mode the form closes itself with a
 * dialog result showing success or error. CalcComposites derives weighted composite rows from
 * report_data rows already stored for a report.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Collections;

namespace QUALANIX
{
	public class ProviderReportGenerator : GReportGenerator
	{               
		/// <summary>
		/// Set to true only by BuildProviderReports' catch blocks; Run resets it before each build
		/// so an earlier failure is not carried over.
		/// </summary>
		private bool buildFailed = false;

		public ProviderReportGenerator()
		{
			
		}

		protected override void Run()
		{
            // Next stays disabled on every failure path and is re-enabled only after a successful
            // build.
            Buttons.NextBtn.Enabled = false;
		
			SqlConnection conn = new SqlConnection( global.ExtractStringFromSS( global.dbSecureConnString ) );
			// If the open fails, the error is shown, the spinner is stopped and the method returns
			// with Next still disabled.
			try
			{
				conn.Open();
			}
			catch( SqlException sqex)
			{
				global.Logger.ShowError("Connecting to the database", sqex);
				SpinStop();
				return;
			}
            ShowReport.Text = "Clearing Previous Report";
			ClearOldReports( conn );

            ShowReport.Text = "Getting Indicator Defs";
			// Must run before BuildProviderReports, which iterates this list and uses its count
			// for progress.
			indicators = GetIndicators(conn);

            ShowReport.Text = "Provider";
			buildFailed = false;
			BuildProviderReports( conn );
			if( buildFailed )
			{
				SpinStop();
				// In batch mode the error result tells the caller that the run failed.
				if( conn != null && conn.State == ConnectionState.Open)
					conn.Close();
				if (global.BatchMode)
				{
					DialogResult = Wizard.ErrorResult;
					this.Close();
				}
				return;
			}

            ShowReport.Text = "Completed";
            ShowStratifiers.Text = "-";
            ShowStatus.Text = "-";
            ShowIndicator.Text = "-";
            ShowIndicatorProgress.Text = "-";

			SpinStop();
            Buttons.NextBtn.Enabled = true;

			// In batch mode, DialogResult.Yes signals success to the caller and the form closes.
			if( conn != null && conn.State == ConnectionState.Open)
				conn.Close();
			if (global.BatchMode)
			{
				DialogResult = DialogResult.Yes;
				this.Close();
			}
		}
        
		/// <summary>
		/// Reads the stratifiers assigned to Provider and turns each into a grouping expression
		/// and, where needed, a lookup join. It then runs one INSERT ... SELECT per provider
		/// indicator into the report created by SetupHeader, and finally computes rates. Any
		/// exception is logged and sets buildFailed instead of propagating.
		/// </summary>
		private void BuildProviderReports(SqlConnection conn)
		{
			SqlDataReader reader = null;
            SqlCommand cmd;
			string sql = null;
			int numRows;
			bool filterByHospital = false;
			bool filterByDate = false;
			
			if( this.CancelPressed )
				return;

			bool calcExpectedRates = global.options.CalculateExpectedRates;
			try
			{
				if( conn.State != ConnectionState.Open )
					conn.Open();

				this.Spin();
                ShowIndicatorProgress.Text = "0 / " + indicators.Count;

                global.Logger.Log("Provider indicators: "+indicators.Count);
				// Both counts are used only for the log line; the INSERT below applies hospital
				// and quarter selection itself through its joins on the is_selected flags.
				sql = "SELECT count(*) FROM lookup_year_quarter WHERE is_selected_provider = 'N'";
                cmd = new SqlCommand(sql, conn);
				filterByDate = (((int)cmd.ExecuteScalar()) > 0);

				sql = "SELECT count(*) FROM lookup_hospital WHERE is_selected = 'N'";
                cmd = new SqlCommand(sql, conn);
				filterByHospital = (((int)cmd.ExecuteScalar()) > 0);
			
				global.Logger.Log("Filter by date = " + filterByDate + ", filter by hospital = " + filterByHospital);

				this.Spin();
				// sort_order fixes the stratifier positions, so the first row read becomes strat1,
				// the second strat2, and so on.
				sql = "SELECT name, column_name, text_column_name, lookup_table, strat_desc " +
					" FROM stratifiers strat JOIN stratifier_groups sg ON sg.strat_id = strat.id WHERE sg.group_target = 'Provider' ORDER BY sg.sort_order";

                cmd = new SqlCommand(sql, conn);
				reader = cmd.ExecuteReader();
				string dischargeStrats = "";
				string stratifierJoins = "";
				string stratColumns = "";
				
				ArrayList stratNames = new ArrayList();
				string stratNamesList = null;
				int stratNum = 0;

				while( reader.Read() )
				{
					stratNum++;
					string name = reader.IsDBNull(0) ? null : reader.GetString( 0 );
					string column = "ky." + reader.GetString(1);
					string text_column_name = reader.IsDBNull(2) ? null : reader.GetString(2);
					string lookup_table = reader.IsDBNull(3) ? null : reader.GetString(3);
					string descriptionCol = reader.IsDBNull(4) ? null : reader.GetString(4);
					// The alias combines the table name with the stratifier position, so the same
					// lookup table joined twice gets distinct aliases; for example, table lk_x at
					// position 2 becomes lk_x2.
					string stratAlias = lookup_table + stratNum;
					
					stratColumns += name + ", ";
					stratNames.Add( name );
					stratNamesList = stratNamesList + (stratNamesList==null ? "" : ", ") + name;
                    global.Logger.iAmAt("Stratifier " + name + ", desc: " + descriptionCol + ", text: " + text_column_name);
					// A missing name, or a text column without a lookup table, is only logged and
					// adds nothing to the joins or grouping expressions.
					if( name == null || column == null || (lookup_table == null && text_column_name != null))
						global.Logger.Log("Error in stratifiers table - name = \"" + name + "\" column = \"" + column +"\"");
					else if( lookup_table == null && text_column_name == null )
					{
						// With no lookup table and no text column, the raw key column is grouped
						// as it stands.
						dischargeStrats += column + ", ";
					}
					else if( lookup_table != null && text_column_name == null)
					{
						// With a lookup table only, the stored id is joined to the lookup and its
						// description column is grouped instead.
						stratifierJoins += " JOIN " + lookup_table + " AS " + stratAlias + " ON " + stratAlias + ".id = " + column;
						dischargeStrats += stratAlias + "." + descriptionCol + ", ";
					}
					else
					{
						stratifierJoins += " JOIN " + lookup_table + " AS " + stratAlias + " ON " + stratAlias + ".id = " + column + " ";
						// With both, the CASE uses the text column unless it holds an empty
						// string, in which case it falls back to the lookup description.
						string fulldesc = "CASE " + text_column_name + " WHEN '' THEN " + stratAlias + "." + descriptionCol + " ELSE  " + text_column_name + " END ";
						dischargeStrats += fulldesc + ", ";
						global.Logger.iAmAt("Discharge strat: " + fulldesc);
					}
				}
				reader.Close();
				ShowStratifiers.Text = stratNamesList;

				// hasStrats is taken before trimming; the trim then strips the trailing separator
				// that the loop leaves after the last expression.
				bool hasStrats = !dischargeStrats.Equals("");
				dischargeStrats = dischargeStrats.TrimEnd(commaspace);
				string stratColumnsDelim = "";
				// Produces the target column list in position order; for example, three
				// stratifiers give "strat1, strat2, strat3".
				for( int i = 1; i < stratNames.Count; i++ )
					stratColumnsDelim += "strat" + i + ", ";

				stratColumnsDelim += "strat" + stratNames.Count;

				if ( debug.showProviderReportQueries ) {
					
					global.Logger.Log( "Provider Query Parts:"
						+ "\n\t dischargeStrats = " + dischargeStrats
						+ "\n\t stratColumns = " + stratColumnsDelim
						+ "\n\t stratifierJoins = " + stratifierJoins
						+ "\n\n" );
				}

				this.Spin();
				// The returned id tags every row inserted below and is passed to the total-row and
				// rate calculations.
				int reportId = SetupHeader( conn, "Provider", stratNames );

                int ind_counter = 0;
				foreach( Indicator i in indicators )
				{
					if( i.provider && !i.isComposite)
					{
                        ind_counter++;
						if( CancelPressed )
							return;

						Spin();
                        ShowIndicatorProgress.Text = ind_counter + " / " + indicators.Count;
                        ShowIndicator.Text = i.module + " " + i.indicatorNumber;

						// The INSERT column list and the SELECT list must stay aligned by
						// position: the strat columns pair with dischargeStrats, and the optional
						// denominator and expected columns are added under the same flags on both
						// sides. Only selected hospitals and provider-selected quarters are joined
						// in. Rows are kept only where the denominator (if summarized) or else the
						// numerator is above zero, and are grouped by the stratifier expressions.
						sql = " INSERT INTO report_data (report_id, module, indicator_number, is_total_row, " 
							+ (hasStrats ? stratColumnsDelim + ", " : "")
							+ " observed_numerator "
							+ (i.summarizeDenominator ? ", observed_denominator " : "") 
							+ (i.riskAdjustDischarge ? ", expected_numerator " : "")
							+ (i.riskAdjustDischarge ? ", expected_dse " : "")
							+ ") SELECT " + reportId + ", '" + i.module + "', " + i.indicatorNumber + ", 'N', " 
							+ (hasStrats ? dischargeStrats + ", " : "")
							+ " Round(SUM(numerator), 0)"
							+ (i.summarizeDenominator ? ", Round(SUM(denominator), 0)" : "")
							+ (i.riskAdjustDischarge ? ", SUM(expected_numerator)" : "")
							+ (i.riskAdjustDischarge ? ", SUM(expected_dse) " : "")
							+ " FROM "
							+ " sum_provider_keys ky "
							+ " JOIN " + i.summaryTable + " sm ON ky.id = sm.stratifier_key_id "
							+ " JOIN lookup_hospital hosp ON hosp.hospid = ky.hospid AND hosp.is_selected  = 'Y'"
							+ " JOIN lookup_year_quarter yq ON yq.year = ky.year AND yq.dqtr = ky.dqtr AND yq.is_selected_provider = 'Y'"
							+ stratifierJoins
							+ " WHERE "
							+ " sm.indicator_id = " + i.id + " AND " + (i.summarizeDenominator ? "denominator" : "numerator" ) + " > 0 "
							+ (hasStrats ? " GROUP BY " + dischargeStrats : "")
							+ (hasStrats ? " ORDER BY " + dischargeStrats : "");

						ShowStatus.Text = "Inserting report data";
						cmd = new SqlCommand( sql, conn );
						cmd.CommandTimeout = global.options.QueryShortTimeout;
						numRows = cmd.ExecuteNonQuery();
						global.Logger.Log("Inserted " + numRows + " rows into Provider report for " + i.module + i.indicatorNumber);
                        
						if( global.options.CalculateTotals ) 
						{
							// A total row is added only when there are stratifier columns to total
							// across.
							if (hasStrats) CalcTotalRow( conn, reportId, i);
						}
					}
				}
				
				// Runs once after every indicator's rows are inserted, over the whole report.
				CalcAllRates( conn, reportId );
			}
			catch( SqlException sqlEx )
			{
				// sql is reassigned before each command runs, so the logged text is the statement
				// that failed.
				global.Logger.ShowQuery("Provider discharge insert", sql);
				global.Logger.ShowError( sqlEx.Message );
				buildFailed = true;
			}
			catch( Exception ex)
			{
				global.Logger.ShowError( ex );
				buildFailed = true;
			}
			finally
			{
				// Closes the stratifier reader if an exception interrupted the read loop.
				if( reader != null && !reader.IsClosed )
					reader.Close();
			}
		}
	
		/// <summary>
		/// Runs only when smoothed rates are enabled. Rows are grouped by total-row flag,
		/// stratifier values and composite, and each group's value is the sum of weight ×
		/// smoothed_rate / pop_rate / total_weight over its member indicators. Here total_weight
		/// sums the non-zero weights of selected indicators in that composite. For example, two
		/// members with weight 1 give total_weight 2; rates 0.02 over 0.01 and 0.04 over 0.02 each
		/// contribute 1, so the result is 2. Rate rows are matched where has_poa is 'X' or equals
		/// the ra_parameters value.
		/// </summary>
		protected void CalcComposites( SqlConnection conn, int reportId )
		{
			string sql = null;

			if (global.options.CalculateSmoothedRates)
			{
				sql = " INSERT INTO report_data ("
					   + "  report_id,"
					   + "  composite_id,"
					   + "  is_total_row,"
					   + "  strat1, strat2, strat3, strat4, strat5,  "
					   + "  strat6, strat7, strat8, strat9, strat10,"

					   + "  smoothed_rate "
					   + " )"
					+ " SELECT "
					+ reportId + ", "
					+ "  ci.composite_id, "
					+ "  rd.is_total_row, "
					+ "  rd.strat1, rd.strat2, rd.strat3, rd.strat4, rd.strat5, "
					+ "  rd.strat6, rd.strat7, rd.strat8, rd.strat9, rd.strat10, "

					+ "  SUM(ci.weight * rd.smoothed_rate / ir.pop_rate / cw.total_weight) "

					+ " FROM report_data rd "

					// join composite_indicators and indicator_rates on report rows
				   	+ " JOIN composite_indicators ci ON ci.module = rd.module AND ci.indicator_number = rd.indicator_number"
					+ " JOIN composites c ON c.id = ci.composite_id AND c.is_selected = 'Y'"
				   	+ " JOIN indicator_rates ir ON ir.module = ci.module AND ir.indicator_number = ci.indicator_number"
					+ " JOIN ra_parameters parm ON ir.has_poa = 'X' OR ir.has_poa = parm.has_poa"

					// join subquery with total weight for each composite
					+ " JOIN (SELECT composite_id, SUM(weight) AS total_weight "
								+ " FROM composite_indicators ci2 "
								+ " JOIN indicators ind ON ci2.module = ind.module AND ci2.indicator_number= ind.indicator_number "
							+ " WHERE ind.is_selected = 'Y' AND weight <> 0"
							+ " GROUP BY ci2.composite_id) cw ON cw.composite_id = ci.composite_id "
					+ " WHERE report_id = " + reportId

					// group by stratifier values and composite_id
					+ " GROUP BY "
					+ "  rd.is_total_row,"
					+ "  rd.strat1, rd.strat2, rd.strat3, rd.strat4, rd.strat5, "
					+ "  rd.strat6, rd.strat7, rd.strat8, rd.strat9, rd.strat10, "
						+ " ci.composite_id ";

				this.ShowStatus.Text = "Calculating Composites";

				// Uses the long timeout, since this aggregates over the whole report.
				Query( conn, "Calculate composites", sql, global.options.QueryLongTimeout );
			}
		}
	}
}
