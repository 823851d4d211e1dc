/*
 * Builds a read-only text report, inside the inherited case-details window, that explains how one
 * discharge row's predicted probability is made up from risk-adjustment coefficients. The
 * constructor calls ShowCaseInformation, which opens one connection, copies the row's fields into
 * instance fields and prints them. For provider-level discharge risk adjustment it then hands that
 * open connection to the pediatric or adult routine. Those routines and the show* helpers look up
 * matching coefficients and pass each one to Coef, which prints it and adds it to totalCoef.
 * showTotal then applies the logistic formula to that sum and compares the result with the stored
 * rate held in dischargeExp.
 */
using System.Drawing;
using System.Windows.Forms;
using CPHRE.DataApplicationBlock;
using System.Data.SqlClient;
using System;
using System.Collections;
namespace QUALANIX
{
	public class WCaseExpectedRate : QUALANIX.CaseDetailsScreen
	{
		/// <summary>
		/// Case fields are filled once by ShowCaseInformation and are later used as query
		/// parameters by the helpers. Numeric fields hold -1 when the column is NULL or could not
		/// be read, and strings hold null.
		/// </summary>
		string key_id;
		int age;
		int sex;
		int age_cat;

		int ageday;
		int agedaycat;
		int pagecat;
		int bwhtcat;

		int apr_drg;
		int severity;
		int riskmort;
		int mdc;
		int drg;
		int mdrg;

		int hpd1, hpd10, hpd6;
		int pdi10_risk_cat, pdi11_risk_cat, pdi12_risk_cat, pdi2_risk_cat, pdi8_risk_cat;
		int premature_mdx4d, rachs_multiple, strcabn;

		int fips_stco;
		int pov_cat;

		/// <summary>
		/// These are bit masks; showComorb tests them with a bitwise AND against each comorbidity's
		/// bit.
		/// </summary>
		int comorb_flag1;
		int comorb_flag2;
		int comorb_flag3;

		string county_desc;
		string has_poa;

		/// <summary>
		/// Stored rate for this row and indicator, read from discharge_expected. It is -1 when
		/// there is no such row, and showTotal compares it with the computed probability.
		/// </summary>
		float dischargeExp;
		/// <summary>
		/// Running sum of every coefficient printed by Coef, starting at 0. Nothing resets it, so
		/// the coefficient routines must run only once per window for the total and formula to
		/// agree.
		/// </summary>
		double totalCoef;


		/// <summary>
		/// The whole report is built before the constructor returns. The layout sizes are set first
		/// so the text box and buttons are placed before content is appended.
		/// </summary>
		public WCaseExpectedRate(int rowNumber, string module, int indicatorNumber, int drg_ver) : base(rowNumber, module, indicatorNumber, drg_ver)
		{
			box.Size = new Size(500,540);             
			this.Size = new Size(510,620);            
			SaveButton.Location = new Point(50, 550);
			CloseButton.Location = new Point(280, 550);
			HelpBtn.Location = new Point(400, 550);
			ShowCaseInformation();
			myHelp = QUALANIX.Help.Predicted_Probability_;
		}

		/// <summary>
		/// Reads an integer column and returns -1 for NULL, for a type name other than the three
		/// handled, or for any exception. The last two cases are also reported through ShowError,
		/// so a -1 cannot be told apart from a stored -1.
		/// </summary>
		int GetNum(SqlDataReader rdr, string colname)
		{
			try
			{
				if (rdr[colname] == System.DBNull.Value)
				{
					return -1;
				}

				// The switch is on the SQL Server type name because unboxing needs the exact CLR
				// type. A smallint arrives as a boxed Int16, and casting that object straight to
				// int would throw InvalidCastException.
				switch (rdr.GetDataTypeName(rdr.GetOrdinal(colname)))
				{
					case "smallint":
						return (Int16)rdr[colname];
					case "tinyint":
						return (byte)rdr[colname];
					case "int":
						return (int)rdr[colname];
				}
				@global.Logger.ShowError("Unknown type" + colname + " : " + rdr.GetDataTypeName(rdr.GetOrdinal(colname)));
				return -1;
			}
			catch (Exception e)
			{
				@global.Logger.ShowError("Error reading column " + colname + e.ToString());
				return -1;
			}
		}

		/// <summary>
		/// Returns the column as a string, or null for NULL; a NULL is also written to the plain
		/// log. A column that is not character data fails the cast, and the catch logs an error and
		/// returns null.
		/// </summary>
		string GetString(SqlDataReader rdr, string colname)
		{
			try
			{
				if (rdr[colname] == System.DBNull.Value)
				{
					@global.Logger.Log(colname + ": null");
				}
				object val = rdr[colname];
				
				if( val == System.DBNull.Value)
				{
					return null;
				}
				else
				{
					return (string)val;
				}

			}
			catch (Exception e)
			{
				@global.Logger.ShowError("Error reading string from column " + colname + " of type " + rdr.GetDataTypeName(rdr.GetOrdinal(colname)) + e.ToString());
				return null;
			}
		}


		/// <summary>
		/// The unboxing succeeds only when the column arrives as System.Single, which is a SQL
		/// real. A SQL float arrives as Double, so it throws and ends in the catch, which returns
		/// -1 after logging.
		/// </summary>
		float GetFloat(SqlDataReader rdr, string colname)
		{
			try
			{
				object val = rdr[colname];
				if (val == System.DBNull.Value)
				{
					return -1;
				}
				return (float)val;
				
			}
			catch (Exception e)
			{
				@global.Logger.ShowError("Error reading float from column " + colname + " of type " + rdr.GetDataTypeName(rdr.GetOrdinal(colname)) + e.ToString());
				return -1f;
			}
		}


		/// <summary>
		/// Runs the report in order: header, case fields, coefficient table with formula, then
		/// closing text. The connection opened here is shared with every helper and is closed only
		/// in this method's finally block.
		/// </summary>
		void ShowCaseInformation()
		{
			SqlCommand cmd = null;
			string sql = null;
			SqlConnection conn = null;
			SqlDataReader rdr = null;
			try
			{
				Header(this.module + this.indicatorNumber + " Predicted Probability for Row " + this.rowNumber + "\n");


				// The connection string is extracted from the secure-string setting on each call.
				// The connection stays open until the finally block below.
				conn = new SqlConnection(@global.ExtractStringFromSS(@global.dbSecureConnString)); 
				conn.Open();


				// From drg_ver 25 up, the MS-DRG column and lookup_msdrg are used. Both branches
				// alias the column as "drg", so the reading code below is the same for either
				// version.
				if (this.drg_ver >= 25)
				{
					sql = "SELECT key_id, age, sex, age_cat, ageday, agedaycat, pagecat, " +
						"bwhtcat, apr_drg, severity, riskmort, dm.mdc, dm.ms_drg AS drg, ldrg.mdrg, " +
						"hpd1, hpd10, hpd6, pdi10_risk_cat, pdi11_risk_cat, pdi12_risk_cat, " +
						"pdi2_risk_cat, pdi8_risk_cat, premature_mdx4d, rachs_multiple, strcabn, " +
						"lookup_county.fips_stco, lookup_county.county_desc, lookup_county.pov_cat, " +
						"ex.rate,  comorb_flag1, comorb_flag2, comorb_flag3, has_poa " +
						" FROM discharge_main dm " +
						"  CROSS JOIN ra_parameters parm " +
						"  JOIN lookup_msdrg ldrg ON ldrg.ms_drg = dm.ms_drg " +
						"  LEFT OUTER JOIN lookup_county ON lookup_county.fips_stco = dm.pstco " +
						"  LEFT OUTER JOIN discharge_expected ex ON ex.row_number = dm.row_number AND ex.indicator_id = @INDID" +
						" WHERE dm.row_number = @ROW_NUMBER";
				}
				else
				{
					// The inner joins to ra_parameters and the DRG lookup mean the row disappears
					// if either yields nothing. The left joins to county and expected rate only
					// produce NULLs, which the Get helpers turn into -1 or null.
					sql = "SELECT key_id, age, sex, age_cat, ageday, agedaycat, pagecat, " +
						"bwhtcat, apr_drg, severity, riskmort, dm.mdc, dm.drg, ldrg.mdrg, " +
						"hpd1, hpd10, hpd6, pdi10_risk_cat, pdi11_risk_cat, pdi12_risk_cat, " +
						"pdi2_risk_cat, pdi8_risk_cat, premature_mdx4d, rachs_multiple, strcabn, " +
						"lookup_county.fips_stco, lookup_county.county_desc, lookup_county.pov_cat, " +
						"ex.rate,  comorb_flag1, comorb_flag2, comorb_flag3, has_poa " +
						" FROM discharge_main dm " +
						"  CROSS JOIN ra_parameters parm " +
						"  JOIN lookup_drg ldrg ON ldrg.drg = dm.drg " +
						"  LEFT OUTER JOIN lookup_county ON lookup_county.fips_stco = dm.pstco " +
						"  LEFT OUTER JOIN discharge_expected ex ON ex.row_number = dm.row_number AND ex.indicator_id = @INDID" +
						" WHERE dm.row_number = @ROW_NUMBER";
				}

				cmd = new SqlCommand(sql, conn);

				// @INDID takes indId, not indicatorNumber; every coefficient table lookup is keyed
				// by that same value.
				cmd.Parameters.AddWithValue("@INDID", this.indId);				
				cmd.Parameters.AddWithValue("@ROW_NUMBER", this.rowNumber);
				cmd.CommandTimeout = @global.options.QueryShortTimeout;

				rdr = cmd.ExecuteReader();
				// Only the first row is read. If none comes back, the thrown exception is caught
				// below, and only the header remains on screen.
				if (!rdr.Read())
				{
					throw new Exception("No row return for row number " + this.rowNumber);
				}

				this.key_id = GetString(rdr, "key_id");
				// An empty key keeps the "Key" line printable when the column is NULL.
				if (key_id == null)
				{
					key_id = "";
				}
				this.county_desc = GetString(rdr, "county_desc");

				this.age = GetNum(rdr, "age");
				this.sex = GetNum(rdr, "sex");

				this.age_cat = GetNum(rdr, "age_cat");

				this.ageday = GetNum(rdr, "ageday");
				this.agedaycat = GetNum(rdr, "agedaycat");
				this.pagecat = GetNum(rdr, "pagecat");
				this.bwhtcat = GetNum(rdr, "bwhtcat");

				this.apr_drg = GetNum(rdr, "apr_drg");
				this.severity = GetNum(rdr, "severity");
				this.riskmort = GetNum(rdr, "riskmort");
				this.mdc = GetNum(rdr, "mdc");
				this.drg = GetNum(rdr, "drg");

				this.hpd1 = GetNum(rdr, "hpd1");
				this.hpd10 = GetNum(rdr, "hpd10");
				this.hpd6 = GetNum(rdr, "hpd6");
				this.pdi10_risk_cat = GetNum(rdr, "pdi10_risk_cat");
				this.pdi11_risk_cat = GetNum(rdr, "pdi11_risk_cat");
				this.pdi12_risk_cat = GetNum(rdr, "pdi12_risk_cat");
				this.pdi2_risk_cat = GetNum(rdr, "pdi2_risk_cat");
				this.pdi8_risk_cat = GetNum(rdr, "pdi8_risk_cat");
				this.premature_mdx4d = GetNum(rdr, "premature_mdx4d");
				this.rachs_multiple = GetNum(rdr, "rachs_multiple");
				this.strcabn = GetNum(rdr, "strcabn");

				this.fips_stco = GetNum(rdr, "fips_stco");
				this.pov_cat = GetNum(rdr, "pov_cat");
				this.has_poa = GetString(rdr, "has_poa");

				this.mdrg = GetNum(rdr, "mdrg");

				this.comorb_flag1 = GetNum(rdr, "comorb_flag1");
				this.comorb_flag2 = GetNum(rdr, "comorb_flag2");
				this.comorb_flag3 = GetNum(rdr, "comorb_flag3");

				this.dischargeExp = GetFloat(rdr, "rate");
				// The reader must be closed before the helpers run, because they issue new
				// commands on this same connection. A connection does not allow another open
				// reader by default.
				rdr.Close();

				// PDI rows print wider labels, such as the pediatric categories, so the tab stops
				// are spread farther apart.
				if (this.module == "PDI")
				{
					this.box.SelectionTabs = new int[] { 30, 130, 230, 360 };
				}
				else
				{
					this.box.SelectionTabs = new int[] { 30, 100, 200, 270 };
				}
				this.NameVal("Key", key_id);


				this.NameValNameVal("Sex", sex, "Age", age);
				this.NameValNameVal("DRG", drg, "MDC", mdc);
				this.NameVal("MDRG", mdrg);

				if (this.module == "PDI")
				{
					this.NameValNameVal("Ped Age Cat", pagecat, "Birthweight Cat", bwhtcat);
					this.NameValNameVal("Age in Days", ageday, "Age in Days Cat", agedaycat);
				}
				else
				{
					this.NameVal("Age Cat", age_cat);
				}
				this.NameVal("\nPOA Variables Used", has_poa);
		
				// The stored rate is shown only for discharge-level adjustment, which is also the
				// only case where showTotal compares against it.
				if( this.riskAdjustDischarge)
				{
					this.NameVal("\nPredicted Probability", this.dischargeExp);
				}

				// Add description
				this.DescriptiveText("\nTo calculate the probability, the program adds up the coefficients " + 
					"that apply to this case, and applies the formula below.  The covariates differ for each indicator.  " + 
					"The table below shows the covariates for " + this.module + this.indicatorNumber + " that matched this case.\n", 80);
				
				// Clearing the tab stops resets the layout before the two-column coefficient table
				// is drawn.
				this.box.SelectionTabs = new int[] {};
				this.Column(30, "Covariate");
				this.Column(220, "Coefficient");
				box.AppendText("\n");


				// Pediatric and adult breakdowns run only at the Provider target. Each fills
				// totalCoef through Coef before showTotal turns it into a probability. Area and
				// population cases print only a notice.
				if (this.riskAdjustDischarge && this.isForChildren && target == QUALANIX.Target.Provider)
				{
					ShowPedDischargeExpectedRateInfo(conn); 
					this.showTotal();
				}
				if (this.target == Target.Area && this.isForChildren)
				{
					this.SubHeader("Pediatric Population Level Risk Adjustment Not Supported Yet");
				}

				if (this.riskAdjustDischarge && !this.isForChildren && target == QUALANIX.Target.Provider)
				{
					ShowAdultDischargeExpectedRateInfo(conn);
					this.showTotal();
				}
				if (this.riskAdjustPop && !this.isForChildren)
				{
					this.SubHeader("Adult Population Level Not Supported Yet");
				}

				// The closing sentence switches between the hospital wording and the area wording
				// depending on riskAdjustDischarge.
				DescriptiveText("\nThe predicted probability for a case is the estimated "  + 
					"probability that the outcome of interest would occur in the reference population for cases that have " +
					"similar age, sex, procedures and diagnoses.  " + ( this.riskAdjustDischarge ? 
					" The expected rate for a hospital (or any group of cases) is the average predicted probability " +
					"of all the cases in the denominator." :  
					" The expected rate for an area is the weighted average predicted probability of the population.") + 
					"\n", 80);
			}
			catch (SqlException e)
			{
				// The sql variable holds the last query assigned, so the log shows the statement
				// that failed.
				@global.Logger.ShowSQLError(sql, e);
			}
			catch ( Exception e)
			{
				@global.Logger.ShowError(e);
			}
			finally
			{
				// These checks run on success or failure, so the reader and connection are
				// released even when an exception stops the report partway.
				if (rdr != null && !rdr.IsClosed)
				{
					rdr.Close();
				}

				if (conn != null && conn.State == System.Data.ConnectionState.Open)
				{
					conn.Close();
				}
			}
		}


		/// <summary>
		/// Adds the pediatric base coefficients, chosen by birthweight, age-in-days, pediatric age
		/// and sex categories. It then adds DRG, risk-category and comorbidity terms in that order
		/// and prints the running total.
		/// </summary>
		void ShowPedDischargeExpectedRateInfo(SqlConnection conn)
		{
			string sql = null;
			SqlCommand cmd = null;
			SqlDataReader rdr = null;
			try
			{
				// The ra_parameters join keeps rows whose has_poa matches the parameter value, or
				// all rows when the parameter is 'X'. Only the first returned row is used.
				sql = "SELECT ra.* FROM ra_ped_base ra " +
					" JOIN ra_parameters parm ON parm.has_poa = 'X' OR parm.has_poa = ra.has_poa " +
					" WHERE indicator_id = @INDID AND birthweight_cat = @BWHTCAT " +
					" AND ageday_cat = @AGEDAYCAT AND ped_age_cat = @PAGECAT AND sex_cat = @SEX";

				cmd = new SqlCommand(sql, conn);
				cmd.Parameters.AddWithValue("@INDID", indId);
				cmd.Parameters.AddWithValue("@BWHTCAT", this.bwhtcat);
				cmd.Parameters.AddWithValue("@AGEDAYCAT", this.agedaycat);
				cmd.Parameters.AddWithValue("@PAGECAT", this.pagecat);
				cmd.Parameters.AddWithValue("@SEX", this.sex);
				cmd.CommandTimeout = @global.options.QueryShortTimeout;
				rdr = cmd.ExecuteReader();
				if (!rdr.Read())
				{
					throw new Exception("Could not get base info for indicator " + indId + ", bwhtcat=" + bwhtcat + 
						", agedaycat=" + agedaycat + ", pagecat=" + pagecat + ", sex=" + this.sex);
				}
				this.Coef("Intercept", rdr["intercept_coef"]);
				this.Coef("Sex = " + sex, rdr["sex_coef"]);
				this.Coef("Ped Age Category = " + pagecat, rdr["ped_age_coef"]);
				this.Coef("Age in Days Cat = " + agedaycat, rdr["ageday_coef"]);
				this.Coef("Birthweight Cat = " + bwhtcat, rdr["birthweight_coef"]);


				// The collapsed category values shown in these labels come from the ra_ped_base
				// row itself, not from the case fields.
				this.Coef("Collapsed Ageday Cat = " + rdr["collapsed_ageday_cat"], rdr["collapsed_ageday_coef"]);
				this.Coef("Collapsed Birthweight Cat = " + rdr["collapsed_birthweight_cat"], rdr["collapsed_birthweight_coef"]);
				this.Coef("Collapsed Pagecat Cat = " + rdr["collapsed_ped_age_cat"], rdr["collapsed_ped_age_coef"]);
				rdr.Close();

				// Only indicator 11 of the PDI module gets the extra collapsed risk-category term.
				// It maps pdi11_risk_cat through ra_collapsed_categories, and if no mapping row is
				// found, nothing is added.
				if (this.indicatorNumber == 11 && this.module == "PDI")
				{
					sql = " SELECT new_id, coef " + 
						" FROM ra_risk_category ra JOIN ra_collapsed_categories cc " +
						"  ON new_field = discharge_var AND new_id = discharge_value" + 
						" JOIN ra_parameters parm ON parm.has_poa = 'X' OR parm.has_poa = ra.has_poa" + 
						" WHERE old_field = 'pdi11_risk_cat' AND old_id = @OLD_ID";
					cmd = new SqlCommand(sql, conn);
					cmd.Parameters.AddWithValue("@OLD_ID", this.pdi11_risk_cat);
					cmd.CommandTimeout = @global.options.QueryShortTimeout;
					rdr = cmd.ExecuteReader();
					if (rdr.Read())
					{
						this.Coef("Collapsed Risk Cat = " + rdr["new_id"], rdr["coef"]);
					}
					rdr.Close();
				}
				this.showDRG(conn);
				this.showCategories(conn);
				this.showComorb(conn);
				box.AppendText("\n");
				this.NameVal("Total", this.totalCoef);
				box.AppendText("\n");
			}
			catch (SqlException e)
			{
				@global.Logger.ShowSQLError(sql, e);
			}
			catch (Exception e)
			{
				@global.Logger.ShowError(e);
				// Exceptions rethrown by Coef end here. The caller still runs showTotal, using
				// whatever total had built up before the failure.
				box.AppendText("Error with display of expectd probability.  See QI session log for details.");
			}
			finally
			{
				if (rdr != null && !rdr.IsClosed)
				{
					rdr.Close();
				}
			}
		}

		/// <summary>
		/// Adds the adult base coefficients chosen by age category and sex, then the DRG, APR-DRG
		/// and comorbidity terms, and prints the running total.
		/// </summary>
		void ShowAdultDischargeExpectedRateInfo(SqlConnection conn)
		{
			string sql = null;
			SqlCommand cmd = null;
			SqlDataReader rdr = null;
			try
			{
				sql = "SELECT ra.* FROM ra_base ra " +
					" JOIN ra_parameters parm ON parm.has_poa = 'X' OR parm.has_poa = ra.has_poa " +
					" WHERE indicator_id = @INDID AND age_cat = @AGE_CAT AND sex_cat = @SEX";

				cmd = new SqlCommand(sql, conn);

				cmd.Parameters.AddWithValue("@INDID", this.indId);
				cmd.Parameters.AddWithValue("@AGE_CAT", this.age_cat);
				cmd.Parameters.AddWithValue("@SEX", this.sex);

				cmd.CommandTimeout = @global.options.QueryShortTimeout;

				rdr = cmd.ExecuteReader();
				if (!rdr.Read())
				{
					throw new Exception("Could not get base info for this indicator");
				}
				this.Coef("Intercept", rdr["intercept_coef"]);
				this.Coef("Sex = " + sex, rdr["sex_coef"]);
				this.Coef("Age Category = " + age_cat, rdr["age_coef"]);
				this.Coef("Age Cat = " + age_cat + " and Sex = " + sex, rdr["age_sex_coef"]);
				// The fallback APR-DRG coefficient is copied out before the reader closes, because
				// showAPRDRG needs it after this reader is gone.
				object aprdrgOtherCoef = rdr["other_aprdrg_coef"];

				rdr.Close();
				this.showDRG(conn);
				this.showAPRDRG(conn, aprdrgOtherCoef);
				this.showComorb(conn);
				box.AppendText("\n");
				this.NameVal("Total", this.totalCoef);
				box.AppendText("\n");
			}
			catch (SqlException e)
			{
				@global.Logger.ShowSQLError(sql, e);
			}
			catch (Exception e)
			{
				@global.Logger.ShowError(e);
				box.AppendText("Error with display of expectd probability.  See QI session log for details.");
			}
			finally
			{
				if (rdr != null && !rdr.IsClosed)
				{
					rdr.Close();
				}
			}
		}

		/// <summary>
		/// The first query works as a presence test: MAX over no rows returns NULL, so an indicator
		/// with no ra_aprdrg entries adds nothing. Only SqlException is caught here, so errors from
		/// Coef pass up to the caller's handler.
		/// </summary>
		void showAPRDRG(SqlConnection conn, object aprdrgOtherCoef)
		{
			string sql = null;
			SqlCommand cmd = null;
			SqlDataReader rdr = null;
			try
			{
				sql = "SELECT max(indicator_id) FROM ra_aprdrg WHERE indicator_id = @INDID";
				cmd = new SqlCommand(sql, conn);
				cmd.Parameters.AddWithValue("@INDID", indId);
				bool hasAPRDRG = (cmd.ExecuteScalar() != System.DBNull.Value);

				if (hasAPRDRG)
				{
					// A row matches on APR-DRG together with either the ROM value (riskmort) or
					// the SOI value (severity). Which one applies is set per row by
					// risk_adj_column.
					sql = "SELECT ra.* FROM ra_aprdrg ra " +
							" JOIN ra_parameters parm ON parm.has_poa = 'X' OR parm.has_poa = ra.has_poa " + 
							" WHERE indicator_id = @INDID AND aprdrg_cond = @APR_DRG " +
							" AND ( risk_adj_column = 'ROM' AND rom_soi_cond = @RISKMORT OR " +
							"       risk_adj_column = 'SOI' AND rom_soi_cond = @SEVERITY )";

					cmd = new SqlCommand(sql, conn);
					cmd.Parameters.AddWithValue("@INDID", this.indId);
					cmd.Parameters.AddWithValue("@APR_DRG", this.apr_drg);
					cmd.Parameters.AddWithValue("@RISKMORT", this.riskmort);
					cmd.Parameters.AddWithValue("@SEVERITY", this.severity);
					cmd.CommandTimeout = @global.options.QueryShortTimeout;
					rdr = cmd.ExecuteReader();
					if (!rdr.Read())
					{
						// Probably no entry for 37, 42, 49, 52, 57,...
						if (apr_drg >= 0)
							Coef("Other APR-DRG", aprdrgOtherCoef);
					}
					else
					{
						// The label shows whichever of severity or riskmort the matched row was
						// keyed on.
						string cond = (string) rdr["risk_adj_column"];
						int val = cond == "SOI" ? this.severity : this.riskmort;
						this.Coef("APR-DRG = " + this.apr_drg + ", " + cond + " = " + val, rdr["coef"]);
					}
					rdr.Close();
				}
			}
			catch (SqlException e)
			{
				@global.Logger.ShowSQLError(sql, e);
			}
		}

		/// <summary>
		/// First collects the distinct discharge_var names for the indicator and closes that
		/// reader, then looks up one coefficient per variable for this row. An indicator with none
		/// adds nothing.
		/// </summary>
		void showCategories(SqlConnection conn)
		{
			string sql = null;
			SqlCommand cmd = null;
			SqlDataReader rdr = null;
			try
			{
				System.Collections.ArrayList variables = new ArrayList();
				sql = "SELECT DISTINCT discharge_var " +
						" FROM ra_risk_category " +
						" WHERE indicator_id = @INDID";
				cmd = new SqlCommand(sql, conn);
				cmd.Parameters.AddWithValue("@INDID", indId);
				rdr = cmd.ExecuteReader();
				while (rdr.Read())
				{
					variables.Add(rdr["discharge_var"]);
				}
				rdr.Close();

				if (variables.Count == 0)
				{
					return; // no categories defined for this indicator.
				}

				foreach (string var in variables)
				{
					// A column name cannot be sent as a parameter, so it is placed inside brackets
					// with any "]" doubled, as T-SQL quoting requires. The same name is also
					// passed as @COLUMN to filter ra_risk_category.
					sql = "SELECT coef, ra.discharge_value " +
							" FROM ra_risk_category ra " +
							" JOIN ra_parameters parm ON parm.has_poa = 'X' OR parm.has_poa = ra.has_poa " + 
							" JOIN discharge_main dm ON dm.[" + var.Replace("]", "]]") + "] = ra.discharge_value " +
							" WHERE ra.indicator_id = @INDID AND dm.row_number = @ROW_NUMBER AND ra.discharge_var = @COLUMN";

					cmd = new SqlCommand(sql, conn);
					cmd.Parameters.AddWithValue("@COLUMN", var);
					cmd.Parameters.AddWithValue("@INDID", indId);
					cmd.Parameters.AddWithValue("@ROW_NUMBER", this.rowNumber);
					@global.Logger.ShowQuery("Get coefs", sql);
					cmd.CommandTimeout = @global.options.QueryShortTimeout;
					rdr = cmd.ExecuteReader();
					// Only the first match is added to the total. A second match is logged as an
					// error and left out.
					if (rdr.Read())
					{
						Coef(var + " = " + rdr["discharge_value"], rdr["coef"]);
						if (rdr.Read())
						{
							@global.Logger.ShowError("Error - multiple matches for " + var + " = " + rdr["discharge_value"]);
							@global.Logger.ShowError("coef = " + rdr["coef"] + ", val = " + rdr["discharge_value"]);
						}
					}
					rdr.Close();
				}
			}
			catch (SqlException e)
			{
				@global.Logger.ShowSQLError(sql, e);
			}
		}

		/// <summary>
		/// As in showAPRDRG, MAX returns NULL when the indicator has no ra_drg rows, and then no
		/// DRG line is printed.
		/// </summary>
		void showDRG(SqlConnection conn)
		{
			string sql = null;
			SqlCommand cmd = null;
			SqlDataReader rdr = null;
			try
			{
				sql = "SELECT max(indicator_id) FROM ra_drg WHERE indicator_id = @INDID";
				cmd = new SqlCommand(sql, conn);
				cmd.Parameters.AddWithValue("@INDID", indId);
				bool hasDRG = (cmd.ExecuteScalar() != System.DBNull.Value);
				if (hasDRG)
				{
					sql = "SELECT ra.coef, ra.coef_reason " + 
						" FROM ra_drg ra " +
						" JOIN ra_parameters parm ON parm.has_poa = 'X' OR parm.has_poa = ra.has_poa " + 
						" WHERE indicator_id = @INDID AND drg = @DRG";
					cmd = new SqlCommand(sql, conn);
					cmd.Parameters.AddWithValue("@INDID",this.indId);
					cmd.Parameters.AddWithValue("@DRG", this.drg);
					cmd.CommandTimeout = @global.options.QueryShortTimeout;
					rdr = cmd.ExecuteReader();
					if (!rdr.Read())
					{
						// Can happen for adult APR-DRGs (57, etc.)
						Coef("No DRG/MDC/MDRG Coef", 0.0d);
					}
					else
					{
						this.Coef("DRG = " + drg + " - " + rdr["coef_reason"], rdr["coef"]);
					}
					rdr.Close();
				}
			}
			catch (SqlException e)
			{
				@global.Logger.ShowSQLError(sql, e);
			}
		}

		/// <summary>
		/// Adds every comorbidity whose bit is set in the matching flag field. For example,
		/// comorb_flag1 = 6 matches flag1_bit 4 (6 &amp; 4 = 4) but not flag1_bit 1 (6 &amp; 1 =
		/// 0). Several matches add up.
		/// </summary>
		void showComorb(SqlConnection conn)
		{
			string sql = null;
			SqlCommand cmd = null;
			SqlDataReader rdr = null;
			try
			{
				sql = "SELECT Max(indicator_id) FROM ra_comorbidity WHERE indicator_id = @INDID";
				cmd = new SqlCommand(sql, conn);
				cmd.Parameters.AddWithValue("@INDID", indId);
				bool hasComorb = (cmd.ExecuteScalar() != System.DBNull.Value);

				if (hasComorb)
				{
					sql = "SELECT ra.* " +
							" FROM ra_comorbidity ra" +
							" JOIN ra_parameters parm ON parm.has_poa = 'X' OR parm.has_poa = ra.has_poa " + 
							" WHERE indicator_id = @INDID AND (" +
							"   discharge_var = 'comorb_flag1' AND flag1_bit & @COMORB_FLAG1 > 0 " +
							" OR discharge_var = 'comorb_flag2' AND flag2_bit & @COMORB_FLAG2 > 0 " +
							" OR discharge_var = 'comorb_flag3' AND flag3_bit & @COMORB_FLAG3 > 0)";

					cmd = new SqlCommand(sql, conn);
					cmd.Parameters.AddWithValue("@INDID", this.indId);
					cmd.Parameters.AddWithValue("@COMORB_FLAG1", this.comorb_flag1);
					cmd.Parameters.AddWithValue("@COMORB_FLAG2", this.comorb_flag2);
					cmd.Parameters.AddWithValue("@COMORB_FLAG3", this.comorb_flag3);
					cmd.CommandTimeout = @global.options.QueryShortTimeout;
					rdr = cmd.ExecuteReader();

					while (rdr.Read())
					{
						this.Coef("Comorbidity " + rdr["comorbidity_name"].ToString(), rdr["coef"]);
					}
					rdr.Close();
				}
			}
			catch (SqlException e)
			{
				@global.Logger.ShowSQLError(sql, e);
			}
		}


		/// <summary>
		/// Turns the summed coefficients into a probability with the logistic function. For
		/// example, a total of 0 gives 0.5, and -2 gives 0.1353 / 1.1353 ≈ 0.1192.
		/// </summary>
		void showTotal()
		{
			double totalProb = Math.Exp(this.totalCoef) / (Math.Exp(this.totalCoef) + 1.0d);
			SubsectionHeader("Formula");
			box.AppendText("\tEXP(Total) / (EXP(Total) + 1)\n");
			box.AppendText("\t= EXP(" + this.totalCoef + ") / (EXP(" +
				this.totalCoef + ") + 1)\n");
			box.AppendText("\t= " + totalProb + "\n\n");

			// The gap is |p - e| / (p + e) * 100. For p = 0.1192 and e = 0.1190 it is 0.0002 /
			// 0.2382 * 100 ≈ 0.084, which is under 0.5 and counts as a match. If p + e is 0,
			// perDif stays at -1, which is also below 0.5.
			double perDif = -1.0d;
			if (totalProb + dischargeExp != 0)
			{
				perDif = Math.Abs(((totalProb - dischargeExp) / (totalProb + dischargeExp)) * 100);
			}
			if (perDif < 0.5)
			{
				box.AppendText("(This matches the predicted probability reported above)");
			}
			else
			{
				box.SelectionColor = Color.Red;
				box.AppendText("ERROR - This does not add up. The difference % is "+ perDif.ToString());
			}
			box.AppendText("\n\n");
		}


		/// <summary>
		/// A NULL coefficient returns early, so that term is neither printed nor added. Any other
		/// value must be a boxed Double, such as a SQL float or the 0.0d literal, or the cast
		/// throws. The error is logged and rethrown for the calling routine's catch.
		/// </summary>
		void Coef(string desc, object coef)
		{
			try
			{
				if (coef == System.DBNull.Value)
				{
					return;
				}
				double val = 0.0;
				if (coef == System.DBNull.Value)
					val = 0.0;
				else
					val = (double)coef;

				totalCoef += val;
				box.AppendText("\t" + desc + "\t" + val + "\n");
			}
			catch (Exception)
			{
				@global.Logger.ShowError("Error getting coef for " + desc + ", type = " + coef.GetType());
				throw new Exception("Error getting coefficient for " + desc);
			}
		}
	}
}
