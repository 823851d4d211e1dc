using System;
using System.Text;

namespace QUALANIX
{
	public partial class ReadCSV
	{
		////////////////////////////////////////////////////////////////////////////
		/// <summary>
		/// Split the current line into vals/numvals on the text separator of the
		/// options (comma or tab).  When quotedText is set, a value may be enclosed
		/// in double quotes: separators inside are kept and a doubled quote stands
		/// for one quote.  Values are trimmed; an empty value is null.  Returns false
		/// for an empty row.
		/// </summary>
		////////////////////////////////////////////////////////////////////////////
		private bool GetValsFromLine()
		{
			numvals = 0;
			if (line == null || line.Trim().Length == 0)
				return false;

			char separator = global.options.TextSeparator;
			StringBuilder val = new StringBuilder();
			bool inQuotes = false;
			bool wasQuoted = false;

			for (int i = 0; i <= line.Length; i++)
			{
				if (i == line.Length || (line[i] == separator && !inQuotes))
				{
					if (numvals == vals.Length)
					{
						if (numberOfTimesToShowErrorMessage-- > 0)
							global.Logger.ShowError("Row has more than " + vals.Length + " columns; the rest of the row is ignored: " + line);
						break;
					}
					string v = wasQuoted ? val.ToString() : val.ToString().Trim();
					vals[numvals++] = v.Length == 0 ? null : v;   // an empty value is missing (null), as the other readers give it
					val.Length = 0;
					wasQuoted = false;
				}
				else if (quotedText && line[i] == '"')
				{
					if (inQuotes && i + 1 < line.Length && line[i + 1] == '"')
					{
						val.Append('"');
						i++;
					}
					else
					{
						if (!inQuotes && val.ToString().Trim().Length == 0)
							val.Length = 0;
						inQuotes = !inQuotes;
						wasQuoted = true;
					}
				}
				else if (!(wasQuoted && !inQuotes))
				{
					val.Append(line[i]);
				}
			}

			if (inQuotes && numberOfTimesToShowErrorMessage-- > 0)
				global.Logger.ShowError("Unterminated quoted text in row: " + line);

			// no values left over from a longer row before
			Array.Clear(vals, numvals, vals.Length - numvals);

			return true;
		}
	}
}
