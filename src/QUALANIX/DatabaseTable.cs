using System;
using System.Data.SqlClient;

namespace QUALANIX
{
    public class DatabaseTable
    {
        private SqlConnection conn;         // DB connection

        // message to return
        public string lastErrorMessage;    // last message from an executed command
        public string TableName;           // name of the tablein DB
        public string CreateStmt;          // CREATE statement for the table

        public DatabaseTable(SqlConnection c)
        {
            // get a connection
            conn = c;
        }

        public bool MakeOrClearTable(string TableName, string CreateStmt)
        // creates the table, or empties it if it already exists.
        {
            // TableName: name of the table /CreateStmt: CREATE statement for the new table
            try
            {
                SqlCommand cdCmd = null;
                //si la table existe, la vider
                if (hasTable(TableName))
                {
                    cdCmd = new SqlCommand("TRUNCATE TABLE [" + TableName.Replace("]", "]]") + "]", this.conn);
                    cdCmd.ExecuteNonQuery();
                }
                //sinon create
                else
                {
                    cdCmd = new SqlCommand(CreateStmt, this.conn);
                    cdCmd.ExecuteNonQuery();
                }
            }
            catch(Exception err)
            {
                this.lastErrorMessage = err.ToString();
                return false;
            }
            return true;
            
        }
        /// <summary>
        /// check if the table currently exists in Database
        /// </summary>
        /// <param name="table"></param>
        /// <returns>true or false that the table currently exists</returns>
        private bool hasTable(string table)
        {
            int nbTable = 0;
            string cmd = "select case when sum(1) is null then 0 else sum(1) end from sysobjects where sysobjects.name=@tableName and sysobjects.xtype = 'U'";
            SqlCommand tableCmd = new SqlCommand(cmd, this.conn);
            tableCmd.Parameters.AddWithValue("@tableName", (object)table ?? DBNull.Value);
            tableCmd.CommandTimeout = 600;
            try
            {
                nbTable = (int)tableCmd.ExecuteScalar();
            }
            catch (Exception err)
            {
                this.lastErrorMessage = err.ToString();
                nbTable = 0;//pour retourner false au niveau du if
            }

            return nbTable > 0;
        }

    }

}
