/*
 * Assigns a diagnosis-related group and major diagnostic category to one discharge record at a
 * time by calling a native grouping library through P/Invoke. SetupGrouper must run first: it
 * looks up input and output columns by display name and keeps only the mapped diagnosis and
 * procedure columns, in order. For each record the caller fills the input columns, then calls
 * Group(), which clears the outputs, may run a fixed-period grouping for the rates column, then
 * groups with the record's own period and returns that result. Results go into the output columns'
 * parmValue, and failures set LastError.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
namespace CMSGrouper
{
    public class TR_CMS_Grouper
    {
		const string DLLName = "grprUtil.dll";
        private QUALANIX.Column codeYear;
        private QUALANIX.Column codeQtr;
        private QUALANIX.Column[] diagnoses;
        private QUALANIX.Column[] procedures;
        private QUALANIX.Column ageYears;
        private QUALANIX.Column sex;
        private QUALANIX.Column dischStatus;
        private QUALANIX.Column ratesdrg;
        private QUALANIX.Column cmsdrg;
		      private QUALANIX.Column msdrg;
        private QUALANIX.Column drgver;
        private QUALANIX.Column mdc;
		
		/// <summary>
		/// Stays -1 until a call fills it; it is passed by ref on every call, so it holds the
		/// version of the last grouping.
		/// </summary>
		private int grpVersion = -1;
		private bool Rates_DRG = true;

        private int vyear;  //year for the version
        private int vqtr;   // quarter for the version

        public int otherErrs;

        //To be used when too many errors are occurring
        public int numExceptions;
        public int ErrCode = -1;
        public string LastError;

        public bool opened;

        /// <summary>
        /// Bound to the export named in EntryPoint, so the managed name differs from it. Ansi
        /// marshalling passes char as one byte and strings as single-byte text, and the ref ints
        /// receive the DRG, the MDC and the grouper version.
        /// </summary>
        [DllImport(DLLName, EntryPoint = "doCallOquGrouper", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int doCallOauGrouper(char sex, int age, string dschdte, int disstat, string dxcode, int dxnum, 
                                                  string pxcode, int pxnum, ref int drg,  ref int mdc, ref int grprVersion);

        /// <summary>
        /// Binds to the export with the method's own name; it takes quarter and year instead of a
        /// date string, with quarter before year.
        /// </summary>
        [DllImport(DLLName, CharSet = CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int doGrouperByQuarter(char sex, int age, int dschqtr, int dschyr, int disstat, string dxcode, int dxnum,
                                                  string pxcode, int pxnum, ref int drg, ref int mdc, ref int grprVersion);
        /// <summary>
        /// Sets the exception-report budget that Group uses to 20 and clears the failure count; it
        /// is an ordinary method, so callers invoke it themselves.
        /// </summary>
        public void CMS_Grouper()
        {
            numExceptions = 20; //report at most 20 exceptions (then stop reporting so as to avoid tons of unnecessary exceptions in the log)
            otherErrs = 0;
        }

        public void SetupGrouper(System.Collections.Hashtable datasetColumns, bool RT_MSDRG)
        {
            try
            {
				Rates_DRG = RT_MSDRG;
                //Needed to group all cols
                codeYear = (QUALANIX.Column)datasetColumns["Discharge Year"];
                codeQtr = (QUALANIX.Column)datasetColumns["Discharge Quarter"];
                ageYears = (QUALANIX.Column)datasetColumns["Age"];
                sex = (QUALANIX.Column)datasetColumns["Sex"];
                dischStatus = (QUALANIX.Column)datasetColumns["Discharge Disposition"];
                ratesdrg = (QUALANIX.Column)datasetColumns["RATES DRG"];
                cmsdrg = (QUALANIX.Column)datasetColumns["Diagnosis Related Group"];
                msdrg = (QUALANIX.Column)datasetColumns["MS DRG"];
                drgver = (QUALANIX.Column)datasetColumns["DRG Version"];
                mdc = (QUALANIX.Column)datasetColumns["Major Diagnostic Category"];
                ArrayList tempDiag = new ArrayList();
                ArrayList POAs = new ArrayList();
                // Diagnosis 1 is named "Principal Diagnosis" and the others "Diagnosis Code i", up
                // to MAXDIAGS (35). Only present, mapped columns are kept, so gaps close up: if
                // codes 1, 2 and 4 are mapped, the array holds three columns.
                for (int i = 1; i <= QUALANIX.global.MAXDIAGS; ++i)
                {
                    string dx = (i == 1) ? "Principal Diagnosis" : "Diagnosis Code " + i;
                    string poa = "Present on Admission " + i;
                    QUALANIX.Column col = (datasetColumns.ContainsKey(dx)) ? (QUALANIX.Column)datasetColumns[dx] : null;
                    QUALANIX.Column poaCol = (datasetColumns.ContainsKey(poa)) ? (QUALANIX.Column)(datasetColumns[poa]) : null;
                    if (col != null && col.hasMapping)
                    {
                        tempDiag.Add(col);
                        POAs.Add(poaCol != null && poaCol.hasMapping ? poaCol : null);
                    }
                }

                diagnoses = new QUALANIX.Column[tempDiag.Count];
                for (int i = 0; i < tempDiag.Count; ++i)
                {
                    diagnoses[i] = (QUALANIX.Column)tempDiag[i];
                }
                // The principal procedure is always placed first; codes 2 to MAXPROCS (30) are
                // added only when present and mapped.
                QUALANIX.Column principalProcedure = (QUALANIX.Column)datasetColumns["Principal Procedure"];
                ArrayList tmpArr = new ArrayList();
                tmpArr.Add(principalProcedure);
                for (int i = 2; i <= QUALANIX.global.MAXPROCS; ++i)
                {
                    string proc = "Procedure Code " + i;
                    if (datasetColumns.ContainsKey(proc) && ((QUALANIX.Column)datasetColumns[proc]).hasMapping)
                    {
                        tmpArr.Add(datasetColumns[proc]);
                    }
                }

                procedures = new QUALANIX.Column[tmpArr.Count];

                for (int j = 0; j < tmpArr.Count; ++j)
                {
                    procedures[j] = (QUALANIX.Column)tmpArr[j];
                }

                // Only logs; its result is ignored, and it never stops setup.
                CheckColumns();

                codeYear.myNum = -1;
                codeQtr.myNum = -1;
                ageYears.myNum = -1;
                sex.myNum = -1;
                dischStatus.myNum = -1;
            }
            catch (Exception e)
            {
                // Any failure, such as a null required column, is shown and not rethrown, and
                // fields after the failing line stay unset.
                QUALANIX.global.Logger.ShowError(e);
            }
        }


        private bool CheckColumns()
        {
            QUALANIX.global.Logger.Log("CMS Grouper\n\tProcedures = " + procedures.Length + ", Diagnoses = " + diagnoses.Length);
            if (codeYear == null) QUALANIX.global.Logger.Log("Codeyear is null");
            if (codeQtr == null) QUALANIX.global.Logger.Log("codeQtr is null");
            if (ageYears == null) QUALANIX.global.Logger.Log("ageYears is null");
            if (sex == null) QUALANIX.global.Logger.Log("sex is null");
            if (dischStatus == null) QUALANIX.global.Logger.Log("dischStatus is null");
            return true;
        }

        public int Group()
        {
            vyear = codeYear.myNum;
            vqtr = codeQtr.myNum;

            // Outputs are cleared first, so a failed grouping leaves nulls rather than the
            // previous record's results.
            drgver.parmValue = DBNull.Value;
            cmsdrg.parmValue = DBNull.Value;
            msdrg.parmValue = DBNull.Value;
            ratesdrg.parmValue = DBNull.Value;
            mdc.parmValue = DBNull.Value;

            // The rates pass runs first and its return code is dropped; the record's own pass runs
            // last, so its version stays in DRG Version and its code is returned.
            if(Rates_DRG) Group(1);
        
            return(Group(0));
               
        }

        // returns 0 if grouping is OK, otherwise an error code
        private int Group(int RDRGType)
        {
            string dx = "", pr = "";
            int dxNum;
            int prNum;
            char gender;
            int ret;

            try
            {
                dxNum = 0;
                // Each non-null code is padded to 5 characters and appended, and the count is
                // passed separately; e.g. "4280" and "25000" give "4280 25000" with dxNum 2.
                // Longer codes are not cut.
                for (int i = 0; i < diagnoses.Length; ++i)
                {
                    if (diagnoses[i].myStr != null)
                    {
                        dxNum++;
                        dx = dx + diagnoses[i].myStr.PadRight(5);
                    }
                }

                prNum = 0;
                foreach (QUALANIX.Column col in procedures)
                {
                    if (col.myStr != null)
                    {
                        prNum++;
                        pr = pr + col.myStr.PadRight(5);
                    }
                }

                // Sex code 1 maps to 'M'; every other value, including the -1 start value, maps to
                // 'F'.
                if (sex.myNum == 1)
                {
                    gender = 'M';
                }
                else
                {
                    gender = 'F';
                }
                int groupedDrg = -1;
                int groupedMdc = -1;
				int groupQtr;
				int groupYear;
				// Type 0 uses the record's own quarter and year; type 1 always uses year 2007,
				// quarter 3.
				if (RDRGType == 0)
				{
					groupQtr = codeQtr.myNum;
					groupYear = codeYear.myNum;
				}
				else
				{
					groupYear = 2007;
					groupQtr = 3;
				}
                // If the native call throws, for example because the library or export cannot be
                // loaded, all outputs are cleared, -1 goes into DRG Version and -99 is returned.
                try
                {
                    ret = doGrouperByQuarter(gender, ageYears.myNum, groupQtr, groupYear, dischStatus.myNum, dx, dxNum, pr, prNum, ref groupedDrg, ref groupedMdc, ref grpVersion);
                }
                catch (Exception e)
                {
                    cmsdrg.parmValue = DBNull.Value;
                    msdrg.parmValue = DBNull.Value;
                    ratesdrg.parmValue = DBNull.Value;
                    mdc.parmValue = DBNull.Value;
                    grpVersion = -1;
                    drgver.parmValue = grpVersion;
                    LastError = "Error in CMS Grouper: " + e.Message;
                    return -99;
                }

                // The version and the results below are written before ret is checked, so they are
                // set even when the library reports an error.
                drgver.parmValue = grpVersion;

                switch (RDRGType)
                {
					case 0:
						mdc.parmValue = groupedMdc;
						// Versions above 24 fill MS DRG and lower ones fill the other DRG column;
						// e.g. version 25 fills MS DRG and leaves Diagnosis Related Group null.
						if (grpVersion > 24)
						{
							msdrg.parmValue = groupedDrg;
						}
						else
						{
							cmsdrg.parmValue = groupedDrg;
						}
						break;

					case 1:
						ratesdrg.parmValue = groupedDrg;
						break;
				}

				if (ret != 0)
				{
					otherErrs++;
					LastError = "Failed CMS Grouper: " + "Sex=" + gender + "Age=" + ageYears.myNum.ToString() + " Qtr=" + groupQtr.ToString() + " Yr=" + groupYear.ToString()
						+ " D-Stat=" + dischStatus.myNum.ToString() + " Dx=" + dx + " Dxn=" + dxNum.ToString() + " Pr=" + pr + " Prn=" + prNum.ToString() + " err=" + ret.ToString();
					return ret;
				}
				else
				{
					if (QUALANIX.global.options.VerboseLog == true)
						QUALANIX.global.Logger.LogVerbose("MDC=" + groupedMdc + " DRG=" + groupedDrg + " Ver=" + grpVersion + " Sex=" + gender + " Age=" + ageYears.myNum.ToString() + " Qtr=" + groupQtr.ToString() + " Yr=" + groupYear.ToString()
							+ " D-Stat=" + dischStatus.myNum.ToString() + " Dx=" + dx + " Dxn=" + dxNum.ToString() + " Pr=" + pr + " Prn=" + prNum.ToString() + " err=" + ret.ToString());
					return 0;
				}	
            }
            catch (Exception e)
            {
                // Unexpected exceptions count numExceptions down, and the call that brings it to
                // zero shows a final notice and returns -99. In every other case, including after
                // the budget is spent, LastError is set and -1 is returned.
                if (numExceptions > 0)
                {
                    numExceptions--;
                    QUALANIX.global.Logger.ShowError(e);
                    if (numExceptions == 0)
                    {
                        QUALANIX.global.Logger.ShowError("Additional grouper exceptions will not be reported");
                        return -99;
                    }
                }
                LastError = "CMS Grouper Exception: " + e.Message;
                return -1;
            }
        }

        /// <summary>
        /// Passes its arguments straight to the library. Convert.ToChar turns sex into the
        /// character with that code, so callers pass a character code (77 for 'M') rather than the
        /// 1 that the record path maps. Year comes before quarter here, while the native call takes
        /// quarter first.
        /// </summary>
        private int Group(int codeYear, int codeQtr, int dxCount, string diagnoses, int prCount, string procedures, int ageYears,
                                        int sex, int dischStatus, ref int DRG, ref int mdc, ref int grpVersion)
        {
            return (doGrouperByQuarter(Convert.ToChar(sex), ageYears, codeQtr, codeYear, dischStatus, diagnoses, dxCount, procedures, prCount, ref DRG, ref mdc, ref grpVersion));
        }

    }
}
