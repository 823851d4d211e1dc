/*
 * Shows one page of formatted help in a read-only rich text box, with a Close button docked below
 * it that Escape also triggers. On load, the overridable ShowHelp builds the page by appending one
 * styled paragraph per call, and the box is then scrolled back to the top.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace QUALANIX
{
	/// <summary>
	/// A window that shows a page of help text. Subclasses write the text in ShowHelp()
	/// with Header, Section and BodyText; it is shown, read-only, when the window opens.
	/// </summary>
	public class HelpWindow : System.Windows.Forms.Form
	{
		protected System.Windows.Forms.RichTextBox HelpBox;
		protected System.Windows.Forms.Button CloseButton;
		private System.Windows.Forms.Panel ButtonPanel;

		Font HeaderFont = new Font("Microsoft Sans Serif", (float)12, FontStyle.Bold);
		Font SectionFont = new Font("Microsoft Sans Serif", (float)10, FontStyle.Bold);
		Font BodyFont = new Font("Microsoft Sans Serif", (float)10, FontStyle.Regular);

		Color HeaderColor = Color.Navy;
		Color SectionColor = Color.Black;
		Color BodyColor = Color.Black;

		public HelpWindow()
		{
			InitializeComponent();
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			ShowHelp();
			// AppendText leaves the caret at the end of the text, so without this the page would
			// open scrolled to its last line.
			HelpBox.SelectionStart = 0;  // Scroll to the beginning of the text
			HelpBox.ScrollToCaret();
		}

		/// <summary>
		/// Writes the help text; overridden by each help page.
		/// </summary>
		protected virtual void ShowHelp()
		{
		}

		protected void Header(string text)
		{
			// The font and colour are set at the insertion point before appending, so only the new
			// text takes them. The trailing newline starts the next piece on its own line.
			HelpBox.SelectionFont = HeaderFont;
			HelpBox.SelectionColor = HeaderColor;
			HelpBox.AppendText(text + "\n");
		}

		protected void Section(string text)
		{
			HelpBox.SelectionFont = SectionFont;
			HelpBox.SelectionColor = SectionColor;
			HelpBox.AppendText(text + "\n");
		}

		protected void BodyText(string text)
		{
			HelpBox.SelectionFont = BodyFont;
			HelpBox.SelectionColor = BodyColor;
			HelpBox.AppendText(text + "\n");
		}

		private void CloseButton_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void InitializeComponent()
		{
			this.HelpBox = new System.Windows.Forms.RichTextBox();
			this.ButtonPanel = new System.Windows.Forms.Panel();
			this.CloseButton = new System.Windows.Forms.Button();
			this.ButtonPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// HelpBox
			// 
			this.HelpBox.BackColor = System.Drawing.SystemColors.Window;
			this.HelpBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.HelpBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.HelpBox.Name = "HelpBox";
			this.HelpBox.ReadOnly = true;
			this.HelpBox.TabIndex = 0;
			this.HelpBox.Text = "";
			// 
			// ButtonPanel
			// 
			this.ButtonPanel.Controls.Add(this.CloseButton);
			this.ButtonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.ButtonPanel.Name = "ButtonPanel";
			this.ButtonPanel.Size = new System.Drawing.Size(640, 40);
			// 
			// CloseButton
			// 
			this.CloseButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.CloseButton.Location = new System.Drawing.Point(552, 8);
			this.CloseButton.Name = "CloseButton";
			this.CloseButton.Size = new System.Drawing.Size(75, 24);
			this.CloseButton.TabIndex = 1;
			this.CloseButton.Text = "Close";
			this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
			// 
			// HelpWindow
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.CloseButton;
			this.ClientSize = new System.Drawing.Size(640, 560);
			this.Controls.Add(this.HelpBox);
			this.Controls.Add(this.ButtonPanel);
			this.Name = "HelpWindow";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Help";
			this.ButtonPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
