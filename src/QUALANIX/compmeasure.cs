/*
 * Builds one DataTable of composite measures by finding every selected composite that has at least
 * one indicator in report_data and merging each composite's own table into the result; on a
 * SqlException the query is logged and null is returned.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data;


namespace QUALANIX {
  class compmeasure {
    // Fields
    private DataTable dtComposites;
    private DataTable dtComposite;

    // Methods
    public DataTable getcmeasure() {
      SqlConnection connection = null;
      SqlCommand command = null;
      string sqlCommandStr = null;
      SqlDataReader dr = null;
      try {
        connection = new SqlConnection(@global.dsn);
        connection.Open();
        // DISTINCT ensures each composite is fetched once, even when several of its indicators
        // appear in report_data.
        sqlCommandStr = "select distinct ci.composite_id " +
          " From " +
          "report_data rd Join composite_indicators ci " +
          " On rd.module = ci.module and rd.indicator_number = ci.indicator_number " +
          " Join composites cmp On cmp.id = ci.composite_id " + 
          " where cmp.is_selected = 'Y' " +
          " Order by ci.composite_id";

        dtComposites = new DataTable();
        command = new SqlCommand(sqlCommandStr, connection);
        dr = command.ExecuteReader();

        while (dr.Read()) {
          short cid = Convert.ToInt16(dr["composite_id"]);
          composite comp = new composite(cid);
          dtComposite = comp.GetComposite();

          // Null tables are skipped; when no composite matches, the result is an empty table with
          // no columns rather than null.
          if (dtComposite != null)
            dtComposites.Merge(dtComposite);
        }
        // Close datareader
        dr.Close();
      }
      catch (SqlException SQLexc) {
        global.Logger.ShowQuery("Get composites", sqlCommandStr);
        global.Logger.ShowError(SQLexc.Message);
        // Only SqlException is caught here; the finally block still closes the connection in every
        // case.
        return null;
      }
      finally {
        if (connection != null) {
          if (connection.State == ConnectionState.Open) {
            connection.Close();
          }
        }
      }
      return dtComposites;
    } 
  }
}
