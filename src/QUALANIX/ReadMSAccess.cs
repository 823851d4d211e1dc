/*
 * Reads one table of an Access database through OleDb. ReadColumnNamesFromFile returns the table's
 * column names, and LoopThroughFile passes every row as an array of strings to the reading screen.
 * Both open their own connection to the file chosen in the global options and query the table
 * named by the mapping. Progress, truncation and the end of the file are reported to the screen
 * object held by the base class.
 */
using System;
using System.IO;
using System.Data.OleDb;

namespace QUALANIX
{
    public class ReadMSAccess : CFileReader
    {
        public ReadMSAccess(string filename, Mapping mapping, FileReaderScreen screen) :
            base(filename, mapping, screen)
        {
            // Column names come from the reader's field names, not from a data row, so no first
            // row is skipped.
            screen.SkipFirstRow = false;
        }
        
        public override string[] ReadColumnNamesFromFile()
        {
            @global.Logger.Log("Reading column names from MS Access File [" + mapping.AccessTableName + "]");
            // Files ending in .accdb use the ACE provider; any other name uses the Jet provider.
            string dataconnection = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + @global.options.SelectedInputFilename;
            if (@global.options.SelectedInputFilename.EndsWith(".accdb"))
            {
                dataconnection = @"Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + @global.options.SelectedInputFilename + ";Persist Security Info=False;";
            }

            OleDbConnection objConnection = null;
            OleDbCommand objCommand;
            OleDbDataReader objDataReader;
            // The table name is wrapped in brackets with any ']' removed, so it cannot end the
            // bracket early. A null name becomes empty brackets.
            string query = "SELECT * FROM [" + (mapping.AccessTableName ?? "").Replace("]", "") + "]";
            try
            {
                objConnection = new OleDbConnection(dataconnection);
                objConnection.Open();
                objCommand = new OleDbCommand(query, objConnection);
                objDataReader = objCommand.ExecuteReader();
            }
            catch (Exception ex)
            {
                @global.Logger.ShowError("Reading header info for MS Access file", ex);
                if (objConnection != null)
                    objConnection.Close();
                return null;
            }
            // Only the reader's schema is used here; no row is read before the connection is
            // closed.
            string[] cols = new string[objDataReader.FieldCount];
            for (int i = 0; i < objDataReader.FieldCount; i++)
            {
                cols[i] = objDataReader.GetName(i);
            }

            objConnection.Close();
            return cols;
        }

        public override bool LoopThroughFile()
        {
            @global.Logger.Log("Reading MS Access Table [" + mapping.AccessTableName + "]");
            string dataconnection = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + @global.options.SelectedInputFilename;
            if (@global.options.SelectedInputFilename.EndsWith(".accdb"))
            {
                dataconnection = @"Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + @global.options.SelectedInputFilename + ";Persist Security Info=False;";
            }

            OleDbConnection objConnection = null;
            OleDbCommand objCommand;
            OleDbDataReader objDataReader;
            string query = "SELECT * FROM [" + (mapping.AccessTableName ?? "").Replace("]", "") + "]";
            try
            {
                objConnection = new OleDbConnection(dataconnection);
                objConnection.Open();
                objCommand = new OleDbCommand(query, objConnection);
                objDataReader = objCommand.ExecuteReader();
            }
            catch (Exception ex)
            {
                @global.Logger.ShowError("Reading header info for MS Access file", ex);
                if (objConnection != null)
                    objConnection.Close();
                return false;
            }
            // More fields than MAXCOLS are still allowed. The row array keeps the full field
            // count, but positions from MAXCOLS on stay null.
            if (objDataReader.FieldCount > @global.MAXCOLS)
            {
                @global.Logger.ShowError("The file has " + objDataReader.FieldCount +
                    " columns, but this program only supports up to " + @global.MAXCOLS +
                    ".  The extra columns will not be read.");
                screen.someRowsWereTruncated = true;
            }

            FileInfo f = new FileInfo(@global.options.SelectedInputFilename);
            // The file size is reported in kilobytes; for example, a 2,048,000-byte file is
            // reported as 2000.
            screen.SetFileSize(f.Length / 1024);

            // Reading stops on cancel, at the end of the table, or when the row counter reaches
            // MaxLinesToRead; zero means no limit. rowsRead is incremented before each row is
            // handled, so starting from zero the first row reaches ProcessRow as 1.
            try
            {
                while (!CancelPressed && (rowsRead < debug.MaxLinesToRead || debug.MaxLinesToRead == 0) && objDataReader.Read() && ++rowsRead > 0)
                {
                    // Progress is pushed every 1000 rows to limit screen updates, and once more after
                    // the loop with the final count.
                    if (rowsRead % 1000 == 0)
                        screen.SetFileProgress(-1, rowsRead);

                    string[] line = new string[objDataReader.FieldCount];
                    for (int i = 0; i < objDataReader.FieldCount && i < @global.MAXCOLS; i++)
                    {
                        // Database nulls become null strings, keeping them apart from empty text.
                        if (objDataReader.IsDBNull(i))
                            line[i] = null;
                        else
                            line[i] = objDataReader[i].ToString();
                    }

                    screen.ProcessRow(rowsRead, line, line.Length);
                }
                screen.FinishWithFile();
                screen.SetFileProgress(-1, rowsRead);
            }
            finally
            {
                objDataReader.Close();
                objConnection.Close();
            }
            return true;
        }
    }
}
