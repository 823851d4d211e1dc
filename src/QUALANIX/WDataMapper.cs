/*
 * Lets the user pair the columns of a staged input file with the dataset's file variables, and
 * stores the pairing. The constructor reads staged column numbers and headings from stage_columns,
 * fills a read-only sample grid from the stage table, then reads the variables from
 * dataset_columns with any column each is already mapped to. Both lists go to the two
 * drag-and-drop panels, which hold the pairing state. When the wizard completes the screen,
 * SaveMapping writes the pairs back to stage_columns in one transaction.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;

namespace QUALANIX
{
	/// <summary>
	/// Wizard screen in which the user maps the columns of the input file to the program's variables.
	/// </summary>
	public class WDataMapper : GWizardScreen
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel InputPanel;
		private System.Windows.Forms.Panel QIPanel;
		private System.Windows.Forms.Label WindowHeader;
		private System.Windows.Forms.Label InputVarHeading;
		private System.Windows.Forms.Label QIVarHeading;
		private System.Windows.Forms.Label HeaderInputVariable1;
		private System.Windows.Forms.Label HeaderQIVariable1;
		private System.Windows.Forms.Label HeaderInputVariable2;
		private System.Windows.Forms.Label HeaderQIVariable2;
		private QUALANIX.DMListOfInputVariablesWindow InputVars;		// list of input file columns
		private QUALANIX.DMListOfQIVariablesWindow QIVars;				// list of QI variables

		public DataGrid DataView;
		private DataSet GridDataSet;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private DataGridColumnStyle[] colStyles;			// this is used only to set the width

		public WDataMapper()
		{
			helpPage=Help.Data_Mapping;
			// The controls must exist before GetVarsFromDatabase fills them; a database error
			// there is rethrown, so construction fails.
			InitializeComponent();
			GetVarsFromDatabase();
			@global.Logger.Log("In Column Mapper Run()");
			DataView.ColumnHeadersVisible=true;

			// tooltip help for the window
			ToolTip toolTip = new ToolTip();
			toolTip.SetToolTip(this.WindowHeader, "In this screen you indicate what information is in your file."+
				"\nYou do so by dragging the name of the MINEREX variable onto the name"+
				" of the corresponding column in your file.");
			toolTip = new ToolTip();
			toolTip.SetToolTip(this.DataView, "This is the first "+@global.numRowsToStageBeforeColumnMatcher+" rows of your file.  \n\nYou can not change anything here.  However, as you update the data "+
				" mapping, this will be updated,\nshowing you a sample "+
				" of  the data you are assigning to each MINEREX variable.\n\n"
				+ "Typically, the first row is a file header with column names. They may be the same "
				+"as the MINEREX variables.  ");
		}

		/// <summary>
		/// Does nothing; the lists are loaded in the constructor.
		/// </summary>
		protected override void Run()
		{
		}

		private void GetVarsFromDatabase()
		{
			SqlConnection sqlConnection1 = new SqlConnection(@global.ExtractStringFromSS(@global.dbSecureConnString));
			SqlDataReader rdr = null;
			try {
				sqlConnection1.Open();

				ArrayList cols = new ArrayList();
				SqlCommand cmd = new SqlCommand("SELECT ss.column_number, ss.column_heading FROM stage_columns AS ss ORDER BY column_number", sqlConnection1);
				rdr = cmd.ExecuteReader();
				// Columns arrive in column number order; a NULL heading is shown as "column N" in
				// the message and uses the DMInputColumn constructor that takes only the number.
				while (rdr.Read()) {
					int num = rdr.GetInt16(0);
					string heading = rdr.IsDBNull(1)?"column "+num:rdr.GetString(1);
					// Once MAXCOLS columns are kept, or for any number above MAXCOLS, the column
					// is reported and skipped; e.g. with MAXCOLS 3, columns 1 to 5 keep 1, 2 and
					// 3.
					if ( (cols.Count == @global.MAXCOLS) || num > @global.MAXCOLS) {
						@global.Logger.ShowError("Only the first "+@global.MAXCOLS+" colums can be used.  " +heading+" is ignored.  ");
						continue;
					}
					if (!rdr.IsDBNull(1))
						cols.Add( new DMInputColumn(num, heading) );
					else
						cols.Add( new DMInputColumn(num) );
				}
				// The reader is closed before ShowDataGrid runs another command on the same
				// connection.
				rdr.Close();
				// The grid gets the count of kept columns, so it shows col1 through colN of the
				// stage table.
				ShowDataGrid(sqlConnection1, cols.Count);

				// Each input column receives the grid and its column style, to reach its sample
				// grid column later.
				InputVars.SetVars(cols,colStyles, DataView);
			}
			catch (SqlException ex) {
				@global.Logger.ShowError(ex);
				sqlConnection1.Close();
				throw;
			}
			catch (Exception ex) {
				@global.Logger.ShowError(ex);
				sqlConnection1.Close();
				throw;
			}
			finally {
			  // always call Close when done reading.
			  if (rdr != null) rdr.Close();
			}


			// The connection stays open from the block above; this block's finally closes it, and
			// errors here pass to the caller without being logged.
			try {
				// get the dataset column names
				ArrayList qis = new ArrayList();

				String reqString = "tt.is_required ";

				String queryString =
					"SELECT tt.target_column, "+reqString+", mm.column_number, tt.description, tt.target_type "  +
					" FROM DATASET_COLUMNS tt   LEFT OUTER JOIN STAGE_COLUMNS as mm ON tt.target_column = mm.target_column "+
					" WHERE tt.source = 'FILE'  ORDER BY tt.sort_order";

				SqlCommand cmd = new SqlCommand(queryString, sqlConnection1);
				rdr = cmd.ExecuteReader();
				while (rdr.Read())
				{
					String name = rdr.GetString(0);
					String desc = rdr.GetString(3);
					String datatype = rdr.GetString(4);
					// is_required counts only as "Y" or "y"; a NULL arrives as DBNull, which
					// equals neither, so the variable is optional.
					bool required = ( rdr[1]!=null && (rdr[1].Equals("Y") || rdr[1].Equals("y")));
					int col=-1;
					DMQIVariable theQIVar = new DMQIVariable(required, name, desc, datatype, QIVars);

					// get the matching stage column number to the qi var
					if (!rdr.IsDBNull(2)) {
						col = rdr.GetInt16(2);
						// Match the QI Var to the input var.  This will also add the qi to the qiv
						// and the qiv to the inputvar.  In turn, this allows us to split the qiv from the inputvar
						// later if the user drags the inputvar.
						InputVars.MatchQIToInputByNumber(theQIVar, col);
					}
					// Every variable goes into the list, mapped or not.
					qis.Add(theQIVar);
				}
				QIVars.SetVars(qis);
			}
			finally
			{
			  // always call Close when done reading.
			  if (rdr != null) rdr.Close();
			  // close the connection.
			  if (sqlConnection1 != null) sqlConnection1.Close();
			}
		}


		public override void CompleteScreen()
		{
			base.CompleteScreen();
			// Saving runs after the base completion step.
			SaveMapping();
		}

		/**
		 * Save what the user wishes to do
		 */
		private void SaveMapping() {
			SqlConnection sqlConnection1 = new SqlConnection(@global.ExtractStringFromSS(@global.dbSecureConnString));
			SqlCommand cmd = null;
			try {
				sqlConnection1.Open();
				SqlTransaction trans = sqlConnection1.BeginTransaction();
				// Clearing every target first leaves a column the user unmapped as NULL; only
				// columns that still hold a variable are set again.
				cmd = new SqlCommand("UPDATE STAGE_COLUMNS set target_column = null", sqlConnection1, trans);
				cmd.ExecuteNonQuery();
				cmd = new SqlCommand("UPDATE STAGE_COLUMNS set target_column = @tg WHERE column_number = @num", sqlConnection1, trans);
				cmd.Prepare();
				SqlParameter tgPara = new SqlParameter("@tg", SqlDbType.VarChar, 30); 
				SqlParameter numPara = new SqlParameter("@num", SqlDbType.Int, 30); 
				cmd.Parameters.Add(tgPara);
				cmd.Parameters.Add(numPara);
				// Each input column with an assigned variable writes that variable's text as its
				// target.
				for (int i=0; i<InputVars.Cols.Length; i++) {
					if (InputVars.Cols[i].qiv!=null) {
						tgPara.Value = InputVars.Cols[i].qiv.Text;
						numPara.Value= InputVars.Cols[i].column_number;
						cmd.ExecuteNonQuery();
					}
				}
				// Commit is reached only after every update succeeded; on an exception it is
				// skipped and the connection is closed.
				trans.Commit();
			}
			finally {
				if (sqlConnection1 != null) sqlConnection1.Close();
			}
		}

		// Displays a grid of the columns that you have filled in.
		private void ShowDataGrid(System.Data.SqlClient.SqlConnection conn, int numCols) {
			// One style per kept column; colStyles[i-1] holds the style of col i.
			colStyles = new DataGridColumnStyle[numCols];
			DataGridColumnStyle dgts;
			DataGridTableStyle dg  = new DataGridTableStyle();
			dg.MappingName = "stage";
			SqlDataAdapter sqlDA = new SqlDataAdapter();
			// Mapping the default "Table" to "stage" names the filled table to match the binding
			// and the table style's MappingName.
			sqlDA.TableMappings.Add("Table", "stage");
			String columns = "SELECT row_number ";
			for (int i=1; i<=numCols && i <= @global.MAXCOLS; i++) {
				String colName = "col"+i;
				// For numCols 3 the query becomes "SELECT row_number , col1, col2, col3 FROM stage
				// ORDER BY row_number".
				columns = columns + ", "+colName;
				dgts = new DataGridTextBoxColumn();
				dgts.MappingName = colName;
				dgts.NullText = "";
				dgts.HeaderText = "- "+i+" -";
				dgts.Width = 60;
				dg.GridColumnStyles.Add(dgts);
				colStyles[i-1] = dg.GridColumnStyles[i-1];
			}
			columns += " FROM stage ORDER BY row_number";
			SqlCommand cmd = new SqlCommand(columns, conn);
			cmd.CommandType = CommandType.Text;
			sqlDA.SelectCommand = cmd;
			GridDataSet = new DataSet("stage");
			sqlDA.Fill(GridDataSet);
			DataView.SetDataBinding(GridDataSet,"stage");
			DataView.TableStyles.Add(dg);
		}

		#region Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose (disposing);
		}

		private void InitializeComponent() {
			this.InputVarHeading = new System.Windows.Forms.Label();
			this.QIVarHeading = new System.Windows.Forms.Label();
			this.HeaderInputVariable1 = new System.Windows.Forms.Label();
			this.HeaderQIVariable1 = new System.Windows.Forms.Label();
			this.InputPanel = new System.Windows.Forms.Panel();
			this.HeaderInputVariable2 = new System.Windows.Forms.Label();
			this.HeaderQIVariable2 = new System.Windows.Forms.Label();
			this.InputVars = new QUALANIX.DMListOfInputVariablesWindow();
			this.QIPanel = new System.Windows.Forms.Panel();
			this.QIVars = new QUALANIX.DMListOfQIVariablesWindow();
			this.DataView = new System.Windows.Forms.DataGrid();
			this.WindowHeader = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.WorkArea.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.Banner)).BeginInit();
			this.InputPanel.SuspendLayout();
			this.QIPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.DataView)).BeginInit();
			this.SuspendLayout();
			// 
			// ProgressPanel
			// 
			this.ProgressPanel.Size = new System.Drawing.Size(144, 1930);
			// 
			// WorkArea
			// 
			this.WorkArea.Controls.Add(this.label2);
			this.WorkArea.Controls.Add(this.label1);
			this.WorkArea.Controls.Add(this.WindowHeader);
			this.WorkArea.Controls.Add(this.DataView);
			this.WorkArea.Controls.Add(this.QIPanel);
			this.WorkArea.Controls.Add(this.InputPanel);
			this.WorkArea.Controls.Add(this.QIVarHeading);
			this.WorkArea.Controls.Add(this.InputVarHeading);
			this.WorkArea.ForeColor = System.Drawing.Color.DarkBlue;
			this.WorkArea.Location = new System.Drawing.Point(150, 52);
			this.WorkArea.Size = new System.Drawing.Size(710, 564);
			// 
			// Buttons
			// 
			this.Buttons.Location = new System.Drawing.Point(0, 623);
			this.Buttons.Size = new System.Drawing.Size(866, 32);
			// 
			// Banner
			// 
			this.Banner.Size = new System.Drawing.Size(3824, 46);
			// 
			// InputVarHeading
			// 
			this.InputVarHeading.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.InputVarHeading.ForeColor = System.Drawing.Color.Blue;
			this.InputVarHeading.Location = new System.Drawing.Point(97, 46);
			this.InputVarHeading.Name = "InputVarHeading";
			this.InputVarHeading.Size = new System.Drawing.Size(160, 16);
			this.InputVarHeading.TabIndex = 0;
			this.InputVarHeading.Text = "Input File Variables";
			this.InputVarHeading.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// QIVarHeading
			// 
			this.QIVarHeading.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.QIVarHeading.ForeColor = System.Drawing.Color.Blue;
			this.QIVarHeading.Location = new System.Drawing.Point(489, 46);
			this.QIVarHeading.Name = "QIVarHeading";
			this.QIVarHeading.Size = new System.Drawing.Size(176, 16);
			this.QIVarHeading.TabIndex = 1;
			this.QIVarHeading.Text = "MINEREX Variables";
			this.QIVarHeading.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// HeaderInputVariable1
			// 
			this.HeaderInputVariable1.AutoSize = true;
			this.HeaderInputVariable1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.HeaderInputVariable1.Location = new System.Drawing.Point(0, 0);
			this.HeaderInputVariable1.Name = "HeaderInputVariable1";
			this.HeaderInputVariable1.Size = new System.Drawing.Size(104, 16);
			this.HeaderInputVariable1.TabIndex = 3;
			this.HeaderInputVariable1.Text = "Input Variable";
			// 
			// HeaderQIVariable1
			// 
			this.HeaderQIVariable1.AutoSize = true;
			this.HeaderQIVariable1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.HeaderQIVariable1.Location = new System.Drawing.Point(200, 0);
			this.HeaderQIVariable1.Name = "HeaderQIVariable1";
			this.HeaderQIVariable1.Size = new System.Drawing.Size(69, 16);
			this.HeaderQIVariable1.TabIndex = 5;
			this.HeaderQIVariable1.Text = "Maps To";
			// 
			// InputPanel
			// 
			this.InputPanel.BackColor = System.Drawing.Color.WhiteSmoke;
			this.InputPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.InputPanel.Controls.Add(this.HeaderInputVariable2);
			this.InputPanel.Controls.Add(this.HeaderQIVariable2);
			this.InputPanel.Controls.Add(this.InputVars);
			this.InputPanel.Controls.Add(this.HeaderQIVariable1);
			this.InputPanel.Controls.Add(this.HeaderInputVariable1);
			this.InputPanel.Location = new System.Drawing.Point(10, 73);
			this.InputPanel.Name = "InputPanel";
			this.InputPanel.Size = new System.Drawing.Size(416, 320);
			this.InputPanel.TabIndex = 6;
			// 
			// HeaderInputVariable2
			// 
			this.HeaderInputVariable2.AutoSize = true;
			this.HeaderInputVariable2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.HeaderInputVariable2.Location = new System.Drawing.Point(0, 16);
			this.HeaderInputVariable2.Name = "HeaderInputVariable2";
			this.HeaderInputVariable2.Size = new System.Drawing.Size(176, 16);
			this.HeaderInputVariable2.TabIndex = 15;
			this.HeaderInputVariable2.Text = "(Column Number: Name)";
			// 
			// HeaderQIVariable2
			// 
			this.HeaderQIVariable2.AutoSize = true;
			this.HeaderQIVariable2.BackColor = System.Drawing.Color.WhiteSmoke;
			this.HeaderQIVariable2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.HeaderQIVariable2.ForeColor = System.Drawing.Color.DarkBlue;
			this.HeaderQIVariable2.Location = new System.Drawing.Point(200, 16);
			this.HeaderQIVariable2.Name = "HeaderQIVariable2";
			this.HeaderQIVariable2.Size = new System.Drawing.Size(148, 16);
			this.HeaderQIVariable2.TabIndex = 14;
			this.HeaderQIVariable2.Text = "MINEREX Variable";
			// 
			// InputVars
			// 
			this.InputVars.AutoScroll = true;
			this.InputVars.BackColor = System.Drawing.Color.WhiteSmoke;
			this.InputVars.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.InputVars.Location = new System.Drawing.Point(0, 42);
			this.InputVars.Name = "InputVars";
			this.InputVars.Size = new System.Drawing.Size(414, 276);
			this.InputVars.TabIndex = 6;
			// 
			// QIPanel
			// 
			this.QIPanel.AutoScroll = true;
			this.QIPanel.BackColor = System.Drawing.Color.WhiteSmoke;
			this.QIPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.QIPanel.Controls.Add(this.QIVars);
			this.QIPanel.Location = new System.Drawing.Point(460, 71);
			this.QIPanel.Name = "QIPanel";
			this.QIPanel.Size = new System.Drawing.Size(237, 320);
			this.QIPanel.TabIndex = 7;
			// 
			// QIVars
			// 
			this.QIVars.AutoScroll = true;
			this.QIVars.BackColor = System.Drawing.Color.WhiteSmoke;
			this.QIVars.Dock = System.Windows.Forms.DockStyle.Fill;
			this.QIVars.Location = new System.Drawing.Point(0, 0);
			this.QIVars.Name = "QIVars";
			this.QIVars.Size = new System.Drawing.Size(235, 318);
			this.QIVars.TabIndex = 0;
			// 
			// DataView
			// 
			this.DataView.AllowNavigation = false;
			this.DataView.BackgroundColor = System.Drawing.Color.WhiteSmoke;
			this.DataView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.DataView.CaptionBackColor = System.Drawing.Color.AliceBlue;
			this.DataView.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.DataView.CaptionForeColor = System.Drawing.Color.Blue;
			this.DataView.CaptionText = "Sample View of Input File Data";
			this.DataView.DataMember = "";
			this.DataView.FlatMode = true;
			this.DataView.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.DataView.HeaderFont = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.DataView.HeaderForeColor = System.Drawing.Color.Black;
			this.DataView.Location = new System.Drawing.Point(11, 400);
			this.DataView.Name = "DataView";
			this.DataView.ReadOnly = true;
			this.DataView.Size = new System.Drawing.Size(690, 156);
			this.DataView.TabIndex = 8;
			// 
			// WindowHeader
			// 
			this.WindowHeader.AutoSize = true;
			this.WindowHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.WindowHeader.ForeColor = System.Drawing.Color.Black;
			this.WindowHeader.Location = new System.Drawing.Point(6, 6);
			this.WindowHeader.Name = "WindowHeader";
			this.WindowHeader.Size = new System.Drawing.Size(121, 20);
			this.WindowHeader.TabIndex = 9;
			this.WindowHeader.Text = "Data Mapping";
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.ForeColor = System.Drawing.Color.Blue;
			this.label1.Location = new System.Drawing.Point(263, 46);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(228, 16);
			this.label1.TabIndex = 10;
			this.label1.Text = "<- Drag and Drop Variables";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label2.ForeColor = System.Drawing.Color.Black;
			this.label2.Location = new System.Drawing.Point(21, 26);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(586, 18);
			this.label2.TabIndex = 11;
			this.label2.Text = "Map as many MINEREX variables to input file variables as possible to optimize resu" +
    "lts.";
			// 
			// WDataMapper
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(866, 655);
			this.Name = "WDataMapper";
			this.Text = "Data Mapping";
			this.WorkArea.ResumeLayout(false);
			this.WorkArea.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.Banner)).EndInit();
			this.InputPanel.ResumeLayout(false);
			this.InputPanel.PerformLayout();
			this.QIPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.DataView)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

	}
}
