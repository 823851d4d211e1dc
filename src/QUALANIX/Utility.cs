/*
 * Records a page link and the pathway it was reached by in the website_links table, once per
 * page-and-pathway pair, only when the link page build option is on; SQL errors are logged rather
 * than thrown.
 */
using System;
using System.Data.SqlClient;

namespace QUALANIX
{
    public class Utility
    {
        private SqlConnection conn;

        public Utility()
        {
           
        }

        public void SavePageLink(string PageName, string Pathway, bool BrokenLink)
        {
            string mysql = "not set";
            SqlCommand cmd;

            SqlConnection conn = new SqlConnection(global.dsn);
            conn.Open();

            if (global.options.BuildLinksPage)
            {
                try
                {
                    // The exists check matches only pagelink and pathway, so a repeated pair keeps
                    // the brokenlink value it was first stored with.
                    mysql = "if not exists(Select pagelink From website_links Where pagelink = @pagelink And pathway = @pathway" +
    ")  INSERT INTO website_links (pagelink, pathway, brokenlink)  Values (@pagelink, @pathway, @brokenlink)";
                    global.Logger.ShowQuery("Setup web report", mysql);
                    cmd = new SqlCommand(mysql, conn);
                    cmd.Parameters.AddWithValue("@pagelink", (object)PageName ?? DBNull.Value);
                    cmd.Parameters.AddWithValue("@pathway", (object)Pathway ?? DBNull.Value);
                    // Stored as 1 for true and 0 for false.
                    cmd.Parameters.AddWithValue("@brokenlink", Convert.ToInt32(BrokenLink));
                    cmd.CommandTimeout = global.options.QueryLongTimeout;
                    cmd.ExecuteNonQuery();
                }
                catch (SqlException err)
                {
                    // The error is only logged, so the caller carries on and the connection is
                    // still closed below.
                    global.Logger.ShowError(err.Message);
                }
            }

            conn.Close();
        }
    }
}
