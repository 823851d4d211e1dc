/*
 * Builds the wizard's step list at run time as a column of labels under a fixed title. Heading and
 * the two item methods share a single position cursor, labelLoc, which moves down with every label
 * added. Labels therefore appear in the order the methods are called. Items are numbered from the
 * count of items already added, and headings do not count toward that numbering. Nothing is ever
 * removed, so the whole list has to be built in display order.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace QUALANIX
{
	/// <summary>
	/// Summary description for WizardProgress.
	/// </summary>
	public class GWizardProgress : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label TitleLabel;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

        /// <summary>
        /// Holds only the item labels, not the headings; its Count supplies the next item number.
        /// </summary>
        private ArrayList items = new ArrayList();
        /// <summary>
        /// Vertical step after each label, in pixels; headings also get HeadingYSpacing added
        /// before they are placed.
        /// </summary>
        private int YSpacing = 22;
        private int HeadingYSpacing = 12;
        /// <summary>
        /// Where the next label goes. It is shared by all three adding methods and starts below the
        /// title at Y 32.
        /// </summary>
        private Point labelLoc = new Point(3, 32 );
        private Size labelsize = new Size( 150, 19 );
        
        private Font HeadingFont = new Font( "Impact", 8.0f, FontStyle.Underline );
        private Font ItemFont    = new Font( "Impact", 9.0f, FontStyle.Regular );
        private Color HeadingColor = Color.SlateBlue;
        private Color SelectedColor = Color.DarkRed;
        private Color ItemColor = Color.DarkSlateBlue;

        public GWizardProgress()
        {
            InitializeComponent();
            // Runs after InitializeComponent, so it replaces the designer's title font and colour.
            TitleLabel.Font = new Font( "Impact", 10.0f, FontStyle.Underline, GraphicsUnit.Point, ((System.Byte)(0)));
            TitleLabel.ForeColor = HeadingColor;
        }

		public void Heading( string text )
		{
			System.Windows.Forms.Label lab 	= new System.Windows.Forms.Label() ;
			// A heading gets extra space above it. Starting from Y 32, the heading lands at 44 and
			// the next label at 66.
			labelLoc.Y += HeadingYSpacing;
			lab.Size	= labelsize;
			lab.ForeColor = HeadingColor;
			lab.Font = HeadingFont;
			lab.Text	= text;
			lab.Parent	= this;
			lab.Show();
			// The location is set after Show. Because labelLoc is a struct, the label receives a
			// copy, and the later increment does not move this label.
			lab.Location	= labelLoc;
			labelLoc.Y		+= YSpacing;
		}

		public void MenuItem( string text )
		{
			System.Windows.Forms.Label lab = new System.Windows.Forms.Label();
			lab.Size			= labelsize;
			// The number comes from items added so far, so after two items this text reads "3. "
			// followed by the text.
			lab.Text			= ( items.Count + 1 )+ ". " + text;
			lab.Parent			= this;
			lab.Show();
			lab.Location		= labelLoc;
			lab.ForeColor		= ItemColor;
			lab.Font			= ItemFont;
			items.Add( lab );
			labelLoc.Y			+= YSpacing;
		}

		/// <summary>
		/// Same as MenuItem except for SelectedColor, which sets this step apart from the others.
		/// It still takes the next number.
		/// </summary>
		public void MenuItemHighlighted( string text )
		{
			System.Windows.Forms.Label lab = new System.Windows.Forms.Label();
			lab.Size			= labelsize;
			lab.Text			= ( items.Count + 1 )+ ". " + text;
			lab.Parent			= this;
			lab.Show();
			lab.Location		= labelLoc;
			lab.ForeColor		= SelectedColor;
			lab.Font			= ItemFont;
			items.Add( lab );
			labelLoc.Y			+= YSpacing;
		}


		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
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
            this.TitleLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // TitleLabel
            // 
            this.TitleLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TitleLabel.ForeColor = System.Drawing.Color.Navy;
            this.TitleLabel.Location = new System.Drawing.Point(16, 8);
            this.TitleLabel.Name = "TitleLabel";
            this.TitleLabel.TabIndex = 0;
            this.TitleLabel.Text = "Wizard Screens";
            // 
            // GWizardProgress
            // 
            this.BackColor = System.Drawing.Color.LightSteelBlue;
            this.Controls.Add(this.TitleLabel);
            this.Name = "GWizardProgress";
            this.Size = new System.Drawing.Size(136, 296);
            this.ResumeLayout(false);

		}
		#endregion
	}
}
