/*
 * Fills a help window with the selected indicators from the indicators table, read in target,
 * module and indicator-number order. Each change of target starts a new header, and each indicator
 * adds a section titled with its module, number and name, followed by its description. SQL errors
 * are logged rather than thrown.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using QUALANIX;
namespace QUALANIX
{
	public class HelpIndicatorList : HelpWindow
	{
		public HelpIndicatorList()
		{
		}
		protected override void ShowHelp()
		{
			// Open a connection to the sql server database
			SqlConnection cons = new SqlConnection(global.ExtractStringFromSS(global.dbSecureConnString));
			SqlCommand cmd;
			SqlDataReader dr = null;
			
			try
			{
				cons.Open();
                string strSQL = "SELECT module, indicator_number, name, description, target FROM indicators " +
					" WHERE is_selected = 'Y' ORDER BY target, module, indicator_number";
				cmd = new SqlCommand(strSQL, cons);
				dr = cmd.ExecuteReader();
				// Sentinel value so that the first row always starts a header, while the check
				// inside skips the blank separator line before that first header.
				string target = "first";

				while (dr.Read())
				{
					string module = dr.GetString(0);
					int number = dr.GetInt16(1);
					string name = dr.GetString(2);
					string description = dr.GetString(3);
					string rgTarget = dr.GetString(4);
					if (!target.Equals(rgTarget))
					{
						if (!target.Equals("first"))
							this.BodyText("\n");
						this.Header(rgTarget + " Indicators");
						target = rgTarget;
					}
						
					string indicatorName = module + " " + number + " " + name;
					this.Section(indicatorName);
					this.BodyText(description + "\n");
				}
				cons.Close();
			}
			catch (SqlException se)
			{
                global.Logger.ShowError(se);
            }
			finally
			{
				try 
				{
					if (dr != null && !dr.IsClosed)
						dr.Close();
					cons.Close();
				}
				catch (Exception ex)
				{
                    global.Logger.ShowError(ex);
                }
			}
		}
	}
}
