/*
 * Runs stored SQL statements by index through runSQL, returns a copy of the statement list, and
 * closes the connection, recording the last statement and error for callers.
 */
using System.Data.SqlClient;
using System.Windows.Forms;

namespace Util
{
    public partial class CubeBuilder
    {
        public int runSQLStatement(int stmtNo)
        {
            lastErrorMessage = "";
            lastSQLStatement = "";
            int resultCode = 0;

            // An out-of-range index, e.g. stmtNo equal to nSQLStatements, skips runSQL and returns
            // 1.
            if (stmtNo >= 0 && stmtNo < nSQLStatements)
            {
                lastSQLStatement = SQLStatements[stmtNo];
                resultCode = runSQL(SQLStatements[stmtNo]);
            }
            else
            {
                lastErrorMessage = "Nonexistent SQL Statement Number";
                resultCode = 1;
            }
            return resultCode;
        }
        public string[] getSQLStatements()
        {
            // A new array, so callers can't alter the stored list.
            string[] results = new string[nSQLStatements];
            for (int i = 0; i < nSQLStatements; i++)
            {
                results[i] = SQLStatements[i];
            }
            return results;
        }

        public void Close()
        {
            try
            {
                // Any exception from closing is swallowed, so Close never throws.
                Conn.Close();
            }
            catch
            {
            }
        }
    }
}
