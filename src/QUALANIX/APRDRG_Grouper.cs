/*
 * Wraps a native APR-DRG grouping library so one dataset record at a time can be assigned a DRG,
 * severity of illness and risk of mortality. Callers first call Open with the two table files,
 * then SetupGrouper to bind the dataset columns, then Group for each record once the bound columns
 * hold that record's values, and finally Close. Group builds fixed-width diagnosis and procedure
 * strings from the columns, calls the native grouper, and writes the results back into the output
 * columns' parmValue. Non-zero return codes from the standard pass are tallied per code, and
 * GetErrorTotals reports those tallies as message-to-count pairs.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Reflection;

namespace QUALANIX
{
   internal class APRDRG_Grouper
   {
      /// <summary>
      /// Every native entry point below binds to this file name with ANSI strings and the Cdecl
      /// calling convention, so the declarations must match the library's exported signatures.
      /// </summary>
      private const string DLLName = "aprlim.dll";

      #region External calls into APRDRG

      [DllImport(DLLName, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
      unsafe private static extern int AprLimOpen(string aprrot, string maprot, ref void* aprHandle);

      [DllImport(DLLName, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
      unsafe private static extern void AprLimClose(void* aprHandle);

      [DllImport(DLLName, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
      unsafe private static extern int AprLimGroup(void* ahandle,
      int codeYear, int codeQtr,
      int grprVersion, int dxCount, int dxWidth, string diagnoses,
      int prCount, int prWidth, string procedures,
      int ageYears, int ageDaysAdmit, int ageDaysDisch, int sex, int dischStatus,
           int birthWgtOption, int birthWeight, int DMV,
           ref int DRG, ref int SOI, ref int ROM);
      /// <summary>
      /// Indexed by the return code of AprLimOpen, so the order of the entries must match the codes
      /// the library returns.
      /// </summary>
      private static string[] OpenErrors =
      {
         "APRLIMD_OK",
         "APRLIMD_NOT_OPEN",
         "APRLIMD_BAD_DOMAIN",
         "APRLIMD_BAD_APR_ROT",
         "APRLIMD_BAD_MAP_ROT",
         "APRLIMD_BAD_ERR_HND"
      };

      #endregion

      /// <summary>
      /// Used by SetupGrouper whenever the requested option is outside 1 to 7.
      /// </summary>
      public const int DefaultBirthWeightOption = 5;
      /// <summary>
      /// Index equals the option number passed to the grouper, and index 0 is never selected.
      /// </summary>
      public static string[] BirthWeightOptions = {
          "0 - NOT USED", "1 - Entered in the birth weight field only", "2 - Coded with ICD-9 diagnosis only",
          "3 - Entered or coded", "4 - Entered or coded with cross check","5 - Coded only; default available",
          "6 - Entered or coded, default available", "7 - Entered or coded with cross check, default available"
                                                 };
      /// <summary>
      /// One counter per return code 0 to 98, filled only by the standard pass of Group.
      /// </summary>
      private int[] errCounts;
      /// <summary>
      /// Counts return codes that fall outside errCounts, such as negatives or 99 and above.
      /// </summary>
      private int otherErrs;
      /// <summary>
      /// Remaining number of grouping exceptions that will still be shown, so that a bad run does
      /// not flood the log.
      /// </summary>
      private int numExceptions;
      private int bwoption;
      public Hashtable errMessages;
      /// <summary>
      /// Holds the last AprLimOpen result and stays -1 until Open is called.
      /// </summary>
      public int ErrCode = -1;

      /// <summary>
      /// Static, so every instance of this class shares the one native handle opened by Open and
      /// released by Close.
      /// </summary>
      static unsafe private void* aprHandle = null;
      public bool opened;
      private Column codeYear, codeQtr, ageYears, ageDaysAdmit, los,
                 sex, dischStatus, birthWeight, DMV, aprdrg, severity, riskmort, xriskmort;
      private Column[] diagnoses, diag_poa, procedures;

      enum APRDRGType { Standard, NoPOA };

      public APRDRG_Grouper()
      {
         errMessages = new Hashtable();
         numExceptions = 20;

         errMessages[0] = "OK, DRG assigned";
         errMessages[20] = "Record is not in QUALANIX limited subset for Grouper";
         errMessages[1] = "Diagnosis code cannot be used as principal diagnosis (Grouper)";
         errMessages[2] = "Record does not meet criteria for any DRG (Grouper)";
         errMessages[3] = "Invalid age in years or admission age in days (Grouper)";
         errMessages[4] = "Invalid sex (Grouper)";
         errMessages[5] = "Invalid discharge status (Grouper)";
         errMessages[6] = "Invalid birth weight for Age in Days Discharge 8-14 (Grouper)";
         errMessages[9] = "Invalid discharge age in days (Grouper)";
         errMessages[11] = "Invalid principal diagnosis (Grouper)";
         errMessages[12] = "Gestational age/birth weight conflict (Grouper)";
         errMessages[50] = "Record not initialized (Grouper)";
         errMessages[51] = "Invalid APR-DRG grouper family";
         errMessages[52] = "Cannot open APR-DRG grouper tables";
         errMessages[53] = "Invalid or unsupported grouper version, or version table missing ";
         errMessages[54] = "Incomplete or corrupted APR-DRG Grouper version table";

         // Codes 0 through 98 get a counter, so a return code of 99 or above lands in otherErrs.
         errCounts = new int[99];
         for (int i = 0; i < errCounts.Length; i++)
         {
            errCounts[i] = 0;
         }
         otherErrs = 0;
      }

      public Hashtable GetErrorTotals()
      {
         Hashtable result = new Hashtable();
         // Starts at 1 because code 0 means success and is never counted.
         for (int i = 1; i < errCounts.Length; i++)
         {
            if (errCounts[i] > 0)
            {
               if (errMessages.Contains(i))
               {
                  result[errMessages[i]] = errCounts[i];
               }
               else
               {
                  // Codes with no entry in errMessages still appear, keyed by their number, so no
                  // counted failure is dropped.
                  result["Unknown APR-DRG return code " + i] = errCounts[i];
               }
            }
         }
         if (otherErrs > 0)
         {
            result["Unknown APR-DRG errors"] = otherErrs;
         }
         return result;
      }

      /// <summary>
      /// Returns null when the tables opened, otherwise a message, and never throws because
      /// exceptions such as a missing DLL come back as their text.
      /// </summary>
      unsafe public string Open(string AprFilename, string MapFilename)
      {
         try
         {
            ErrCode = AprLimOpen(AprFilename, MapFilename, ref aprHandle);
            opened = (ErrCode == 0);
            if (opened) return null;
            string result;
            // Code 0 is success and has already returned, so only codes 1 to 5 can index
            // OpenErrors.
            if (ErrCode > 0 && ErrCode < OpenErrors.Length)
            {
               result = OpenErrors[ErrCode];
            }
            else
            {
               result = "Unknown error opening the APRDRG Grouper retrun code = " + ErrCode;
            }

            // These two codes are replaced with a message naming the file that could not be read.
            if (ErrCode == 3) result = "Missing or invalid APR ROT file - " + AprFilename;
            if (ErrCode == 4) result = "Missing or invalid APR MAP file - " + MapFilename;
            return result;
         }
         catch (Exception e)
         {
            return e.Message;
         }
      }


      //Display logging information for the Grouper
      public void LogGrouperVersionInfo()
      {
         global.Logger.Log("Grouper Versions: ");
         global.Logger.Log("\tQ3 2004 and before: Version 20");
         global.Logger.Log("\tQ4 2004 - Q3 2005:  Version 20");
         global.Logger.Log("\tQ4 2005 - Q3 2006:  Version 23");
         global.Logger.Log("\tQ4 2006 - Q3 2007:  Version 24");
         global.Logger.Log("\tQ4 2007 and later:  Version 24");
         global.Logger.Log("\tQ4 2008 and later:  Version 25");
         global.Logger.Log("\tQ4 2009 and later:  Version 26");
         global.Logger.Log("\tQ4 2010 and later:  Version 27");
      }

      /// <summary>
      /// Maps discharge year and quarter to the grouper version number passed to AprLimGroup; for
      /// example 2007 Q4 gives 250, 2009 Q4 gives 270, and any date after 2010 Q3 gives 280.
      /// </summary>
      public int SelectVersion(int year, int qtr)
      {
         if (year < 2005) return 200;

         if (year == 2005 && qtr <= 3) return 200;

         if (year == 2005 && qtr == 4) return 230;

         if (year == 2006 && qtr <= 3) return 230;

         if (year == 2006 && qtr == 4) return 240;

         if (year == 2007 && qtr <= 3) return 240;

         if (year == 2007 && qtr == 4) return 250;

         if (year == 2008 && qtr <= 3) return 250;

         if (year == 2008 && qtr == 4) return 260;

         if (year == 2009 && qtr <= 3) return 260;

         if (year == 2010 && qtr <= 3) return 270;

         if (year == 2009 && qtr == 4) return 270;

         if (year == 2011 && qtr <= 3) return 280;

         if (year == 2010 && qtr == 4) return 280;


         return 280;
      }

      /// <summary>
      /// Binds the columns by their dataset names and picks the birth weight option; any exception
      /// is shown rather than rethrown, so fields after the failing step can stay unset.
      /// </summary>
      public void SetupGrouper(Hashtable datasetColumns, int BirthWeightOptionChoice)
      {
         try
         {
            //Mandatory Fields
            codeYear = (Column)datasetColumns["Discharge Year"];
            // The Hashtable indexer gives null for a missing key, and CheckColumns reports such
            // nulls.
            codeQtr = (Column)datasetColumns["Discharge Quarter"];
            ageYears = (Column)datasetColumns["Age"];
            ageDaysAdmit = (Column)datasetColumns["Age in Days"];
            los = (Column)datasetColumns["Length of Stay"];
            sex = (Column)datasetColumns["Sex"];
            dischStatus = (Column)datasetColumns["Discharge Disposition"];
            birthWeight = (Column)datasetColumns["Birth Weight Grams"];
            DMV = (Column)datasetColumns["Days on Mech Ventilator"];

            aprdrg = (Column)datasetColumns["APR-DRG"];
            severity = (Column)datasetColumns["APR-DRG Severity of Illness"];
            riskmort = (Column)datasetColumns["APR-DRG Risk of Mortality"];
            xriskmort = (Column)datasetColumns["XPR-DRG Risk of Mortality"];

            //Optional Fields
            ArrayList dgs = new ArrayList();
            ArrayList poas = new ArrayList();

            // A diagnosis takes part only if its column exists and is mapped, while its POA column
            // is kept at the same index so diagnoses and diag_poa stay parallel.
            for (int i = 1; i <= global.MAXDIAGS; i++)
            {
               string dg = (i == 1 ? "Principal Diagnosis" : "Diagnosis Code " + i);
               string poa = "Present on Admission " + i;

               Column c = datasetColumns.ContainsKey(dg) ? (Column)datasetColumns[dg] : null;
               Column col_poa = datasetColumns.ContainsKey(poa) ? (Column)datasetColumns[poa] : null;
               if (c != null && c.hasMapping)
               {
                  dgs.Add(c);
                  // A missing or unmapped POA column is stored as null, which the POA pass in
                  // Group treats like a POA value of "0".
                  poas.Add(col_poa != null && col_poa.hasMapping ? col_poa : null);
               }
            }
            diagnoses = new Column[dgs.Count];
            diag_poa = new Column[dgs.Count];
            for (int i = 0; i < dgs.Count; i++)
            {
               diagnoses[i] = (Column)dgs[i];
               diag_poa[i] = (Column)poas[i];
            }

            Column pp = (Column)datasetColumns["Principal Procedure"];
            ArrayList pcs = new ArrayList();
            // The principal procedure is always the first entry, whether or not it is mapped;
            // later procedure codes are added only when mapped.
            pcs.Add(pp);
            for (int j = 2; j <= global.MAXPROCS; j++)
            {
               string pc = "Procedure Code " + j;
               if (datasetColumns.ContainsKey(pc))
                  if (((Column)datasetColumns[pc]).hasMapping) pcs.Add(datasetColumns[pc]);

            }
            procedures = new Column[pcs.Count];
            for (int i = 0; i < pcs.Count; i++)
            {
               procedures[i] = (Column)pcs[i];
            }

            // Only 1 to 7 are accepted; for example 0 or 8 falls back to option 5.
            if (BirthWeightOptionChoice < BirthWeightOptions.Length && BirthWeightOptionChoice > 0)
            {
               bwoption = BirthWeightOptionChoice;
            }
            else
            {
               bwoption = DefaultBirthWeightOption;
            }

            global.Logger.Log("APR(tm) DRG Grouper birthweight option " + BirthWeightOptions[bwoption]);

            CheckColumns();

            // Presets the numeric inputs to -1, so a record that never sets a value reaches the
            // grouper as -1.
            codeYear.myNum = -1;
            codeQtr.myNum = -1;
            ageYears.myNum = -1;
            ageDaysAdmit.myNum = -1;
            sex.myNum = -1;
            dischStatus.myNum = -1;
            birthWeight.myNum = -1;
            DMV.myNum = -1;
            los.myNum = -1;
         }
         catch (Exception e)
         {
            global.Logger.ShowError(e);
         }

      }


      /// <summary>
      /// Logs each input column that is null and shows an error for the three required output
      /// columns, but always returns true.
      /// </summary>
      private bool CheckColumns()
      {
         global.Logger.Log("APR-DRG\n\tProcedures = " + procedures.Length + ", Diagnoses = " + diagnoses.Length + ", Birthweight = " + bwoption);
         if (codeYear == null)
         {
            global.Logger.Log("Codeyear is null");
         }
         if (los == null)
         {
            global.Logger.Log("LOS is null");
         }
         if (codeQtr == null)
         {
            global.Logger.Log("codeQtr is null");
         }
         if (ageYears == null)
         {
            global.Logger.Log("ageYears is null");
         }
         if (ageDaysAdmit == null)
         {
            global.Logger.Log("ageDaysAdmit is null");
         }
         if (sex == null)
         {
            global.Logger.Log("sex is null");
         }
         if (dischStatus == null)
         {
            global.Logger.Log("dischStatus is null");
         }
         if (birthWeight == null)
         {
            global.Logger.Log("birthWeight is null");
         }
         if (DMV == null)
         {
            global.Logger.Log("DMV is null");
         }
         if (aprdrg == null)
         {
            global.Logger.ShowError("APR-DRG cannot be missing");
         }
         if (riskmort == null)
         {
            global.Logger.ShowError("riskmort cannot be missing");
         }
         if (severity == null)
         {
            global.Logger.ShowError("severity cannot be missing");
         }

         return true;
      }

      /// <summary>
      /// When the flag is false it first runs the POA pass, which writes xriskmort, and then the
      /// standard pass, so the standard pass's writes to aprdrg and severity come last; only the
      /// standard pass's message is returned.
      /// </summary>
      unsafe public string Group(bool NoPOA)
      {
         if (!NoPOA)
         {
            Group(APRDRGType.NoPOA);
         }
         return Group(APRDRGType.Standard);
      }

      /// <summary>
      /// Returns null when the record was grouped or is outside the subset (code 20), otherwise a
      /// message for the failure.
      /// </summary>
      unsafe private string Group(APRDRGType ADType)
      {
         string diags = "";
         int num_diags = 0;

         if (ADType == APRDRGType.Standard)
         {
            //code without POA
            foreach (Column c in diagnoses)
            {
               if (c.myStr != null)
               {
                  num_diags++;
                  // Each code is padded to 5 characters, matching the dxWidth of 5 passed to the
                  // grouper; for example "4019" becomes "4019 ".
                  diags += c.myStr.PadRight(5);
               }
            }

         }
         else  // Code with POA logic
         {
            for (int i = 0; i < diagnoses.Length; i++)
            {
               if (diagnoses[i].myStr != null)
               {
                  // The count includes substituted codes, so dxCount still equals the number of
                  // 5-character slots in diags.
                  num_diags++;
                  // unless the POA value is missing or 0, use the normal diagnosis code
                  if (i == 0 || (diag_poa[i] != null && diag_poa[i].myStr != "0"))
                  {
                     diags += diagnoses[i].myStr.PadRight(5);
                  }
                  else
                  {
                     // Keeps the slot the same 5-character width so later codes stay aligned.
                     diags += "PPPPP";
                  }
               }
            }
         }

         try
         {
            string prs = "";
            int num_prs = 0;
            foreach (Column c in procedures)
            {
               if (c.myStr != null)
               {
                  num_prs++;
                  // Procedures use a width of 4, matching the prWidth argument.
                  prs += c.myStr.PadRight(4);
               }
            }

            int DRG = -1;
            int SOI = -1;
            int ROM = -1;

            // Discharge age in days is admission age plus length of stay; for example 10 plus 5
            // gives 15, while an admission age of 400 or a sum above 730 sends -1 instead.
            int ageDaysDisch = ageDaysAdmit.myNum + los.myNum;
            if ((ageDaysAdmit.myNum < 0) || (ageDaysAdmit.myNum > 365) || (ageDaysDisch < 0) || (ageDaysDisch > 730))
            {
               ageDaysDisch = -1;
            }
            int ADrc;
            try
            {
               ADrc = AprLimGroup(aprHandle, codeYear.myNum, codeQtr.myNum,
                                             SelectVersion(codeYear.myNum, codeQtr.myNum),
                                             num_diags, 5, diags, num_prs, 4, prs,
                                             ageYears.myNum, ageDaysAdmit.myNum, ageDaysDisch,
                                             sex.myNum, dischStatus.myNum, bwoption,
                                             birthWeight.myNum, DMV.myNum,
                                             ref DRG, ref SOI, ref ROM);
            }
            catch (Exception err)
            {
               // A native failure clears the outputs of this pass so the record does not keep
               // values from an earlier record.
               aprdrg.parmValue = DBNull.Value;
               severity.parmValue = DBNull.Value;
               if (ADType == APRDRGType.Standard)
                  riskmort.parmValue = DBNull.Value;
               else
                  xriskmort.parmValue = DBNull.Value;
               return "Error in APR-DRG Grouper: " + err.Message;
            }

            // The standard pass fills all three main outputs; the POA pass writes only its risk of
            // mortality into xriskmort.
            if (ADType == APRDRGType.Standard)
            {
               aprdrg.parmValue = DRG;
               severity.parmValue = SOI;
               riskmort.parmValue = ROM;
            }
            else
               xriskmort.parmValue = ROM;

            if (ADrc != 0)
            {
               // Code 20 means the record is outside the limited subset; its outputs are cleared
               // and it is not counted or reported.
               if (ADrc == 20)
               {
                  aprdrg.parmValue = DBNull.Value;
                  severity.parmValue = DBNull.Value;
                  if (ADType == APRDRGType.Standard)
                     riskmort.parmValue = DBNull.Value;
                  else
                     xriskmort.parmValue = DBNull.Value;
                  return null;
               }
               else if (ADType == APRDRGType.Standard)
               {
                  // Only the standard pass is counted, so a record run through both passes adds at
                  // most one tally.
                  if (ADrc >= errCounts.Length || ADrc < 0)
                  {
                     otherErrs++;
                  }
                  else
                  {
                     errCounts[ADrc]++;
                  }
               }

               if (errMessages.Contains(ADrc))
               {
                  return (string)errMessages[ADrc];
               }
               else
               {
                  return "Could not group.  RC = " + ADrc;
               }
            }
            else
            {
               return null;
            }
         }
         catch (Exception e)
         {
            // Only the first 20 exceptions are shown, with a notice on the last one; later ones
            // are still returned as messages.
            if (numExceptions > 0)
            {
               numExceptions--;
               global.Logger.ShowError(e);
               if (numExceptions == 0)
               {
                  global.Logger.ShowError("Additional grouper exceptions will not be reported");
               }
            }
            return "Could not group.  Exception occurred: " + e.Message;
         }
      }

      /// <summary>
      /// Passes its arguments straight to AprLimGroup together with the shared handle.
      /// </summary>
      unsafe private int Group(int codeYear, int codeQtr,
                               int grprVersion, int dxCount, int dxWidth, string diagnoses,
                               int prCount, int prWidth, string procedures,
                               int ageYears, int ageDaysAdmit, int ageDaysDisch, int sex, int dischStatus,
                 int birthWgtOption, int birthWeight, int DMV,
                 ref int DRG, ref int SOI, ref int ROM)
      {
         return AprLimGroup(aprHandle, codeYear, codeQtr,
                                       grprVersion, dxCount, dxWidth, diagnoses,
                                       prCount, prWidth, procedures,
                                       ageYears, ageDaysAdmit, ageDaysDisch, sex, dischStatus,
                               birthWgtOption, birthWeight, DMV,
                               ref DRG, ref SOI, ref ROM);
      }

      unsafe public void Close()
      {
         // The flag guards against closing twice or closing a handle that never opened.
         if (opened)
         {
            opened = false;
            AprLimClose(aprHandle);
         }
      }
   }
}
