/*
 * Shows one row per observed input code: the code, how many times it occurred, a drop-down of
 * dataset values to map it to, and a warning label. The caller builds the row, may place the
 * columns with SetXCoords, then fills the drop-down with SetDatasetVals, which also preselects a
 * value. Every selection change reruns DoWarning, which recolours the row and sets the warning
 * text. MatchedValueId reads the chosen value back by index into DSValues, which stays in step
 * with the drop-down items.
 */
using System;
using System.Collections;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;

namespace QUALANIX
{
    public class VMInputVal : System.Windows.Forms.UserControl
    {
        #region Designer

        private System.Windows.Forms.Label showInputVal;
        private System.Windows.Forms.Label Occurrences;
        public ComboBox MatchValue;

        private System.Windows.Forms.Label UserWarning;

        private System.ComponentModel.Container components;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.showInputVal = new System.Windows.Forms.Label();
            this.Occurrences = new System.Windows.Forms.Label();
            this.MatchValue = new System.Windows.Forms.ComboBox();
            this.UserWarning = new System.Windows.Forms.Label();
            this.SuspendLayout();

            this.showInputVal.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.showInputVal.ForeColor = System.Drawing.Color.Brown;
            this.showInputVal.Location = new System.Drawing.Point(6, 0);
            this.showInputVal.Name = "showInputVal";
            this.showInputVal.Size = new System.Drawing.Size(72, 23);
            this.showInputVal.TabIndex = 0;
            this.showInputVal.Text = "colname";
            this.showInputVal.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            this.Occurrences.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Occurrences.Location = new System.Drawing.Point(80, 0);
            this.Occurrences.Name = "Occurrences";
            this.Occurrences.Size = new System.Drawing.Size(56, 23);
            this.Occurrences.TabIndex = 1;
            this.Occurrences.Text = "9999999";
            this.Occurrences.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            this.MatchValue.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.MatchValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MatchValue.Location = new System.Drawing.Point(150, 0);
            this.MatchValue.Name = "MatchValue";
            this.MatchValue.Size = new System.Drawing.Size(180, 23);
            this.MatchValue.TabIndex = 3;
            this.MatchValue.SelectedIndexChanged += new System.EventHandler(this.MatchValue_SelectedIndexChanged);

            this.UserWarning.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.UserWarning.Location = new System.Drawing.Point(340, 3);
            this.UserWarning.Name = "UserWarning";
            this.UserWarning.Size = new System.Drawing.Size(342, 17);
            this.UserWarning.TabIndex = 4;
            this.UserWarning.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

            this.Controls.Add(this.UserWarning);
            this.Controls.Add(this.MatchValue);
            this.Controls.Add(this.Occurrences);
            this.Controls.Add(this.showInputVal);
            this.Name = "VMInputVal";
            this.Size = new System.Drawing.Size(684, 24);

            this.ResumeLayout(false);
        }
        #endregion



        /// <summary>
        /// Sets the preselected id after the other constructor has run. It must be set before
        /// SetDatasetVals is called, because only that call uses it to pick the selected item.
        /// </summary>
        public VMInputVal(string inputValue, int numOccurrences, int matchedToDatasetValueId, string warningMessage, bool errorIfEmpty)
            : this(inputValue, numOccurrences, warningMessage, errorIfEmpty)
        {
            this.matchedToDatasetValueId = matchedToDatasetValueId;
        }

        private const int charsPerLine = 10;
        public string inputValue;
        public int numOccurrences;
        public int matchedToDatasetValueId = -1;
        public string warningMessage = "";
        /// <summary>
        /// Holds the values added to the drop-down in the same order as MatchValue.Items, so one
        /// selected index addresses both. Values are appended, and cleared on each fill.
        /// </summary>
        public ArrayList DSValues;
        public bool errorIfEmpty;
        public bool actualValueIsInDSValList;
        private int numLines = 1;

        public VMInputVal(string inputValue, int numOccurrences, string warningMessage, bool errorIfEmpty)
        {
            InitializeComponent();

            this.inputValue = inputValue;
            this.numOccurrences = numOccurrences;
            showInputVal.Text = this.inputValue;
            // Long codes wrap in the label, so the row grows by whole label heights. A
            // 25-character code gives Ceiling(2.5) = 3 lines: the control grows from 24 to 24 + 23
            // × 2 = 70 pixels and the label to 69.
            if (inputValue != null && inputValue.Length > charsPerLine)
            {
                numLines = (int)Math.Ceiling(inputValue.Length * 1.0 / charsPerLine);
                this.Size = new Size(this.Size.Width, this.Size.Height + (showInputVal.Size.Height * (numLines - 1)));
                showInputVal.Size = new Size(showInputVal.Size.Width, showInputVal.Size.Height * numLines);
            }
            Occurrences.Text = numOccurrences + "";
            DSValues = new ArrayList();
            this.warningMessage = warningMessage;
            this.errorIfEmpty = errorIfEmpty;
        }
        /*This allows the datasetvalue* returned to be cast to QIValue object as an overall check*/
        public int MatchedValueId()
        {
            if (MatchValue.SelectedIndex > -1)
                return ((VMQIValue)DSValues[MatchValue.SelectedIndex]).id;
            
            return -100;
        }


        public void SetXCoords(int nameX, int occurX, int matchX)
        {
            showInputVal.Location = new Point(nameX, 3);
            Occurrences.Location = new Point(occurX, 3);
            MatchValue.Location = new Point(matchX, 3);
        }

        public void SetDatasetVals(ArrayList list)
        {
            actualValueIsInDSValList = false;
            MatchValue.Items.Clear();
            DSValues.Clear();
            foreach (VMQIValue dsv in list)
            {
                // A null input counts as present, which keeps the placeholder out of the list
                // below.
                if (inputValue == null || inputValue.Equals(dsv.id.ToString()))
                {
                    actualValueIsInDSValList = true;
                }
            }
            for (int i = 0; i < list.Count; i++)
            {
                VMQIValue dsv = (VMQIValue)list[i];
                if (dsv.id == -2 && actualValueIsInDSValList) //this is a placeholder only added to the list if the observed value in the file doesnt map to a known key in the file.
                { //we dont care as long as we have a matching key in the file, non-leading zeros will always be missing anyway - which are caught by the next pass.
                }
                else
                {
                    // DSValues is filled before the item is added and selected. Setting
                    // SelectedIndex raises SelectedIndexChanged, whose DoWarning reads DSValues at
                    // the new index.
                    DSValues.Add(dsv);
                    MatchValue.Items.Add(dsv.DisplayText());
                    if (matchedToDatasetValueId == dsv.id)
                        MatchValue.SelectedIndex = MatchValue.Items.Count - 1;
                }
            }
            // With no matching id, the last item is selected. For an empty list this is -1 and
            // nothing is selected.
            if (MatchValue.SelectedIndex < 0)
                MatchValue.SelectedIndex = MatchValue.Items.Count - 1;
        }

        private void DoWarning()
        {
            VMQIValue dsVal = (VMQIValue)DSValues[MatchValue.SelectedIndex];
            // Positive ids count as a real match and clear the warning. Zero and negative ids show
            // a warning, in red when the row requires a value or the id is -3.
            if (dsVal.id > 0)
            {
                Occurrences.ForeColor = Color.Black;
                UserWarning.Text = "";
            }
            else
            {
                if (errorIfEmpty || dsVal.id == -3)
                {
                    UserWarning.ForeColor = Color.Red;
                    Occurrences.ForeColor = Color.Red;
                }
                else
                {
                    UserWarning.ForeColor = Color.Black;
                    Occurrences.ForeColor = Color.Black;
                }
                if (dsVal.id == -3)
                    UserWarning.Text = "Excluded from all analysis";
                else
                    UserWarning.Text = warningMessage == null ? "" : warningMessage;
            }
        }

        private void MatchValue_SelectedIndexChanged(object sender, EventArgs e)
        {
            DoWarning();
        }

    }

}
