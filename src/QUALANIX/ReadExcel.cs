/*
 * Reads an Excel workbook through OLE DB. It uses the Jet 4.0 provider by default and the ACE 12.0
 * provider when the selected file ends in .xlsx, and in both cases sets HDR=NO so the sheet's
 * first row comes back as ordinary data. ReadColumnNamesFromFile returns that first row as column
 * names. LoopThroughFile reopens the sheet, records the provider type of each mapped column, then
 * passes rows to the screen for staging. Both methods log OLE DB errors and close the connection
 * in finally.
 */
using System;
using System.Data.OleDb;
using System.IO;

namespace QUALANIX
{
	public class ReadExcel : CFileReader 
	{
		int maxOccupiedCol;  // non-blank cells in the longest row
		int maxOccupiedRow;  // non-blank cells in the longest column

		/**
		 * The first row of an Excel sheet is skipped when staging.
		 **/
		public ReadExcel(String filename, Mapping mapping, FileReaderScreen screen) : base(filename, mapping, screen) 
		{
			screen.SkipFirstRow = true;
		}

		/**
		 * Reads the first row in the excel file.
		 */
		public override String[] ReadColumnNamesFromFile() 
		{
			string connStr;
			String query;

			connStr = "Provider=Microsoft.Jet.OLEDB.4.0;" +
				@"Data Source=" + @global.options.SelectedInputFilename + ";" + @"Extended Properties=""Excel 8.0;IMEX=1;HDR=NO;""";
			if (@global.options.SelectedInputFilename.EndsWith(".xlsx", StringComparison.OrdinalIgnoreCase)) {
				connStr = "Provider=Microsoft.ACE.OLEDB.12.0;" +
					@"Data Source=" + @global.options.SelectedInputFilename + ";" + @"Extended Properties=""Excel 12.0;IMEX=1;HDR=NO;""";
			}
			
			OleDbConnection conn = null;  
			OleDbCommand cmd;  
			OleDbDataReader rdr = null; 

			try {  
				//for excel
				conn = new OleDbConnection( connStr );
				conn.Open();

				// The sheet name is bracketed with any ']' doubled so it stays one identifier; a
				// null name becomes "[]".
				query = "SELECT * FROM ["+(mapping.ExcelSheetName ?? "").Replace("]", "]]")+"]";
				cmd = new OleDbCommand(query, conn);  
				rdr = cmd.ExecuteReader();  				

				FileInfo fi = new FileInfo (@global.options.SelectedInputFilename);

				// An empty sheet returns null, the same result as an OLE DB failure.
				if ( ! rdr.Read()  ) {
					@global.Logger.Log("Unable to open Excel file to read the first row");				
					return null;
				}

				// Length is the smaller of FieldCount and MAXCOLS; for example, 12 fields with
				// MAXCOLS 10 gives 10 names and the extra columns are dropped.
				String[] retVal = new String[ rdr.FieldCount <= @global.MAXCOLS ? rdr.FieldCount : @global.MAXCOLS];
				for ( int j = 0; j < rdr.FieldCount && j < @global.MAXCOLS; j++ ) {
					// Blank header cells stay null in the result.
					if ( rdr.IsDBNull(j) ) {
						retVal[j]=null;
					} else {
						retVal[j] = rdr[j].ToString();
					}
				}
				rdr.Close();

				return retVal;
			}
			catch (OleDbException e) {
				@global.Logger.Log(e.ToString());
				return null;
			}
			finally {
				if ( (conn != null) && (conn.State == System.Data.ConnectionState.Open) ) conn.Close();  
			}
		}

		/**
		 * Loops through the excel file, trying to read *MAXNUM* rows from the file, and
		 * staging them in the database.
		 */
		public override bool LoopThroughFile() 
		{
			string connStr;
			String query;

			connStr = "Provider=Microsoft.Jet.OLEDB.4.0;" +
				@"Data Source=" + @global.options.SelectedInputFilename + ";" + @"Extended Properties=""Excel 8.0;IMEX=1;HDR=NO;""";
			if (@global.options.SelectedInputFilename.EndsWith(".xlsx", StringComparison.OrdinalIgnoreCase)) {
				connStr = "Provider=Microsoft.ACE.OLEDB.12.0;" +
					@"Data Source=" + @global.options.SelectedInputFilename + ";" + @"Extended Properties=""Excel 12.0;IMEX=1;HDR=NO;""";
			}

			OleDbConnection conn = null;  
			OleDbCommand cmd;  
			OleDbDataReader rdr; 

			try {  
				conn = new OleDbConnection( connStr );
				conn.Open();

				query = "SELECT * FROM ["+(mapping.ExcelSheetName ?? "").Replace("]", "]]")+"]";
				cmd = new OleDbCommand(query, conn);  
				rdr = cmd.ExecuteReader();  				
				GetColumnInputDatatypes(rdr);

				FileInfo fi = new FileInfo (@global.options.SelectedInputFilename);
				screen.SetFileSize( fi.Length/1024 );

				// Checks run in order: cancel, then the debug limit (0 means unlimited), then
				// Read; rowsRead is incremented only after a successful Read, and the > 0 test
				// just lets that increment sit in the condition.
				while ( !CancelPressed && ( (rowsRead < debug.MaxLinesToRead) || (debug.MaxLinesToRead == 0) ) && rdr.Read() && (++rowsRead > 0) ) {
					// Progress is reported every 1000 rows, with the final count sent after the
					// loop.
					if ((rowsRead % 1000) == 0) screen.SetFileProgress( -1, rowsRead );
					// Unlike the header read, data rows are not capped at MAXCOLS.
					String[] cellsInRow = new String[rdr.FieldCount];
					int cells=0;
					for ( int i= 0; i < rdr.FieldCount; i++ ) {
						if ( rdr.IsDBNull(i) ) {
							cellsInRow[i] = null;
						} else {
							String t = rdr[i].ToString();
							// Empty text and a lone "." count as blank cells.
							if ( t.Equals("") || t.Equals(".") ) {
								cellsInRow[i] = null;
							} else {
								cellsInRow[i] = rdr[i].ToString();
								cells++;
							}
						}
					}
					// Rows with no non-blank cells go to emptyRowsRead instead of being processed,
					// but they are still counted in rowsRead.
					if (cells>0) screen.ProcessRow(rowsRead, cellsInRow, cellsInRow.Length);
					else screen.emptyRowsRead++;
				}
				screen.FinishWithFile();
				screen.SetFileProgress( -1, rowsRead );
				return true;
			}
			catch (OleDbException e) {
				@global.Logger.Log(e.ToString());
				return false;
			}
			finally {
				if ( (conn != null) && (conn.State == System.Data.ConnectionState.Open) ) conn.Close();  
			}
		}

		/// <summary>
		/// Sets inputDataType from the provider's type name only for columns inside screen.columns
		/// that exist and have a mapping; does nothing when screen or its columns are null.
		/// </summary>
		public override void GetColumnInputDatatypes(OleDbDataReader rdr) {
			if (screen != null && screen.columns != null) {
				@global.Logger.Log("Getting column data types for " + rdr.FieldCount + " columns.");
				for (int i = 0; i < rdr.FieldCount; i++) {
					if (i < screen.columns.Length && screen.columns[i] != null && screen.columns[i].hasMapping) {
						screen.columns[i].inputDataType = rdr.GetDataTypeName(i);
					}
				}
			}
		}
	}
}
