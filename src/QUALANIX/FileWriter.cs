/*
 * Runs a query on the given connection and writes the result to a file as comma-separated lines
 * after the supplied header lines, replacing any existing file. It returns false when the query
 * yields no rows or when a SQL or IO error occurs. Its finally block closes the reader and then
 * the connection, including a connection the caller passed in already open.
 */
namespace QUALANIX
	{
	using System;
	using System.Data;
	using System.Windows.Forms;
	using System.Collections;
	using System.IO;
	using System.Data.SqlClient;
	using System.Globalization;

	public class FileWriter
		{
		public FileWriter ()
			{}

		private static string CsvField ( string value )
			{
			if ( value.IndexOfAny ( new char[] { ',', '"', '\r', '\n' } ) < 0 )
				return value;
			return "\"" + value.Replace ( "\"", "\"\"" ) + "\"";
			}


		/// <summary>
		/// Executes the specified query and saves it to filename as .csv, with the header
		/// lines given.
		/// </summary>

		public static bool WriteFileFromQuery ( SqlConnection conn, string query, ArrayList headerLines, string filename)
			{
			StreamWriter f = null;
			SqlCommand cmd = null;
			bool returnStatus=true;
			SqlDataReader res=null;

			try
				{
				int i;
				long counter;
				String oneRow;
				if ( conn.State != System.Data.ConnectionState.Open )
					{
					conn.Open ();
					}
				f = new StreamWriter (filename, false);
				// Copy lines from header to beginning of file
				foreach ( String s in headerLines )
					f.WriteLine ( s);
				cmd = new SqlCommand ( query, conn );
				res = cmd.ExecuteReader ();
				counter = 0;
				// read the first row into a String
				while ( res.Read () )
					{
					oneRow = "";
					// A null in the first column leaves the line starting with an empty field;
					// each later null adds a bare comma, so every line has the same number of
					// fields.
					if ( !res.IsDBNull (0) )
						{
						oneRow += CsvField ( res[0].ToString () );
						}
					for ( i=1; i < res.FieldCount; i++ ) // Concat second and remaining field
						{
						if ( res.IsDBNull (i) ) // we have a Null field
							{
							oneRow += ","; 
							}
						else if ( res.GetDataTypeName (i) == "real" )
							{
							oneRow += "," + ((float) res[i]).ToString ("F6", CultureInfo.InvariantCulture);
							}
						else
							{
							oneRow += "," +  CsvField ( res[i].ToString() );
							}
						}
					// Write the row to the file
					f.WriteLine ( oneRow );
					 counter++;
					}
				if ( f != null ) 
					f.Close ();
				f = null;
				// With zero rows the file still holds the header lines, but the method returns
				// false.
				if ( counter == 0 )
					{
					@global.Logger.Log ("No rows to write to file " + filename);
					returnStatus = false;
					}
				else
					@global.Logger.Log ("Saved " + counter + " records to '" + filename + "'");
				} // end of try
			catch ( SqlException e )
				{
				@global.Logger.Log ("Failed to save file.  (see log)");
				if ( conn != null && conn.State == System.Data.ConnectionState.Open )  // Free the connection
					{
					conn.Close ();
					}
				if ( f != null ) f.Close ();
				@global.Logger.ShowError ( e );
				returnStatus = false; // return false - for error.
				} // end of catch ( SqlError e )
			catch ( System.IO.IOException ioe )
				{
				// Other exception types reach the caller after the finally block has closed the
				// reader, connection and file.
				@global.Logger.ShowError ( ioe );
				returnStatus = false; // we got an IO exception.
				}
			finally
				{
				if ( res != null && !res.IsClosed ) // Close this or conn will not close.
					{
					res.Close ();
					}
				if ( conn != null && conn.State == System.Data.ConnectionState.Open )
					{
					conn.Close ();
					}
				if ( f != null )
					{
					f.Close ();
					}
				}  // end of finally
			return returnStatus;
			} // end of write function
		} // end of FileWriter object
	}
