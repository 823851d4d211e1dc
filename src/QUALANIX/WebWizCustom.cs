/*
 * "Customize Colors and Fonts" of the web site generator: edits the web colour options (HTML
 * colours such as #698E00) and the font family that control.css uses, and saves them with
 * Options.SaveWebColorOptions() when OK is pressed. Each colour has a text box, a swatch and a
 * button that opens the colour chooser.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace QUALANIX
{
    public class WebWizCustom : Form
    {
        /// <summary>
        /// InitializeComponent must run first, because it creates the boxes and fills colorBoxes,
        /// which the loop below walks to colour each swatch from the loaded text.
        /// </summary>
        public WebWizCustom()
        {
            InitializeComponent();
            Options o = global.options;
            tbxWebTextColor.Text = o.WebTextColor;
            tbxWebBackground.Text = o.WebBackground;
            tbxWebHeaderTextColor.Text = o.WebHeaderTextColor;
            tbxWebHeaderBackground.Text = o.WebHeaderBackground;
            tbxWebFooterTextColor.Text = o.WebFooterTextColor;
            tbxWebFooterBackground.Text = o.WebFooterBackground;
            tbxWebTitleColor.Text = o.WebTitleColor;
            tbxWebTitleBackground.Text = o.WebTitleBackground;
            tbxWebBoxColor.Text = o.WebBoxColor;
            tbxWebBoxBackground.Text = o.WebBoxBackground;
            tbxWebBtnText.Text = o.WebBtnText;
            tbxWebBtnBackground.Text = o.WebBtnBackground;
            tbxWebBtnBackgroundHover.Text = o.WebBtnBackgroundHover;
            tbxWebHMBorder.Text = o.WebHMBorder;
            tbxWebHMText.Text = o.WebHMText;
            tbxWebHMBackground.Text = o.WebHMBackground;
            tbxWebHMBackgroundHover.Text = o.WebHMBackgroundHover;
            tbxWebHMBackgroundActive.Text = o.WebHMBackgroundActive;
            tbxWebHMSubBackground.Text = o.WebHMSubBackground;
            tbxFontFamily.Text = o.WebFontFamily;
            // A stored value that is not # plus six hex digits leaves its swatch in the form's
            // background colour.
            foreach (TextBox box in colorBoxes)
                ShowSwatch(box);
        }

        private void InitializeComponent()
        {
            this.lblTitle = new Label();
            this.lblHint = new Label();
            this.lblFontFamily = new Label();
            this.tbxFontFamily = new TextBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.colorDialog1 = new ColorDialog();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold);
            this.lblTitle.Location = new Point(12, 9);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Text = "Customize Colors and Fonts";
            this.Controls.Add(this.lblTitle);
            // 
            // lblHint
            // 
            this.lblHint.AutoSize = true;
            this.lblHint.Location = new Point(12, 36);
            this.lblHint.Name = "lblHint";
            this.lblHint.Text = "Colors are HTML colors such as #698E00. They apply to the pages made next time.";
            this.Controls.Add(this.lblHint);
            // 
            // the colour text boxes, each with its label, swatch and chooser button
            // 
            tbxWebTextColor = AddColorRow("Text", 62);
            tbxWebBackground = AddColorRow("Page background", 88);
            tbxWebHeaderTextColor = AddColorRow("Header text", 114);
            tbxWebHeaderBackground = AddColorRow("Header background", 140);
            tbxWebFooterTextColor = AddColorRow("Footer text", 166);
            tbxWebFooterBackground = AddColorRow("Footer background", 192);
            tbxWebTitleColor = AddColorRow("Title text", 218);
            tbxWebTitleBackground = AddColorRow("Title background", 244);
            tbxWebBoxColor = AddColorRow("Box text", 270);
            tbxWebBoxBackground = AddColorRow("Box background", 296);
            tbxWebBtnText = AddColorRow("Button text", 322);
            tbxWebBtnBackground = AddColorRow("Button background", 348);
            tbxWebBtnBackgroundHover = AddColorRow("Button background (pointer over)", 374);
            tbxWebHMBorder = AddColorRow("Menu border", 400);
            tbxWebHMText = AddColorRow("Menu text", 426);
            tbxWebHMBackground = AddColorRow("Menu background", 452);
            tbxWebHMBackgroundHover = AddColorRow("Menu background (pointer over)", 478);
            tbxWebHMBackgroundActive = AddColorRow("Menu background (current page)", 504);
            tbxWebHMSubBackground = AddColorRow("Tab background", 530);
            // 
            // lblFontFamily
            // 
            this.lblFontFamily.Location = new Point(12, 559);
            this.lblFontFamily.Name = "lblFontFamily";
            this.lblFontFamily.Size = new Size(210, 20);
            this.lblFontFamily.Text = "Font family:";
            this.Controls.Add(this.lblFontFamily);
            // 
            // tbxFontFamily
            // 
            this.tbxFontFamily.Location = new Point(225, 556);
            this.tbxFontFamily.Name = "tbxFontFamily";
            this.tbxFontFamily.Size = new Size(250, 20);
            this.Controls.Add(this.tbxFontFamily);
            // 
            // btnOK
            // 
            this.btnOK.BackColor = Color.LightSteelBlue;
            this.btnOK.Font = new Font("Arial", 9.25F, FontStyle.Bold);
            this.btnOK.Location = new Point(300, 596);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(80, 26);
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = false;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            this.Controls.Add(this.btnOK);
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = Color.LightSteelBlue;
            this.btnCancel.Font = new Font("Arial", 9.25F, FontStyle.Bold);
            this.btnCancel.Location = new Point(395, 596);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(80, 26);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            this.Controls.Add(this.btnCancel);
            // 
            // WebWizCustom
            // 
            this.AcceptButton = this.btnOK;
            this.BackColor = Color.AliceBlue;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(495, 636);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WebWizCustom";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Customize Colors and Fonts";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private Label lblTitle;
        private Label lblHint;
        private TextBox tbxWebTextColor;
        private TextBox tbxWebBackground;
        private TextBox tbxWebHeaderTextColor;
        private TextBox tbxWebHeaderBackground;
        private TextBox tbxWebFooterTextColor;
        private TextBox tbxWebFooterBackground;
        private TextBox tbxWebTitleColor;
        private TextBox tbxWebTitleBackground;
        private TextBox tbxWebBoxColor;
        private TextBox tbxWebBoxBackground;
        private TextBox tbxWebBtnText;
        private TextBox tbxWebBtnBackground;
        private TextBox tbxWebBtnBackgroundHover;
        private TextBox tbxWebHMBorder;
        private TextBox tbxWebHMText;
        private TextBox tbxWebHMBackground;
        private TextBox tbxWebHMBackgroundHover;
        private TextBox tbxWebHMBackgroundActive;
        private TextBox tbxWebHMSubBackground;
        private Label lblFontFamily;
        private TextBox tbxFontFamily;
        private Button btnOK;
        private Button btnCancel;
        private ColorDialog colorDialog1;
        /// <summary>
        /// Colour boxes in row order, filled by AddColorRow. btnOK_Click checks them in this order,
        /// so the topmost bad entry gets focus. The font box is not in this list.
        /// </summary>
        private List<TextBox> colorBoxes = new List<TextBox>();

        /// <summary>
        /// The text box of one colour, laid out at the given top with its caption, a swatch of the
        /// colour (the box's Tag) and a button (Tag: the box) that opens the colour chooser.
        /// </summary>
        private TextBox AddColorRow(string caption, int top)
        {
            TextBox box = new TextBox();
            Label label = new Label();
            // Callers space rows 26 pixels apart; the caption is moved 3 down to line up with the
            // box text.
            label.Location = new Point(12, top + 3);
            label.Size = new Size(210, 20);
            label.Text = caption + ":";
            Panel swatch = new Panel();
            swatch.BorderStyle = BorderStyle.FixedSingle;
            swatch.Location = new Point(322, top);
            swatch.Size = new Size(30, 20);
            box.AccessibleName = caption;
            box.Location = new Point(225, top);
            box.Size = new Size(90, 20);
            // Each button's Tag holds its box and each box's Tag holds its swatch. This chain is
            // how ColorButton_Click finds the box and ShowSwatch finds the panel, and both casts
            // depend on it.
            box.Tag = swatch;
            // The swatch is refreshed when focus leaves the box, not on each keystroke.
            box.Leave += new EventHandler(ColorBox_Leave);
            Button button = new Button();
            button.BackColor = Color.LightSteelBlue;
            button.Location = new Point(358, top - 1);
            button.Size = new Size(30, 22);
            button.Tag = box;
            button.Text = "...";
            button.UseVisualStyleBackColor = false;
            button.Click += new EventHandler(ColorButton_Click);
            Controls.Add(label);
            Controls.Add(box);
            Controls.Add(swatch);
            Controls.Add(button);
            colorBoxes.Add(box);
            return box;
        }

        /// <summary>
        /// After trimming, only '#' followed by six characters is accepted, so names such as Red
        /// and short forms such as #FFF are refused even though FromHtml reads them; null counts as
        /// empty. FromHtml throws on non-hex text such as #12345G, and the catch turns that into
        /// false. Whenever it returns false, color is Color.Empty.
        /// </summary>
        private static bool TryColor(string text, out Color color)
        {
            color = Color.Empty;
            string t = (text ?? "").Trim();
            if (t.Length != 7 || t[0] != '#')
                return false;
            try
            {
                color = ColorTranslator.FromHtml(t);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Saved form of a colour: trimmed and upper-cased, so " #698e00" is stored as #698E00.
        /// </summary>
        private static string ColorText(TextBox box)
        {
            return box.Text.Trim().ToUpper();
        }

        private void ShowSwatch(TextBox box)
        {
            // Invalid text shows the form's own BackColor, AliceBlue, so the swatch looks empty.
            Color c;
            ((Panel)box.Tag).BackColor = TryColor(box.Text, out c) ? c : BackColor;
        }

        private void ColorBox_Leave(object sender, EventArgs e)
        {
            ShowSwatch((TextBox)sender);
        }

        private void ColorButton_Click(object sender, EventArgs e)
        {
            TextBox box = (TextBox)((Button)sender).Tag;
            Color c;
            // The chooser starts from the typed colour only when it is valid; otherwise it keeps
            // whatever colour it last showed.
            if (TryColor(box.Text, out c))
                colorDialog1.Color = c;
            if (colorDialog1.ShowDialog(this) == DialogResult.OK)
            {
                Color p = colorDialog1.Color;
                // Written as #RRGGBB in upper-case hex with alpha dropped: R 105, G 142, B 0 gives
                // #698E00.
                box.Text = string.Format("#{0:X2}{1:X2}{2:X2}", p.R, p.G, p.B);
                ShowSwatch(box);
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            Color c;
            // Every box is checked before anything is written, so a bad entry leaves
            // global.options untouched and the dialog open.
            foreach (TextBox box in colorBoxes)
            {
                if (!TryColor(box.Text, out c))
                {
                    MessageBox.Show(box.AccessibleName + ": please enter a color as # and six hex digits, for example #698E00.");
                    box.Focus();
                    return;
                }
            }
            // The font family only has to be non-blank; its text is not checked further.
            if (tbxFontFamily.Text.Trim().Length == 0)
            {
                MessageBox.Show("Please enter a font family, for example Arial, Helvetica, sans-serif.");
                tbxFontFamily.Focus();
                return;
            }
            Options o = global.options;
            o.WebTextColor = ColorText(tbxWebTextColor);
            o.WebBackground = ColorText(tbxWebBackground);
            o.WebHeaderTextColor = ColorText(tbxWebHeaderTextColor);
            o.WebHeaderBackground = ColorText(tbxWebHeaderBackground);
            o.WebFooterTextColor = ColorText(tbxWebFooterTextColor);
            o.WebFooterBackground = ColorText(tbxWebFooterBackground);
            o.WebTitleColor = ColorText(tbxWebTitleColor);
            o.WebTitleBackground = ColorText(tbxWebTitleBackground);
            o.WebBoxColor = ColorText(tbxWebBoxColor);
            o.WebBoxBackground = ColorText(tbxWebBoxBackground);
            o.WebBtnText = ColorText(tbxWebBtnText);
            o.WebBtnBackground = ColorText(tbxWebBtnBackground);
            o.WebBtnBackgroundHover = ColorText(tbxWebBtnBackgroundHover);
            o.WebHMBorder = ColorText(tbxWebHMBorder);
            o.WebHMText = ColorText(tbxWebHMText);
            o.WebHMBackground = ColorText(tbxWebHMBackground);
            o.WebHMBackgroundHover = ColorText(tbxWebHMBackgroundHover);
            o.WebHMBackgroundActive = ColorText(tbxWebHMBackgroundActive);
            o.WebHMSubBackground = ColorText(tbxWebHMSubBackground);
            // Trimmed but not upper-cased, unlike the colours.
            o.WebFontFamily = tbxFontFamily.Text.Trim();
            // A single save runs after all fields are set, and then the dialog closes.
            o.SaveWebColorOptions();
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Nothing has been copied to global.options yet, so closing discards the edits; Esc
            // does the same because this button is the CancelButton.
            Close();
        }
    }
}
