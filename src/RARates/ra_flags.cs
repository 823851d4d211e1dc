/*
 * Rebuilds the ra_flags and ra_xflags tables from rows returned by two stored procedures.
 * SetRAFlags first empties both tables, then runs CMBFlag twice: with POAFG true it reads
 * stpPSI_XCMB into ra_xflags, then with POAFG false it reads stpPSI_CMB into ra_flags. For each
 * source row, CMBFlag loads 0/1 indicator columns into the class's fields and applies ordered
 * rules. Hypertension subtypes imply HTNCX and sometimes CHF or RENLFAIL, some conditions suppress
 * others, and a condition is cleared when its matching *FLG column is set or the DRG matches a
 * listed value. The result is inserted as one row, with progress reported through QINotification.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using QUALANIX;

namespace RARates
{
	/// <summary>
	/// Create CMB Flags for use in creating Expanded CMB regression scores.
	/// </summary>
	internal class ra_flags
	{
		/// <summary>
		/// Holds the current row's DRG, or 0 when the column is NULL.
		/// </summary>
		private int DRG;
		/// <summary>
		/// Working state for one row at a time: every field except HTN_C is overwritten from the
		/// reader at the start of each loop pass, and HTN_C is recomputed near the end. As a
		/// result, no value carries over between rows.
		/// </summary>
		private bool 
			CHF,
			VALVE,
			PULMCIRC,
			PERIVASC,
			HTN,
			HTNCX,
			PARA,
			NEURO,
			CHRNLUNG,
			DM,
			DMCX,
			HYPOTHY,
			RENLFAIL,
			LIVER,
			ULCER,
			AIDS,
			LYMPH,
			METS ,
			TUMOR,
			ARTH,
			COAG,
			OBESE,
			WGHTLOSS,
			LYTES,
			BLDLOSS,
			ANEMDEF,
			ALCOHOL,
			DRUG,
			PSYCH,
			DEPRESS,
			HTNPREG,
			HTNWOCHF,
			HTNWCHF,
			HRENWORF,
			HRENWRF,
			HHRWOHRF,
			HHRWCHF,
			HHRWRF,
			HHRWHRF,
			OHTNPREG,
			CARDFLG,
			PERIFLG,
			CEREFLG,
			NERVFLG,
			PULMFLG,
			DIABFLG,
			HYPOFLG,
			RENALFLG,
			RENFFLG,
			LIVERFLG,
			ULCEFLG,
			HIVFLG,
			LEUKFLG,
			CANCFLG,
			ARTHFLG,
			NUTRFLG,
			ANEMFLG,
			ALCFLG,
			HTNCXFLG,
			HTNFLG,
			COAGFLG,
			PSYFLG,
			OBESEFLG,
			DEPRSFLG,
			HTN_C;
		/// <summary>
		/// Kept as text and passed to the insert as a parameter instead of being spliced into the
		/// SQL.
		/// </summary>
		private string row_number;
		private string query;

		/// <summary>
		/// Used first for the delete batch and then for the stored procedure reader. Because an
		/// open reader holds this connection busy, the inserts need the separate connFlg
		/// connection.
		/// </summary>
		private SqlConnection connPSI;
		private SqlConnection connFlg;

		private SqlDataReader rdrInd;
		private SqlCommand cmdPSI;
		private SqlCommand cmdFlg;

		private bool POAFG;

        public event QINotificationEventHandler QINotification;
        /// <summary>
        /// Raises QINotification only when a handler is attached; otherwise the progress message is
        /// dropped.
        /// </summary>
        protected virtual void Notify(QINotificationEventArgs e)
        {
            if (QINotification != null)
            {
                QINotification(this, e);
            }
        }

		/// <summary>
		/// Entry point. Any failure in the clearing step or in either pass is rethrown wrapped in a
		/// plain Exception, so callers see one exception type with the original as the inner
		/// exception.
		/// </summary>
		public void SetRAFlags()
		{
			// Clear flags in ra_flag & ra_xflag tables
			try
			{
				this.connPSI = new SqlConnection(global.ExtractStringFromSS(global.dbSecureConnString));
				this.connFlg = new SqlConnection(global.ExtractStringFromSS(global.dbSecureConnString));
				// Empties both target tables in one batch, so each run starts from empty tables
				// instead of appending to earlier results.
				this.cmdPSI = new SqlCommand("Delete ra_flags; " + "Delete ra_xflags", this.connPSI);	
				this.cmdPSI.CommandType = CommandType.Text;
				this.cmdPSI.CommandTimeout = global.options.QueryFlagTimeout;
				this.connPSI.Open();
				this.cmdPSI.ExecuteNonQuery();
			}
			catch (SqlException se)
			{
				throw new Exception("RA_Flags.SetRAFlag; Clear flag files", se);
			}
			finally
			{
				if (this.connPSI != null)
					this.connPSI.Close();
			}
			// Set flags for POALUF files
			try
			{
				// this set for POALFG file
				POAFG = true;
                // POAFG must be set before each CMBFlag call, because CMBFlag reads it to pick
                // both the stored procedure and the destination table.
                Notify(new QINotificationEventArgs(this._moduleName, 0, "Starting CMB Flags process with POAFG..."));
				CMBFlag();
				// this set for non-POALFG file
				POAFG = false;
                Notify(new QINotificationEventArgs(this._moduleName, 0, "Starting CMB Flags process without POAFG..."));
				CMBFlag();
			}
			catch (Exception e) 
			{
				throw new Exception("Application Exception in RA_Flags.SetRAFlag. ", e);
			}
		}
		
		/// <summary>
		/// Opens each connection only if it is closed, because the delete step above leaves connPSI
		/// closed and the first pass closes both connections at its end. The second pass therefore
		/// reopens them.
		/// </summary>
		private void CMBFlag()
		{
		
			// A single command is reused for every insert; only its text and parameter change per
			// row.
			this.cmdFlg = new SqlCommand("", this.connFlg);		
			this.cmdFlg.CommandType = CommandType.Text;
			this.cmdFlg.CommandTimeout = global.options.QueryFlagTimeout;
			
			if (POAFG == true)
				this.cmdPSI = new SqlCommand("stpPSI_XCMB", this.connPSI);
			else
				this.cmdPSI = new SqlCommand("stpPSI_CMB", this.connPSI); 

			this.cmdPSI.CommandType = CommandType.StoredProcedure; 
			this.cmdPSI.CommandTimeout = global.options.QueryFlagTimeout; 
			try 
			{
				if (this.connFlg.State == ConnectionState.Closed)
					this.connFlg.Open();
				if (this.connPSI.State == ConnectionState.Closed)
					this.connPSI.Open();
				this.rdrInd = this.cmdPSI.ExecuteReader();
			}
			catch (SqlException se)
			{
				throw new Exception("RA_Flags.CMBFlag; Get Base CMB", se);
			}
			int rowCounter = 0;
			while (this.rdrInd.Read())
			{
				row_number    = this.rdrInd["row_number"].ToString();
				// A NULL DRG becomes 0, which matches none of the DRG tests below. Non-numeric
				// text makes Int32.Parse throw, and that exception reaches SetRAFlags's wrapper.
				DRG           = (this.rdrInd["DRG"] == System.DBNull.Value ? 0 : Int32.Parse(this.rdrInd["DRG"].ToString()));

				// A flag is set only when the column's text is exactly "1"; NULL or any other
				// value reads as false.
				CHF           = (this.rdrInd["CHF"].ToString() == "1" ? true : false);	
				VALVE         = (this.rdrInd["VALVE"].ToString() == "1" ? true : false);	
				PULMCIRC      = (this.rdrInd["PULMCIRC"].ToString() == "1" ? true : false);	
				PERIVASC      = (this.rdrInd["PERIVASC"].ToString() == "1" ? true : false);	
				HTN           = (this.rdrInd["HTN"].ToString() == "1" ? true : false);	
				HTNCX         = (this.rdrInd["HTNCX"].ToString() == "1" ? true : false);	
				PARA          = (this.rdrInd["PARA"].ToString() == "1" ? true : false);	
				NEURO         = (this.rdrInd["NEURO"].ToString() == "1" ? true : false);	
				CHRNLUNG      = (this.rdrInd["CHRNLUNG"].ToString() == "1" ? true : false);	
				DM            = (this.rdrInd["DM"].ToString() == "1" ? true : false);	
				DMCX          = (this.rdrInd["DMCX"].ToString() == "1" ? true : false);	
				HYPOTHY       = (this.rdrInd["HYPOTHY"].ToString() == "1" ? true : false);	
				RENLFAIL      = (this.rdrInd["RENLFAIL"].ToString() == "1" ? true : false);	
				LIVER         = (this.rdrInd["LIVER"].ToString() == "1" ? true : false);	
				ULCER         = (this.rdrInd["ULCER"].ToString() == "1" ? true : false);	
				AIDS          = (this.rdrInd["AIDS"].ToString() == "1" ? true : false);	
				LYMPH         = (this.rdrInd["LYMPH"].ToString() == "1" ? true : false);	
				METS          = (this.rdrInd["METS"].ToString() == "1" ? true : false);	
				TUMOR         = (this.rdrInd["TUMOR"].ToString() == "1" ? true : false);	
				ARTH          = (this.rdrInd["ARTH"].ToString() == "1" ? true : false);	
				COAG          = (this.rdrInd["COAG"].ToString() == "1" ? true : false);	
				OBESE         = (this.rdrInd["OBESE"].ToString() == "1" ? true : false);	
				WGHTLOSS      = (this.rdrInd["WGHTLOSS"].ToString() == "1" ? true : false);	
				LYTES         = (this.rdrInd["LYTES"].ToString() == "1" ? true : false);	
				BLDLOSS       = (this.rdrInd["BLDLOSS"].ToString() == "1" ? true : false);	
				ANEMDEF       = (this.rdrInd["ANEMDEF"].ToString() == "1" ? true : false);	
				ALCOHOL       = (this.rdrInd["ALCOHOL"].ToString() == "1" ? true : false);	
				DRUG          = (this.rdrInd["DRUG"].ToString() == "1" ? true : false);	
				PSYCH         = (this.rdrInd["PSYCH"].ToString() == "1" ? true : false);	
				DEPRESS       = (this.rdrInd["DEPRESS"].ToString() == "1" ? true : false);	
				HTNPREG       = (this.rdrInd["HTNPREG"].ToString() == "1" ? true : false);	
				HTNWOCHF      = (this.rdrInd["HTNWOCHF"].ToString() == "1" ? true : false);	
				HTNWCHF       = (this.rdrInd["HTNWCHF"].ToString() == "1" ? true : false);	
				HRENWORF      = (this.rdrInd["HRENWORF"].ToString() == "1" ? true : false);	
				HRENWRF       = (this.rdrInd["HRENWRF"].ToString() == "1" ? true : false);	
				HHRWOHRF      = (this.rdrInd["HHRWOHRF"].ToString() == "1" ? true : false);	
				HHRWCHF       = (this.rdrInd["HHRWCHF"].ToString() == "1" ? true : false);	
				HHRWRF        = (this.rdrInd["HHRWRF"].ToString() == "1" ? true : false);	
				HHRWHRF       = (this.rdrInd["HHRWHRF"].ToString() == "1" ? true : false);	
				OHTNPREG      = (this.rdrInd["OHTNPREG"].ToString() == "1" ? true : false);	
				CARDFLG       = (this.rdrInd["CARDFLG"].ToString() == "1" ? true : false);	
				PERIFLG       = (this.rdrInd["PERIFLG"].ToString() == "1" ? true : false);	
				CEREFLG       = (this.rdrInd["CEREFLG"].ToString() == "1" ? true : false);	
				NERVFLG       = (this.rdrInd["NERVFLG"].ToString() == "1" ? true : false);	
				PULMFLG       = (this.rdrInd["PULMFLG"].ToString() == "1" ? true : false);	
				DIABFLG       = (this.rdrInd["DIABFLG"].ToString() == "1" ? true : false);	
				HYPOFLG       = (this.rdrInd["HYPOFLG"].ToString() == "1" ? true : false);	
				RENALFLG      = (this.rdrInd["RENALFLG"].ToString() == "1" ? true : false);	
				RENFFLG       = (this.rdrInd["RENFFLG"].ToString() == "1" ? true : false);	
				LIVERFLG      = (this.rdrInd["LIVERFLG"].ToString() == "1" ? true : false);	
				ULCEFLG       = (this.rdrInd["ULCEFLG"].ToString() == "1" ? true : false);	
				HIVFLG        = (this.rdrInd["HIVFLG"].ToString() == "1" ? true : false);	
				LEUKFLG       = (this.rdrInd["LEUKFLG"].ToString() == "1" ? true : false);	
				CANCFLG       = (this.rdrInd["CANCFLG"].ToString() == "1" ? true : false);	
				ARTHFLG       = (this.rdrInd["ARTHFLG"].ToString() == "1" ? true : false);	
				NUTRFLG       = (this.rdrInd["NUTRFLG"].ToString() == "1" ? true : false);	
				ANEMFLG       = (this.rdrInd["ANEMFLG"].ToString() == "1" ? true : false);	
				ALCFLG        = (this.rdrInd["ALCFLG"].ToString() == "1" ? true : false);	
				HTNCXFLG      = (this.rdrInd["HTNCXFLG"].ToString() == "1" ? true : false);	
				HTNFLG        = (this.rdrInd["HTNFLG"].ToString() == "1" ? true : false);	
				COAGFLG       = (this.rdrInd["COAGFLG"].ToString() == "1" ? true : false);	
				PSYFLG        = (this.rdrInd["PSYFLG"].ToString() == "1" ? true : false);	
				OBESEFLG      = (this.rdrInd["OBESEFLG"].ToString() == "1" ? true : false);	
				DEPRSFLG      = (this.rdrInd["DEPRSFLG"].ToString() == "1" ? true : false);	

				// Each hypertension subtype implies complex hypertension, and some also imply CHF,
				// RENLFAIL or both. These must run before the suppression rules below so that the
				// implied flags can be suppressed too.
				if (HTNPREG == true) HTNCX = true;
				if (HTNWOCHF == true) HTNCX = true;
				if (HTNWCHF == true) {HTNCX = true; CHF = true;}
				if (HRENWORF == true) HTNCX = true;
				if (HRENWRF == true) {HTNCX = true; RENLFAIL = true;}
				if (HHRWOHRF == true) HTNCX = true;
				if (HHRWCHF == true) {HTNCX = true; CHF = true;}
				if (HHRWRF == true) {HTNCX = true; RENLFAIL = true;}
				if (HHRWHRF == true) {HTNCX = true; CHF = true; RENLFAIL = true;}
				if (OHTNPREG == true) HTNCX = true;
				// Runs before HTNCX can be cleared by the *FLG rules, so HTN stays false even if
				// HTNCX is later cleared. The same holds for TUMOR under METS and DM under DMCX.
				if (HTNCX ==true) HTN = false;
				if (METS == true) TUMOR = false;
				if (DMCX == true) DM = false;
				// Example: for a row with HTN, HHRWHRF and CARDFLG set and the rest 0, the rule
				// for HHRWHRF above sets HTNCX, CHF and RENLFAIL, and HTN is then cleared. This
				// line clears CHF. The HHRWHRF and CARDFLG rule below clears HTNCX again. The
				// result is only RENLFAIL set and HTN_C false.
				if (CHF == true && CARDFLG == true) CHF = false;
				if (VALVE == true && CARDFLG == true) VALVE = false;
				if (PULMCIRC == true && (CARDFLG == true || PULMFLG == true)) PULMCIRC = false;
				if (PERIVASC == true && PERIFLG == true) PERIVASC = false;
				if (HTN == true && HTNFLG == true) HTN = false;
				if (HTNCX == true && HTNCXFLG == true) HTNCX = false;
				if (HTNPREG == true && HTNCXFLG == true) HTNCX = false;
				// The subtype rules only clear HTNCX, CHF or RENLFAIL; they never set a flag, so
				// the order among them does not change the result.
				if (HTNWOCHF == true && (HTNCXFLG == true || CARDFLG == true)) HTNCX = false;

				if (HTNWCHF == true && HTNCXFLG == true) HTNCX = false;
				if (HTNWCHF == true && CARDFLG == true) {HTNCX = false; CHF = false;}

				if (HRENWORF == true && (HTNCXFLG == true || RENALFLG == true)) HTNCX = false;
				if (HRENWRF == true && HTNCXFLG == true) HTNCX = false;
				if (HRENWRF == true && RENALFLG == true){HTNCX = false; RENLFAIL = false;}

				if (HHRWOHRF == true && (HTNCXFLG == true || CARDFLG == true || RENALFLG == true)) HTNCX = false;
				if (HHRWCHF == true && HTNCXFLG == true) HTNCX = false;
				if (HHRWCHF == true && CARDFLG == true) {HTNCX = false; CHF = false;}
				if (HHRWCHF == true && RENALFLG == true) HTNCX = false;
				if (HHRWRF == true &&(HTNCXFLG == true || CARDFLG == true)) HTNCX = false;
				if (HHRWRF == true && RENALFLG == true) {HTNCX = false; RENLFAIL = false;}
				if (HHRWHRF == true && HTNCXFLG == true) HTNCX = false;
				if (HHRWHRF == true && CARDFLG == true) {HTNCX = false; CHF = false;}
				if (HHRWHRF == true && RENALFLG == true) {HTNCX = false; RENLFAIL = false;}

				if (OHTNPREG == true && (HTNCXFLG == true || CARDFLG == true || RENALFLG == true)) HTNCX = false;
				if (NEURO == true && NERVFLG == true) NEURO = false;
				if (CHRNLUNG == true & PULMFLG == true) CHRNLUNG = false;
				if (DM == true && DIABFLG == true) DM = false;
				if (DMCX == true && DIABFLG == true) DMCX = false;
				if (HYPOTHY == true && HYPOFLG == true) HYPOTHY = false;
				if (RENLFAIL == true && RENFFLG == true) RENLFAIL = false;
				if (LIVER == true && LIVERFLG == true) LIVER = false;
				if (ULCER == true && ULCEFLG == true) ULCER = false;
				if (AIDS == true && HIVFLG == true) AIDS = false;
				if (LYMPH == true && LEUKFLG == true) LYMPH = false;
				if (METS == true && CANCFLG == true) METS = false;
				if (TUMOR == true && CANCFLG == true) TUMOR = false;
				if (ARTH == true && ARTHFLG == true) ARTH = false;
				// COAG, OBESE, PSYCH and DEPRESS are also cleared when DRG equals the listed code,
				// in addition to their matching *FLG column.
				if (COAG == true && (DRG == 397 || COAGFLG == true)) COAG = false;
				if (OBESE == true && (NUTRFLG == true || DRG == 288 || OBESEFLG == true)) OBESE = false;
				if (WGHTLOSS == true && NUTRFLG == true) WGHTLOSS = false;
				if (LYTES == true && NUTRFLG == true) LYTES = false;
				if (BLDLOSS == true && ANEMFLG == true) BLDLOSS = false;
				if (ANEMDEF == true && ANEMFLG == true) ANEMDEF = false;
				if (ALCOHOL == true && ALCFLG == true) ALCOHOL = false;
				if (DRUG == true && ALCFLG == true) DRUG = false;
				if (PSYCH == true && (DRG == 430 || PSYFLG == true)) PSYCH = false;
				if (DEPRESS == true && (DRG == 426 || DEPRSFLG == true)) DEPRESS = false;
				if (PARA == true && CEREFLG == true) PARA = false; 

				// HTN_C is true when either plain or complex hypertension survived the rules
				// above.
				if (HTN == true || HTNCX == true)
					HTN_C = true;
				else 
					HTN_C = false;
				
				// POAFG picks the destination table, matching the stored procedure chosen above.
				string CMBFile = POAFG == true ? "ra_xflags" : "ra_flags";
				// Flag values are written as literal 1 or 0, in the same order as the column list;
				// only row_number goes through a parameter.
				this.query = "Insert INTO " + CMBFile + " (row_number, CHF, VALVE, PULMCIRC, PERIVASC, HTN, HTNCX, PARA, " +
					"NEURO, CHRNLUNG, DM,   DMCX, HYPOTHY, RENLFAIL, LIVER, ULCER, AIDS, LYMPH, METS " +
					 ", TUMOR, ARTH, COAG,   OBESE, WGHTLOSS, LYTES, BLDLOSS, ANEMDEF, ALCOHOL, DRUG, PSYCH, DEPRESS, " +
					"HTN_C) " + " VALUES(@row_number, " + (CHF == true ? 1 : 0) + ", " + (VALVE == true ? 1 : 0) 
					+ ", " + (PULMCIRC == true ? 1 : 0) + ", " + (PERIVASC == true ? 1 : 0) + ", " + (HTN == true ? 1 : 0) 
					+ ", " + (HTNCX == true ? 1 : 0) + ", " + (PARA == true ? 1 : 0) + ", " + (NEURO == true ? 1 : 0) 
					+ ", " + (CHRNLUNG == true ? 1 : 0) + ", " + (DM == true ? 1 : 0) + ", "+ (DMCX == true ? 1 : 0) 
					+ ", " + (HYPOTHY == true ? 1 : 0) + ", " + (RENLFAIL == true ? 1 : 0) + ", " + (LIVER == true ? 1 : 0) 
					+ ", " + (ULCER == true ? 1 : 0) + ", " + (AIDS == true ? 1 : 0) + ", " + (LYMPH == true ? 1 : 0)
					+ ", " + (METS == true ? 1 : 0) + ", " + (TUMOR == true ? 1 : 0) + ", " + (ARTH == true ? 1 : 0) 
					+ ", " + (COAG == true ? 1 : 0)	+ ", " + (OBESE == true ? 1 : 0) + ", " + (WGHTLOSS == true ? 1 : 0) 
					+ ", " + (LYTES == true ? 1 : 0) + ", " + (BLDLOSS == true ? 1 : 0) + ", " + (ANEMDEF == true ? 1 : 0) 
					+ ", " + (ALCOHOL == true ? 1 : 0) + ", " + (DRUG == true ? 1 : 0) 	+ ", " + (PSYCH == true ? 1 : 0) 
					+ ", " + (DEPRESS == true ? 1 : 0) + ", "
					+ (HTN_C == true ? 1 : 0) + ")";

				this.cmdFlg.CommandText = this.query;
				// The command is reused, so the previous row's @row_number must be removed before
				// adding the new one.
				this.cmdFlg.Parameters.Clear();
				this.cmdFlg.Parameters.AddWithValue("@row_number", row_number);

				try
				{
					this.cmdFlg.ExecuteNonQuery();
				}
				catch(SqlException se)
				{
					// On an insert failure, the reader and both connections are closed before the
					// error, including the failing row number, is thrown.
					this.rdrInd.Close();
					this.connPSI.Close();
					this.connFlg.Close();
					throw new Exception("RA_Flags.CMBFlag; Insert CMB Flag at row " +  row_number, se);
				}

                rowCounter++;
                // Reports progress every 50 rows, for example after rows 50, 100 and 150; a final
                // partial batch is not reported.
                if (rowCounter % 50 == 0)
                    Notify(new QINotificationEventArgs(this._moduleName, 0, string.Format("{0} rows processed...", rowCounter.ToString())));
			}
			
			// Closes the reader and both connections after the last row, so that the next CMBFlag
			// call reopens them.
			this.connPSI.Close();
			this.connFlg.Close();
			this.rdrInd.Close();
		}

		/// <summary>
		/// Module label sent with every progress notification.
		/// </summary>
		private string _moduleName = "SetFlags";

		public ra_flags()
		{
		}
	}
}
