/*
 * Builds a fixed 764 by 30 strip of report controls. The export buttons are anchored left; the
 * previous, next, cancel and help buttons are anchored right; the NowShowing label sits between
 * them. The controls are public fields with no event handlers attached here, so the hosting screen
 * wires their Click events and sets the label text.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace QUALANIX
{
	public class ReportButtons : System.Windows.Forms.UserControl
	{
		public System.Windows.Forms.Button HelpBtn;
		public System.Windows.Forms.Button CancelBtn;
        public System.Windows.Forms.Button NextBtn;
		public System.Windows.Forms.Button BackBtn;
        public System.Windows.Forms.Button ExportSelected;
		public System.Windows.Forms.Button ExportAllBtn;
		public System.Windows.Forms.Label NowShowing;
	
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

	
		public ReportButtons()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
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
            this.HelpBtn = new System.Windows.Forms.Button();
            this.CancelBtn = new System.Windows.Forms.Button();
            this.NextBtn = new System.Windows.Forms.Button();
            this.BackBtn = new System.Windows.Forms.Button();
            this.ExportSelected = new System.Windows.Forms.Button();
            this.ExportAllBtn = new System.Windows.Forms.Button();
            this.NowShowing = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // HelpBtn
            // 
            this.HelpBtn.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.HelpBtn.Location = new System.Drawing.Point(680, 4);
            this.HelpBtn.Name = "HelpBtn";
            this.HelpBtn.Size = new System.Drawing.Size(77, 23);
            this.HelpBtn.TabIndex = 0;
            this.HelpBtn.Text = "Help";
            // 
            // CancelBtn
            // 
            this.CancelBtn.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.CancelBtn.Location = new System.Drawing.Point(604, 4);
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.Size = new System.Drawing.Size(77, 23);
            this.CancelBtn.TabIndex = 0;
            this.CancelBtn.Text = "Cancel";
            // 
            // NextBtn
            // 
            this.NextBtn.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.NextBtn.Location = new System.Drawing.Point(500, 4);
            this.NextBtn.Name = "NextBtn";
            this.NextBtn.Size = new System.Drawing.Size(96, 23);
            this.NextBtn.TabIndex = 0;
            this.NextBtn.Text = "Next Page >";
            // 
            // BackBtn
            // 
            this.BackBtn.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.BackBtn.Location = new System.Drawing.Point(396, 4);
            this.BackBtn.Name = "BackBtn";
            this.BackBtn.Size = new System.Drawing.Size(104, 23);
            this.BackBtn.TabIndex = 0;
            this.BackBtn.Text = "< PreviousPage";
            // 
            // ExportSelected
            // 
            this.ExportSelected.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.ExportSelected.Location = new System.Drawing.Point(92, 4);
            this.ExportSelected.Name = "ExportSelected";
            this.ExportSelected.Size = new System.Drawing.Size(96, 23);
            this.ExportSelected.TabIndex = 1;
            this.ExportSelected.Text = "Export Selected";
            // 
            // ExportAllBtn
            // 
            this.ExportAllBtn.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.ExportAllBtn.Location = new System.Drawing.Point(4, 4);
            this.ExportAllBtn.Name = "ExportAllBtn";
            this.ExportAllBtn.Size = new System.Drawing.Size(84, 23);
            this.ExportAllBtn.TabIndex = 2;
            this.ExportAllBtn.Text = "Export All";
            // 
            // NowShowing
            // 
            this.NowShowing.BackColor = System.Drawing.Color.AliceBlue;
            this.NowShowing.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.NowShowing.Location = new System.Drawing.Point(252, 4);
            this.NowShowing.Name = "NowShowing";
            this.NowShowing.Size = new System.Drawing.Size(104, 20);
            this.NowShowing.TabIndex = 3;
            this.NowShowing.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ReportButtons
            // 
            this.BackColor = System.Drawing.Color.LightSteelBlue;
            this.Controls.Add(this.NowShowing);
            this.Controls.Add(this.ExportAllBtn);
            this.Controls.Add(this.ExportSelected);
            this.Controls.Add(this.BackBtn);
            this.Controls.Add(this.NextBtn);
            this.Controls.Add(this.CancelBtn);
            this.Controls.Add(this.HelpBtn);
            this.Name = "ReportButtons";
            this.Size = new System.Drawing.Size(764, 30);
            this.ResumeLayout(false);

		}
		#endregion
	}

}
