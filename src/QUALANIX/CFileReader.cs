using System;
using System.Windows.Forms;

namespace QUALANIX
{
	/// <summary>
	/// this class basically takes any kind of input (comma delimited, excel etc. and reads
	/// them using a standardized mechanism.  
	/// </summary>

    public abstract class CFileReader
    {
        protected bool CancelPressed;                               // Did the user hit the cancel button?
		protected FileReaderScreen screen;							// the screen to update
		protected int rowsRead;	
	    protected Mapping mapping;
	    protected string filename;
	    protected long fileSizeInBytes;

		/// <summary>
		/// good for top of mapping window
		/// </summary>
        public abstract string[] ReadColumnNamesFromFile();

		/// <summary>
		/// start and stop the process and update the progress bar
		/// </summary>
        public abstract Boolean LoopThroughFile();

	    public CFileReader(string filename, Mapping mapping,FileReaderScreen screen)
	    {
		    this.filename = filename;
		    this.mapping = mapping;
		    this.screen = screen;
	    }

        /// <summary>
        /// Mark this process as needing to be cancelled.
        /// </summary>
        public void Cancel()
        {
            CancelPressed = true;
        }

        /// <summary>
        /// ADO.Net doesn't know that a field in a spreadsheet is text. Readers can override this
        /// to go through the column names looking for ones that we anticipate need to be text.
        /// </summary>
        /// <param name="rdr">OleDbDataReader to fix</param>
        public virtual void GetColumnInputDatatypes(System.Data.OleDb.OleDbDataReader rdr)
        {
        }
    }
}
