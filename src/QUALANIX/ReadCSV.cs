using System;
using System.IO;

namespace QUALANIX
{
	////////////////////////////////////////////////////////////////////////////
	/// <summary>
	/// This class reads CSV (comma-separated value) files from QUALANIX, as
	/// well as other more exotic CSV file types, especially
	/// those with delimited strings.  String delimiters are usually
	/// double quotes (") for both starting and ending a string.
	/// </summary>
	////////////////////////////////////////////////////////////////////////////
	public partial class ReadCSV : CFileReader
	{
		private string line;
		private string[] vals;
		private int numvals;
		private bool quotedText;

		/// <summary>
		/// we don't want to overload the user with message boxes of errors while reading the
		/// file.  we'll display the first 25 times and silently eat the rest.
		/// </summary>
		private int numberOfTimesToShowErrorMessage = 25;

		////////////////////////////////////////////////////////////////////////////
		/// <summary>
		/// Constructor.
		/// </summary>
		////////////////////////////////////////////////////////////////////////////
		public ReadCSV( string filename, Mapping mapping, FileReaderScreen screen )
			: base( filename, mapping, screen )
		{
			vals = new string[global.MAXCOLS];

			quotedText = mapping.quoteDelimitedStrings;
			screen.SkipFirstRow = mapping.firstRowIsColumnHeadings;
		}

		////////////////////////////////////////////////////////////////////////////
		/// <summary>
		/// Read the column names from the first line of the input file, returning
		/// them in an array of type string.
		/// </summary>
		////////////////////////////////////////////////////////////////////////////
		public override string[] ReadColumnNamesFromFile()
		{
			//
			// with CSV files we can read the column names from the file.
			// the column names (or titles) are patched up with the actual columns
			// later, but we always need to enter the file select screen with
			// something, so fill out the list.
			//
			StreamReader sr = null;
				
			try
			{
				global.Logger.Log( "Reading column names from the first row in the file" );

				//
				// assumption:
				//    we've selected a valid file (done with wizard prog )
				//
				sr = new StreamReader(global.options.SelectedInputFilename);
					
				line = sr.ReadLine();

				if (line == null)
				{
					//
					// sometimes files are empty or contain nothing but a blank string.
					// Alert the user and tell the caller that we didn't work out.
					//
					global.Logger.Log( "The file is empty" );
					screen.Buttons.DisableNext( "The file is empty or unreadable.  Please select a diffent file." );
					return null;
				}

				GetValsFromLine();
						
				global.Logger.Log( "Read " + numvals + " values from first row." );

				//
				// allocate a string array and copy all the strings into it.
				//
				return GetValsStringArray();

			}
			catch (IOException ex)
			{
				global.Logger.ShowError("IO Error reading input file", ex);
				screen.ShowError(ex.Message);

				screen.Buttons.DisableNext("Error reading input file.\nPlease select another file.");
				return null;
			}
			catch (Exception ex)
			{
				global.Logger.ShowError("Other error reading input file", ex);
				screen.ShowError(ex.Message);
				
				screen.Buttons.DisableNext("Error reading input file.\nPlease select another file.");
				return null;
			}
			finally
			{
				if (sr != null)
					sr.Close();
			}
		}

		////////////////////////////////////////////////////////////////////////////
		/// <summary>
		/// Allocate a string array and copy all the strings into it.
		/// </summary>
		////////////////////////////////////////////////////////////////////////////
		private string[] GetValsStringArray() 
		{
			string[] values = new string[numvals];
			for (int i = 0; i < numvals; i++)
			{
				values[i] = vals[i];
			}

			return values;
		}

		////////////////////////////////////////////////////////////////////////////
		/// <summary>
		/// Loop through the entire file and pass each row to the screen
		/// for processing.
		/// </summary>
		////////////////////////////////////////////////////////////////////////////
		public override bool LoopThroughFile()
		{
			//
			// count the bytes read so we can post a nice progress bar.  But
			// it's actually not accurate.  See below for how we estimate the progress
			//
			long bytesRead = 0;
				
			global.Logger.Log( "Reading Text File " + (global.options.TextSeparator == ',' ? "(CSV)" : "(tab delimited)" ));

			//
			// Now actually read the file.
			//
			StreamReader sr = null;

			try
			{
				//
				// Open the file so we can get a File length upfront.
				//
				sr = new StreamReader( File.OpenRead( global.options.SelectedInputFilename ));

				fileSizeInBytes = sr.BaseStream.Length;
				screen.SetFileSize( fileSizeInBytes / 1024 );

				global.Logger.Log("File is " + fileSizeInBytes + " characters." );

        				///////////////////////////////////////////////////
				//  Main Loop.  Go through the file, line by line//
				///////////////////////////////////////////////////
				while ( !CancelPressed && ( line = sr.ReadLine() ) != null && (screen.maxRowsToRead == 0 || rowsRead < screen.maxRowsToRead) )
				{
					rowsRead++;

					//
					// estimate the bytes read from the line length plus the line break
					//
		                			bytesRead += line.Length + 2;
				                			
					//
					// how we're counting is a just rough estimate.
					//
					if (rowsRead % 1000 == 0)
		                			{
						screen.SetFileProgress(bytesRead / 1024, rowsRead);
					}

					//////////////////////////////////////////
					//// Get Vals from Line->fills vals  //////
	               		 			////////////////////////////////////////////////
		                			if ( GetValsFromLine() )
		                			{
						screen.ProcessRow(rowsRead, vals, numvals);
		                			}
						else
						{
							//
							// empty rows are counted and skipped
							//
							screen.emptyRowsRead++;
						}
				} // while
                			/////////////////////
                			//
               	 		// finish it up //
                			//
                			////////////////////

				sr.Close();
				sr = null;

				global.Logger.Log( "Read " + bytesRead + " characters from file, total of " + rowsRead + " rows" );

				if (screen.emptyRowsRead > 0)
				{
						global.Logger.Log( "Skipped " + screen.emptyRowsRead + " empty rows.");
				}


				//
				// make sure progress bar gets to 100%
				//
				screen.SetFileProgress( bytesRead / 1024, rowsRead );

				screen.FinishWithFile();
				
				//
				// see if we read anything at all
				//   
				if (rowsRead == 0)
				{
					screen.Buttons.DisableNext("Could not read any rows from the input file.  Please go back and select a different file.");
					return false;
				}

				return true;
			}
			catch ( IOException ex )
			{
				global.Logger.ShowError( "Error reading input file", ex );

				screen.Buttons.DisableNext( "Error reading input file.\nPlease select another file." );
				return false;
			}
			finally
			{
				if ( sr != null )
					sr.Close();
			}
		} // end LoopThroughFile
		
	} // end class ReadCSV
} // namespace QUALANIX
