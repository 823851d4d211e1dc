/*
 * Runs the program through a Script of steps. On each idle call the top form is offered to the
 * next step, which acts only if the form has the step's type. Any message box that no step is
 * waiting for fails the run. Button clicks go through BeginInvoke so they take effect after the
 * idle call, and the next screen can open before the next step looks at the forms. Saved takes a
 * snapshot of hospitals, regions and region options when it is built and writes it back in
 * Dispose. Each test can therefore change this shared data before checking the database and, in
 * the first test, a second start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using QUALANIX;
using Xunit;

namespace Qualanix.Tests
{
    /// <summary>
    /// The Define Regions &amp; Hospitals wizard (Wizard mode 11) after an import of discharges,
    /// and the region rules of its Edit Regions screen.
    /// </summary>
    public class RegionsWizardTests
    {
        static readonly string[] CmsHospitals =
        {
            // provid, name, city, state, zip: as a Hospital Compare load leaves them in Hospitals_CMS
            "090004|CAPITOL GENERAL HOSPITAL|WASHINGTON|DC|20010",
            "210009|BALTIMORE COUNTY MEDICAL CENTER|BALTIMORE|MD|21201",
            "210022|MONTGOMERY MEDICAL CENTER|BETHESDA|MD|20814",
            "210040|ROCKVILLE ADVENTIST HOSPITAL|ROCKVILLE|MD|20850",
            "490063|FAIRFAX INOVA HOSPITAL|FALLS CHURCH|VA|22042",
            "490032|RICHMOND MEDICAL COLLEGE HOSPITAL|RICHMOND|VA|23298",
            "390111|PHILADELPHIA UNIVERSITY HOSPITAL|PHILADELPHIA|PA|19104",
        };

        /// <summary>
        /// What the wizard changes in the database that other tests read (hospitals, their links,
        /// regions and region options), put back as it was when a test is over.
        /// </summary>
        class Saved : IDisposable
        {
            const string HospitalColumns = "hospid, hospstco, name, realname, user_edited, selected, zip, cost_charge_ratio, region_id, provid";
            /// <summary>
            /// Every option named here is deleted and reinserted in Dispose, so a name with no row
            /// at snapshot time has no row afterwards.
            /// </summary>
            static readonly string[] OptionNames = { "Web Census Year", "Region Group", "Region State", "Region State FIPS",
                "Hospital Count", "Hospitals Masked", "Hospitals File Path", "CMS Data Rows Loaded" };
            /// <summary>
            /// Field initializers run in the constructor, so the snapshot is taken when Saved is
            /// created, before the test changes anything.
            /// </summary>
            readonly List<object[]> hospitals = Db.Rows("SELECT " + HospitalColumns + " FROM discharge_hospital");
            readonly List<object[]> regions = Db.Rows("SELECT region_id, region_title, state_abbr, selected FROM web_regions");
            readonly List<object[]> options = Db.Rows("SELECT name, int_val, bool_val, string_val, bigint_val FROM Options WHERE name IN ('"
                + string.Join("', '", OptionNames) + "')");

            public void Dispose()
            {
                // Only hospitals present at snapshot time are restored, by hospid. Rows added
                // later are left as they are.
                foreach (object[] h in hospitals)
                    Db.Execute("UPDATE discharge_hospital SET hospstco = @p1, name = @p2, realname = @p3, user_edited = @p4, selected = @p5, "
                        + "zip = @p6, cost_charge_ratio = @p7, region_id = @p8, provid = @p9 WHERE hospid = @p0", h);
                // the CMS results filed under the hospitals linked again (as Link Hospitals does)
                Db.Execute("UPDATE web_data SET Strat_ID = DH.hospid FROM web_data JOIN discharge_hospital DH ON DH.provid = web_data.provider_ID");
                // Runs after the linked rows above have been refiled. Rows whose provider is now
                // linked to no hospital go back under their own provider ID.
                Db.Execute("UPDATE web_data SET Strat_ID = provider_ID WHERE provider_ID IS NOT NULL AND provider_ID <> '' "
                    + " AND NOT EXISTS (SELECT * FROM discharge_hospital DH WHERE DH.provid = web_data.provider_ID)");
                // Regions are replaced as a whole with the snapshot, which drops any region added
                // in the meantime.
                Db.Execute("DELETE FROM web_regions");
                foreach (object[] r in regions)
                    Db.Execute("INSERT INTO web_regions (region_id, region_title, state_abbr, selected) VALUES (@p0, @p1, @p2, @p3)", r);
                foreach (string n in OptionNames)
                    Db.Execute("DELETE FROM Options WHERE name = @p0", n);
                foreach (object[] o in options)
                    Db.Execute("INSERT INTO Options (name, int_val, bool_val, string_val, bigint_val) VALUES (@p0, @p1, @p2, @p3, @p4)", o);
                // Reloaded so that global.options matches the restored table.
                global.options = new Options();
                global.options.GetOptionsFromDatabase();
            }
        }

        /// <summary>
        /// Steps run one after the other, each when the program is idle and the form on top is
        /// of its type; a step returns true when it is done with its form.
        /// </summary>
        class Script
        {
            readonly List<Func<Form, bool>> steps = new List<Func<Form, bool>>();
            /// <summary>
            /// The number of steps finished so far, which is also the index of the step now waiting
            /// for its form.
            /// </summary>
            public int Done;

            public Script On<T>(Func<T, bool> act) where T : Form
            {
                // A form of another type makes the step return false, so it is tried again on a
                // later idle call.
                steps.Add(f => f is T && act((T)f));
                return this;
            }

            public Script On<T>(Action<T> act) where T : Form
            {
                // An Action step is done as soon as it has run once on a form of its type.
                return On<T>(f => { act(f); return true; });
            }

            /// <summary> Starts the program and runs the steps; the last one should end the program. </summary>
            public void RunProgram()
            {
                Db.WithProgramSettings(() => Ui.Run(() => Ui.Main(), forms =>
                {
                    // The last form in the list is taken as the one on top.
                    Form top = forms.Last();
                    // The current step gets the form first. When it is not done, or when every
                    // step has run, a message box on top fails the run through NoMessage.
                    if (Done < steps.Count && steps[Done](top))
                        Done++;
                    else
                        NoMessage(top);
                    // The callback never ends the program itself; a step's click, such as Exit on
                    // the main window, has to do that.
                    return false;
                }));
                // A run that ended with steps left over fails here, and Done shows how far it got.
                Assert.Equal(steps.Count, Done);
            }
        }

        /// <summary> Clicks a button after the present idle call, as a user's click comes. </summary>
        static void Click(Button b)
        {
            b.BeginInvoke((Action)b.PerformClick);
        }

        static string MessageText(Form messageBox)
        {
            // Reads the message from the private msgbox_text field when the form's type has it;
            // otherwise the form's Text is used.
            FieldInfo f = messageBox.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
            return f == null ? messageBox.Text : (string)f.GetValue(messageBox);
        }

        /// <summary> Fails at once on a message box that no step waits for. </summary>
        static void NoMessage(Form top)
        {
            // Message boxes are recognized only by the type name MessageBoxForm.
            if (top.GetType().Name == "MessageBoxForm")
                throw new InvalidOperationException("Unexpected message: " + MessageText(top));
        }

        /// <summary>
        /// Every run begins by closing the splash screen and then clicking btn_RegionHosp on the
        /// main window.
        /// </summary>
        static Script StartWizard()
        {
            return new Script()
                .On<SplashScreen>(s => Ui.Find<Button>(s, "CloseButton").PerformClick())
                .On<MainWindow>(mw => Click(Ui.Find<Button>(mw, "btn_RegionHosp")));
        }

        static HospitalEditor Row(Form editor, string hospid)
        {
            // Searches nested controls too. Single requires exactly one HospitalEditor row showing
            // this hospital id.
            return editor.Controls.Find("HospitalEditor", true).OfType<HospitalEditor>().Single(h => h.Hospid.Text == hospid);
        }

        static DataGridViewRow GridRow(DataGridView g, int column, string value)
        {
            // A null cell value counts as an empty string, and Single requires exactly one
            // matching row.
            return g.Rows.Cast<DataGridViewRow>().Single(r => (r.Cells[column].Value ?? "").ToString() == value);
        }

        static void PickInCombo(DataGridView g, DataGridViewCell cell, string item)
        {
            // A grid combo cell has a ComboBox only while it is being edited, so the cell is made
            // current and put into edit mode before an item is picked.
            g.CurrentCell = cell;
            g.BeginEdit(true);
            ComboBox cb = (ComboBox)g.EditingControl;
            // FindStringExact gives -1 for an item that is not listed, which leaves nothing
            // selected.
            cb.SelectedIndex = cb.FindStringExact(item);
            // EndEdit commits the pick to the cell's value.
            g.EndEdit();
        }

        static object Option(string name, string column = "int_val")
        {
            // column is pasted into the SQL, so it has to be a column name.
            return Db.Scalar("SELECT " + column + " FROM Options WHERE name = @p0", name);
        }

        static string Names()
        {
            // All names in hospid order, so the whole table can be compared before masking and
            // after unmasking.
            return string.Join("|", Db.Rows("SELECT name FROM discharge_hospital ORDER BY hospid").Select(r => r[0]));
        }

        static string Hospital(string hospid)
        {
            // The six values joined with a bar, with NULL shown as empty: for example 510002's
            // provid is empty after it is unlinked.
            return string.Join("|", Db.Rows("SELECT name, zip, hospstco, region_id, provid, selected FROM discharge_hospital WHERE hospid = @p0", hospid).Single());
        }

        /// <summary>
        /// With discharges imported and Hospital Compare hospitals loaded, the wizard walks Welcome,
        /// Edit Regions, Discharge Hospital Editor (with Load From File), Link Hospitals, CMS
        /// Hospital Editor and Hospital Selection; what it stores is there at the next start.
        /// </summary>
        [Fact]
        public void WizardWalksItsScreensAndStoresRegionsHospitalsAndTheSelection()
        {
            Assert.Equal(0, Batch.ImportOnce());
            string hospitalFile = Path.GetTempFileName();
            // Kept so the finally block can delete the CMS hospitals this test inserts.
            string[] cmsIds = CmsHospitals.Select(h => h.Split('|')[0]).ToArray();
            // Created before any change below, so Dispose puts back the state from before the
            // test.
            Saved saved = new Saved();
            try
            {
                Db.Execute("UPDATE discharge_hospital SET selected = 'Y'");   // as the import leaves them, whatever ran before
                Db.Execute("UPDATE discharge_hospital SET zip = '99999', region_id = NULL WHERE hospid = '110001'");   // a ZIP code outside the atlas
                // the Hospital Compare load (Access files, which Mono can't open) as it leaves the database
                foreach (string h in CmsHospitals)
                {
                    string[] v = h.Split('|');
                    // Deleting first means the row holds exactly these values, even if the
                    // provider was already in the table.
                    Db.Execute("DELETE FROM Hospitals_CMS WHERE provid = @p0", v[0]);
                    Db.Execute("INSERT INTO Hospitals_CMS (provid, name, city, ST, zip, selected, region_id) VALUES (@p0, @p1, @p2, @p3, @p4, 'Y', 0)",
                        v[0], v[1], v[2], v[3], v[4]);
                }
                Db.Execute("DELETE FROM Options WHERE name = 'CMS Data Rows Loaded'");
                // Set to the number of CMS hospitals, which is 7.
                Db.Execute("INSERT INTO Options (name, int_val) VALUES ('CMS Data Rows Loaded', @p0)", CmsHospitals.Length);

                // the hospital file of "Load From File": id, county, name, ZIP, cost-to-charge ratio, region, CMS provider ID
                File.WriteAllText(hospitalFile,
                    "110001,11001,Capitol General Hospital,20010,0.41,,090004\n" +
                    "210001,24005,\"Baltimore County Medical Center, Main\",21201,,,210009\n" +
                    "210002,24031,Montgomery Medical Center,20814,0.55,,210022\n" +
                    "510001,51059,Fairfax Community Hospital,22042,,,490063\n" +
                    "510002,51013,Arlington Regional Hospital,22201,0.3,,490032\n");

                string refusal = null, loadStatus = null, linkLabel = null, countText = null, namesBefore = null, namesUnmasked = null;
                int year = 0;
                object unknownZipRegion = null;
                StartWizard()
                    .On<RegWizWelcome>(w =>
                    {
                        // Next with the placeholder year should raise the refusal, and the
                        // following step closes that message box.
                        Ui.Find<ComboBox>(w, "ddlYear").SelectedIndex = 0;     // "-Select-"
                        Click(w.Buttons.NextBtn);
                    })
                    .On<Form>(mb =>
                    {
                        // Any other top form leaves this step waiting.
                        if (mb.GetType().Name != "MessageBoxForm") return false;
                        refusal = MessageText(mb);
                        mb.Close();
                        return true;
                    })
                    .On<RegWizWelcome>(w =>
                    {
                        // year is kept so the checks after both runs can compare against it.
                        year = global.options.MaxRefYear - 1;
                        Ui.Find<ComboBox>(w, "ddlYear").SelectedItem = year.ToString();
                        Click(w.Buttons.NextBtn);
                    })
                    .On<WHospitalRegions>(r =>
                    {
                        ListBox states = Ui.Find<ListBox>(r, "lstStates");
                        // Maryland and Virginia are selected and every other state is deselected.
                        for (int i = 0; i < states.Items.Count; i++)
                            states.SetSelected(i, states.Items[i].ToString() == "Maryland" || states.Items[i].ToString() == "Virginia");
                        Ui.Find<RadioButton>(r, "rbHSA").Checked = true;
                        Click(r.Buttons.NextBtn);
                    })
                    .On<WEditHospitalTable>(e =>
                    {
                        // Read on entering the editor, after Edit Regions has assigned regions by
                        // ZIP code. For 110001, with ZIP 99999, the value is expected to be 0.
                        unknownZipRegion = Db.Scalar("SELECT region_id FROM discharge_hospital WHERE hospid = '110001'");
                        namesBefore = Names();
                        // Masking before a Load From File that is closed without a file, then
                        // unmasking after it, checks that the names come back unchanged.
                        Ui.Find<Button>(e, "btnMaskHosp").PerformClick();       // "Mask Hospital Names"
                        Click(Ui.Find<Button>(e, "btnLoadFromFile"));
                    })
                    .On<WLoadHospitals>(l => Click(l.Buttons.CancelBtn))     // closed without loading a file
                    .On<WEditHospitalTable>(e =>
                    {
                        Ui.Find<Button>(e, "btnMaskHosp").PerformClick();       // "Unmask Hospital Names"
                        namesUnmasked = Names();
                        Click(Ui.Find<Button>(e, "btnLoadFromFile"));
                    })
                    .On<WLoadHospitals>(l =>
                    {
                        Ui.Find<TextBox>(l, "Filename").Text = hospitalFile;
                        // With OverwriteTable ticked, the file's values replace those in the
                        // table, and all 5 rows are counted as updated.
                        Ui.Find<CheckBox>(l, "OverwriteTable").Checked = true;
                        // The load button is clicked directly, so the load runs during this idle
                        // call and the status label can be read at once.
                        Ui.Find<Button>(l, "LoadFileButton").PerformClick();
                        loadStatus = Ui.Find<Label>(l, "StatusArea").Text;
                        Click(l.Buttons.CancelBtn);                           // "Close"
                    })
                    .On<WEditHospitalTable>(e =>
                    {
                        HospitalEditor he = Row(e, "210002");
                        Assert.Equal("Montgomery Medical Center", he.HospName.Text);   // reloaded from the file
                        Assert.Equal("20814", he.Zip.Text);
                        // These edits are expected to survive Next and to be shown again at the
                        // next start.
                        he.HospName.Text = "Montgomery General Hospital";
                        he.cbxCounty.SelectedValue = "24027";                         // Howard County
                        he.cbxRegion.SelectedValue = 21002;                           // Baltimore, MD
                        Click(e.Buttons.NextBtn);
                    })
                    .On<HospitalLinker>(k =>
                    {
                        DataGridView g = Ui.Find<DataGridView>(k, "dgvLinks");
                        // Column 0 holds the hospital id and column 3 holds the link;
                        // FormattedValue is the label of the linked CMS hospital.
                        linkLabel = (string)GridRow(g, 0, "210002").Cells[3].FormattedValue;
                        // Unlinking 510002 frees 490032, which then shows up in the CMS Hospital
                        // Editor and leaves 510002 with an empty provid.
                        PickInCombo(g, GridRow(g, 0, "510002").Cells[3], "(not linked)");
                        Click(k.Buttons.NextBtn);
                    })
                    .On<CMSHospitalEditor>(c =>
                    {
                        DataGridView g = Ui.Find<DataGridView>(c, "dgvCMShopsital");
                        // Columns are located by their bound property, not by their position.
                        int provid = g.Columns.Cast<DataGridViewColumn>().Single(col => col.DataPropertyName == "provid").Index;
                        int name = g.Columns.Cast<DataGridViewColumn>().Single(col => col.DataPropertyName == "name").Index;
                        int region = g.Columns.OfType<DataGridViewComboBoxColumn>().Single().Index;
                        // Only 210040 and 490032, which was just unlinked, are listed. 390111 in
                        // PA and the CMS hospitals linked by the file do not appear.
                        Assert.Equal(new[] { "210040", "490032" }, g.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[provid].Value.ToString()).OrderBy(s => s).ToArray());
                        DataGridViewRow rockville = GridRow(g, provid, "210040");
                        g.CurrentCell = rockville.Cells[name];
                        g.BeginEdit(true);
                        // Text typed into the editing control is committed by EndEdit.
                        g.EditingControl.Text = "Rockville Adventist Medical";
                        g.EndEdit();
                        PickInCombo(g, rockville.Cells[region], "Bethesda, MD");
                        PickInCombo(g, GridRow(g, provid, "490032").Cells[region], "Arlington, VA");
                        g.CurrentCell = rockville.Cells[region];     // its list opened again and left without a pick: Bethesda stays
                        g.BeginEdit(true);
                        g.EndEdit();
                        Click(c.Buttons.NextBtn);
                    })
                    .On<HospitalSelection>(s =>
                    {
                        DataGridView g = Ui.Find<DataGridView>(s, "dgvHospitals");
                        // Column 2 holds the hospital id and column 0 the tick box.
                        GridRow(g, 2, "510001").Cells[0].Value = false;
                        // Read before Next, while the screen still shows the count after the
                        // untick.
                        countText = Ui.Find<Label>(s, "lblCount").Text;
                        Click(s.Buttons.NextBtn);
                    })
                    .On<MainWindow>(mw => Click(Ui.Find<Button>(mw, "btn_Exit")))
                    .RunProgram();

                // Welcome: the empty Reporting Year was refused, the chosen one saved
                Assert.Equal("Please select a Reporting Year.", refusal);
                // The year picked on the second Welcome visit is stored as Web Census Year.
                Assert.Equal(year, Convert.ToInt32(Option("Web Census Year")));

                // Edit Regions: states and grouping; HSA regions of the hospitals' ZIP codes
                Assert.Equal(2, Convert.ToInt32(Option("Region Group")));
                // The state choice is stored as quoted abbreviations, and the FIPS codes of
                // Maryland and Virginia as quoted 24 and 51.
                Assert.Equal("'MD','VA'", Option("Region State", "string_val"));
                Assert.Equal("'24','51'", Option("Region State FIPS", "string_val"));
                // 21002 is the region picked in the editor for 210002.
                Assert.Equal("Baltimore|MD", string.Join("|", Db.Rows("SELECT region_title, state_abbr FROM web_regions WHERE region_id = 21002").Single()));
                Assert.Equal(0, Convert.ToInt32(unknownZipRegion));      // UNKNOWN

                // Discharge Hospital Editor: names masked, a Load From File closed without a file, names unmasked again
                Assert.Equal(namesBefore, namesUnmasked);
                // the file loaded, one hospital edited
                Assert.Equal("Finished reading file.  5 updated, 0 skipped", loadStatus);
                Assert.Equal("Capitol General Hospital|20010|11001|9001|090004|Y", Hospital("110001"));
                // The quoted comma stays part of the name. The file's empty region column leaves
                // 210001 in region 21002.
                Assert.Equal("Baltimore County Medical Center, Main|21201|24005|21002|210009|Y", Hospital("210001"));
                // The editor's name, county 24027 and region 21002 override the values loaded from
                // the file.
                Assert.Equal("Montgomery General Hospital|20814|24027|21002|210022|Y", Hospital("210002"));
                Assert.Equal("Y", Db.Scalar("SELECT user_edited FROM discharge_hospital WHERE hospid = '210002'"));
                // its "Export This Data" (FileWriter, with the query of the screen) quotes a name with a comma, as Load From File reads it
                using (SqlConnection conn = Db.Open())
                    FileWriter.WriteFileFromQuery(conn, "SELECT hospid,hospstco,name,zip,cost_charge_ratio,region_id,provid FROM discharge_hospital WHERE hospid = '210001'",
                        new ArrayList(), hospitalFile);
                // The empty cost-to-charge ratio is written as 0, and the name keeps its quotes so
                // that Load From File would read it back whole.
                Assert.Equal("210001,24005,\"Baltimore County Medical Center, Main\",21201,0,21002,210009", File.ReadAllText(hospitalFile).Trim());

                // Link Hospitals: the CMS hospital shown by name; the wrong link taken away
                Assert.Equal("MONTGOMERY MEDICAL CENTER  [210022, 20814]", linkLabel);
                // The unlink leaves provid empty while the other columns keep the file's values.
                Assert.Equal("Arlington Regional Hospital|22201|51013|47002||Y", Hospital("510002"));

                // CMS Hospital Editor: name and region of an unlinked CMS hospital
                Assert.Equal("Rockville Adventist Medical|21004", string.Join("|", Db.Rows("SELECT name, region_id FROM Hospitals_CMS WHERE provid = '210040'").Single()));

                // Hospital Selection: the unticked hospital and the CMS hospitals of other states are not on the website
                Assert.Equal("Fairfax Community Hospital|22042|51059|47020|490063|N", Hospital("510001"));
                // ORDER BY provid DESC gives 390111, 210040, 090004: the PA hospital is not
                // selected, 210040 is, and 090004 in DC is not.
                Assert.Equal("N Y N", string.Join(" ", Db.Rows("SELECT selected FROM Hospitals_CMS WHERE provid IN ('390111', '090004', '210040') ORDER BY provid DESC").Select(r => r[0])));
                List<string> web = Db.Rows("SELECT hospid FROM web_hospitals").Select(r => (string)r[0]).ToList();
                Assert.Contains("210002", web);
                Assert.Contains("210040", web);
                Assert.Contains("490032", web);
                Assert.DoesNotContain("510001", web);
                Assert.DoesNotContain("390111", web);
                // Hospital Count is stored as the number of rows in web_hospitals.
                Assert.Equal(web.Count, Convert.ToInt32(Option("Hospital Count")));
                // The screen counts one hospital more than the website shows, namely the unticked
                // 510001.
                Assert.Equal(web.Count + " of " + (web.Count + 1) + " hospitals selected.", countText);

                // the next start shows what was stored
                string yearShown = null;
                int regionShown = 0;
                string[] statesShown = null;
                string nameShown = null, countyShown = null;
                bool hsaShown = false;
                // A second program start shows what the first run stored.
                StartWizard()
                    .On<RegWizWelcome>(w =>
                    {
                        yearShown = (string)Ui.Find<ComboBox>(w, "ddlYear").SelectedItem;
                        Click(w.Buttons.NextBtn);
                    })
                    .On<WHospitalRegions>(r =>
                    {
                        statesShown = Ui.Find<ListBox>(r, "lstStates").SelectedItems.Cast<object>().Select(o => o.ToString()).ToArray();
                        hsaShown = Ui.Find<RadioButton>(r, "rbHSA").Checked;
                        Click(r.Buttons.NextBtn);
                    })
                    .On<WEditHospitalTable>(e =>
                    {
                        HospitalEditor he = Row(e, "210002");
                        nameShown = he.HospName.Text;
                        countyShown = he.cbxCounty.Text;
                        // HospitalRegion gives the region id the row shows.
                        regionShown = he.HospitalRegion();
                        // Cancel leaves the editor without saving, and the last assert shows the
                        // row is the same.
                        Click(e.Buttons.CancelBtn);
                    })
                    .On<MainWindow>(mw => Click(Ui.Find<Button>(mw, "btn_Exit")))
                    .RunProgram();
                Assert.Equal(year.ToString(), yearShown);
                Assert.Equal(new[] { "Maryland", "Virginia" }, statesShown);
                Assert.True(hsaShown);
                Assert.Equal("Montgomery General Hospital", nameShown);
                Assert.Equal("Howard County", countyShown);
                Assert.Equal(21002, regionShown);
                Assert.Equal("Montgomery General Hospital|20814|24027|21002|210022|Y", Hospital("210002"));
            }
            finally
            {
                // The hospital file is deleted, the CMS rows this test inserted are removed, and
                // Saved puts back the rest.
                File.Delete(hospitalFile);
                foreach (string id in cmsIds)
                    Db.Execute("DELETE FROM Hospitals_CMS WHERE provid = @p0", id);
                saved.Dispose();
            }
        }

        /// <summary>
        /// Edit Regions with own regions: "Load Regions From File" opens the regions loader
        /// (WLoadRegions), whose file replaces the regions; the screen then shows and keeps them.
        /// </summary>
        [Fact]
        public void OwnRegionsAreLoadedFromARegionsFile()
        {
            Assert.Equal(0, Batch.ImportOnce());
            string regionsFile = Path.GetTempFileName();
            // Without braces, the using statement covers the try, so Saved is disposed after the
            // finally block has deleted the file.
            using (new Saved())
            try
            {
                // A header line and three regions. The first has no Active column and is stored as
                // Y, and its title contains a comma, so it is quoted.
                File.WriteAllText(regionsFile, "Region ID,Title,State,Active\n101,\"Capital Region, MD\",MD\n102,Chesapeake,MD,Y\n103,Northern Virginia,VA,N\n");
                global.options = new Options();
                global.options.GetOptionsFromDatabase();
                string status = null, shown = null;
                int step = 0;
                // The regions screen runs alone, with no splash screen or main window. step gates
                // each branch so it acts only once, even if its form stays on top over several
                // idle calls.
                Ui.Run(() => Application.Run(new WHospitalRegions()), forms =>
                {
                    Form top = forms.Last();
                    NoMessage(top);
                    if (step == 0 && top is WHospitalRegions r0)
                    {
                        ListBox states = Ui.Find<ListBox>(r0, "lstStates");
                        for (int i = 0; i < states.Items.Count; i++)
                            states.SetSelected(i, states.Items[i].ToString() != "District of Columbia");
                        // Own regions are chosen here, which is later stored as Region Group 1.
                        Ui.Find<RadioButton>(r0, "rbCustom").Checked = true;
                        Click(Ui.Find<Button>(r0, "btnLoadRegions"));
                        step++;
                    }
                    else if (step == 1 && top is WLoadRegions l)
                    {
                        Ui.Find<TextBox>(l, "Filename").Text = regionsFile;
                        // With ckClearFirst ticked, the file's regions replace the ones already
                        // there.
                        Ui.Find<CheckBox>(l, "ckClearFirst").Checked = true;
                        Ui.Find<Button>(l, "LoadFileButton").PerformClick();
                        status = Ui.Find<Label>(l, "StatusArea").Text;
                        Click(l.Buttons.CancelBtn);
                        step++;
                    }
                    else if (step == 2 && top is WHospitalRegions r2)
                    {
                        shown = Ui.Find<Label>(r2, "lblRegions").Text;
                        Click(r2.Buttons.NextBtn);
                        step++;
                    }
                    // The program ends through the last branch's Next click, not through this
                    // return value.
                    return false;
                });

                // All three branches ran in order.
                Assert.Equal(3, step);
                Assert.Contains("0 Errors, 3 inserted", status);
                // Four regions: the three from the file plus region 0, Unknown, which the clear
                // left in place.
                Assert.Equal("Regions now defined: 4", shown);
                Assert.Equal(1, Convert.ToInt32(Option("Region Group")));
                Assert.Equal("0 Unknown XX N|101 Capital Region, MD MD Y|102 Chesapeake MD Y|103 Northern Virginia VA N", string.Join("|",
                    Db.Rows("SELECT region_id, region_title, state_abbr, selected FROM web_regions ORDER BY region_id").Select(r => string.Join(" ", r))));
            }
            finally
            {
                File.Delete(regionsFile);
            }
        }
    }
}
