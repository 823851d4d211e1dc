using System;

namespace QUALANIX
{
	/// <summary>
	/// One allowed value of a QI variable (a dataset_values row) that an input value can be
	/// mapped to on the value-mapping screen. Ids of zero or less are the special choices
	/// (missing, exclude, ...), which are shown by their description alone.
	/// </summary>
	public class VMQIValue
	{
		public int id;
		public string description;

		public VMQIValue(int id, string description)
		{
			this.id = id;
			this.description = description;
		}

		public string DisplayText()
		{
			return id > 0 ? id + " - " + description : description;
		}
	}
}
