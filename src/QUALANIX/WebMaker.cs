/*
 * Loads the saved web-page options from global.options into the form's controls, lets the user
 * edit them, and writes them back through SaveMe before generating a static website into a target
 * folder. MapsOnly is fixed when the form is built. When it is true, the screen shows a state list
 * and a reporting year instead of ZIP radii; the constructor fills that list from lookup_state,
 * and getStatesList turns the selection back into quoted CSV lists. btnCreate_Click saves in mode
 * 1, validates the input and prepares the folder. It then runs SiteGenerator for each checked page
 * group, handing content to PageGenerator, MeasureDetail, MapMaker or CreatUtilPages.
 * CreatUtilPages builds SQL with Util.CubeBuilder, runs it, and writes pages with Util.PageWriter,
 * counting failures in ErrorCnt for the final status message.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Data.SqlClient;

namespace QUALANIX
{
    public partial class WebMaker : QIScreen
    {

        /// <summary>
        /// True only when no rows, CMS, provider or composite data are loaded but some area data
        /// is. As a field initializer it is evaluated once, when the form is constructed, so data
        /// loaded afterwards does not change the form's mode.
        /// </summary>
        bool MapsOnly = ((global.options.LoadedRows == 0) && (global.options.LoadedCMS == 0) && (global.options.LoadedQIProvider == 0) && (global.options.LoadedQIComposite == 0) && (global.options.LoadedQIArea > 0));

        /// <summary>
        /// Reset to 0 at the start of each btnCreate_Click run. Within this class only
        /// CreatUtilPages increments it, and its final value picks the closing status message.
        /// </summary>
        int ErrorCnt;
        /// <summary>
        /// Maps state abbreviation to FIPS code as read from lookup_state in MapsOnly mode;
        /// getStatesList looks up each selected abbreviation here, and Add throws if the table
        /// returns the same abbreviation twice.
        /// </summary>
        Dictionary<string, string> TheStates = new Dictionary<string, string>();
        /// <summary>
        /// Holds the state rows that become listStates' DataSource, so the list's selected items
        /// are DataRowView objects.
        /// </summary>
        DataTable dtState = new DataTable();
        /// <summary>
        /// Comma-separated lists of quoted values such as 'AA','BB'; they start from the saved
        /// region options and are rebuilt from the list selection by getStatesList.
        /// </summary>
        string StatesCSV;
        string FipsCSV;

        /// <summary>
        /// Subfolder paths relative to the target folder; the same values go to the generators and
        /// to SG.makePathControl, so both sides agree on where pages live.
        /// </summary>
        private string m_PubDir = "qual/cls/pub/";
        private string m_ProDir = "qual/cls/pro/";
        private string m_DetDir = "qual/det/reg/";
        private string m_ChartDir = "qual/cls/chart/";
        private string MapDir = "qual/PHC/maps/";
        private string RatDir = "util/rav";
        private string UtilDir = "util/std";

        public WebMaker()
        {
            // Must run first, because every following statement reads or sets controls that
            // InitializeComponent creates.
            this.InitializeComponent();
            
            this.helpPage = Help.Input_File_Format;

            // Only the Next button stays on this screen, relabelled Done.
            Buttons.CancelBtn.Visible = false;
            Buttons.BackBtn.Visible = false;
            Buttons.NextBtn.Text = "Done";
            

            // A stored value of -1 shows as an empty box; SaveMe in mode 1 then refuses to
            // generate until both thresholds are filled in.
            tbNumeratorSuppress.Text = global.options.WebNumeratorSuppression.ToString();
            if (tbNumeratorSuppress.Text.Equals("-1"))
            {
                tbNumeratorSuppress.Text = "";
            }
            tbDenominatorSuppress.Text = global.options.WebDenominatorSuppression.ToString();
            if (tbDenominatorSuppress.Text.Equals("-1"))
            {
                tbDenominatorSuppress.Text = "";
            }
            ckMarginSuppress.Checked = global.options.WebMarginSuppression;

            // WebZipRadii is the comma-joined list SaveMe writes, e.g. "5,25,100"; an item is
            // selected only when its text equals an entry exactly, so an entry such as " 25" or an
            // empty string selects nothing.
            string[] RadiiSelection = global.options.WebZipRadii.Split(',');

            // restore the previously selected radii
            lstZipRadii.SelectedIndices.Clear();
            for (int i = 0; i < RadiiSelection.Length; i++)
            {
                for (int j = 0; j < lstZipRadii.Items.Count; j++)
                {
                    if (lstZipRadii.Items[j].Equals(RadiiSelection[i]))
                    {
                        lstZipRadii.SelectedIndices.Add(j);
                    }
                }
            }

            if (global.options.WebTargetFolder != null)
                tbxTargetFolder.Text = global.options.WebTargetFolder;

            if (global.options.WebEntityName != null)
                tbxEntityName.Text = global.options.WebEntityName;

            if (global.options.WebAreaName != null)
                tbxAreaName.Text = global.options.WebAreaName;

             if (global.options.WebTimeframe != null)
                tbxTimeFrame.Text = global.options.WebTimeframe;
            

            if (global.options.WebBrowserTitle != null)
                tbxScreenTitle.Text = global.options.WebBrowserTitle;
            
            
            
            // Only ever sets the box; when the option is false, the designer's default (unchecked)
            // stands.
            if (global.options.ckHomeChecked)
                ckHome.Checked = true;
            

            // 1000 selects the first button and 10000 the second; any other stored value, 100000
            // included, selects the third.
            if (global.options.WebRatesDenom == 1000)
                rbPerDenom1.Checked = true;
            else if (global.options.WebRatesDenom == 10000)
                rbPerDenom2.Checked = true;
            else
                rbPerDenom3.Checked = true;

            // Without loaded rows, the rates and utilization options and their sub-options are
            // unchecked and disabled, so no run can ask for them.
            if (global.options.LoadedRows > 0)
            {
                ckRatesPages.Checked = global.options.ckRatesPagesChecked;
                ckUtilPages.Checked = global.options.ckUtilPagesChecked;
                ckUtilMedians.Checked = global.options.ckUtilMediansChecked;
                ckCosts.Checked = global.options.WebShowCosts;
                ckCharges.Checked = global.options.WebShowCharges;
            }
            else
            {
                ckRatesPages.Checked = false;
                ckRatesPages.Enabled = false;
                ckUtilPages.Checked = false;
                ckUtilPages.Enabled = false;
                ckUtilMedians.Checked = false;
                ckUtilMedians.Enabled = false;
                ckCosts.Checked = false;
                ckCosts.Enabled = false;
                ckCharges.Checked = false;
                ckCharges.Enabled = false;
            }

              
            // Quality pages need composite, provider or CMS data; otherwise the box is forced off.
            if (global.options.LoadedQIComposite > 0 || global.options.LoadedQIProvider > 0 || global.options.LoadedCMS > 0)
            {
                ckQualPages.Checked = global.options.ckQualPagesChecked;
              }
            else
            {
                ckQualPages.Checked = false;
                ckQualPages.Enabled = false;
            }
             

            // Avoidable-stay maps need area data; otherwise the box is forced off.
            if (global.options.LoadedQIArea > 0)
            {
                ckPHCmaps.Checked = global.options.ckPHCmapsChecked;
            }
            else
            {
                ckPHCmaps.Checked = false;
                ckPHCmaps.Enabled = false;
            }

            
            // Logo sizes replace the designer defaults only when a logo name is stored and the
            // stored size is positive.
            if (global.options.WebLogoName != null)
            {
                tbxLogoName.Text = global.options.WebLogoName;
                if (global.options.WebLogoHeight > 0)
                    tbxLogoHeight.Text = global.options.WebLogoHeight.ToString();
                if (global.options.WebLogoWidth > 0)
                    tbxLogoWidth.Text = global.options.WebLogoWidth.ToString();
            }
            tbxMapFont.Text = global.options.WebMapFont.ToString();
            tbxMapHt.Text = global.options.WebMapHeight.ToString();
            tbxMapWd.Text = global.options.WebMapWidth.ToString();
            // The handler is called directly so the medians, charges and costs boxes match the
            // restored page checks, even when setting Checked above raised no CheckedChanged
            // event.
            if (global.options.LoadedRows > 0)
            {
                ckUtilPages.Enabled = true;
                ckRatesPages.Enabled = true;
                ckUtilPages_CheckedChanged(null, null);
            }
            else
            {
                ckUtilPages.Enabled = false;
                ckRatesPages.Enabled = false;
                ckUtilMedians.Enabled = false;
                
            }




            // Year DropDown
            ddlYear.Items.Add("-Select-");
            ddlYear.SelectedIndex = 0;
            int yearItem = 1;
            // Lists ten years, counting down from MaxRefYear. If MaxRefYear is Y, the items are Y
            // down to Y-9 at indices 1 to 10. yearItem follows the index, so a stored
            // WebCensusYear in that range is selected; otherwise "-Select-" at index 0 stays
            // selected.
            for (int i = global.options.MaxRefYear; i > global.options.MaxRefYear - 10; i--)
            {
                ddlYear.Items.Add(i.ToString());
                if (global.options.WebCensusYear == i)
                    ddlYear.SelectedIndex = yearItem;
                yearItem++;
            }

            if (MapsOnly)
            {
                // Populate the form for Maps Only.

                SqlConnection dbConn = new SqlConnection(global.ExtractStringFromSS(global.dbSecureConnString));

                SqlDataReader dr = null;
                // Starts from the saved region so the earlier state selection can be restored
                // below.
                StatesCSV = global.options.RegionState;
                FipsCSV = global.options.RegionStateFips;

                // Populate the list of states for the user to choose from.
                try
                {
                    dbConn.Open();

                    SqlCommand stateCmd = new SqlCommand("Select fips_state, state_name, abbr From lookup_state Order By state_name", dbConn);
                    dr = stateCmd.ExecuteReader();

                    dtState.Columns.Add("fips_state");
                    dtState.Columns.Add("state_name");
                    dtState.Columns.Add("abbr");
                    // StateIndex marks the 1-based positions of rows whose FIPS code occurs in
                    // FipsCSV past its first character. Slot 0 is never written, so 0 means "not
                    // selected". For example, a match on the third row sets StateIndex[3] = 3, and
                    // the loop below selects list index 2.
                    int[] StateIndex = new int[100];
                    int statePosition = 1;
                    while (dr.Read())
                    {
                        DataRow newRow = dtState.NewRow();
                        newRow = dtState.NewRow();

                        string tFips = (string)dr["fips_state"];
                        string tAbbr = (string)dr["abbr"];
                      
                        newRow["fips_state"] = dr["fips_state"];
                        newRow["state_name"] = dr["state_name"];
                        newRow["abbr"] = dr["abbr"];

                        // A duplicate abbreviation throws here and ends loading through the catch,
                        // leaving the rows read so far.
                        TheStates.Add(tAbbr, tFips);
                        dtState.Rows.Add(newRow);
                        if (FipsCSV.IndexOf(tFips) > 0)
                        {
                            StateIndex[statePosition] = statePosition;
                        }
                        statePosition++;
                    }
                    dr.Close();
                    listStates.DataSource = dtState;
                    listStates.DisplayMember = "state_name";
                    listStates.ValueMember = "abbr";
                    listStates.SelectedIndices.Clear();
                    // A single quoted code such as 'NN' is four characters long, so a longer
                    // string means more than one saved state.
                    if (FipsCSV.Length > 4)
                        listStates.SelectionMode = SelectionMode.MultiExtended;
                    for (int position = 0; position < 100; position++)
                    {
                        if (StateIndex[position] > 0) listStates.SelectedIndices.Add(StateIndex[position] - 1);
                    }
                }
                catch (Exception ex)
                {
                    // Any failure is reported and the form stays usable with whatever states were
                    // loaded.
                    global.Logger.ShowError("Cannot load the list of states", ex);
                }
                finally
                {
                    // Runs on every path so the reader and the connection are closed even after an
                    // exception.
                    if (dr != null) dr.Close();
                    dbConn.Close();
                }
                    
            }

            // In MapsOnly mode the year picker and the state panel are shown, and the ZIP radii
            // panel, which sits at the same position, is hidden.
            ddlYear.Visible = MapsOnly;
            lblYear.Visible = MapsOnly;
            panel9.Visible = MapsOnly;
            panel8.Visible = !MapsOnly;

        }

        /// <summary>
        /// Always accepts; the real checks happen in SaveMe and btnCreate_Click.
        /// </summary>
        public override bool ValidateUserInput()
        {
            return true;
        }

        /// <summary>
        /// Saves in mode 0, so blank or non-numeric suppression thresholds are skipped silently.
        /// SaveMe's result is discarded here.
        /// </summary>
        public override void CompleteScreen()
        {
            SaveMe(0);
        }
        /// <summary>
        /// Copies the controls into global.options and persists them. Mode 1, used by
        /// btnCreate_Click, also requires valid suppression thresholds. Returns false on any
        /// validation failure so the caller stops. An exception from the logo or map fields reaches
        /// the outer catch; options assigned before that point keep their new in-memory values, but
        /// SaveWebPageOptions is not called.
        /// </summary>
        private bool SaveMe(int mode)
        {
            try
            {
              
              
               if (MapsOnly)
                {
                    // Rebuilds StatesCSV and FipsCSV from the current selection; with nothing
                    // selected both become "", which the next check rejects.
                    getStatesList();
                    if (StatesCSV == "")
                    {
                        MessageBox.Show("You must select at least one state.");
                        return false;
                    }
                    if (ddlYear.SelectedIndex == 0)
                    {
                        MessageBox.Show("Please select a Reporting Year.");
                        return false;
                    }
                   

                    global.options.RegionState = StatesCSV;
                    global.options.RegionStateFips = FipsCSV;
                    global.options.SaveRegionOptions();
                    
                    // Index 0 was rejected above, so the selected item is a year string that
                    // int.Parse accepts.
                    global.options.WebCensusYear = int.Parse(ddlYear.SelectedItem.ToString());
                    global.options.SaveYearToDatabase();
                }
               
                
                
                
                global.options.WebTargetFolder = tbxTargetFolder.Text;
                
                global.options.WebBrowserTitle = tbxScreenTitle.Text;
                global.options.WebEntityName = tbxEntityName.Text;
                global.options.WebAreaName = tbxAreaName.Text;
                global.options.WebTimeframe = tbxTimeFrame.Text;
                

                // A blank logo size keeps the stored value; non-numeric text throws into the outer
                // catch.
                if (tbxLogoHeight.Text.Trim().Length > 0)
                    global.options.WebLogoHeight = Convert.ToInt32(tbxLogoHeight.Text);

                if (tbxLogoWidth.Text.Trim().Length > 0)
                    global.options.WebLogoWidth = Convert.ToInt32(tbxLogoWidth.Text);

                global.options.WebLogoName = tbxLogoName.Text;

                // The map fields must hold integers; empty or non-numeric text throws, and the
                // outer catch shows the error and returns false.
                global.options.WebMapFont = Convert.ToInt32(tbxMapFont.Text);
                global.options.WebMapHeight = Convert.ToInt32(tbxMapHt.Text);
                global.options.WebMapWidth = Convert.ToInt32(tbxMapWd.Text);

                
                
                
                global.options.ckHomeChecked = ckHome.Checked;
                global.options.ckUtilPagesChecked = ckUtilPages.Checked;
                global.options.ckRatesPagesChecked = ckRatesPages.Checked;
                global.options.ckQualPagesChecked = ckQualPages.Checked;
                global.options.ckPHCmapsChecked = ckPHCmaps.Checked;
                                

                // Failures inside this block are swallowed, so the options are still saved at the
                // end.
                try
                {    
                    // In mode 0 blank thresholds fall through to int.Parse, which fails and is
                    // caught below, leaving the stored thresholds unchanged.
                    if (tbDenominatorSuppress.Text.Trim().Equals("") || tbNumeratorSuppress.Text.Trim().Equals(""))
                    {
                        if (mode == 1)
                        {
                            MessageBox.Show("Please specify suppression thresholds. Use 0 to disable.");
                            return false;
                        }
                    }

                    try
                    {
                        // Both values are parsed before either is assigned, so a bad entry in
                        // either box leaves both stored thresholds and the margin flag untouched.
                        int ns = int.Parse(tbNumeratorSuppress.Text);
                        int ds = int.Parse(tbDenominatorSuppress.Text);

                        global.options.WebNumeratorSuppression = ns;
                        global.options.WebDenominatorSuppression = ds;
                        global.options.WebMarginSuppression = ckMarginSuppress.Checked;
                    }
                    catch
                    {
                        if (mode == 1)
                        {
                            MessageBox.Show("Invalid numeric value in suppression threshold.");
                            return false;
                        }
                    }

                    

                    // When no radio button is checked, the denominator falls back to 1000.
                    if (rbPerDenom1.Checked)
                        global.options.WebRatesDenom = 1000;
                    else if (rbPerDenom2.Checked)
                        global.options.WebRatesDenom = 10000;
                    else if (rbPerDenom3.Checked)
                        global.options.WebRatesDenom = 100000;
                    else
                        global.options.WebRatesDenom = 1000;
                    
                    global.options.WebShowCharges = ckCharges.Checked;
                    global.options.WebShowCosts = ckCosts.Checked;
                    global.options.ckUtilMediansChecked = ckUtilMedians.Checked;


                    // write out the user's selected radii
                    StringBuilder strbuf = new StringBuilder(100);
                    // Joins the selected radii in list order, e.g. "5,25"; this is the format the
                    // constructor splits to restore the selection.
                    for (int i = 0; i < lstZipRadii.SelectedItems.Count; i++)
                    {
                        if (i > 0) strbuf.Append(",");
                        strbuf.Append(lstZipRadii.SelectedItems[i].ToString());
                    }
                    global.options.WebZipRadii = strbuf.ToString();

                }
                catch
                {
                    //let it go, it is close enough
                }
                // Reached even when the inner block failed, so every value assigned so far is
                // persisted.
                global.options.SaveWebPageOptions();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Invalid value in logo or map settings. " + ex.Message);
                return false;
            }
            return true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void btnTargetFolder_Click(object sender, EventArgs e)
        {
            if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
            {
                tbxTargetFolder.Text = folderBrowserDialog1.SelectedPath;
            }
        }

        private void btnLogoImage_Click(object sender, EventArgs e)
        {
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                tbxLogoName.Text = openFileDialog1.FileName;
            }
        }

        /// <summary>
        /// Deletes every file, then empties each subdirectory recursively before deleting it,
        /// because DirectoryInfo.Delete() without the recursive flag needs an empty folder. The
        /// folder passed in is kept.
        /// </summary>
        private void clearFolder(string FolderName)
        {
            DirectoryInfo dir = new DirectoryInfo(FolderName);

            foreach (FileInfo fi in dir.GetFiles())
            {
                fi.Delete();
            }
            foreach (DirectoryInfo di in dir.GetDirectories())
            {
                clearFolder(di.FullName);
                di.Delete();
            }
        }
        /// <summary>
        /// Saves in mode 1, checks the names and radii, prepares the target folder, and then
        /// generates each checked page group in turn: menu, quality, maps, then utilization and
        /// rates. Each group runs independently of the others.
        /// </summary>
        private void btnCreate_Click(object sender, EventArgs e)
        {
            if (!SaveMe(1))
                return;

            ErrorCnt = 0;
            // A path shorter than three characters, such as a bare drive "C:", counts as missing.
            if (tbxTargetFolder.Text.Length < 3)
            {
                Console.Beep(500, 150);
                MessageBox.Show("You must specify a target folder.");
                return;
            }
            if (tbxAreaName.Text.Length < 1 ||
                tbxEntityName.Text.Length < 1 ||
                tbxScreenTitle.Text.Length < 1)
            {
                Console.Beep(500, 150);
                MessageBox.Show("Please enter text for all names and titles.");
                return;
            }

            // ZIP radii are required only outside MapsOnly mode, where that panel is visible.
            if (!MapsOnly)
            {
                if (lstZipRadii.SelectedIndices.Count == 0)
                {
                    Console.Beep(500, 150);
                    MessageBox.Show("Please select ZIP Code Radii.");
                    return;
                }
            }
            try
            {
                if (!Directory.Exists(tbxTargetFolder.Text))
                {
                    Directory.CreateDirectory(tbxTargetFolder.Text);
                }
                else
                {
                    // For a non-empty existing folder the dialog decides what happens: "delete"
                    // empties it, "cancel" aborts, and any other choice continues and overwrites
                    // files in place.
                    if (Directory.GetFiles(tbxTargetFolder.Text).GetLength(0) > 0 ||
                        Directory.GetDirectories(tbxTargetFolder.Text).GetLength(0) > 0)
                    {
                        Website_Maker.WebWizDeleteOverwrite orBox = new Website_Maker.WebWizDeleteOverwrite();
                        orBox.ShowDialog();
                        string choice = orBox.Choice;
                        orBox.Dispose();
                        if (choice == "delete")
                        {
                            clearFolder(tbxTargetFolder.Text);
                        }
                        else if (choice == "cancel")
                        {
                            return;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                global.Logger.ShowError("Cannot create directory "+tbxTargetFolder.Text, ex);
                Console.Beep(500, 150);
                MessageBox.Show("Cannot create directory " + tbxTargetFolder.Text + " --- " + ex.Message);
                return;
            }
     
            SiteGenerator SG = new SiteGenerator(tbxTargetFolder.Text);

            // Apostrophes in the titles are replaced with the HTML numeric entity &#146; before
            // SiteGenerator receives the text.
            SG.ScreenTitle = tbxScreenTitle.Text.Replace("'", "&#146;");
            SG.AreaName = tbxAreaName.Text.Replace("'", "&#146;");
            SG.EntityName = tbxEntityName.Text.Replace("'", "&#146;");
            SG.SetLogo(tbxLogoName.Text);
            SG.LogoWidth = tbxLogoWidth.Text;
            SG.LogoHeight = tbxLogoHeight.Text;

            if (ckHome.Checked)
            {
                global.Logger.Log("Generating Menu Pages, Images, and Stylesheets ...");
                lblUserMsg.Text = "Generating Menu Pages, Images, and Stylesheets ...";
                lblUserMsg.Update();
                SG.GenerateBase();  // make the home page, and associated stuff
            }
            if (ckQualPages.Checked)
            {
                global.Logger.Log("Generating Quality Pages...");
                lblUserMsg.Text = "Generating Quality Pages...";
                lblUserMsg.Update();


                SG.outputPage("Quality.html");
                SG.outputPage("Charts.html");
                SG.outputPage("ChartsText.html");

                // ckNavOnly is visible only after a double-click on the title. When checked, only
                // the navigation pages are written and content generation is skipped.
                if (!ckNavOnly.Checked)
                {
                    // The flag is cleared during generation and set to true after the block,
                    // whether or not content was written.
                    global.options.WebPathQI = false;

                    // The four subfolders are created before the generators write into them.
                    string folder = string.Format("{0}/{1}", tbxTargetFolder.Text, m_DetDir);
                    if (!Directory.Exists(folder))
                    {
                        Directory.CreateDirectory(folder);
                    }
                    folder = string.Format("{0}/{1}", tbxTargetFolder.Text, m_PubDir);
                    if (!Directory.Exists(folder))
                    {
                        Directory.CreateDirectory(folder);
                    }
                    folder = string.Format("{0}/{1}", tbxTargetFolder.Text, m_ProDir);
                    if (!Directory.Exists(folder))
                    {
                        Directory.CreateDirectory(folder);
                    }
                    folder = string.Format("{0}/{1}", tbxTargetFolder.Text, m_ChartDir);
                    if (!Directory.Exists(folder))
                    {
                        Directory.CreateDirectory(folder);
                    }

                    PageGenerator PG = new PageGenerator(tbxTargetFolder.Text, m_ProDir, m_PubDir);
                    // Lets PG read SG's paths.
                    PG.SG = SG;  // so PG can look at its paths
                    PG.GenerateQIWebPages();

                    MeasureDetail MD = new MeasureDetail(tbxTargetFolder.Text, m_DetDir, m_ChartDir);
                    MD.GenerateDetailPages();
                }
                global.options.WebPathQI = true;
            }
            if (ckPHCmaps.Checked)
            {
                global.Logger.Log("Generating Maps of Avoidable Stays Pages...");
                lblUserMsg.Text = "Generating Maps of Avoidable Stays Pages ...";
                lblUserMsg.Update();

                SG.outputPage("AvoidableStays.html");
                if (!ckNavOnly.Checked)
                {
                    global.options.WebPathQMAPS = false;

                    MapMaker MM = new MapMaker(tbxTargetFolder.Text, MapDir);
                    MM.WritePHCMaps();
                }
                global.options.WebPathQMAPS = true;
            }

            if (ckUtilPages.Checked || ckRatesPages.Checked)
            {
                // Names the work in the log and label: both boxes checked keeps the combined
                // wording; otherwise it names whichever group is checked.
                string msg = "Generating Rates and Utilization Pages...";
                if (!ckUtilPages.Checked)
                    msg = "Generating Rates Pages...";
                else if (!ckRatesPages.Checked)
                    msg = "Generating Utilization Pages...";


                global.Logger.Log(msg);
                lblUserMsg.Text = msg;
                lblUserMsg.Update();

                // Both path flags are cleared during generation and then set from the check boxes,
                // so a nav-only run still records which paths exist.
                if (!ckNavOnly.Checked)
                {
                    global.options.WebPathUTIL = false;
                    global.options.WebPathRATES = false;

                    CreatUtilPages();
                }
                global.options.WebPathUTIL = ckUtilPages.Checked;
                global.options.WebPathRATES = ckRatesPages.Checked;

                if (ckUtilPages.Checked)
                {
                    SG.outputPage("Utilization.html");
                }
                if (ckRatesPages.Checked)
                {
                    SG.outputPage("RatesMaps.html");
                }
            }


            // Written after every run, with all four folder paths, whatever groups were chosen.
            SG.makePathControl(m_PubDir, MapDir,RatDir,UtilDir);

            // Only CreatUtilPages raises ErrorCnt, so this message reflects the rates and
            // utilization steps alone.
            if (ErrorCnt == 0)
            {
                lblUserMsg.Text = "All Pages Written.";
            }
            else
            {
                lblUserMsg.Text = "Errors have ocurred while writing pages. Check Session Log.";
            }
            
            Console.Beep(500, 150);
        }
        
        /// <summary>
        /// Works in three phases. Util.CubeBuilder generates the SQL statements; they run one by
        /// one on a new connection; then Util.PageWriter writes pages until it reports completion
        /// or an error. A failure in either of the first two phases adds one to ErrorCnt and
        /// returns before any pages are written.
        /// </summary>
        private void CreatUtilPages()
        {
           int step = -1;
           int res = 0;

            // determine the state fips code
            // a single quoted state code has four characters
            int stateCode = 0;
            // RegionStateFips holds quoted codes, so characters 1 and 2 are the first code, e.g.
            // "'12'" gives "12". Only a single-state value of length 4 sets stateCode (12 in that
            // case); several states leave 0. A string shorter than three characters makes
            // Substring throw.
            string fipsCode = global.options.RegionStateFips.Substring(1,2);
            if (global.options.RegionStateFips.Length == 4)
            {
                stateCode = Convert.ToInt32(fipsCode);              
            }


            // build the cube queries
            string aggType = "Utilization and Rates";
            // With both boxes checked the label keeps the combined name; with only one checked it
            // names that group.
            if (!ckRatesPages.Checked)
                aggType = "Utilization";
            if (!ckUtilPages.Checked)
                aggType = "Rates";

            lblUserMsg.Text = "Building " + aggType + " Data Cubes ...";
            lblUserMsg.Update(); //do this before building statements to refresh the UI
            Util.CubeBuilder cb = new Util.CubeBuilder(global.dsn, stateCode, global.options.RegionStateFips);
            if (ckUtilMedians.Checked)
            {
                cb.setCalculateMedians(true);
            }
            // DualDB sends the alternate schema to a database whose name has a "2" suffix, e.g.
            // dbDatabase "X" gives "X2.dbo."; otherwise "X.dbo." is used.
            if (global.options.DualDB)
                cb.setAltDBSchema(global.dbDatabase + "2.dbo.");
            else cb.setAltDBSchema(global.dbDatabase + ".dbo.");
            cb.setCalculateRates(ckRatesPages.Checked);
            cb.setCalculateUtilization(ckUtilPages.Checked);

            // A positive return means statement generation failed; this counts as one error and
            // the builder is closed before returning.
            if (cb.generateSQLStatements() > 0)
            {
                lblUserMsg.Text = "Errors have ocurred while aggregating data for rates and utilization pages. Check Session Log.";
                ErrorCnt++;
                cb.Close();
                return;
            }
                       
            SqlConnection newconn = new SqlConnection();
            global.Logger.LogHeading("Executing SQL statements to aggregate data for " + aggType.ToLower() + " paths");


            bool err = false;
            int steps = 0;

            DateTime startC = DateTime.Now;
            String[] stmts = null;
            SqlCommand cubeCommand;
            DateTime sqltime;

            try
            {
                lblUserMsg.Text = "Building " + aggType + " Data Cubes ...";
                lblUserMsg.Update();
                // The statements are taken from the builder before it is closed, so they remain
                // usable after Close.
                stmts = cb.getSQLStatements();
                cb.Close();


                newconn.ConnectionString = global.dsn;
                newconn.Open();
                cubeCommand = new SqlCommand();
                cubeCommand.Connection = newconn;
                // The 1200-second timeout applies to each statement separately.
                cubeCommand.CommandTimeout = 1200; //allow this long (20 min) for the sql server to respond

                // step keeps the failing index for the error report, and steps counts the
                // statements that finished. If a failure happens before the loop starts, step is
                // still -1, so a generic error is logged instead of a statement.
                for (step = 0; step < stmts.Length; step++)
                {
                    lblUserMsg.Text = "Building " + aggType + " Data Cubes - Step " + (step + 1) + " of " + stmts.Length;
                    lblUserMsg.Update();

                    cubeCommand.CommandText = stmts[step];
                    sqltime = DateTime.Now;
                    cubeCommand.ExecuteNonQuery();
                    Util.CubeBuilder.SQLNote(newconn, stmts[step], sqltime);
                    steps++;
                }
            }
            catch (SqlException sqex)
            {
                err = true;
                lblUserMsg.Text = "Building " + aggType + " Data Cubes - Error at step " + step;
                if (step < 0)
                    global.Logger.ShowError(sqex);
                else
                    global.Logger.ShowSQLError(stmts[step], sqex);
                newconn.Close();
            }
            catch (Exception ex)
            {
                err = true;
                lblUserMsg.Text = "Building " + aggType + " Data Cubes - Error at step " + step;
                if (step < 0)
                    global.Logger.ShowError(ex);
                else
                    global.Logger.ShowError("Error running SQL statement "+stmts[step], ex);
                newconn.Close();
            }
            // Also runs after the catch blocks have closed the connection; SqlConnection.Close can
            // be called again without error.
            newconn.Close();
            if (err)
            {
                global.Logger.Log(steps + " SQL statements were executed with errors in " + Util.PageWriter.elapsedTime(startC) + "\r\n");
            }
            else
                global.Logger.Log(steps + " SQL statements were executed without errors in " + Util.PageWriter.elapsedTime(startC) + "\r\n");

            if (err)
            {
                ErrorCnt++;
                return;
            }

             

            // step is reused here to count PageWriter passes, starting at 1.
            step = 1;
            Util.PageWriter pw = new Util.PageWriter(global.dsn, tbxTargetFolder.Text, 0, global.options.WebNumeratorSuppression, tbxAreaName.Text, -1);
            lblUserMsg.Text = "Generating " + aggType + " Pages ...";
            lblUserMsg.Update();
            // generatePages returns 1 while pages remain and 2 on error; any other value ends the
            // loop as success. getProgress is a fraction, e.g. 0.375 shows as "38% complete" with
            // format F0.
            while ((res = pw.generatePages()) == 1)
            {
                step++;
                double pct = pw.getProgress() * 100.0;
                lblUserMsg.Text = "Generating " + aggType + " Pages - " + pct.ToString("F0") + "% complete";
                lblUserMsg.Update();
            }

            if (res == 2)
            {
                lblUserMsg.Text ="Error at step " + step+pw.getLastErrorMessage();
                ErrorCnt++;
            }
            else
            {
                lblUserMsg.Text = "Generation of " + aggType + " Pages Complete";
            }

            pw.Close();

        }

        private void btnShow_Click(object sender, EventArgs e)
        {
            // A folder name longer than one character is required before index.html in that folder
            // is handed to the system to open.
            if (tbxTargetFolder.Text.Length > 1)
            {
                try
                {
                    global.OpenWithSystem(Path.Combine(tbxTargetFolder.Text, "index.html"));
                }
                catch
                {
                    lblUserMsg.Text = "Cannot find home page";
                    lblUserMsg.Update();
                }
            }
            else
            {
                MessageBox.Show("The target folder is not defined.", "Important");
            }
        }

        /// <summary>
        /// Shared by ckUtilPages and ckRatesPages; the medians, charges and costs options stay
        /// enabled while either page group is checked.
        /// </summary>
        private void ckUtilPages_CheckedChanged(object sender, EventArgs e)
        {
            if (ckUtilPages.Checked || ckRatesPages.Checked)
            {
                ckUtilMedians.Enabled = true;
                ckCharges.Enabled = true;
                ckCosts.Enabled = true;
            }
            else
            {                
                ckUtilMedians.Enabled = false;
                ckCharges.Enabled = false;
                ckCosts.Enabled = false;
            }
        }

        private void btnCustomize_Click(object sender, EventArgs e)
        {
            WebWizCustom cwin = new WebWizCustom();
            cwin.Show();
        }

        private void btnSelectProvMsrs_Click(object sender, EventArgs e)
        {
            WebProviderMeasures PVCwin = new WebProviderMeasures();
            PVCwin.ShowDialog();
        }
        private void btnSelectAreaMsrs_Click(object sender, EventArgs e)
        {
            WebAreaMeasures areaWin = new WebAreaMeasures();
            areaWin.Show();
        }
        private void btnAllRadii_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < lstZipRadii.Items.Count; i++)
            {
                lstZipRadii.SelectedIndices.Add(i);
            }
        }

        private void btnClearRadii_Click(object sender, EventArgs e)
        {
            lstZipRadii.SelectedItems.Clear();
        }

        /// <summary>
        /// Wired to the title label's DoubleClick; reveals the hidden nav-only, test and sample-map
        /// controls.
        /// </summary>
        private void WindowTitleLabel_Click(object sender, EventArgs e)
        {
            ckNavOnly.Visible = true;
            btn_RunTest.Visible = true;
            btnSampleMaps.Visible = true;
            
        }

        private void btn_RunTest_Click(object sender, EventArgs e)
        {
        }

        private void btnSampleMaps_Click(object sender, EventArgs e)
        {
            

            // Writes test maps into MapDir under the current folder text, without saving options
            // or checking the folder first.
            MapMaker MM = new MapMaker(tbxTargetFolder.Text, MapDir);
            MM.TestAllMaps();
            lblUserMsg.Text = "Made Test Maps";
            lblUserMsg.Update();
            

        }

        /// <summary>
        /// Turns the selected rows into parallel lists, e.g. 'AA','BB' for abbreviations and the
        /// matching quoted FIPS codes from TheStates, in selection order. No selection leaves both
        /// lists empty.
        /// </summary>
        private void getStatesList()
        {
            
            string prefix = "";
            StatesCSV = "";
            FipsCSV = "";
            for (int i = 0; i <= listStates.SelectedItems.Count - 1; i++)
            {
                DataRowView row = listStates.SelectedItems[i] as DataRowView;
                StatesCSV = StatesCSV + prefix + "'" + row["abbr"]+"'";
                FipsCSV = FipsCSV + prefix + "'" + TheStates[row["abbr"].ToString()] + "'";
                prefix = ",";
            }

        }
    }

}
