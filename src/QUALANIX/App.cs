/*
 * Runs the main window, passing command-line arguments to it only when any were supplied.
 */
using System;
using System.Windows.Forms;

namespace QUALANIX
{
	public class App
	{
		[STAThread]
		static void Main(string[] args)
		{
			if (( args == null ) || ( args.Length == 0 ) )
			{
				Application.Run( new MainWindow() );
				return;
			}

			Application.Run( new MainWindow( args ) );
		}
	}
}
