/*
 * Shows one group of Indicator items as a checked list on a tab page, with a bold "Select All" box
 * above it that checks or clears the whole list. Each Indicator's isSelected flag holds the state.
 * Clicks on the list write into that flag, and the check marks are brought back in line with it
 * whenever the tab's visibility changes. A static flag makes the handlers skip their work while
 * one of them is setting check marks in code. Each handler ends by asking the owning window to
 * refresh its count of selected indicators.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace QUALANIX {
    public class InnerTab : TabPage {
        /// <summary>
        /// Static, so it is shared by every InnerTab. While one tab is setting checks in code, the
        /// handlers on all tabs return early or skip their bookkeeping.
        /// </summary>
        private static Boolean disableEventHandlers = false;

        public static Font regularFont = new Font("Microsoft Sans Serif", 10f, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0)));
        public static Font boldFont = new Font("Microsoft Sans Serif", 10f, FontStyle.Bold, GraphicsUnit.Point, ((Byte)(0)));

        public CheckedListBox indicatorCheckBoxes;

        public CheckBox checkAll;
        /// <summary>
        /// Never assigned here, so it stays null until set from outside. OtherAllCheckChanged reads
        /// it without a null check.
        /// </summary>
        public CheckBox checkAllOnSelectAllTab;

        private WSelectIndicators win;

        public InnerTab(String level2, OuterTab outer, WSelectIndicators win)
        {
            this.win = win;
            
            this.BackColor = Color.AliceBlue;
            this.Location = new System.Drawing.Point(4, 25);
            this.Name = "AllIndicatorsTab";
            // The tab is 12 by 15 pixels smaller than the outer tab control's client area.
            this.Size = outer.control.ClientRectangle.Size - new System.Drawing.Size(12, 15);
            this.TabIndex = 0;
            this.Text = level2;
            this.Parent = outer.control;
            this.Font = regularFont;

            this.Show();

            this.indicatorCheckBoxes = new CheckedListBox();
            this.indicatorCheckBoxes.Parent = this;
            this.indicatorCheckBoxes.CheckOnClick = true;
            // This reads the list's width before its Size is set, so the column width comes from
            // the default width.
            this.indicatorCheckBoxes.ColumnWidth = indicatorCheckBoxes.Width - 20;
            this.indicatorCheckBoxes.BackColor = Color.AliceBlue;
            this.indicatorCheckBoxes.Size = this.ClientSize - new Size(20, 40);
            this.indicatorCheckBoxes.Location = new Point(20, 30);
            this.indicatorCheckBoxes.BorderStyle = BorderStyle.None;
            this.indicatorCheckBoxes.ItemCheck += list_ItemCheck;
            
            this.indicatorCheckBoxes.Show();

            this.checkAll = new CheckBox();
            this.checkAll.Text = "Select All " + level2;
            this.checkAll.Parent = this;
            this.checkAll.Location = new Point(20, 10);
            this.checkAll.Font = boldFont;
            this.checkAll.Size = new Size(this.ClientSize.Width - 20, 15);
            this.checkAll.Show();
            this.checkAll.CheckedChanged += ToggleAll;

            this.VisibleChanged += InnerTab_VisibleChanged;
        }


        public void Add(Indicator ind)
        {
            this.indicatorCheckBoxes.Items.Add(ind);
        }


        public void ToggleAll(object sender, EventArgs args) {
            if (disableEventHandlers) {
                return;
            }
            // Each SetItemChecked call raises ItemCheck. With the flag set, checkItem still
            // records isSelected but does not recompute the Select All box, which would otherwise
            // undo this loop.
            disableEventHandlers = true;
            for (Int32 i = 0; i < this.indicatorCheckBoxes.Items.Count; i++) {
                indicatorCheckBoxes.SetItemChecked(i, checkAll.Checked);
            }
            win.UpdateIndicatorCountDisplay();
            disableEventHandlers = false;
        }
        public void OtherAllCheckChanged(object sender, EventArgs args) {
            if (disableEventHandlers) {
                return;
            }
            disableEventHandlers = true;
            // Only the model flags change here; the visible check marks catch up in
            // InnerTab_VisibleChanged.
            foreach (Indicator ind in this.indicatorCheckBoxes.Items) {
                ind.isSelected = this.checkAllOnSelectAllTab.Checked;
            }
            win.UpdateIndicatorCountDisplay();
            disableEventHandlers = false;
        }
        /// <summary>
        /// Runs from ItemCheck, before the list applies the change, so the item at index still
        /// shows its old state. It is skipped in the loop and newstate is used in its place.
        /// Example: three items, 0 and 1 checked, item 2 clicked on: the loop leaves allChecked
        /// true, and true &amp;&amp; true checks Select All.
        /// </summary>
        private void checkItem(Int32 index, Boolean newstate) {
            Indicator ind = (Indicator)indicatorCheckBoxes.Items[index];
            ind.isSelected = newstate;
            if (disableEventHandlers) {
                return;
            }
            disableEventHandlers = true;
            Boolean allChecked = true;
            for (Int32 i = 0; i < indicatorCheckBoxes.Items.Count; i++) {
                if (i == index) {
                } else if (indicatorCheckBoxes.GetItemChecked(i) == false) {
                    allChecked = false;
                }
            }
            allChecked = allChecked && newstate;
            if (checkAll.Checked != allChecked) {
                checkAll.Checked = allChecked;
            }
            win.UpdateIndicatorCountDisplay();
            disableEventHandlers = false;
        }
        private void list_ItemCheck(Object sender, ItemCheckEventArgs e) {
            // ItemCheck fires before the change takes effect, so the new state is the inverse of
            // the current check.
            Boolean newstate = !(indicatorCheckBoxes.GetItemChecked(e.Index));
            this.checkItem(e.Index, newstate);
        }

        public void updateSelectAll() {
			if (disableEventHandlers) {
				return;
			}
			disableEventHandlers = true;
            Boolean allChecked = true;
            foreach (Indicator ind in this.indicatorCheckBoxes.Items) {
                if (!ind.isSelected) {
                    allChecked = false;
                }
            }
            // With an empty list, allChecked stays true and Select All ends up checked.
            this.checkAll.Checked = allChecked;
            if (this.checkAllOnSelectAllTab != null) {
                this.checkAllOnSelectAllTab.Checked = allChecked;
            }
            win.UpdateIndicatorCountDisplay();
			disableEventHandlers = false;
        }

        public void InnerTab_VisibleChanged(object sender, EventArgs e) {
            // Each SetItemChecked raises ItemCheck, which writes the same value back to
            // isSelected. updateSelectAll then sets both Select All boxes from the model.
            for (Int32 i = 0; i < this.indicatorCheckBoxes.Items.Count; i++) {
                Indicator indicator = (Indicator)indicatorCheckBoxes.Items[i];
                if (indicator.isSelected != indicatorCheckBoxes.GetItemChecked(i)) {
                    indicatorCheckBoxes.SetItemChecked(i, indicator.isSelected);
                }
            }
            this.updateSelectAll();
        }
    }
}
