/*
 * Edits shortcuts that map a source column heading to a target column name. On construction it
 * loads the valid targets into the drop-down and the stored pairs into a scrolling list of check
 * box and label rows. Add/Update changes the list only in memory, and CompleteScreen writes the
 * changed rows with UPDATE or INSERT. Delete removes the checked rows from the screen and the
 * table at once. Each database action opens and closes its own connection.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using System.Drawing;

namespace QUALANIX {
	
	public class WAutomatchTable : QIScreen {
		private IContainer components;

		/// <summary>
		/// Index i in all four lists describes one row. AddMapping appends to all four and the
		/// delete handler removes from all four, so they stay aligned.
		/// </summary>
		private ArrayList SourceCols= new ArrayList();
		private ArrayList TargetCols= new ArrayList();
		private ArrayList IsUpdated = new ArrayList();
		private ArrayList FromDatabase= new ArrayList();

		private int LineSpacing = 18;
		/// <summary>
		/// Next-row positions move down LineSpacing pixels for each added row. Deleting rows does
		/// not move them back up.
		/// </summary>
		private Point nextInp,nextTg;

		private Label ScreenTitle;
		private Size inpSize, tgSize;
		private Panel ColumnListPanel;
		private Label HeadingSource;
		private Label HeadingQIVariable;
		private TextBox NewSourceCol;
		private Button AddNewButton;
		private ComboBox NewQIColumn;
		private Button DeleteCheckedButton;

		public WAutomatchTable() {
			InitializeComponent();

			// The first row sits one row plus 5 pixels below the entry box, and target labels line
			// up with the target heading's X position.
			nextInp = new Point(NewSourceCol.Location.X, NewSourceCol.Location.Y + LineSpacing + 5);
			nextTg = new Point(HeadingQIVariable.Location.X, nextInp.Y);
			inpSize = HeadingSource.Size;
			tgSize = HeadingQIVariable.Size;

			GetColumns();

			Buttons.NextBtn.Text = "Save";
			Buttons.BackBtn.Visible = false; 
		}

		protected override void Dispose( bool disposing ) {
			if( disposing && components != null ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent() {
			this.ScreenTitle = new System.Windows.Forms.Label();
			this.ColumnListPanel = new System.Windows.Forms.Panel();
			this.AddNewButton = new System.Windows.Forms.Button();
			this.NewQIColumn = new System.Windows.Forms.ComboBox();
			this.NewSourceCol = new System.Windows.Forms.TextBox();
			this.HeadingSource = new System.Windows.Forms.Label();
			this.HeadingQIVariable = new System.Windows.Forms.Label();
			this.DeleteCheckedButton = new System.Windows.Forms.Button();
			this.WorkArea.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.Banner)).BeginInit();
			this.ColumnListPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// WorkArea
			// 
			this.WorkArea.Controls.Add(this.DeleteCheckedButton);
			this.WorkArea.Controls.Add(this.HeadingQIVariable);
			this.WorkArea.Controls.Add(this.HeadingSource);
			this.WorkArea.Controls.Add(this.ColumnListPanel);
			this.WorkArea.Controls.Add(this.ScreenTitle);
			this.WorkArea.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.WorkArea.Size = new System.Drawing.Size(662, 435);
			// 
			// Buttons
			// 
			this.Buttons.Location = new System.Drawing.Point(0, 483);
			this.Buttons.Size = new System.Drawing.Size(662, 32);
			// 
			// Banner
			// 
			this.Banner.Size = new System.Drawing.Size(868, 46);
			// 
			// ScreenTitle
			// 
			this.ScreenTitle.AutoSize = true;
			this.ScreenTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ScreenTitle.Location = new System.Drawing.Point(148, 11);
			this.ScreenTitle.Name = "ScreenTitle";
			this.ScreenTitle.Size = new System.Drawing.Size(196, 20);
			this.ScreenTitle.TabIndex = 0;
			this.ScreenTitle.Text = "Data Mapper Shortcuts";
			// 
			// ColumnListPanel
			// 
			this.ColumnListPanel.AutoScroll = true;
			this.ColumnListPanel.Controls.Add(this.AddNewButton);
			this.ColumnListPanel.Controls.Add(this.NewQIColumn);
			this.ColumnListPanel.Controls.Add(this.NewSourceCol);
			this.ColumnListPanel.Location = new System.Drawing.Point(-1, 76);
			this.ColumnListPanel.Name = "ColumnListPanel";
			this.ColumnListPanel.Size = new System.Drawing.Size(658, 311);
			this.ColumnListPanel.TabIndex = 1;
			// 
			// AddNewButton
			// 
			this.AddNewButton.Location = new System.Drawing.Point(529, 3);
			this.AddNewButton.Name = "AddNewButton";
			this.AddNewButton.Size = new System.Drawing.Size(104, 23);
			this.AddNewButton.TabIndex = 2;
			this.AddNewButton.Text = "Add/Update";
			this.AddNewButton.UseVisualStyleBackColor = true;
			this.AddNewButton.Click += new System.EventHandler(this.AddNewButton_Click);
			// 
			// NewQIColumn
			// 
			this.NewQIColumn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.NewQIColumn.FormattingEnabled = true;
			this.NewQIColumn.Location = new System.Drawing.Point(289, 3);
			this.NewQIColumn.Name = "NewQIColumn";
			this.NewQIColumn.Size = new System.Drawing.Size(218, 24);
			this.NewQIColumn.TabIndex = 1;
			// 
			// NewSourceCol
			// 
			this.NewSourceCol.Location = new System.Drawing.Point(12, 3);
			this.NewSourceCol.MaxLength = 50;
			this.NewSourceCol.Name = "NewSourceCol";
			this.NewSourceCol.Size = new System.Drawing.Size(243, 22);
			this.NewSourceCol.TabIndex = 0;
			this.NewSourceCol.TextChanged += new System.EventHandler(this.NewSourceCol_TextChanged);
			// 
			// HeadingSource
			// 
			this.HeadingSource.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.HeadingSource.Location = new System.Drawing.Point(11, 57);
			this.HeadingSource.Name = "HeadingSource";
			this.HeadingSource.Size = new System.Drawing.Size(243, 16);
			this.HeadingSource.TabIndex = 2;
			this.HeadingSource.Text = "Source Variable Name";
			// 
			// HeadingQIVariable
			// 
			this.HeadingQIVariable.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.HeadingQIVariable.Location = new System.Drawing.Point(285, 57);
			this.HeadingQIVariable.Name = "HeadingQIVariable";
			this.HeadingQIVariable.Size = new System.Drawing.Size(221, 16);
			this.HeadingQIVariable.TabIndex = 3;
			this.HeadingQIVariable.Text = "MONAHRQ Variable Name";
			// 
			// DeleteCheckedButton
			// 
			this.DeleteCheckedButton.Location = new System.Drawing.Point(14, 393);
			this.DeleteCheckedButton.Name = "DeleteCheckedButton";
			this.DeleteCheckedButton.Size = new System.Drawing.Size(130, 23);
			this.DeleteCheckedButton.TabIndex = 4;
			this.DeleteCheckedButton.Text = "DeleteSelected";
			this.DeleteCheckedButton.UseVisualStyleBackColor = true;
			this.DeleteCheckedButton.Click += new System.EventHandler(this.DeleteCheckedButton_Click);
			// 
			// WAutomatchTable
			// 
			this.ClientSize = new System.Drawing.Size(662, 515);
			this.Name = "WAutomatchTable";
			this.Text = "Data Mapper Shortcuts";
			this.WorkArea.ResumeLayout(false);
			this.WorkArea.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.Banner)).EndInit();
			this.ColumnListPanel.ResumeLayout(false);
			this.ColumnListPanel.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Fills the target drop-down, then adds the stored shortcuts in heading order, marked as
		/// from the database and unchanged. Errors are shown rather than thrown, and the finally
		/// block closes the connection either way.
		/// </summary>
		private void GetColumns() {

			SqlConnection conn = null;
			SqlCommand cmd = null;
			string sql = null;
			SqlDataReader rdr = null;

			try {
				conn = new SqlConnection (global.ExtractStringFromSS(global.dbSecureConnString));
				conn.Open();

				sql = "SELECT target_column FROM dataset_columns ORDER by target_column";
				cmd = new SqlCommand(sql, conn);
				cmd.CommandTimeout = global.options.QueryShortTimeout; 
				rdr = cmd.ExecuteReader();
				while (rdr.Read()) {
					NewQIColumn.Items.Add((string)rdr["target_column"]);
				}
				rdr.Close();

				sql = "SELECT column_heading, target_column FROM automatch_columns ORDER BY column_heading";
				cmd = new SqlCommand(sql, conn);
				cmd.CommandTimeout = global.options.QueryShortTimeout; 
				rdr = cmd.ExecuteReader();
				while (rdr.Read()) {
					AddMapping((string)rdr["column_heading"], (string)rdr["target_column"], true);
				}
				rdr.Close();
			}
			catch (SqlException sqlex) {
				global.Logger.ShowError(sqlex);
			}
			catch (Exception ex) {
				global.Logger.ShowError(ex);
			}
			finally {
				if (conn != null && conn.State == ConnectionState.Open)
					conn.Close();
			}
		}

		/// <summary>
		/// Trims both names and compares the source with an exact, case-sensitive match against
		/// existing rows. On a match it only relabels the target and marks the row changed, keeping
		/// its database flag. So relinking a stored heading such as Age later runs an UPDATE, not a
		/// second INSERT. A null name is ignored.
		/// </summary>
		public void AddMapping(string source, string target, bool rowFromDatabase) {
			if (source == null || target == null)
				return;

			source = source.Trim();
			target = target.Trim();

			for (int i=0; i<SourceCols.Count; i++) {
				if (((CheckBox)SourceCols[i]).Text == source) {
					IsUpdated[i] = true;
					((Label)TargetCols[i]).Text = target;
					return;
				}
			}

			CheckBox inpCB = new CheckBox ();
			Label tgLab = new Label ();

			SourceCols.Add (inpCB);
			TargetCols.Add (tgLab);
			// Loaded rows start unchanged, and user-added rows start changed so that
			// CompleteScreen inserts them.
			IsUpdated.Add (!rowFromDatabase);
			FromDatabase.Add (rowFromDatabase);

			inpCB.Text = source;
			tgLab.Text = target;

			inpCB.Location = nextInp;
			tgLab.Location = nextTg;
			inpCB.Size = inpSize;
			tgLab.Size = tgSize;

			// Setting Parent adds the control to the scrolling panel, which makes the row visible.
			inpCB.Parent = ColumnListPanel;
			tgLab.Parent = ColumnListPanel;

			nextInp.Y += LineSpacing;
			nextTg.Y += LineSpacing;
		}

		/// <summary>
		/// Runs one prepared command per changed row: UPDATE for rows loaded from the database,
		/// INSERT for new ones. A statement affecting a row count other than 1 is reported and the
		/// loop goes on, while an exception stops the remaining rows.
		/// </summary>
		public override void CompleteScreen() {
			SqlConnection conn = null;
			SqlCommand cmdUpd = null, cmdIns = null;
			string sqlUpd = null, sqlIns = null;

			try {
				conn = new SqlConnection (global.ExtractStringFromSS(global.dbSecureConnString));
				conn.Open();

				sqlUpd = "UPDATE automatch_columns SET target_column = @tg WHERE column_heading = @inp";
				cmdUpd = new SqlCommand(sqlUpd, conn);
				// Parameter lengths are 50 characters for targets and 100 for headings. The entry
				// box limits new headings to 50.
				SqlParameter param1u = new SqlParameter("@tg", SqlDbType.VarChar, 50);
				SqlParameter param2u = new SqlParameter("@inp", SqlDbType.VarChar, 100);
				cmdUpd.Parameters.Add(param1u);
				cmdUpd.Parameters.Add(param2u);

				sqlIns = "INSERT INTO automatch_columns (column_heading, target_column) VALUES (@inp , @tg)";
				cmdIns = new SqlCommand(sqlIns, conn);
				SqlParameter param1i = new SqlParameter("@tg", SqlDbType.VarChar, 50);
				SqlParameter param2i = new SqlParameter("@inp", SqlDbType.VarChar, 100);
				cmdIns.Parameters.Add(param1i);
				cmdIns.Parameters.Add(param2i);

				for (int i=0; i<SourceCols.Count; i++) {
					if ((bool)IsUpdated[i]) {
						string src = ((CheckBox)SourceCols[i]).Text;
						string tgt = ((Label)TargetCols[i]).Text;
						if ((bool)FromDatabase[i]) {
							param2u.Value = src;
							param1u.Value = tgt;
							if (cmdUpd.ExecuteNonQuery() != 1)
								global.Logger.ShowError("Error updating (" + src + ", " + tgt + ")");
						}
						else {
							param2i.Value = src;
							param1i.Value = tgt;
							if (cmdIns.ExecuteNonQuery() != 1)
								global.Logger.ShowError("Error inserting (" + src + ", " + tgt + ")");
						}
					}
				}
			}
			catch (SqlException sqlex) {
				global.Logger.ShowError(sqlex);
			}
			catch (Exception ex) {
				global.Logger.ShowError(ex);
			}
			finally {
				if (conn != null && conn.State == ConnectionState.Open)
					conn.Close();
			}
		}

		/// <summary>
		/// Does nothing unless the source is non-blank and a target is selected.
		/// </summary>
		private void AddNewButton_Click(object sender, System.EventArgs e) {
			string src = NewSourceCol.Text;
			if (src == null || src.Trim().Length == 0 || NewQIColumn.SelectedIndex == -1)
				return;
			string tgt = (string)NewQIColumn.Items[NewQIColumn.SelectedIndex];
			this.AddMapping(src, tgt, false);
		}

		/// <summary>
		/// Only rows loaded from the database run the DELETE, because the &amp;&amp;
		/// short-circuits. Rows added in this session are just dropped, and a failed delete is
		/// reported but the row still leaves the screen.
		/// </summary>
		void DeleteCheckedButton_Click(object sender, System.EventArgs e) {
			SqlConnection conn = null;
			SqlCommand cmd = null;
			string sql = null;

			try {
				conn = new SqlConnection (global.ExtractStringFromSS(global.dbSecureConnString));
				conn.Open();

				sql = "DELETE automatch_columns WHERE column_heading = @src";
				SqlParameter param0 = new SqlParameter("@src", SqlDbType.VarChar, 100);
				cmd = new SqlCommand(sql, conn);
				cmd.CommandTimeout = global.options.QueryShortTimeout; 
				cmd.Parameters.Add(param0);

				// Walks backwards so that RemoveAt never shifts an index still to be visited.
				for (int i=SourceCols.Count-1; i>=0; i--) {
					if (((CheckBox)SourceCols[i]).Checked) {
						CheckBox src = (CheckBox)SourceCols[i];
						Label tgt = (Label)TargetCols[i];
						param0.Value = src.Text;
						if ((bool)FromDatabase[i] && cmd.ExecuteNonQuery() != 1)
							global.Logger.ShowError("Could not remove column " + src.Text);
						src.Dispose();
						tgt.Dispose();
						SourceCols.RemoveAt(i);
						TargetCols.RemoveAt(i);
						IsUpdated.RemoveAt(i);
						FromDatabase.RemoveAt(i);
					}
				}
			}
			catch (SqlException sqlex) {
				global.Logger.ShowError(sqlex);
			}
			catch (Exception ex) {
				global.Logger.ShowError(ex);
			}
			finally {
				if (conn != null && conn.State == ConnectionState.Open)
					conn.Close();
			}
		}

		private void NewSourceCol_TextChanged(object sender, System.EventArgs e)
		{
			bool SpecialChar = global.options.HasSpecialChar(NewSourceCol.Text);
			if (SpecialChar)
			{
			    MessageBox.Show("Special characters not allowed in source name");
				string kept = NewSourceCol.Text;
				while (global.options.HasSpecialChar(kept))
				    foreach (string bad in new string[] { ";", "/*", "*/", "*", "xp_", "--", "'" })
				        kept = kept.Replace(bad, "");
				NewSourceCol.Text = kept;
			}
		}

	}
}
