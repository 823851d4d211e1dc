/*
 * One row of the Discharge Hospital Editor (WEditHospitalTable): the editable fields of one
 * discharge_hospital row laid out under that screen's column headings (ID, Name, ZIP, County Name,
 * Region, Discharges, Cost to Charge Ratio, CMS Provider ID). The screen binds cbxCounty and
 * cbxRegion to its county and region lists and sets C2CRatio after construction; it then asks
 * DataChanged and the value getters when it saves the row.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace QUALANIX
{
    public class HospitalEditor : UserControl
    {
        public Label Hospid;
        public TextBox HospName;
        public TextBox Zip;
        public ComboBox cbxCounty;
        public ComboBox cbxRegion;
        private Label Discharges;
        public TextBox C2CRatio;
        private TextBox ProviderID;

        // values the row was created with, to tell whether the user changed it
        private string origName;
        private string origZip;
        private string origFIPS;
        private int origRegionIndex;
        private string origProvId;
        private bool c2cEdited = false;

        public HospitalEditor(string hospid, string name, int discharges, string zip, int regionIndex, string rawFIPS, string provId)
        {
            InitializeComponent();

            origName = Blank(name);
            origZip = (zip == null) ? "" : zip.Trim();
            origFIPS = rawFIPS;
            origRegionIndex = regionIndex;
            origProvId = Blank(provId);

            Hospid.Text = hospid;
            HospName.Text = (name == null) ? "" : name;
            Zip.Text = origZip;
            Discharges.Text = discharges.ToString("#,##0");
            ProviderID.Text = (provId == null) ? "" : provId;

            // the owner sets C2CRatio.Text before the row is shown; only typing counts as a change
            C2CRatio.TextChanged += new EventHandler(C2CRatio_TextChanged);
        }

        private void C2CRatio_TextChanged(object sender, EventArgs e)
        {
            if (C2CRatio.Focused)
                c2cEdited = true;
        }

        // the factor that the screen's autoscaling gave the rows it held when it was first shown
        private static SizeF screenScale = new SizeF(1F, 1F);

        protected override void ScaleCore(float dx, float dy)
        {
            screenScale = new SizeF(dx, dy);
            base.ScaleCore(dx, dy);
        }

        // a row made after its screen was shown (Load From File, Mask, Assign Cost to Charge Ratio)
        // gets that scaling too, so that it lines up with the headings
        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            Form screen = FindForm();
            if (screen != null && screen.Created)
            {
                Point at = Location;
                Scale(screenScale);
                Location = at;
            }
        }

        // trimmed text, or null when empty
        private static string Blank(string s)
        {
            if (s == null) return null;
            s = s.Trim();
            return (s.Length == 0) ? null : s;
        }

        /// <summary> True when any field differs from the values the row was created with. </summary>
        public bool DataChanged()
        {
            return HospitalName() != origName
                || Zip.Text.Trim() != origZip
                || HospstcoStr() != origFIPS
                || RegionIndexInt() != origRegionIndex
                || getProviderID() != origProvId
                || c2cEdited;
        }

        /// <summary> The five digit ZIP code, or null when it is empty or not a number. </summary>
        public string ZipCodeStr()
        {
            string z = Zip.Text.Trim();
            if (z.Length == 0 || z.Length > 5)
                return null;
            foreach (char c in z)
            {
                if (!char.IsDigit(c))
                    return null;
            }
            return z.PadLeft(5, '0');
        }

        public string HospitalName()
        {
            return Blank(HospName.Text);
        }

        /// <summary> FIPS code of the chosen county; the stored code when no county is chosen. </summary>
        public string HospstcoStr()
        {
            if (cbxCounty.SelectedIndex >= 0 && cbxCounty.SelectedValue != null)
                return cbxCounty.SelectedValue.ToString();
            return origFIPS;
        }

        public int RegionIndexInt()
        {
            return cbxRegion.SelectedIndex;
        }

        /// <summary> region_id of the chosen region (call only when RegionIndexInt() is not -1). </summary>
        public int HospitalRegion()
        {
            return Convert.ToInt32(cbxRegion.SelectedValue);
        }

        public double CCRDbl()
        {
            double ccr;
            string s = C2CRatio.Text.Trim();
            if (s.Length == 0)
                return 0.0;
            if (!double.TryParse(s, out ccr))
            {
                global.Logger.ShowError("Invalid cost to charge ratio '" + s + "' for hospital " + Hospid.Text + "; 0 is saved.");
                return 0.0;
            }
            return ccr;
        }

        public string getProviderID()
        {
            return Blank(ProviderID.Text);
        }

        private void InitializeComponent()
        {
            this.Hospid = new System.Windows.Forms.Label();
            this.HospName = new System.Windows.Forms.TextBox();
            this.Zip = new System.Windows.Forms.TextBox();
            this.cbxCounty = new System.Windows.Forms.ComboBox();
            this.cbxRegion = new System.Windows.Forms.ComboBox();
            this.Discharges = new System.Windows.Forms.Label();
            this.C2CRatio = new System.Windows.Forms.TextBox();
            this.ProviderID = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // Hospid
            // 
            this.Hospid.Location = new System.Drawing.Point(0, 2);
            this.Hospid.Name = "Hospid";
            this.Hospid.Size = new System.Drawing.Size(90, 20);
            this.Hospid.TabIndex = 0;
            this.Hospid.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // HospName
            // 
            this.HospName.Location = new System.Drawing.Point(95, 1);
            this.HospName.MaxLength = 50;
            this.HospName.Name = "HospName";
            this.HospName.Size = new System.Drawing.Size(220, 22);
            this.HospName.TabIndex = 1;
            // 
            // Zip
            // 
            this.Zip.Location = new System.Drawing.Point(320, 1);
            this.Zip.MaxLength = 5;
            this.Zip.Name = "Zip";
            this.Zip.Size = new System.Drawing.Size(65, 22);
            this.Zip.TabIndex = 2;
            // 
            // cbxCounty
            // 
            this.cbxCounty.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxCounty.Location = new System.Drawing.Point(390, 0);
            this.cbxCounty.Name = "cbxCounty";
            this.cbxCounty.Size = new System.Drawing.Size(140, 24);
            this.cbxCounty.TabIndex = 3;
            // 
            // cbxRegion
            // 
            this.cbxRegion.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxRegion.Location = new System.Drawing.Point(535, 0);
            this.cbxRegion.Name = "cbxRegion";
            this.cbxRegion.Size = new System.Drawing.Size(140, 24);
            this.cbxRegion.TabIndex = 4;
            // 
            // Discharges
            // 
            this.Discharges.Location = new System.Drawing.Point(680, 2);
            this.Discharges.Name = "Discharges";
            this.Discharges.Size = new System.Drawing.Size(90, 20);
            this.Discharges.TabIndex = 5;
            this.Discharges.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // C2CRatio
            // 
            this.C2CRatio.Location = new System.Drawing.Point(779, 1);
            this.C2CRatio.Name = "C2CRatio";
            this.C2CRatio.Size = new System.Drawing.Size(60, 22);
            this.C2CRatio.TabIndex = 6;
            this.C2CRatio.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // ProviderID
            // 
            this.ProviderID.Location = new System.Drawing.Point(845, 1);
            this.ProviderID.MaxLength = 12;
            this.ProviderID.Name = "ProviderID";
            this.ProviderID.Size = new System.Drawing.Size(90, 22);
            this.ProviderID.TabIndex = 7;
            // 
            // HospitalEditor
            // 
            this.Controls.Add(this.Hospid);
            this.Controls.Add(this.HospName);
            this.Controls.Add(this.Zip);
            this.Controls.Add(this.cbxCounty);
            this.Controls.Add(this.cbxRegion);
            this.Controls.Add(this.Discharges);
            this.Controls.Add(this.C2CRatio);
            this.Controls.Add(this.ProviderID);
            this.Name = "HospitalEditor";
            this.Size = new System.Drawing.Size(940, 24);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
