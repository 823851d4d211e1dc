/*
 * "Customize Colors and Fonts" of the web site generator: edits the web colour options (HTML
 * colours such as #698E00) and the font family that control.css uses, and saves them with
 * Options.SaveWebColorOptions() when OK is pressed. Each colour has a text box, a swatch and a
 * button that opens the colour chooser.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace QUALANIX
{
    public class WebWizCustom : Form
    {
        // Options field, label
        private static readonly string[,] colorFields = {
            { "WebTextColor", "Text" },
            { "WebBackground", "Page background" },
            { "WebHeaderTextColor", "Header text" },
            { "WebHeaderBackground", "Header background" },
            { "WebFooterTextColor", "Footer text" },
            { "WebFooterBackground", "Footer background" },
            { "WebTitleColor", "Title text" },
            { "WebTitleBackground", "Title background" },
            { "WebBoxColor", "Box text" },
            { "WebBoxBackground", "Box background" },
            { "WebBtnText", "Button text" },
            { "WebBtnBackground", "Button background" },
            { "WebBtnBackgroundHover", "Button background (pointer over)" },
            { "WebHMBorder", "Menu border" },
            { "WebHMText", "Menu text" },
            { "WebHMBackground", "Menu background" },
            { "WebHMBackgroundHover", "Menu background (pointer over)" },
            { "WebHMBackgroundActive", "Menu background (current page)" },
            { "WebHMSubBackground", "Tab background" }
        };

        private TextBox[] colorBoxes;
        private Panel[] swatches;
        private TextBox tbxFontFamily;
        private Button btnOK;
        private Button btnCancel;
        private ColorDialog colorDialog1;

        public WebWizCustom()
        {
            InitializeComponent();
            for (int i = 0; i < colorBoxes.Length; i++)
            {
                colorBoxes[i].Text = (string)field(i).GetValue(global.options);
                showSwatch(i);
            }
            tbxFontFamily.Text = global.options.WebFontFamily;
        }

        private static FieldInfo field(int i)
        {
            return typeof(Options).GetField(colorFields[i, 0]);
        }

        private void InitializeComponent()
        {
            int n = colorFields.GetLength(0);
            colorBoxes = new TextBox[n];
            swatches = new Panel[n];
            colorDialog1 = new ColorDialog();
            SuspendLayout();

            Label title = new Label();
            title.Text = "Customize Colors and Fonts";
            title.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold);
            title.Location = new Point(12, 9);
            title.AutoSize = true;
            Controls.Add(title);

            Label hint = new Label();
            hint.Text = "Colors are HTML colors such as #698E00. They apply to the pages made next time.";
            hint.Location = new Point(12, 36);
            hint.AutoSize = true;
            Controls.Add(hint);

            int top = 62;
            for (int i = 0; i < n; i++)
            {
                Label l = new Label();
                l.Text = colorFields[i, 1] + ":";
                l.Location = new Point(12, top + 3);
                l.Size = new Size(210, 20);
                Controls.Add(l);

                TextBox t = new TextBox();
                t.Name = "tbx" + colorFields[i, 0];
                t.Location = new Point(225, top);
                t.Size = new Size(90, 20);
                int index = i;
                t.Leave += delegate { showSwatch(index); };
                colorBoxes[i] = t;
                Controls.Add(t);

                Panel p = new Panel();
                p.Location = new Point(322, top);
                p.Size = new Size(30, 20);
                p.BorderStyle = BorderStyle.FixedSingle;
                swatches[i] = p;
                Controls.Add(p);

                Button b = new Button();
                b.Text = "...";
                b.Location = new Point(358, top - 1);
                b.Size = new Size(30, 22);
                b.BackColor = Color.LightSteelBlue;
                b.UseVisualStyleBackColor = false;
                b.Click += delegate { pickColor(index); };
                Controls.Add(b);

                top += 26;
            }

            Label lf = new Label();
            lf.Text = "Font family:";
            lf.Location = new Point(12, top + 3);
            lf.Size = new Size(210, 20);
            Controls.Add(lf);
            tbxFontFamily = new TextBox();
            tbxFontFamily.Location = new Point(225, top);
            tbxFontFamily.Size = new Size(250, 20);
            Controls.Add(tbxFontFamily);
            top += 40;

            btnOK = new Button();
            btnOK.Text = "OK";
            btnOK.Font = new Font("Arial", 9.25F, FontStyle.Bold);
            btnOK.BackColor = Color.LightSteelBlue;
            btnOK.UseVisualStyleBackColor = false;
            btnOK.Location = new Point(300, top);
            btnOK.Size = new Size(80, 26);
            btnOK.Click += new EventHandler(btnOK_Click);
            Controls.Add(btnOK);

            btnCancel = new Button();
            btnCancel.Text = "Cancel";
            btnCancel.Font = new Font("Arial", 9.25F, FontStyle.Bold);
            btnCancel.BackColor = Color.LightSteelBlue;
            btnCancel.UseVisualStyleBackColor = false;
            btnCancel.Location = new Point(395, top);
            btnCancel.Size = new Size(80, 26);
            btnCancel.Click += new EventHandler(btnCancel_Click);
            Controls.Add(btnCancel);

            AcceptButton = btnOK;
            CancelButton = btnCancel;
            BackColor = Color.AliceBlue;
            ClientSize = new Size(495, top + 40);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Customize Colors and Fonts";
            ResumeLayout(false);
            PerformLayout();
        }

        private static bool tryColor(string text, out Color color)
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

        private void showSwatch(int i)
        {
            Color c;
            swatches[i].BackColor = tryColor(colorBoxes[i].Text, out c) ? c : BackColor;
        }

        private void pickColor(int i)
        {
            Color c;
            if (tryColor(colorBoxes[i].Text, out c))
                colorDialog1.Color = c;
            if (colorDialog1.ShowDialog(this) == DialogResult.OK)
            {
                Color p = colorDialog1.Color;
                colorBoxes[i].Text = string.Format("#{0:X2}{1:X2}{2:X2}", p.R, p.G, p.B);
                showSwatch(i);
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            Color c;
            for (int i = 0; i < colorBoxes.Length; i++)
            {
                if (!tryColor(colorBoxes[i].Text, out c))
                {
                    MessageBox.Show(colorFields[i, 1] + ": please enter a color as # and six hex digits, for example #698E00.");
                    colorBoxes[i].Focus();
                    return;
                }
            }
            if (tbxFontFamily.Text.Trim().Length == 0)
            {
                MessageBox.Show("Please enter a font family, for example Arial, Helvetica, sans-serif.");
                tbxFontFamily.Focus();
                return;
            }
            for (int i = 0; i < colorBoxes.Length; i++)
                field(i).SetValue(global.options, colorBoxes[i].Text.Trim().ToUpper());
            global.options.WebFontFamily = tbxFontFamily.Text.Trim();
            global.options.SaveWebColorOptions();
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
