// Stand-in for the outside data-access helper library (Microsoft.ApplicationBlocks.Data.SqlHelper and
// its two copies in the CPHRE and ZENVITRA .DataApplicationBlock namespaces), which is not shipped.
// It has only the members the program calls, and does the real work through System.Data.SqlClient.
using System.Data;
using System.Data.SqlClient;

namespace Microsoft.ApplicationBlocks.Data
{
    public class SqlHelper
    {
        protected SqlHelper() { }

        // Runs the command on the given connection (opened here if it is closed, and then closed again)
        // and returns its result sets.
        public static DataSet ExecuteDataset(SqlConnection connection, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
        {
            bool mustClose;
            using (SqlCommand cmd = PrepareCommand(connection, commandType, commandText, commandParameters, out mustClose))
            {
                try
                {
                    DataSet ds = new DataSet();
                    using (SqlDataAdapter da = new SqlDataAdapter(cmd))
                    {
                        da.Fill(ds);
                    }
                    return ds;
                }
                finally
                {
                    cmd.Parameters.Clear();
                    if (mustClose)
                        connection.Close();
                }
            }
        }

        // Runs the command on the given connection and returns the number of rows affected.
        public static int ExecuteNonQuery(SqlConnection connection, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
        {
            bool mustClose;
            using (SqlCommand cmd = PrepareCommand(connection, commandType, commandText, commandParameters, out mustClose))
            {
                try
                {
                    return cmd.ExecuteNonQuery();
                }
                finally
                {
                    cmd.Parameters.Clear();
                    if (mustClose)
                        connection.Close();
                }
            }
        }

        private static SqlCommand PrepareCommand(SqlConnection connection, CommandType commandType, string commandText, SqlParameter[] commandParameters, out bool mustClose)
        {
            mustClose = connection.State != ConnectionState.Open;
            if (mustClose)
                connection.Open();
            SqlCommand cmd = new SqlCommand(commandText, connection);
            cmd.CommandType = commandType;
            if (commandParameters != null)
            {
                foreach (SqlParameter p in commandParameters)
                {
                    if (p != null)
                        cmd.Parameters.Add(p);
                }
            }
            return cmd;
        }
    }
}

namespace CPHRE.DataApplicationBlock
{
    public class SqlHelper : Microsoft.ApplicationBlocks.Data.SqlHelper
    {
        protected SqlHelper() { }
    }
}

namespace ZENVITRA.DataApplicationBlock
{
    public class SqlHelper : Microsoft.ApplicationBlocks.Data.SqlHelper
    {
        protected SqlHelper() { }
    }
}
