/*
 * Builds a tab page that attaches itself to the given TabControl and carries its own multiline
 * TabControl, so each outer tab can hold a row of sub-tabs. The page is sized before the inner
 * control is created, because the inner control copies that size.
 */
namespace QUALANIX
{
    public class OuterTab : System.Windows.Forms.TabPage
    {
        public string tabtext;
        public System.Windows.Forms.TabControl control;

        public OuterTab(string level1, System.Windows.Forms.TabControl parent)
        {
            tabtext = level1;
            this.BackColor = System.Drawing.Color.AliceBlue;
            this.Location = new System.Drawing.Point(4, 25);
            this.Name = "AllIndicatorsTab";
            // Six pixels narrower and 30 shorter than the parent's client area, which leaves room
            // for the parent's tab strip; a 600x400 client area gives a 594x370 page.
            this.Size = parent.ClientRectangle.Size - new System.Drawing.Size(6, 30);
            this.TabIndex = 0;

            this.Text = level1;
            this.Parent = parent;
            this.Show();

            control = new System.Windows.Forms.TabControl();
            control.Appearance = System.Windows.Forms.TabAppearance.Normal;
            control.ItemSize = new System.Drawing.Size(72, 21);
            control.Location = new System.Drawing.Point(0, 0);
            control.Multiline = true;
            control.Name = tabtext + "MainTabControl";
            control.SelectedIndex = 0;
            control.Size = this.Size;
            control.TabIndex = 1;
            control.Parent = this;
        }
    }


}
