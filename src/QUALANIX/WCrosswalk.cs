/*
 * Builds the crosswalk step, where each input value is mapped to a value meaning. GetColumns runs
 * in the constructor and reads each target column's allowed dataset values and the staged input
 * values. It builds one VMInputColumn control per target column, and the constructor stacks these
 * controls in the work area. CompleteScreen then writes the chosen mappings back to STAGE_VALUES
 * in one transaction. It skips the write if loading hit an SQL error.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
namespace QUALANIX
{
	public class WCrosswalk : GWizardScreen
	{
		public static string ClassName = "WCrosswalk";
		public static string ProgressDesc = "Crosswalk";


		private const int StartX = 4;
		/// <summary>
		/// The instructions label ends at y 120 (40 + 80), so columns start 5 px below it.
		/// </summary>
		private const int StartY = 125;
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Starts empty, so the layout loop and CompleteScreen iterate nothing if GetColumns fails
		/// before assigning it.
		/// </summary>
		private VMInputColumn[] Cols = new VMInputColumn[0];
		/// <summary>
		/// Set only on SqlException in GetColumns. CompleteScreen then writes nothing, so a partial
		/// load cannot clear the existing mappings.
		/// </summary>
		private bool loadFailed = false;
		private System.Windows.Forms.Label TitleLabel;
		private System.Windows.Forms.Label instructionsLine2;


		public WCrosswalk()
		{
			// Required for Windows Form Designer support
			InitializeComponent();

			helpPage = Help.Crosswalk_Map_Input_Values_to_QI_Values;

			// Must run before the layout loop, which places whatever Cols holds.
			GetColumns();

			Point z = new Point(StartX,StartY);
			for (int i=0; i < Cols.Length; i++)
			{
				Cols[i].DrawThyself();
				Cols[i].Location = z;
				Cols[i].Show();
				Cols[i].Parent = WorkArea;
				// Each control goes below the previous one with a 5 px gap. For example, heights
				// 100 and 80 put the columns at y 125, 230 and 315.
				z.Y += Cols[i].Size.Height + 5;
			}
	
			WorkArea.AutoScroll = true;
		}


		public override void CompleteScreen()
		{
			if (loadFailed)
				return;

			SqlConnection objConn = new SqlConnection(@global.ExtractStringFromSS(@global.dbSecureConnString));

			SqlCommand objCmd = null;
			SqlTransaction objTrans = null;

			try
			{
				objConn.Open();
				// All the updates share one transaction, so either the whole mapping is saved or
				// none of it is.
				objTrans = objConn.BeginTransaction();
				// Clears every mapping first, so any value not written below ends up null.
				objCmd = new SqlCommand("UPDATE STAGE_VALUES  set dataset_value_id = null", objConn, objTrans);
				objCmd.ExecuteNonQuery();

				// The IS NULL branch lets a NULL staged value match when @val is DBNull, because =
				// never matches NULL in SQL.
				objCmd = new SqlCommand("UPDATE STAGE_VALUES  set dataset_value_id = @tg  WHERE target_column = @col  AND (value = @val OR value IS NULL AND @val IS NULL)",objConn, objTrans);
				objCmd.Prepare();

				// Create and prepare an SQL statement.
				SqlParameter cmdColumn = new SqlParameter("@col", SqlDbType.VarChar,50);
				SqlParameter cmdTarget = new SqlParameter("@tg", SqlDbType.SmallInt,4);
				SqlParameter cmdValue = new SqlParameter("@val", SqlDbType.VarChar,30);
				objCmd.Parameters.Add(cmdColumn);
				objCmd.Parameters.Add(cmdTarget);
				objCmd.Parameters.Add(cmdValue);

				// One command is reused: @col is set once per column, and @tg and @val once per
				// value.
				foreach (VMInputColumn theCol in Cols)
				{
					cmdColumn.Value = theCol.TargetColumn;
					foreach (VMInputVal theVal in theCol.InputVals)
					{
						// Only values whose MatchedValueId exceeds -100 are written; the rest keep
						// the null set by the first UPDATE.
						if (theVal.MatchedValueId() > -100)
						{
							if (theVal.inputValue == null)
							{
								// A null input becomes DBNull so it reaches the IS NULL branch.
								cmdValue.Value = System.DBNull.Value;
							}
							else
							{
								cmdValue.Value = theVal.inputValue;
							}
							cmdTarget.Value = theVal.MatchedValueId();
							objCmd.ExecuteNonQuery();
						}
					}
				}
				objTrans.Commit();
			}
			catch (SqlException theException) 
			{ 
				// objCmd is still null if Open or BeginTransaction failed, so the message then
				// shows empty command text.
				RollBackQuietly(objTrans);
				@global.Logger.ShowError("SQL exception error in SQL Command: " + (objCmd != null ? objCmd.CommandText : ""), theException);
			}
			catch (Exception ex) 
			{
				RollBackQuietly(objTrans);
				@global.Logger.ShowError("Error in SQL Command: " + (objCmd != null ? objCmd.CommandText : ""), ex);
			}
			finally
			{
				if( objConn != null )
					objConn.Close();
			}
		}

		/// <summary>
		/// Does nothing when no transaction began, and swallows rollback errors so the original
		/// error is still the one reported.
		/// </summary>
		private static void RollBackQuietly(SqlTransaction theTrans)
		{
			if (theTrans == null)
				return;
			try { theTrans.Rollback(); }
			catch (Exception) { }
		}

		/// <summary>
		/// Uses one connection for two queries. The first builds the columns with their allowed
		/// values, and the second attaches the staged input values with their counts and current
		/// mappings.
		/// </summary>
		private void GetColumns()
		{
			SqlConnection objConn = new SqlConnection(@global.ExtractStringFromSS(@global.dbSecureConnString));
			SqlDataReader objDataReader = null;

			SqlCommand objCmd = null;

			try
			{
				objConn.Open();

				string sql;
				VMInputColumn theInputColumn = null;
				// Sorting by target_column groups each column's rows together. Within a column,
				// sign(id) desc then id puts positive ids ascending, then zero, then negatives;
				// for example, ids -1, 2, 0, 1 come out as 1, 2, 0, -1.
				sql = "SELECT dsv.target_column, dsv.id, dsv.description, " + 
					" sc.column_number, sc.column_heading, " + 
					" ds.is_required, ds.warning_msg " +
					" FROM dataset_values dsv " +
					" JOIN stage_columns sc ON sc.target_column = dsv.target_column " + 
					" JOIN dataset_columns ds ON ds.target_column = dsv.target_column " + 
					" ORDER BY dsv.target_column, sign(dsv.id) desc, dsv.id";
				objCmd = new SqlCommand(sql,objConn);
				objDataReader = objCmd.ExecuteReader();
				string lastColumn = null;

				ArrayList Cols2 = new ArrayList();

				while (objDataReader.Read())
				{
					string targetColumn =  objDataReader.GetString(0);
					int targetId = objDataReader.GetInt16(1);
					string targetDescription = objDataReader.GetString(2);

					// If column_number or column_heading is NULL, the defaults -1 and null are
					// used.
					int columnNumber = -1;
					string columnName = null;

					if (!objDataReader.IsDBNull(3))
						columnNumber = objDataReader.GetInt16(3);
					if (!objDataReader.IsDBNull(4))
						columnName = objDataReader.GetString(4);

					VMQIValue theValue = new VMQIValue(targetId, targetDescription);

					// lastColumn starts null, so the first row always opens a column. Only a
					// group's first row supplies the required flag and the warning.
					if (!targetColumn.Equals(lastColumn))
					{
						// A column is required only when is_required is exactly "Y".
						bool isRequired = !objDataReader.IsDBNull(5) && objDataReader.GetString(5).Equals("Y");
						string warningMessage = "";
						if (!objDataReader.IsDBNull(6))
							warningMessage = objDataReader.GetString(6);
						theInputColumn = new VMInputColumn(targetColumn, isRequired, warningMessage, columnNumber, columnName);
						Cols2.Add(theInputColumn);
						lastColumn = targetColumn;
					}
					if (theInputColumn != null)
					{
						theInputColumn.AddDatasetVal(theValue);
					}
				}

				objDataReader.Close();

				this.Cols = new VMInputColumn[Cols2.Count];
				for (int i=0; i < Cols2.Count; i++)
				{
					Cols[i] = (VMInputColumn) Cols2[i];
				}

				sql = "SELECT sv.target_column, sv.value, sv.num_Occurrences, sv.dataset_value_id " +
					" FROM STAGE_VALUES sv " +
					"ORDER BY sv.target_column, sv.dataset_value_id";
				
				objCmd = new SqlCommand(sql,objConn);
				
				objDataReader = objCmd.ExecuteReader();

				while (objDataReader.Read())
				{
					string inputColName = objDataReader.GetString(0);
					string inputColValue = null;
					if (!objDataReader.IsDBNull(1))
						inputColValue = objDataReader.GetString(1);

					int inputColCount = 0;
					if (!objDataReader.IsDBNull(2))
						inputColCount = objDataReader.GetInt32(2);

					// A NULL dataset_value_id is passed on as 0.
					int valueId = 0;
					if (!objDataReader.IsDBNull(3))
						valueId = objDataReader.GetInt16(3);

					bool foundTheTargetColumn = false;
					// Uses a linear search, and the first column with a matching name takes the
					// value.
					for (int i=0; i < Cols.Length && !foundTheTargetColumn; i++)
					{
						if (Cols[i].TargetColumn.Equals(inputColName))
						{
							Cols[i].AddInputVal(inputColValue, inputColCount, valueId);
							foundTheTargetColumn = true;
						}
					}
					// A staged row whose column has no dataset values is reported once per row and
					// skipped.
					if (!foundTheTargetColumn)
					{
						@global.Logger.ShowError("Found invalid column mapping already referenced in the database.");
					}
				}

				objDataReader.Close();

			}
			catch (SqlException theException) { loadFailed = true; @global.Logger.ShowError(theException); }
			catch(BadImageFormatException imageException) 
			{
				// Unlike the SqlException case, this leaves loadFailed false. Any other exception
				// type propagates out of the constructor.
				@global.Logger.ShowError(imageException);
			}
			finally
			{
				if (objConn != null && objConn.State == System.Data.ConnectionState.Open)
					objConn.Close();
			}
		}



		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.TitleLabel = new System.Windows.Forms.Label();
			this.instructionsLine2 = new System.Windows.Forms.Label();
			this.WorkArea.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.Banner)).BeginInit();
			this.SuspendLayout();
			// 
			// ProgressPanel
			// 
			this.ProgressPanel.Size = new System.Drawing.Size(144, 575);
			// 
			// WorkArea
			// 
			this.WorkArea.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
			this.WorkArea.AutoScroll = true;
			this.WorkArea.Controls.Add(this.instructionsLine2);
			this.WorkArea.Controls.Add(this.TitleLabel);
			this.WorkArea.Size = new System.Drawing.Size(722, 575);
			// 
			// Buttons
			// 
			this.Buttons.Location = new System.Drawing.Point(0, 623);
			this.Buttons.Size = new System.Drawing.Size(866, 32);
			// 
			// Banner
			// 
			this.Banner.Size = new System.Drawing.Size(1600, 46);
			// 
			// TitleLabel
			// 
			this.TitleLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.TitleLabel.Location = new System.Drawing.Point(8, 8);
			this.TitleLabel.Name = "TitleLabel";
			this.TitleLabel.Size = new System.Drawing.Size(408, 23);
			this.TitleLabel.TabIndex = 0;
			this.TitleLabel.Text = "Crosswalk - Map Input Values to Value Meanings";
			// 
			// instructionsLine2
			// 
			this.instructionsLine2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.instructionsLine2.Location = new System.Drawing.Point(24, 40);
			this.instructionsLine2.Name = "instructionsLine2";
			this.instructionsLine2.Size = new System.Drawing.Size(648, 80);
			this.instructionsLine2.TabIndex = 0;
			this.instructionsLine2.Text = "The values of the following variables have specific meaning.  Choose the descript" +
				"ion that indicates the meaning of each value in your input file.\n\nValues for P" +
				"resent on Admission (POA) will be automatically mapped by MONAHRQ.  See the Mappi" +
				"ng Summary screen or the MONAHRQ User Guide for details.";
			// 
			// WCrosswalk
			// 
			this.ClientSize = new System.Drawing.Size(866, 655);
			this.Name = "WCrosswalk";
			this.Text = "Crosswalk";
			this.WorkArea.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.Banner)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		#endregion Component Designer generated code
	}
}
