/*
 * Shows, in a dialog, the codes of one named code set along with the set's description. The
 * constructor builds the controls, then ShowCodes asks GetTables for the code query and set table
 * that fit the set type. On one connection it reads the set's description into the top label and
 * fills the two-column list from the code query. An unknown type or a database error is reported
 * through the logger and leaves the list empty.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;

namespace QUALANIX
{
	/// <summary>
	/// Lists the codes of one code set (a set named in an indicator rule), opened from the
	/// case details when the user clicks a set name. The set type is the one the case details
	/// use: "Diagnosis" or "Procedure" (ICD-9-CM codes), "DRG", "MSDRG" or "MDRG".
	/// </summary>
	public class WCodeset : System.Windows.Forms.Form
	{
		/// <summary>
		/// Chooses the tables in GetTables and must match one of the type names listed there.
		/// </summary>
		private string settype;
		private string setname;

		private System.Windows.Forms.Label SetLabel;
		private System.Windows.Forms.ListView CodeList;
		private System.Windows.Forms.ColumnHeader CodeColumn;
		private System.Windows.Forms.ColumnHeader DescriptionColumn;
		private System.Windows.Forms.Panel ButtonPanel;
		private System.Windows.Forms.Button CloseButton;

		/// <summary>
		/// The codes are loaded here, before the form is shown, so opening the dialog waits on both
		/// queries.
		/// </summary>
		public WCodeset(string settype, string setname)
		{
			this.settype = settype;
			this.setname = setname;
			InitializeComponent();
			this.Text = settype + " set " + setname;
			ShowCodes();
		}

		// The code table and the set table of each set type
		private bool GetTables(out string codeSql, out string setTable)
		{
			// Both outputs start null, so a false return leaves them unset.
			codeSql = null;
			setTable = null;
			// Each query renames its key column to code and returns a description column, so
			// ShowCodes reads every type the same way; Diagnosis and Procedure share one table
			// pair.
			switch (settype)
			{
				case "Diagnosis":
				case "Procedure":
					codeSql = "SELECT code, description FROM icd9cm_codes WHERE set_name = @SET_NAME ORDER BY code";
					setTable = "icd9cm_sets";
					return true;
				case "DRG":
					codeSql = "SELECT drg AS code, description FROM drg_codes WHERE set_name = @SET_NAME ORDER BY drg";
					setTable = "drg_sets";
					return true;
				case "MSDRG":
					codeSql = "SELECT ms_drg AS code, description FROM msdrg_codes WHERE set_name = @SET_NAME ORDER BY ms_drg";
					setTable = "msdrg_sets";
					return true;
				case "MDRG":
					// MDRG codes have no description, so a NULL column is returned and shows as an
					// empty cell.
					codeSql = "SELECT mdrg AS code, NULL AS description FROM mdrg_codes WHERE set_name = @SET_NAME ORDER BY mdrg";
					setTable = "mdrg_sets";
					return true;
			}
			return false;
		}

		private void ShowCodes()
		{
			string codeSql, setTable;
			if (!GetTables(out codeSql, out setTable))
			{
				global.Logger.ShowError("Unknown code set type " + settype + " for set " + setname);
				SetLabel.Text = "Unknown code set type " + settype;
				return;
			}

			SqlConnection conn = new SqlConnection(global.ExtractStringFromSS(global.dbSecureConnString));
			SqlDataReader reader = null;
			try
			{
				conn.Open();

				// setTable is one of the fixed names from GetTables, while the set name goes in as
				// a parameter.
				string sql = "SELECT description FROM " + setTable + " WHERE name = @SET_NAME";
				SqlCommand cmd = new SqlCommand(sql, conn);
				cmd.Parameters.AddWithValue("@SET_NAME", setname);
				cmd.CommandTimeout = global.options.QueryShortTimeout;
				global.Logger.ShowQuery("Get code set description", sql);
				// ExecuteScalar gives null when no row matches and DBNull when the description is
				// NULL; either leaves the label as type and name, e.g. "DRG set X", otherwise "DRG
				// set X: text".
				object description = cmd.ExecuteScalar();
				SetLabel.Text = settype + " set " + setname
					+ ((description == null || description == DBNull.Value) ? "" : ": " + description.ToString());

				cmd = new SqlCommand(codeSql, conn);
				cmd.Parameters.AddWithValue("@SET_NAME", setname);
				cmd.CommandTimeout = global.options.QueryShortTimeout;
				global.Logger.ShowQuery("Get codes of set " + setname, codeSql);
				reader = cmd.ExecuteReader();
				// Repainting waits until EndUpdate, so a long set is drawn once.
				CodeList.BeginUpdate();
				while (reader.Read())
				{
					ListViewItem item = new ListViewItem(reader["code"].ToString());
					item.SubItems.Add(reader["description"].ToString());
					CodeList.Items.Add(item);
				}
				CodeList.EndUpdate();
				// A set with no rows in the code table gets "  (no codes)" appended to the label.
				if (CodeList.Items.Count == 0)
					SetLabel.Text += "  (no codes)";
			}
			catch (Exception ex)
			{
				// Errors are reported and not rethrown; the dialog still opens with whatever was
				// loaded.
				global.Logger.ShowError("Could not read the codes of " + settype + " set " + setname, ex);
			}
			finally
			{
				// The reader is closed only if it was opened, and before its connection.
				if (reader != null && !reader.IsClosed)
					reader.Close();
				conn.Close();
			}
		}

		private void CloseButton_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// CancelButton is the Close button, so Esc also closes the dialog; the list fills the
		/// space between the label docked on top and the button panel docked at the bottom.
		/// </summary>
		private void InitializeComponent()
		{
			this.SetLabel = new System.Windows.Forms.Label();
			this.CodeList = new System.Windows.Forms.ListView();
			this.CodeColumn = new System.Windows.Forms.ColumnHeader();
			this.DescriptionColumn = new System.Windows.Forms.ColumnHeader();
			this.ButtonPanel = new System.Windows.Forms.Panel();
			this.CloseButton = new System.Windows.Forms.Button();
			this.ButtonPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// SetLabel
			// 
			this.SetLabel.Dock = System.Windows.Forms.DockStyle.Top;
			this.SetLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold);
			this.SetLabel.Name = "SetLabel";
			this.SetLabel.Padding = new System.Windows.Forms.Padding(4);
			this.SetLabel.Size = new System.Drawing.Size(560, 40);
			this.SetLabel.TabIndex = 0;
			// 
			// CodeList
			// 
			this.CodeList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.CodeColumn, this.DescriptionColumn });
			this.CodeList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.CodeList.FullRowSelect = true;
			this.CodeList.Name = "CodeList";
			this.CodeList.TabIndex = 1;
			this.CodeList.View = System.Windows.Forms.View.Details;
			// 
			// CodeColumn
			// 
			this.CodeColumn.Text = "Code";
			this.CodeColumn.Width = 80;
			// 
			// DescriptionColumn
			// 
			this.DescriptionColumn.Text = "Description";
			this.DescriptionColumn.Width = 450;
			// 
			// ButtonPanel
			// 
			this.ButtonPanel.Controls.Add(this.CloseButton);
			this.ButtonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.ButtonPanel.Name = "ButtonPanel";
			this.ButtonPanel.Size = new System.Drawing.Size(560, 40);
			// 
			// CloseButton
			// 
			this.CloseButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.CloseButton.Location = new System.Drawing.Point(472, 8);
			this.CloseButton.Name = "CloseButton";
			this.CloseButton.Size = new System.Drawing.Size(75, 24);
			this.CloseButton.TabIndex = 2;
			this.CloseButton.Text = "Close";
			this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
			// 
			// WCodeset
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.CloseButton;
			this.ClientSize = new System.Drawing.Size(560, 480);
			this.Controls.Add(this.CodeList);
			this.Controls.Add(this.SetLabel);
			this.Controls.Add(this.ButtonPanel);
			this.Name = "WCodeset";
			this.ButtonPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
