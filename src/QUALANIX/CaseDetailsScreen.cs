/*
 * A read-only window that shows the details of one case as a formatted rich-text report, with
 * links that open further windows. On construction it reads the indicator's settings for the given
 * module and number from the database. Its protected helpers then append labeled values, headers,
 * column headings, flags and wrapped captions to the RichTextBox. The helpers style text by
 * setting SelectionFont and SelectionColor before each append, so later text takes whatever style
 * is current. Link helpers record the character range of each link; a mouse press on the box maps
 * the click to a range and opens a code set window or an expected-rate window. The report can be
 * saved as an RTF file, and the form's fonts are disposed with it.
 */
using System;
using System.Collections;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace QUALANIX
{
    public class CaseDetailsScreen : System.Windows.Forms.Form
    {
        /// <summary>
        /// Tab stop positions in pixels. RuleHeader and RuleFooter put RuleHeaderTabs in place only
        /// while they write, then restore the caller's stops.
        /// </summary>
        protected static int[] RuleHeaderTabs = {50, 150};
        protected static int[] DetailsTabs = {20, 140, 250, 390};
        protected static int[] FlagsTabs = {20, 220, 280};
        protected const int RuleIndent = 50;
        protected const int RuleAndIndent = 75;
        /// <summary>
        /// Help topic passed to Help.Show by the Help button; it starts at Help.UseForDefault.
        /// </summary>
        protected int myHelp = Help.UseForDefault;
        
        private System.ComponentModel.Container components;
        protected System.Windows.Forms.Button CloseButton;
        protected System.Windows.Forms.RichTextBox box;
        /// <summary>
        /// Each instance creates its own fonts; every one of them is disposed in Dispose when
        /// disposing is true.
        /// </summary>
        protected System.Drawing.Font LabelFont = new Font("Microsoft Sans Serif", 10, FontStyle.Bold,GraphicsUnit.Point, ((Byte)(0)));
        protected System.Drawing.Font DataFont = new Font("Microsoft Sans Serif", 10, FontStyle.Regular,GraphicsUnit.Point, ((Byte)(0)));
        protected System.Drawing.Font DescFont = new Font("Microsoft Sans Serif", 9, FontStyle.Regular,GraphicsUnit.Point, ((Byte)(0)));
        protected System.Drawing.Font UnderlineFont = new Font("Microsoft Sans Serif", 10, FontStyle.Underline,GraphicsUnit.Point, ((Byte)(0)));
        protected System.Drawing.Font HeaderFont = new Font("Microsoft Sans Serif", 12, FontStyle.Bold,GraphicsUnit.Point, ((Byte)(0)));
         protected System.Drawing.Font ColumnFont = new Font("Microsoft Sans Serif", 10, FontStyle.Underline,GraphicsUnit.Point, ((Byte)(0)));
        protected System.Drawing.Color ColumnColor = System.Drawing.Color.Black;
        protected System.Drawing.Font SubIndicatorFont = new Font("Microsoft Sans Serif", 12, FontStyle.Underline,GraphicsUnit.Point, ((Byte)(0)));
        protected System.Drawing.Font SubSectionFont = new Font("Microsoft Sans Serif", 10, FontStyle.Underline,GraphicsUnit.Point, ((Byte)(0)));
        protected System.Drawing.Font RuleHeaderFont = new Font("Microsoft Sans Serif", 10, FontStyle.Regular,GraphicsUnit.Point, ((Byte)(0)));
        private System.Drawing.Color PageCaptionColor = System.Drawing.Color.Navy; 
        private System.Drawing.Font PageCaptionFont = new Font("Microsoft Sans Serif", 10, FontStyle.Italic);
        protected System.Drawing.Color RuleHeaderColor = System.Drawing.Color.Navy;
        protected System.Drawing.Color YesColor = System.Drawing.Color.DarkGreen;
        protected System.Drawing.Color NoColor = System.Drawing.Color.DarkRed;


        protected int indicatorNumber;
        protected int indId;
        protected string module;
        protected int rowNumber;
        protected int drg_ver;
        protected bool riskAdjustDischarge;
        protected bool riskAdjustPop;
        /// <summary>
        /// Set by GetIndicatorInfo: Target.Area only when the target column is exactly "Area",
        /// otherwise Target.Provider.
        /// </summary>
        protected Target target;
        protected bool isForChildren;
        /// <summary>
        /// SetLookup entries added by Link and LinkExp in the order the text was appended;
        /// box_MouseDown scans them in that order.
        /// </summary>
        private ArrayList lookups = new ArrayList();
        /// <summary>
        /// Ties a range of character offsets in the box to a code set type and name, so a click
        /// inside the range can be resolved.
        /// </summary>
        protected class SetLookup
        {
            private int textStart;
            private int textEnd;

            /// <summary>
            /// Both ends are inclusive, and the end is TextLength after the append, one past the
            /// last character. A link "ABC" appended at offset 10 gets range 10..13, so offset 13,
            /// just after the text, also matches.
            /// </summary>
            public bool Includes(int offset)
            {
                return (offset >= textStart) && (offset <= textEnd);
            }
            public string settype  ="";
            public string setname  ="";

            public SetLookup(int s, int e, string t, string n)
            {
                this.textStart = s;
                this.textEnd = e;
                this.settype = t;
                this.setname = n;
            }

        }
        protected System.Windows.Forms.Button HelpBtn;
        protected System.Windows.Forms.Button SaveButton;

        /// <summary>
        /// InitializeComponent must run first because it creates box, which the following lines
        /// configure. The indicator lookup runs synchronously before the constructor returns.
        /// </summary>
        public CaseDetailsScreen(int rowNumber, string module, int indicatorNumber, int drg_ver)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            box.BackColor = Color.WhiteSmoke;
            this.rowNumber = rowNumber;
            this.module = module;
            this.indicatorNumber = indicatorNumber;
            this.drg_ver = drg_ver;

            box.MouseDown += new System.Windows.Forms.MouseEventHandler(this.box_MouseDown);

            this.GetIndicatorInfo();
        }

        /// <summary>
        /// Reads one indicators row matching module and indicatorNumber and fills the risk-adjust
        /// flags, target, isForChildren and indId. If anything fails, including no matching row,
        /// the error is logged and shown and the fields not yet assigned keep their defaults. For
        /// example, isForChildren stays false even when the module is "PDI". The connection is
        /// closed in finally whether or not the read succeeded.
        /// </summary>
        private void GetIndicatorInfo()
        {
            SqlConnection conn = null;
            string sel = null;
            SqlCommand cmd = null;
            SqlDataReader reader = null;
            try
            {
                conn = new SqlConnection(@global.ExtractStringFromSS(@global.dbSecureConnString));
                conn.Open();

                sel = "SELECT risk_adjust_discharge, risk_adjust_pop, id, target FROM indicators "
                  + " WHERE module = @module AND indicator_number = @indicatorNumber";
                cmd = new SqlCommand(sel, conn);
                // A null module is sent as DBNull, so the query matches no row.
                cmd.Parameters.AddWithValue("@module", (object)module ?? DBNull.Value);
                cmd.Parameters.AddWithValue("@indicatorNumber", indicatorNumber);
                reader = cmd.ExecuteReader();
                // The return value of Read is not checked. With no matching row, the column reads
                // below throw and control passes to the catch block.
                reader.Read();
                // True only when the column is non-null and exactly "Y". "y", "N" and NULL all
                // give false.
                this.riskAdjustDischarge = reader["risk_adjust_discharge"] != DBNull.Value
              && ((string)reader["risk_adjust_discharge"]).Equals("Y");
                this.riskAdjustPop = reader["risk_adjust_pop"] != DBNull.Value
              && ((string)reader["risk_adjust_pop"]).Equals("Y");
                this.target = (string)reader["target"] == "Area" ? Target.Area : Target.Provider;
                this.isForChildren = this.module == "PDI";
                // Unboxing to byte succeeds only if the id column comes back as a SQL tinyint. Any
                // other column type throws InvalidCastException here.
                indId = (byte)reader["id"];
                reader.Close();
            }
            catch (Exception e)
            {
                // sel is still null if the connection failed to open before the query text was
                // assigned.
                @global.Logger.ShowQuery("read indicators", sel);
                @global.Logger.ShowError(e);
            }
            finally
            {
                if (conn != null)
                {
                    if (conn.State != ConnectionState.Closed)
                        conn.Close();
                        
                }
            }
        }

        /// <summary>
        /// Returns the trimmed text, or null for null, empty or whitespace-only input.
        /// DBNull.ToString() is empty, so DBNull also gives null. For example, "  42 " gives "42"
        /// and "   " gives null.
        /// </summary>
        protected string valFrom(object obj)
        {
            if (obj == null)
                return null;
            string val = obj.ToString().Trim();
            if (val.Equals(""))
                return null;
            else
                return val;
        }


        /// <summary>
        /// The tab before the label and the tab after its colon align label and value on the box's
        /// current tab stops. A DBNull value is shown as "-".
        /// </summary>
        protected void NameVal(String name, object val)
        {
            box.SelectionFont = LabelFont;
            box.AppendText("\t" + name + ":\t"); 
            box.SelectionFont = DataFont;
            box.AppendText(((val == DBNull.Value) ? "-" : val.ToString()) + "\n");
        }

        /// <summary>
        /// Writes the bool as "True" or "False", then the set name in parentheses as a clickable
        /// link registered through Link.
        /// </summary>
        protected void ShowFlag(String var, String set_type, String set_name, bool val)
        {
            box.SelectionFont = LabelFont;
            box.AppendText("\t" + var +":");
            box.SelectionFont = DataFont;
            box.AppendText("\t" + val + "\t(");
            Link(set_type, set_name);
            box.AppendText(")\n"); 
        }

        /// <summary>
        /// Wraps text by inserting newlines so no line is longer than linelength characters. It
        /// searches back from curr+linelength for a space and breaks after it; if there is none, it
        /// breaks hard at linelength. Example: "aaa bbb ccc" with length 5 becomes "aaa \nbbb
        /// \nccc". The caption font and color are not restored afterwards.
        /// </summary>
        protected void DescriptiveText(String text, int linelength)
        {
            box.SelectionFont = PageCaptionFont;
            box.SelectionColor = PageCaptionColor;
            int curr = 0;
            while (curr + linelength < text.Length)
            {
                int split = curr+linelength;
                // Stops at curr, so a run with no spaces falls through to the hard break.
                while (split > curr && text[split] != ' ')
                    split--;
                if (split == curr)
                {
                    curr += linelength;
                    // curr++ steps past the inserted newline, so the next line starts on the
                    // following character.
                    text = text.Insert(curr++, "\n");
                }
                else
                {
                    text = text.Insert(split + 1, "\n");
                    // The newline goes after the space; split + 2 skips the space and the newline.
                    curr = split + 2;
                }
            }
            box.AppendText(text + "\n");
        }
        protected void ShowFlag(String var, bool val)
        {
            box.SelectionFont = LabelFont;
            box.AppendText("\t" + var +":");
            box.SelectionFont = DataFont;
            box.AppendText("\t" + val + "\n"); 
        }

        /// <summary>
        /// Adds one tab stop after the existing SelectionTabs, so successive calls build columns
        /// left to right. With stops {20}, Column(140, "Code") gives {20, 140} and places "Code" at
        /// 140. Afterwards the font returns to DataFont, but the color stays ColumnColor.
        /// </summary>
        protected void Column(int tabstop, String heading)
        {
            int[] newTabs = new int[box.SelectionTabs.Length + 1];
            for (int i = 0; i < box.SelectionTabs.Length; i++)
                newTabs[i] = box.SelectionTabs[i];
            newTabs[box.SelectionTabs.Length] = tabstop;
            box.SelectionTabs = newTabs;
            box.SelectionFont = DataFont;
            box.AppendText("\t");
            box.SelectionFont = ColumnFont;
            box.SelectionColor = this.ColumnColor;
            box.AppendText(heading);
            box.SelectionFont = DataFont;
        }

        protected void CR()
        {
            box.AppendText("\n");
        }

        /// <summary>
        /// Appends the value, then ":  " and the description in the smaller DescFont, which stays
        /// active for the next append. Either value shows "-" when it is DBNull.
        /// </summary>
        protected void NameValLookup(String name, object val, object desc)
        {
            box.SelectionFont = LabelFont;
            box.AppendText("\t" + name + ":\t"); 
            box.SelectionFont = DataFont;
            box.AppendText(val == DBNull.Value ? "-" : val.ToString());        
            box.AppendText(":  ");
            box.SelectionFont = DescFont;
            box.AppendText(((desc == DBNull.Value) ? "-" : desc.ToString()) + "\n");
        }

        /// <summary>
        /// Each pair uses two tab characters, so the current tab stops need at least four positions
        /// for both pairs to line up in columns.
        /// </summary>
        protected void NameValNameVal(String name1, object val1, String name2, object val2)
        {
            box.SelectionFont = LabelFont;
            box.AppendText("\t" + name1 + ":\t");
            box.SelectionFont = DataFont;
            box.AppendText(((val1 == DBNull.Value) ? "-" : val1.ToString()));
            box.SelectionFont = LabelFont;
            box.AppendText("\t" + name2 + ":\t");
            box.SelectionFont = DataFont;
            box.AppendText(((val2 == DBNull.Value) ? "-" : val2.ToString()) + "\n");
        }

        /// <summary>
        /// Saves the selection font and color and restores them afterwards, so text appended next
        /// keeps the caller's style. The leading newline leaves a blank line above the heading.
        /// </summary>
        protected void Header(String text)
        {
            Font oldfont=box.SelectionFont;
            Color oldcolor=box.SelectionColor;

            box.SelectionFont =this.HeaderFont;
            box.SelectionColor = Color.Navy; 

            box.AppendText("\n" + text + "\n"); 
            box.SelectionFont =oldfont;
            box.SelectionColor=oldcolor;

        }

        /// <summary>
        /// Works like Header but uses the 12-point underlined SubIndicatorFont.
        /// </summary>
        protected void SubHeader(String text)
        {
            Font oldfont=box.SelectionFont;
            Color oldcolor=box.SelectionColor;

            box.SelectionFont =this.SubIndicatorFont;
            box.SelectionColor = Color.Navy;
                       
            box.AppendText("\n" + text + "\n"); 
            box.SelectionFont=oldfont;
            box.SelectionColor=oldcolor;
        }

        /// <summary>
        /// Works like Header but uses the 10-point underlined SubSectionFont.
        /// </summary>
        protected void SubsectionHeader(String text)
        {
            Font oldfont=box.SelectionFont;
            Color oldcolor=box.SelectionColor;
            
            box.SelectionFont =this.SubSectionFont;
            box.SelectionColor = Color.Navy;

            box.AppendText("\n" + text + "\n"); 
            box.SelectionFont=oldfont;
            box.SelectionColor=oldcolor;

        }

        /// <summary>
        /// Swaps in RuleHeaderTabs only for this line, so the leading tab indents the text to the
        /// 50-pixel stop. Font, color and tabs are then restored.
        /// </summary>
        protected void RuleHeader(String text)
        {
            Font oldfont=box.SelectionFont;
            Color oldcolor=box.SelectionColor;
            int[] oldtabs = this.box.SelectionTabs;

            box.SelectionTabs = RuleHeaderTabs;
            box.SelectionFont =this.RuleHeaderFont;
            box.SelectionColor = this.RuleHeaderColor;

            box.AppendText("\n\t" + text + "\n"); 
            box.SelectionFont=oldfont;
            box.SelectionColor=oldcolor;
            box.SelectionTabs = oldtabs;

        }

        /// <summary>
        /// The leading tab is appended before the tabs are switched, so it is placed by the
        /// caller's current stops. The text is underlined, dark green when ruleResult is true and
        /// dark red when false.
        /// </summary>
        protected void RuleFooter(String text, bool ruleResult)
        {
            Font oldfont=box.SelectionFont;
            Color oldcolor=box.SelectionColor;
            int[] oldtabs = this.box.SelectionTabs;

            box.AppendText("\t");
            box.SelectionTabs = RuleHeaderTabs;
            box.SelectionFont =this.UnderlineFont;
            box.SelectionColor = ruleResult ? YesColor : NoColor;
            box.AppendText(text + "\n\n"); 
            box.SelectionFont=oldfont;
            box.SelectionColor=oldcolor;
            box.SelectionTabs = oldtabs;
        }

        /// <summary>
        /// Takes TextLength before and after the append to record the link's offsets, which
        /// box_MouseDown later matches against a click position.
        /// </summary>
        protected void Link(String codetype, String codeset)
        {
            Font oldfont=box.SelectionFont;
            Color oldcolor=box.SelectionColor;

            box.SelectionFont =this.UnderlineFont;
            box.SelectionColor = Color.Blue;
            int start = box.TextLength;
            box.AppendText(codeset);
            int end = box.TextLength;
            
            lookups.Add(new SetLookup(start, end, codetype, codeset));

            box.SelectionFont=oldfont;
            box.SelectionColor=oldcolor;



        }

        /// <summary>
        /// Registers the range with the marker name "expected". box_MouseDown tests that name, so
        /// any Link whose codeset is "expected" also opens the expected-rate window.
        /// </summary>
        protected void LinkExp(String linkText)
        {
            Font oldfont=box.SelectionFont;
            Color oldcolor=box.SelectionColor;

            box.SelectionFont =this.UnderlineFont;
            box.SelectionColor = Color.Blue;
            int start = box.TextLength;
            box.AppendText(linkText);
            int end = box.TextLength;

            lookups.Add(new SetLookup(start, end, "expected", "expected"));
            
            box.SelectionFont=oldfont;
            box.SelectionColor=oldcolor;

        }

        protected void CloseButton_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Handles any mouse button. GetCharIndexFromPosition returns the character nearest the
        /// point, and the first recorded range that contains it wins. Windows are opened modeless
        /// with Show, and any exception while creating them is shown as an error message.
        /// </summary>
        private void box_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                int pos=box.GetCharIndexFromPosition(new System.Drawing.Point(e.X, e.Y));
                foreach (SetLookup s in lookups)
                    if (s.Includes(pos))
                    {
                        if (s.setname == "expected")
                        {
                           @global.Logger.Log("Showing expected rate screen");
                            WCaseExpectedRate wExpRate = new WCaseExpectedRate
                            (this.rowNumber, this.module, this.indicatorNumber, this.drg_ver);
                            wExpRate.Show();
                        }
                        else
                        {
                            WCodeset wc = new WCodeset(s.settype, s.setname);
                            wc.Show();
                        }
                        return;
                    }
            }
            catch (Exception ex)
            {
                @global.Logger.ShowError("Error starting code set window: "
                    + ex.Message);
            }
        }

        private void HelpBtn_Click(object sender, System.EventArgs e)
        {
            // The window handle is passed as an int to Help.Show together with the topic in
            // myHelp.
            Help.Show(myHelp, (int)this.Handle); 
        }

        /// <summary>
        /// Suggests a name built from module, indicator number and row, e.g. module "PDI",
        /// indicator 5, row 12 gives "PDI5_row12.rtf". Nothing is written on cancel or when the
        /// name is empty. SaveFile with only a path writes rich-text format.
        /// </summary>
        private void SaveButton_Click(object sender, System.EventArgs e)
        {
            try
            {
                SaveFileDialog dlgFiles = new SaveFileDialog();

                // Set default file name, directory and filter for file extension
                dlgFiles.FileName = this.module + this.indicatorNumber + "_row" + this.rowNumber +".rtf";
                dlgFiles.InitialDirectory = @global.WorkingDirectory;
                dlgFiles.Filter = "Rich Text Files (*.rtf) | *.rtf"; 
                
                // Display SaveFileDialog by calling ShowDialog method 
                DialogResult result = dlgFiles.ShowDialog();

                // Get the selected file name and process it 
                if (result != DialogResult.Cancel && !dlgFiles.FileName.Equals(""))
                {
                    String file = dlgFiles.FileName;
                    box.SaveFile(file);
                    @global.Logger.Log("Saved quality report " + file);
                }
           }
           catch (Exception ex)
           {
                @global.Logger.ShowError(ex);
           }

        }    
        
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // The fonts are released only on an explicit dispose, not from a finalizer call where
            // disposing is false.
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
                LabelFont.Dispose();
                DataFont.Dispose();
                DescFont.Dispose();
                UnderlineFont.Dispose();
                HeaderFont.Dispose();
                ColumnFont.Dispose();
                SubIndicatorFont.Dispose();
                SubSectionFont.Dispose();
                RuleHeaderFont.Dispose();
                PageCaptionFont.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// The box is read-only and has WordWrap off, so long lines scroll instead of wrapping, and
        /// DescriptiveText does its own wrapping. DetectUrls is off, so only ranges recorded in
        /// lookups act as links.
        /// </summary>
        private void InitializeComponent()
        {
            this.CloseButton = new System.Windows.Forms.Button();
            this.box = new System.Windows.Forms.RichTextBox();
            this.HelpBtn = new System.Windows.Forms.Button();
            this.SaveButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // CloseButton
            // 
            this.CloseButton.Location = new System.Drawing.Point(344, 624);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(112, 23);
            this.CloseButton.TabIndex = 8;
            this.CloseButton.Text = "Close Window";
            this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
            // 
            // box
            // 
            this.box.DetectUrls = false;
            this.box.Location = new System.Drawing.Point(0, 0);
            this.box.Name = "box";
            this.box.ReadOnly = true;
            this.box.Size = new System.Drawing.Size(768, 608);
            this.box.TabIndex = 44;
            this.box.Text = "";
            this.box.WordWrap = false;
            // 
            // HelpBtn
            // 
            this.HelpBtn.Location = new System.Drawing.Point(464, 624);
            this.HelpBtn.Name = "HelpBtn";
            this.HelpBtn.Size = new System.Drawing.Size(88, 23);
            this.HelpBtn.TabIndex = 45;
            this.HelpBtn.Text = "Help";
            this.HelpBtn.Click += new System.EventHandler(this.HelpBtn_Click);
            // 
            // SaveButton
            // 
            this.SaveButton.Location = new System.Drawing.Point(224, 624);
            this.SaveButton.Name = "SaveButton";
            this.SaveButton.Size = new System.Drawing.Size(112, 23);
            this.SaveButton.TabIndex = 46;
            this.SaveButton.Text = "Save Report";
            this.SaveButton.Click += new System.EventHandler(this.SaveButton_Click);
            // 
            // CaseDetailsScreen
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(768, 661);
            this.Controls.Add(this.SaveButton);
            this.Controls.Add(this.HelpBtn);
            this.Controls.Add(this.box);
            this.Controls.Add(this.CloseButton);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "CaseDetailsScreen";
            this.Text = "Case Details";
            this.ResumeLayout(false);

        }
    }
}
