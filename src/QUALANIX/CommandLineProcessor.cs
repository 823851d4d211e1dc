/*
 * Runs batch commands from the program's command-line arguments. The constructor switches the
 * application into batch mode, and RunCommandLine logs usage text and then walks the argument
 * array one command at a time. Each command, with the arguments that follow it, is sent to a
 * private helper. Most helpers work by setting shared @global options and then building a wizard
 * or dialog, whose outcome is read back from @global flags or from the dialog result. The overall
 * return value is true when any error occurred.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace QUALANIX
{
	public class CommandLineProcessor
	{
		private string[] args;
		public CommandLineProcessor(string[] args)
		{
			// Batch mode is set as soon as the processor exists, so it already holds before any
			// command runs.
			@global.BatchMode = true;
			this.args = args;
			
		}
		/// <summary>
		/// Handles commands specified with a "-" for batch processing.  May contain other commands
		/// afterwards.
		/// </summary>
		/// <returns></returns>
		public bool RunCommandLine()
		{
			// Returns true on failure and false on success. Any exception escaping the loop is
			// logged and also reported as true.
			try
			{
				@global.Logger.Log ("Usage:");
				@global.Logger.Log ("  qualanix.exe command1 [command2] [command3...]");
				@global.Logger.Log ("Valid Commands are:");
				@global.Logger.Log ("   -IMPORT InputFilename MappingFilename.qim");
				@global.Logger.Log ("   -EXPORT ([data][,icd9s][,flags][,exp][,comorbidities]) Filename.csv ");
				@global.Logger.Log ("   -PROVIDERREPORT providerfilename.csv ");
				@global.Logger.Log ("   -AREAREPORT areafilename.csv ");
				@global.Logger.Log ("   -DUMMYFILE Filename");
				@global.Logger.Log ("   -DATALOADREPORT reportfilename.rtf (NOTE: Rich Text Format)");
				@global.Logger.Log ("   -CHANGELOGFILE Filename");
				@global.Logger.Log ("   -PATIENTLEVELREPORT Module IndicatorNumber ([numerator or denominator]) Filename.csv");
				@global.Logger.Log ("The export may include data, icd9cm diagnosis and pr ocedure codes, indicator flags, expected rates and/or comorbidities.");
				@global.Logger.Log ("You may include any combination of these.  Do not include any spaces in your options\n.");
				@global.Logger.Log ("\nYou may include as many commands as you wish.  They will be executed sequentially.\n\n\n\n");

				string temp = "\nProgram invoked with command line options: ";
				foreach (string s in args)
				{
					temp = temp + s + " ";
				}
				@global.Logger.Log (temp);

				// Each branch advances index past the command and its operands, so the loop visits
				// only command tokens. Missing operands and failed imports or reports stop the
				// loop with break. Invalid import filenames, failed exports and failed dummy files
				// only mark the error and go on to the next command.
				int index = 0;
				bool ErrorOccurred = false;
				while (index < args.Length)
				{
					@global.Logger.iAmAt ("Command line main loop.  Err = " + ErrorOccurred);
					if (!args[index].StartsWith("-"))
					{
						@global.Logger.ShowError ("Invalid option #"+index+": "+args[index]);
						ErrorOccurred = true;
						index++;
					}
					else if (args[index].ToUpper().Equals("-HELP"))
					{
						index++;
						ErrorOccurred = true;
					}
					else if (args[index].ToUpper().Equals("-IMPORT"))
					{
						// Needs the command plus two operands; with index 0 the array must hold at
						// least 3 entries.
						if (args.Length < index + 3)
						{
							@global.Logger.Log ("You must specify both an input filename and a mapping file");
							ErrorOccurred = true;
							break;
						}
						else if (args[index+1].StartsWith("-") || args[index+2].StartsWith("-"))
						{
							@global.Logger.Log ("Invalid filenames.  File: "+args[index+1]+", Mapping: "+args[index+2]);
							ErrorOccurred = true;
							index += 3;
						}
						else
						{
							if (!this.Import (args[index+1], args[index+2]))
							{
								@global.Logger.iAmAt ("Import returned false, so setting error");
								ErrorOccurred = true;
								break;
							}
							@global.Logger.iAmAt ("Right after import loop.  Err = " + ErrorOccurred);
							index += 3;
						}
					}
					else if (args[index].ToUpper().Equals("-PROVIDERREPORT"))
					{
						if (args.Length < index + 2 || args[index+1].StartsWith("-"))
						{
							@global.Logger.Log ("You must specify a valid filename");
							ErrorOccurred = true;
							break;
						}
						else if (this.ProviderReport (args[index+1])== false)
						{
							ErrorOccurred = true;
							break;
						}
						index += 2;
					}
					else if (args[index].ToUpper().Equals("-AREAREPORT"))
					{
						if (args.Length < index + 2 || args[index+1].StartsWith("-"))
						{
							@global.Logger.Log ("You must specify a valid filename");
							ErrorOccurred = true;
							break;
						}
						else if (this.AreaReport (args[index+1])== false)
						{
							ErrorOccurred = true;
							break;
						}
						index += 2;
					}
					// -EXPORT [data] [icd9] [flags] [exp] [comorbidities] filename
					else if (args[index].ToUpper().Equals("-EXPORT"))
					{
						// Unlike the single-file commands, the operands are not checked for a
						// leading "-".
						if (args.Length < index + 3)
						{
							@global.Logger.Log ("You must specify export options and a filename ");
							ErrorOccurred = true;
							break;
						}
						// Options are found by substring in the lower-cased first operand, in any
						// order. For example "data,icd9s" sets data and ptsdx ("icd" matches) and
						// leaves flags, exp and comorb false.
						bool flags = (args[index+1].ToLower().IndexOf("flag") > -1);
						bool exp = (args[index+1].ToLower().IndexOf("exp") > -1);
						bool data = (args[index+1].ToLower().IndexOf("data") > -1);
						bool comorb = (args[index+1].ToLower().IndexOf("comorb") > -1);
						bool ptsdx = (args[index+1].ToLower().IndexOf("icd") > -1);
						string filename = args[index+2];
						if (this.Export (filename, data, ptsdx, flags, exp, comorb) == false)
						{
							ErrorOccurred = true;
						}
						index += 3;
					}
					else if (args[index].ToUpper().Equals("-PATIENTLEVELREPORT"))
					{
						// Needs module, indicator, selection and filename. For example
						// "-PATIENTLEVELREPORT iqi 11 numerator out.csv" gives module "IQI",
						// indicator 11, Numerator and file out.csv.
						if (args.Length < index + 5)
						{
							@global.Logger.Log ("You must specify module, indicator, report option and filename ");
							ErrorOccurred = true;
							break;
						}
						string module = args[index+1].ToUpper();
						short indicatorNumber = 0;
						if (!Int16.TryParse(args[index+2], out indicatorNumber))
						{
							@global.Logger.Log ("Error reading indicator number option #2 '" + args[index+2] + "'");
							ErrorOccurred = true;	
							index+=5;
							break;
						}
						RecordSelect sel = RecordSelect.Denominator;
						// The match is case-sensitive, and any text without "num" selects the
						// denominator.
						if (args[index+3].Contains("num"))
						{
							sel = RecordSelect.Numerator;
						}
						string filename = args[index+4];
						if (this.PatientReport(filename, module, indicatorNumber, sel) == false)
						{
							ErrorOccurred = true;
						}
						index += 5;
					}
					else if (args[index].ToUpper().Equals("-DUMMYFILE"))
					{
						if (args.Length < index + 2 || args[index+1].StartsWith("-"))
						{
							@global.Logger.Log ("You must specify dummy  filename ");
							ErrorOccurred = true;
							break;
						}
						else
						{
							if (BatchDummyFile (args[index+1]) == false)
							{
								ErrorOccurred = true;
							}
						}
						index += 2;
					}
					else if (args[index].ToUpper().Equals("-DATALOADREPORT"))
					{
						if (args.Length < index + 2 || args[index+1].StartsWith("-"))
						{
							@global.Logger.Log ("You must specify filename ");
							ErrorOccurred = true;
							break;
						}
						else
						{
							// The helper's return value is ignored here, so this command never
							// marks an error.
							BatchDataLoadReport (args[index+1]);
						}
						index += 2;
					}
					else if (args[index].ToUpper().Equals("-CHANGELOGFILE"))
					{
						if (args.Length < index + 2 || args[index+1].StartsWith("-"))
						{
							@global.Logger.Log ("You must specify a log filename ");
							ErrorOccurred = true;
							break;
						}
						else
						{
							this.ChangeLogFile (args[index+1]);
						}
						index += 2;
					}
					else
					{
						@global.Logger.ShowError ("I don't know this command: " + args[index]);
						ErrorOccurred = true;
						index++;
					}
				}
				@global.Logger.Log ("\n\n");
				@global.Logger.iAmAt ("Returning "+ErrorOccurred+" from command line procesor");
				return ErrorOccurred;
			}
			catch (Exception e)
			{
				@global.Logger.ShowError (e);
				return true;
			}
		}

		/// <summary>
		/// ShowDialog blocks until the report window closes. The Next and Back buttons are hidden
		/// so the user can only close it, and the method always returns true.
		/// </summary>
		private bool BatchDataLoadReport (string filename)
		{
			@global.BatchMode = true;
			WDataLoadReport dlr = new WDataLoadReport(filename);
			dlr.CalledFromWizard = false;
			dlr.Buttons.NextBtn.Visible = false;
			dlr.Buttons.BackBtn.Visible = false;
			dlr.Buttons.CancelBtn.Text = "Close";
			dlr.ShowDialog();
			return true;
		}
		/// <summary>
		/// Checks run in order: the input file exists, the mapping is valid, and the mapping fits
		/// the file. Each failure is logged and returns false before any wizard starts.
		/// </summary>
		private bool Import (string filename, string mappingFilename)
		{
			@global.Logger.Log ("Batch importing file \"" + filename+ "\" with mapping file \""+mappingFilename+"\"");
			@global.BatchMode = true; // so error messages look okay
			if (File.Exists(filename) == false)
			{
				@global.Logger.Log ("Error - Input file " + filename + " does not exist.");
				return false;
			}
			// The mapping is stored in @global before it is validated, so a rejected mapping stays
			// current after a false return.
			@global.CurrentMapping = new Mapping (mappingFilename);
			if (@global.CurrentMapping.IsValid == false)
			{
				@global.Logger.Log ("Error - Mapping file " + mappingFilename+" is not valid.");
				return false;
			}
			if (@global.CurrentMapping.IsValidForFile (filename) == false)
			{
				@global.Logger.Log ("Error - You cannot use this mapping file with this input file because they are different formats.");
				return false;
			}

			// The input filename and the skip flags must be set before the wizard is built,
			// because the wizard is the part that reads them.
			@global.options.SelectedInputFilename = filename;
			// do the work
			@global.UseOptionsFileAndSkipScreens=true;
			@global.SkipNextScreen = true;
			//Wizard
			Wizard wiz = new Wizard (@global.MainWindow, Wizard.DataLoad);// the Import Discharge Data wizard, run through its skip path
			@global.Logger.iAmAt ("At end of CommandLineProcesor.Import.  Global.Err: "+@global.WizardErrorOccurred+", Global.cancelled: "+@global.WizardCancelled);
			// Success is read from the global wizard flags rather than from the wizard object:
			// neither an error nor a cancel may have been recorded.
			bool result = !@global.WizardErrorOccurred && !@global.WizardCancelled;
			@global.Logger.iAmAt ("Return value from import: " + result);
			return result;
		}
		private bool AreaReport (string filename)
		{
			// The report wizard picks up its output file through options.BatchFilename, so this
			// must be assigned first.
			@global.options.BatchFilename = filename;
			Wizard wiz = new Wizard(@global.MainWindow,6); //6 means "step2.create an area report"
			return !@global.WizardErrorOccurred && !@global.WizardCancelled;
		}
		private bool ProviderReport (string filename)
		{
			@global.options.BatchFilename = filename;
			Wizard wiz = new Wizard (@global.MainWindow, 5); //5 means "step2.create a provider report"
			return !@global.WizardErrorOccurred && !@global.WizardCancelled;
		}
		/// <summary>
		/// Failure comes either from the report's BatchErrorOccurred flag or from an exception
		/// thrown while constructing it. Both are turned into false.
		/// </summary>
		private bool PatientReport(string filename, string module, int indicatorNumber, RecordSelect sel)
		{
			@global.Logger.iAmAt ("Batch Patient Report -- processing arguments");
			bool succeeded = true;
			try
			{
				@global.Logger.Log ("Running the patient report for "+module + indicatorNumber + " " + sel);
				PatientReporting pr = new PatientReporting(filename, module, indicatorNumber, sel);
				if (pr.BatchErrorOccurred)
				{
					succeeded = false;
				}
			}
			catch (Exception e)
			{
				@global.Logger.ShowError ("Error in command line processing of patient report", e);
				succeeded = false;
			}
			return succeeded;
		}
		/// <summary>
		/// The five flags are copied into the global export options that the save dialog reads. A
		/// Cancel result is the only outcome treated as failure.
		/// </summary>
		private bool Export (string filename, bool data, bool icd9s, bool flags, bool exp, bool comorb)
		{
			// this requires an output filename
			@global.Logger.Log ("Exporting file " + filename + " (data,icd9s,flags,exp,comorb) = " + data + ", " + icd9s + ", " + flags +","+exp+"," + comorb);
			@global.options.ExportComorbidities = comorb;
			@global.options.ExportDischargeData = data;
			@global.options.ExportExpectedRates = exp;
			@global.options.ExportIndicatorFlags = flags;
			@global.options.ExportProcsAndDiags = icd9s;

			WSaveData wizSave = new WSaveData (filename);
			wizSave.Buttons.BackBtn.Visible = false;
			wizSave.Buttons.NextBtn.Visible = false;
			DialogResult result = wizSave.ShowDialog(@global.MainWindow);
			if (result == DialogResult.Cancel)
			{
				return false;
			}
			return true;
		}
		/// <summary>
		/// An existing file counts as success and is left unchanged. Any exception while creating
		/// or writing the new file returns false.
		/// </summary>
		private bool BatchDummyFile(string filename)
		{
			@global.Logger.Log ("Creating dummy file \"" + filename+"\"");
			if (File.Exists(filename))
			{
				return true;
			}
			try
			{
				StreamWriter sw = File.CreateText (filename);
				sw.Write ("dummy file created by qualanix quality indicators on " + DateTime.Now.ToString());
				sw.Close();
				return true;
			}
			catch
			{
				return false;
			}
		}
		/// <summary>
		/// Always returns true, and the caller ignores the value anyway.
		/// </summary>
		private bool ChangeLogFile (string filename)
		{
			@global.Logger.Log ("Changing Log file from batch \"" + filename+"\"");
			@global.Logger.ChangeLogFile (filename);
			return true;
		}
	}
}
