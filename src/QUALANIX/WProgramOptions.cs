/*
 * Shows the global program options with one control each, writes the control values back and saves
 * them when the screen is completed, and exports or imports the kept options as CSV. ShowOptions
 * fills the controls from global.options. It runs at construction and again after an import.
 * CompleteScreen is the only path that copies the control values back into global.options.
 */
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
		/// <summary>
		/// Index 0 is Comma and index 1 is Tab, in the order the items are added in
		/// InitializeComponent; ShowOptions and CompleteScreen both depend on that order.
		/// </summary>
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
		private Label label1;
		private Label label2;
		private Label label3;
		private Label label4;
		private Label label5;
		private Label label6;
		private Label label7;
		private Label label8;
		private Label label9;
		private Label label10;
		private Button ExportBtn;
		private Button ImportBtn;

		public WProgramOptions()
		{
			InitializeComponent();
			helpPage = Help.Program_Options;
			// The wizard button bar is reused, with Back hidden and the other two buttons
			// relabelled Save and Close.
			Buttons.BackBtn.Visible = false;
			Buttons.NextBtn.Text = "Save";
			Buttons.CancelBtn.Text = "Close";
			ShowOptions();
		}

		private void ShowOptions()
		{
			Options o = global.options;
			// Any separator other than tab is shown as Comma, so saving afterwards stores a comma.
			TextSeparator.SelectedIndex = o.TextSeparator == '\t' ? 1 : 0;
			QueryShortTimeout.Value = o.QueryShortTimeout;
			QueryLongTimeout.Value = o.QueryLongTimeout;
			// A NumericUpDown throws if Value is set below its Minimum, which is 0 by default, so
			// a negative stored count is shown as 0.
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
			// Each decimal is cast to int; the largest Maximum set in InitializeComponent,
			// 1,000,000,000, still fits.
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
				// Only the file name is passed, so what is written comes from Options and not from
				// edits still unsaved in the controls.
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
				// An empty string means success; otherwise the message is shown and the controls
				// keep their current values.
				if (error.Length > 0)
				{
					MessageBox.Show(error, "Program Options");
					return;
				}
				global.Logger.Log("Loaded the program options from " + of.FileName);
				// Options are re-read before ShowOptions, so the controls show what the import
				// left and not the values held before it.
				global.options.GetOptionsFromDatabase();
				ShowOptions();
			}
		}

		private void InitializeComponent()
		{
			label1 = new Label();
			TextSeparator = new ComboBox();
			label2 = new Label();
			QueryShortTimeout = new NumericUpDown();
			label3 = new Label();
			QueryLongTimeout = new NumericUpDown();
			label4 = new Label();
			MaxRowsInReadabilityCheck = new NumericUpDown();
			label5 = new Label();
			MaxLogFileSizeBytes = new NumericUpDown();
			label6 = new Label();
			VerboseLog = new CheckBox();
			label7 = new Label();
			MaxIndividualErrorsToLog = new NumericUpDown();
			label8 = new Label();
			MaxTotalErrorsToLog = new NumericUpDown();
			label9 = new Label();
			NumRowsBetweenLogMessages = new NumericUpDown();
			label10 = new Label();
			MaxHospitals = new NumericUpDown();

			label1.AutoSize = true;
			label1.Location = new Point(20, 12);
			label1.Text = "Text separator";

			TextSeparator.DropDownStyle = ComboBoxStyle.DropDownList;
			TextSeparator.Items.AddRange(new object[] { "Comma", "Tab" });
			TextSeparator.Location = new Point(280, 10);
			TextSeparator.Name = "TextSeparator";

			label2.AutoSize = true;
			label2.Location = new Point(20, 40);
			label2.Text = "Short query timeout (seconds)";

			QueryShortTimeout.Location = new Point(280, 38);
			QueryShortTimeout.Maximum = 100000;
			QueryShortTimeout.Name = "QueryShortTimeout";

			label3.AutoSize = true;
			label3.Location = new Point(20, 68);
			label3.Text = "Long query timeout (seconds)";

			QueryLongTimeout.Location = new Point(280, 66);
			QueryLongTimeout.Maximum = 1000000;
			QueryLongTimeout.Name = "QueryLongTimeout";

			label4.AutoSize = true;
			label4.Location = new Point(20, 96);
			label4.Text = "Rows in readability check (0 = all)";

			MaxRowsInReadabilityCheck.Location = new Point(280, 94);
			MaxRowsInReadabilityCheck.Maximum = 100000000;
			MaxRowsInReadabilityCheck.Name = "MaxRowsInReadabilityCheck";

			label5.AutoSize = true;
			label5.Location = new Point(20, 124);
			label5.Text = "Maximum log file size (bytes)";

			MaxLogFileSizeBytes.Location = new Point(280, 122);
			MaxLogFileSizeBytes.Maximum = 1000000000;
			MaxLogFileSizeBytes.Name = "MaxLogFileSizeBytes";

			label6.AutoSize = true;
			label6.Location = new Point(20, 152);
			label6.Text = "Verbose log";

			VerboseLog.Location = new Point(280, 150);
			VerboseLog.Name = "VerboseLog";

			label7.AutoSize = true;
			label7.Location = new Point(20, 180);
			label7.Text = "Individual errors to log";

			MaxIndividualErrorsToLog.Location = new Point(280, 178);
			MaxIndividualErrorsToLog.Maximum = 100000;
			MaxIndividualErrorsToLog.Name = "MaxIndividualErrorsToLog";

			label8.AutoSize = true;
			label8.Location = new Point(20, 208);
			label8.Text = "Total errors to log";

			MaxTotalErrorsToLog.Location = new Point(280, 206);
			MaxTotalErrorsToLog.Maximum = 1000000;
			MaxTotalErrorsToLog.Name = "MaxTotalErrorsToLog";

			label9.AutoSize = true;
			label9.Location = new Point(20, 236);
			label9.Text = "Rows loaded between log messages";

			NumRowsBetweenLogMessages.Location = new Point(280, 234);
			NumRowsBetweenLogMessages.Maximum = 100000000;
			NumRowsBetweenLogMessages.Name = "NumRowsBetweenLogMessages";

			label10.AutoSize = true;
			label10.Location = new Point(20, 264);
			label10.Text = "Maximum number of hospitals";

			MaxHospitals.Location = new Point(280, 262);
			MaxHospitals.Maximum = 100000;
			MaxHospitals.Name = "MaxHospitals";

			WorkArea.Controls.AddRange(new Control[] { label1, TextSeparator, label2, QueryShortTimeout, label3, QueryLongTimeout,
				label4, MaxRowsInReadabilityCheck, label5, MaxLogFileSizeBytes, label6, VerboseLog, label7, MaxIndividualErrorsToLog,
				label8, MaxTotalErrorsToLog, label9, NumRowsBetweenLogMessages, label10, MaxHospitals });

			ExportBtn = new Button();
			ExportBtn.Text = "Export Options...";
			ExportBtn.Name = "ExportBtn";
			ExportBtn.Location = new Point(20, 300);
			ExportBtn.Size = new Size(140, 25);
			ExportBtn.Click += new EventHandler(ExportBtn_Click);
			WorkArea.Controls.Add(ExportBtn);

			ImportBtn = new Button();
			ImportBtn.Text = "Import Options...";
			ImportBtn.Name = "ImportBtn";
			ImportBtn.Location = new Point(180, 300);
			ImportBtn.Size = new Size(140, 25);
			ImportBtn.Click += new EventHandler(ImportBtn_Click);
			WorkArea.Controls.Add(ImportBtn);

			this.Text = "Program Options";
			this.Name = "WProgramOptions";
		}
	}
}
