using System;
using System.Drawing;
using System.Windows.Forms;

namespace QUALANIX
{
	/// <summary>
	/// Program Options: the settings that Options.SaveProgramOptions saves (text separator,
	/// query timeouts, readability check, log and error limits, hospital limit), and the
	/// export and import of the kept options as a CSV file.
	/// </summary>
	public class WProgramOptions : QIScreen
	{
		private ComboBox TextSeparator;
		private NumericUpDown QueryShortTimeout;
		private NumericUpDown QueryLongTimeout;
		private NumericUpDown MaxRowsInReadabilityCheck;
		private NumericUpDown MaxLogFileSizeBytes;
		private CheckBox VerboseLog;
		private NumericUpDown MaxIndividualErrorsToLog;
		private NumericUpDown MaxTotalErrorsToLog;
		private NumericUpDown NumRowsBetweenLogMessages;
		private NumericUpDown MaxHospitals;
		private Button ExportBtn;
		private Button ImportBtn;

		public WProgramOptions()
		{
			InitializeComponent();
			helpPage = Help.Program_Options;
			Buttons.BackBtn.Visible = false;
			Buttons.NextBtn.Text = "Save";
			Buttons.CancelBtn.Text = "Close";
			ShowOptions();
		}

		private void ShowOptions()
		{
			Options o = global.options;
			TextSeparator.SelectedIndex = o.TextSeparator == '\t' ? 1 : 0;
			QueryShortTimeout.Value = o.QueryShortTimeout;
			QueryLongTimeout.Value = o.QueryLongTimeout;
			MaxRowsInReadabilityCheck.Value = Math.Max(0, o.MaxRowsInReadabilityCheck);
			MaxLogFileSizeBytes.Value = o.MaxLogFileSizeBytes;
			VerboseLog.Checked = o.VerboseLog;
			MaxIndividualErrorsToLog.Value = o.MaxIndividualErrorsToLog;
			MaxTotalErrorsToLog.Value = o.MaxTotalErrorsToLog;
			NumRowsBetweenLogMessages.Value = o.NumRowsBetweenLogMessages;
			MaxHospitals.Value = o.MaxHosptitalsCheck;
		}

		public override void CompleteScreen()
		{
			Options o = global.options;
			o.TextSeparator = TextSeparator.SelectedIndex == 1 ? '\t' : ',';
			o.QueryShortTimeout = (int)QueryShortTimeout.Value;
			o.QueryLongTimeout = (int)QueryLongTimeout.Value;
			o.MaxRowsInReadabilityCheck = (int)MaxRowsInReadabilityCheck.Value;
			o.MaxLogFileSizeBytes = (int)MaxLogFileSizeBytes.Value;
			o.VerboseLog = VerboseLog.Checked;
			o.MaxIndividualErrorsToLog = (int)MaxIndividualErrorsToLog.Value;
			o.MaxTotalErrorsToLog = (int)MaxTotalErrorsToLog.Value;
			o.NumRowsBetweenLogMessages = (int)NumRowsBetweenLogMessages.Value;
			o.MaxHosptitalsCheck = (int)MaxHospitals.Value;
			o.SaveProgramOptions();
		}

		private void ExportBtn_Click(object sender, EventArgs e)
		{
			SaveFileDialog sf = new SaveFileDialog();
			sf.Filter = "CSV files (*.csv)|*.csv";
			sf.InitialDirectory = global.WorkingDirectory;
			if (sf.ShowDialog() == DialogResult.OK)
			{
				Options.SaveKeepersToCSV(sf.FileName);
				global.Logger.Log("Saved the program options to " + sf.FileName);
			}
		}

		private void ImportBtn_Click(object sender, EventArgs e)
		{
			OpenFileDialog of = new OpenFileDialog();
			of.Filter = "CSV files (*.csv)|*.csv";
			of.InitialDirectory = global.WorkingDirectory;
			if (of.ShowDialog() == DialogResult.OK)
			{
				string error = Options.LoadKeepersFromCSV(of.FileName);
				if (error.Length > 0)
				{
					MessageBox.Show(error, "Program Options");
					return;
				}
				global.Logger.Log("Loaded the program options from " + of.FileName);
				global.options.GetOptionsFromDatabase();
				ShowOptions();
			}
		}

		private NumericUpDown Number(int max)
		{
			NumericUpDown n = new NumericUpDown();
			n.Maximum = max;
			n.Minimum = 0;
			return n;
		}

		private void InitializeComponent()
		{
			this.TextSeparator = new ComboBox();
			this.TextSeparator.DropDownStyle = ComboBoxStyle.DropDownList;
			this.TextSeparator.Items.AddRange(new object[] { "Comma", "Tab" });
			this.QueryShortTimeout = Number(100000);
			this.QueryLongTimeout = Number(1000000);
			this.MaxRowsInReadabilityCheck = Number(100000000);
			this.MaxLogFileSizeBytes = Number(1000000000);
			this.VerboseLog = new CheckBox();
			this.MaxIndividualErrorsToLog = Number(100000);
			this.MaxTotalErrorsToLog = Number(1000000);
			this.NumRowsBetweenLogMessages = Number(100000000);
			this.MaxHospitals = Number(100000);

			string[] captions = { "Text separator", "Short query timeout (seconds)", "Long query timeout (seconds)",
				"Rows in readability check (0 = all)", "Maximum log file size (bytes)", "Verbose log",
				"Individual errors to log", "Total errors to log", "Rows loaded between log messages",
				"Maximum number of hospitals" };
			Control[] fields = { TextSeparator, QueryShortTimeout, QueryLongTimeout, MaxRowsInReadabilityCheck,
				MaxLogFileSizeBytes, VerboseLog, MaxIndividualErrorsToLog, MaxTotalErrorsToLog,
				NumRowsBetweenLogMessages, MaxHospitals };
			string[] names = { "TextSeparator", "QueryShortTimeout", "QueryLongTimeout", "MaxRowsInReadabilityCheck",
				"MaxLogFileSizeBytes", "VerboseLog", "MaxIndividualErrorsToLog", "MaxTotalErrorsToLog",
				"NumRowsBetweenLogMessages", "MaxHospitals" };
			for (int i = 0; i < fields.Length; i++)
			{
				Label l = new Label();
				l.Text = captions[i];
				l.Location = new Point(20, 12 + i * 28);
				l.Size = new Size(250, 20);
				WorkArea.Controls.Add(l);
				fields[i].Name = names[i];
				fields[i].Location = new Point(280, 10 + i * 28);
				fields[i].Size = new Size(150, 20);
				WorkArea.Controls.Add(fields[i]);
			}

			this.ExportBtn = new Button();
			this.ExportBtn.Text = "Export Options...";
			this.ExportBtn.Name = "ExportBtn";
			this.ExportBtn.Location = new Point(20, 300);
			this.ExportBtn.Size = new Size(140, 25);
			this.ExportBtn.Click += new EventHandler(ExportBtn_Click);
			WorkArea.Controls.Add(this.ExportBtn);

			this.ImportBtn = new Button();
			this.ImportBtn.Text = "Import Options...";
			this.ImportBtn.Name = "ImportBtn";
			this.ImportBtn.Location = new Point(180, 300);
			this.ImportBtn.Size = new Size(140, 25);
			this.ImportBtn.Click += new EventHandler(ImportBtn_Click);
			WorkArea.Controls.Add(this.ImportBtn);

			this.Text = "Program Options";
			this.Name = "WProgramOptions";
		}
	}
}
