/*
 * Builds one group box that maps the distinct values of one input file column to values of a
 * target dataset column. Callers add input values with AddInputVal and allowed dataset values with
 * AddDatasetVal, then call DrawThyself. DrawThyself stacks one VMInputVal row per input value
 * under three header labels and hands each row the shared DatasetVals list. Values added after
 * drawing stay hidden until DrawThyself runs again.
 */
namespace QUALANIX
	{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;


	// Class to handle one of valus in the input column
	public class VMInputColumn : System.Windows.Forms.UserControl
		{
		private System.Windows.Forms.GroupBox GB;
		public String	 TargetColumn;       // Where the data will map to.
		public int		 InputColumnNumber; // Column in input file
		public string	 InputColumn;       // Name of Input Column
		private System.Windows.Forms.Label InputHeader;
		private System.Windows.Forms.Label OccurrencesHeader;
		private System.Windows.Forms.Label TargetHeader;
		/// <summary>
		/// Passed unchanged, together with warningWhenNoQIValue, to every VMInputVal this column
		/// creates.
		/// </summary>
		private bool errorIfThereIsNoQIValue;
		private string warningWhenNoQIValue;

		/// <summary>
		/// The header labels sit at Y 16 and are 24 pixels tall, so rows start just below them at
		/// 40.
		/// </summary>
		private int startingY = 40; // Start displaying one Input Value at this Y coordinate in group box.

		/// <summary> Arrays of possible values </summary>

		public System.Collections.ArrayList DatasetVals; // The values in the Target Dataset
		public System.Collections.ArrayList InputVals;   // The values in the input source column

		/// <summary> Required designer variable. </summary>
		private System.ComponentModel.Container components = null;

		public VMInputColumn(string TargetColumn, bool errorIfThereIsNoQIValue, string warningWhenNoQIValue, int InputColumnNumber, string InputColumn )
			{
			InitializeComponent ();
			this.TargetColumn = TargetColumn;
			this.InputColumnNumber = InputColumnNumber;
			this.InputColumn = InputColumn;
			this.warningWhenNoQIValue = warningWhenNoQIValue;
			this.errorIfThereIsNoQIValue = errorIfThereIsNoQIValue;

			DatasetVals = new System.Collections.ArrayList (); // List of Dataset_Value objects for the TargetColumn
			InputVals = new System.Collections.ArrayList (); // List of VMValues for the source ( String 'ValueMeaning' , int NumOccurrences )
			}

		/// <summary> Add a value that exists in the input source column. </summary>
		public void AddInputVal ( String inputValue, int numOccurrences, int dataset_value_id )
			{
				VMInputVal v;
				// A negative dataset_value_id means there is no preselected match, so the
				// constructor without an id is used.
				if ( dataset_value_id >= 0 )
				{
                    v = new VMInputVal(inputValue, numOccurrences, dataset_value_id, warningWhenNoQIValue, errorIfThereIsNoQIValue);
				}
				else
				{
                    v = new VMInputVal(inputValue, numOccurrences, warningWhenNoQIValue, errorIfThereIsNoQIValue);
				}

				// Point of Origin gets a 550-pixel drop-down list; every other target column gets
				// 192.
				if ( this.TargetColumn == "Point of Origin" )
				{
					v.MatchValue.DropDownWidth = 550;
				}
				else
				{
					v.MatchValue.DropDownWidth = 192;
				}
			InputVals.Add ( v );
			}

		/// <summary> Add a Dataset Value to the list of allowed options </summary>
		public void AddDatasetVal ( VMQIValue dsv )
			{
			DatasetVals.Add ( dsv );
			}

		/// <summary> Draw the Input Column and its values </summary>
		public void DrawThyself ()
			{
			Point position = new Point ();
			position.X = 1;
			position.Y = this.startingY;
			GB.Text = "  Input: \"" + this.InputColumn + "\" --> Dataset: \"" + this.TargetColumn + "\" ";
			GB.Show ();

			// Draw each of the columns values
			foreach ( VMInputVal v in this.InputVals )
				{
				v.Parent = GB;
				v.Location = position;
				// Aligns each row's controls with the header X positions 8, 82 and 152, so values
				// line up under Input Value, Count and Value Meaning.
				v.SetXCoords ( this.InputHeader.Location.X , this.OccurrencesHeader.Location.X, this.TargetHeader.Location.X ); 
				v.SetDatasetVals ( this.DatasetVals );
				v.Show ();
				// Example: three rows 24 pixels tall each end at Y 112, which makes the group box
				// 122 high and the control 127 high.
				position.Y = position.Y + v.Size.Height;
				}
			// Resize the group box
			GB.Size = new Size ( GB.Width, position.Y + 10);

			// And reize the user control
			this.Size = new Size ( this.GB.Size.Width + 4, this.GB.Size.Height + 5 );
			}

		/// <summary> Clean up any resources being used. </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.GB = new System.Windows.Forms.GroupBox();
			this.TargetHeader = new System.Windows.Forms.Label();
			this.OccurrencesHeader = new System.Windows.Forms.Label();
			this.InputHeader = new System.Windows.Forms.Label();
			this.GB.SuspendLayout();
			this.SuspendLayout();
			// 
			// GB
			// 
			this.GB.Controls.Add(this.TargetHeader);
			this.GB.Controls.Add(this.OccurrencesHeader);
			this.GB.Controls.Add(this.InputHeader);
			this.GB.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.GB.Location = new System.Drawing.Point(2, 0);
			this.GB.Name = "GB";
			this.GB.Size = new System.Drawing.Size(692, 208);
			this.GB.TabIndex = 0;
			this.GB.TabStop = false;
			this.GB.Text = "InputColumn";
			// 
			// TargetHeader
			// 
			this.TargetHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.TargetHeader.ForeColor = System.Drawing.Color.DarkBlue;
			this.TargetHeader.Location = new System.Drawing.Point(152, 16);
			this.TargetHeader.Name = "TargetHeader";
			this.TargetHeader.Size = new System.Drawing.Size(180, 24);
			this.TargetHeader.TabIndex = 2;
			this.TargetHeader.Text = "Value Meaning";
			// 
			// OccurrencesHeader
			// 
			this.OccurrencesHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.OccurrencesHeader.ForeColor = System.Drawing.Color.DarkBlue;
			this.OccurrencesHeader.Location = new System.Drawing.Point(82, 16);
			this.OccurrencesHeader.Name = "OccurrencesHeader";
			this.OccurrencesHeader.Size = new System.Drawing.Size(56, 24);
			this.OccurrencesHeader.TabIndex = 1;
			this.OccurrencesHeader.Text = "Count";
			// 
			// InputHeader
			// 
			this.InputHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.InputHeader.ForeColor = System.Drawing.Color.DarkBlue;
			this.InputHeader.Location = new System.Drawing.Point(8, 16);
			this.InputHeader.Name = "InputHeader";
			this.InputHeader.Size = new System.Drawing.Size(72, 24);
			this.InputHeader.TabIndex = 0;
			this.InputHeader.Text = "Input Value";
			// 
			// VMInputColumn
			// 
			this.Controls.Add(this.GB);
			this.Name = "VMInputColumn";
			this.Size = new System.Drawing.Size(696, 216);
			this.GB.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		}
	}
