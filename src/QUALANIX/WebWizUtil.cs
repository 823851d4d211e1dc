/*
 * Loads saved website-publishing options into the controls of a wizard screen, checks what the
 * user entered, and writes the choices back. The constructor reads global.options and fills the
 * state, year and region lists from lookup tables. ValidateUserInput checks required fields and
 * hospital records. CompleteScreen copies control values back into global.options, saves edited
 * region rows and persists the options. The region adapter and dataset built in the constructor
 * are reused by CompleteScreen, so the constructor must have run its region query first. When
 * QUALANIXDataReady is false, the year and the cost and rate panel are hidden and the current
 * calendar year is stored instead.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;


namespace QUALANIX
{
  /// <summary>
  /// Screen for setting general website parameters
  /// </summary>
  public class WebWizUtil : GWizardScreen
  {
    #region Locals

    /// <summary>
    /// Opened in the constructor and again in ValidateUserInput, and closed after each use.
    /// </summary>
    SqlConnection conn = null;
    /// <summary>
    /// Built on the Web_Regions select in the constructor; CompleteScreen wraps it in a
    /// SqlCommandBuilder and calls Update through it.
    /// </summary>
    SqlDataAdapter RegionDA = null;
    /// <summary>
    /// Holds the Web_Regions rows bound to dgvRegion, so checkbox edits in the grid mark rows
    /// changed and GetChanges picks them up.
    /// </summary>
    DataSet RegionDS = new DataSet();
    /// <summary>
    /// FIPS code of the lookup_state row equal to RegionStateFips; stays "00", the "Other" row,
    /// when none matches.
    /// </summary>
    string StateFIPS = "00";

    private Label WindowTitleLabel;

    private Label ErrMsg;

    private CheckBox ckC2C_Ratio;

    private Label lblState;

    private ComboBox ddlState;

    private Label lblYear;

    private ComboBox ddlYear;

    /// <summary>
    /// lblDSuppress - Numerator
    /// </summary>
    private Label lblDSuppress;

    private Label lblHSuppress;

    private Label lblSuppressionInstruction;


    /// <summary>
    ///  Numerator
    /// </summary>
    private TextBox tbNumeratorSuppress;

    private TextBox tbDenominatorSuppress;
    private DataGridView dgvRegion;
    private Label lblRegionGrid;
    private CheckBox ckNavOnly;

    private System.ComponentModel.IContainer components;

    private RadioButton rbPerDenom1;
    private RadioButton rbPerDenom3;
    private RadioButton rbPerDenom2;
    private GroupBox gbRatesDenom;
    private GroupBox gbTimeFrame;
    private TextBox textBox1;
    private Label Line10ReportWizard;
    private Label label1;
    private CheckBox ckCharges;
    private CheckBox ckCosts;
    private ListBox lstZipRadii;
    private Label lblRadii;
    private Label lblRadiiInstructs;
    private Panel pnlDDonly;
    private Button btnClearZipRadii;
    private Label lblMakeSTD;
    private CheckBox ckMarginSuppress;

    #endregion Locals

    #region Constructor

    public WebWizUtil()
    {
      InitializeComponent();
      helpPage = Help.Input_File_Format;

      // Set the default values of all variables.
      ckNavOnly.Checked = !global.options.MakeContentPages;
      ckC2C_Ratio.Checked = global.options.WebCost2ChargeRatio == "Y";

      tbNumeratorSuppress.Text = global.options.WebNumeratorSuppression.ToString();
      // A stored -1 is shown as blank, so ValidateUserInput makes the user type a value before
      // moving on.
      if (tbNumeratorSuppress.Text.Equals("-1")) { tbNumeratorSuppress.Text = ""; }

      tbDenominatorSuppress.Text = global.options.WebDenominatorSuppression.ToString();
      if (tbDenominatorSuppress.Text.Equals("-1")) { tbDenominatorSuppress.Text = ""; }

      ckMarginSuppress.Checked = global.options.WebMarginSuppression;

      // Any stored value other than 1000 or 10000, such as 0 or 100000, selects the 100,000
      // button.
      if (global.options.WebRatesDenom == 1000) { rbPerDenom1.Checked = true; }
      else if (global.options.WebRatesDenom == 10000) { rbPerDenom2.Checked = true; }
      else { rbPerDenom3.Checked = true; }


      ckCosts.Checked = global.options.WebShowCosts;
      ckCharges.Checked = global.options.WebShowCharges;

      // set up zip code radii
      string[] zr = global.options.WebZipRadii.Split(',');
      // WebZipRadii is a comma list such as "5,10,25". Each piece must equal a list item string
      // exactly, so "5,10" selects 5 and 10, while " 10" with a space or "7" selects nothing.
      lstZipRadii.SelectedIndices.Clear();
      for (int i = 0; i < zr.Length; i++)
      {
        for (int j = 0; j < lstZipRadii.Items.Count; j++)
        {
          if (lstZipRadii.Items[j].Equals(zr[i])) { lstZipRadii.SelectedIndices.Add(j); }
        }
      }


      // Year and the rate and cost options apply only when QUALANIX data is ready.
      if (!global.options.QUALANIXDataReady)
      {
        pnlDDonly.Visible = false;
        lblYear.Visible = false;
        ddlYear.Visible = false;
      }

      conn = new SqlConnection(global.dsn);
      SqlDataReader dr = null;
      try
      {
        conn.Open();
        SqlCommand cmd = new SqlCommand(@"Select fips_state, abbr From lookup_state Order By fips_state", conn);
        dr = cmd.ExecuteReader();

        DataTable dt = new DataTable();
        dt.Columns.Add("fips_state");
        dt.Columns.Add("abbr");

        // The leading "00"/"Other" row matches StateFIPS's default, so a state missing from
        // lookup_state still has an entry to select.
        DataRow newRow = dt.NewRow();
        newRow["fips_state"] = "00";
        newRow["abbr"] = "Other";
        dt.Rows.Add(newRow);

        while (dr.Read())
        {
          newRow = dt.NewRow();
          // The cast requires fips_state to be read back as a string.
          string FIPS = (string)dr["fips_state"];
          newRow["fips_state"] = dr["fips_state"];
          newRow["abbr"] = dr["abbr"];
          if (FIPS == global.options.RegionStateFips)
          {
            StateFIPS = dr["fips_state"].ToString();
          }
          dt.Rows.Add(newRow);
        }
        dr.Close();


        this.ddlState.DisplayMember = "abbr";
        this.ddlState.ValueMember = "fips_state";
        this.ddlState.DataSource = dt;


        if (global.options.QUALANIXDataReady)
        {
          cmd.CommandText = @"Select CAST(year AS varchar) + ' Q' + CAST(dqtr AS varchar) as YearQtr From lookup_year_quarter order by year, dqtr";
          SqlDataAdapter da = new SqlDataAdapter(cmd);
          DataTable dtQTR = new DataTable();
          da.Fill(dtQTR);

          // da keeps cmd as its select command, so changing CommandText makes the next Fill run
          // the new query.
          cmd.CommandText = @"Select Distinct Year From lookup_year_quarter";
          DataTable dtYR = new DataTable();
          da.Fill(dtYR);
          // If lookup_year_quarter is empty, ddlYear stays unbound with no selection, and
          // ValidateUserInput then stops with "Please select a Year".
          if (dtYR.Rows.Count > 0)
          {
            this.ddlYear.DisplayMember = "Year";
            this.ddlYear.ValueMember = "Year";
            this.ddlYear.DataSource = dtYR;
          }

          ddlYear.SelectedValue = global.options.WebCensusYear;

        }
        // StateFIPS starts as "00", so an empty mapping state falls back to "Other" when no state
        // matched.
        if (global.options.AreaMappingState == "" && StateFIPS != "")
        {
          global.options.AreaMappingState = StateFIPS;
        }

        ddlState.SelectedValue = global.options.AreaMappingState;


        // DATA GRID = Defined Regions

        // Read a resultset from the database using the Command object.
        cmd.CommandText = @"Select region_id, region_title, is_selected From Web_Regions";
        // cmd's connection is closed below; Fill and Update open and close a closed connection
        // themselves.
        RegionDA = new SqlDataAdapter(cmd);
        RegionDA.Fill(RegionDS);

        dgvRegion.DataSource = RegionDS.Tables[0];

        // Column positions follow the select list: 0 region_id, 1 region_title, 2 is_selected.
        dgvRegion.Columns[0].ReadOnly = true;
        dgvRegion.Columns[0].Width = 95;
        dgvRegion.Columns[0].HeaderText = "Region ID";

        dgvRegion.Columns[1].ReadOnly = true;
        dgvRegion.Columns[1].Width = 270;
        dgvRegion.Columns[1].HeaderText = "Region Title";

        dgvRegion.Columns[2].Width = 70;
        dgvRegion.Columns[2].HeaderText = "Selected*";
        dgvRegion.Columns[2].Selected = true;


        cmd.Connection.Close();

        // REPLACE GRID CHECKBOX is_selected column
        try
        {
          // The checkbox maps is_selected values "Y"/"N" to checked/unchecked. Add appends it at
          // the end, so Columns[2] below is still the old text column.
          DataGridViewCheckBoxColumn chk = new DataGridViewCheckBoxColumn();
          chk.HeaderText = "Report Region";
          chk.DataPropertyName = "is_selected";
          chk.FalseValue = "N";
          chk.TrueValue = "Y";
          chk.Width = 75;
          dgvRegion.Columns.Add(chk);

          // Delete old grid column
          dgvRegion.Columns.Remove(dgvRegion.Columns[2].Name);
        }
        catch
        {
          // Any failure while swapping columns shows the red error label instead of ending the
          // constructor.
          ErrMsg.Text = "Missing Regions";
          ErrMsg.Visible = true;
        }

      }

      catch (SqlException ex)
      {
        // Only SqlException is handled here.
        global.Logger.ShowError(ex);
      }
      finally
      {
        try
        {
          // Errors during cleanup are ignored so the screen still opens.
          if (dr != null) dr.Close();
          if (conn.State == ConnectionState.Open) conn.Close();
        }
        catch { }
      }
    }

    #endregion Constructor

    #region private override methods

    public override bool ValidateUserInput()
    {
      // The year is required only when its control is shown.
      if (global.options.QUALANIXDataReady && ddlYear.SelectedValue == null)
      {
        MessageBox.Show("Please select a Year");
        return false;
      }

      if (ddlState.SelectedValue == null)
      {
        MessageBox.Show("Please select a State.");
        return false;
      }

      // Blank means unset; "0" passes and turns suppression off. Non-numeric text such as "ab"
      // passes here and is only reported in CompleteScreen.
      if (tbDenominatorSuppress.Text.Trim().Equals("") || tbNumeratorSuppress.Text.Trim().Equals(""))
      {
        MessageBox.Show("Please specify suppression thresholds. Use 0 to disable.");
        return false;
      }

      if (global.options.QUALANIXDataReady)
      {
        // make sure hospital is fully defined
        try
        {
          conn = new SqlConnection(global.dsn);
          conn.Open();
          int HospsDefined;
          SqlCommand cmd = new SqlCommand(@"select count(hospid) from lookup_hospital", conn);
          // Zero rows in lookup_hospital means no hospitals were defined at all.
          HospsDefined = Convert.ToInt32(cmd.ExecuteScalar());
          if (HospsDefined < 1)
          {
            MessageBox.Show("You must define your hospitals in the Define Regions and Hospitals task.");
            return false;
          }

          // Counts hospitals in the chosen state with no name. The first two characters of
          // hospstco are compared with the selected FIPS value, so "06" matches hospstco values
          // starting with "06".
          cmd.CommandText = @"select count(hospid) from lookup_hospital where substring(hospstco,1,2) = @state and name is NULL";
          cmd.Parameters.AddWithValue("@state", ddlState.SelectedValue.ToString());
          HospsDefined = Convert.ToInt32(cmd.ExecuteScalar());
          if (HospsDefined > 0)
          {
            MessageBox.Show("You must enter names for your hospitals in the Define Regions and Hospitals task.");
            return false;
          }

        }
        catch (Exception ex)
        {
          MessageBox.Show(ex.Message);
          return false;
        }
        finally
        {
          try
          {
            if (conn != null && conn.State == ConnectionState.Open) conn.Close();
          }
          catch { }
        }
      }

      return true;
    }

    /// <summary>
    /// CompleteScreen
    /// </summary>
    public override void CompleteScreen()
    {
      try
      {
        int numInt;
        int denomInt;
        try
        {
          // Nothing is stored until both parse. For example, "5" and "abc" leave all three options
          // unchanged and show the message, but the screen still completes.
          numInt = int.Parse(tbNumeratorSuppress.Text);
          denomInt = int.Parse(tbDenominatorSuppress.Text);
          global.options.WebNumeratorSuppression = numInt;
          global.options.WebDenominatorSuppression = denomInt;
          global.options.WebMarginSuppression = ckMarginSuppress.Checked;
        }
        catch
        {
          MessageBox.Show("Invalid numeric value in suppression threshold.");
        }

        // Falls back to 1000 when no button is checked.
        if (rbPerDenom1.Checked) { global.options.WebRatesDenom = 1000; }
        else if (rbPerDenom2.Checked) { global.options.WebRatesDenom = 10000; }
        else if (rbPerDenom3.Checked) { global.options.WebRatesDenom = 100000; }
        else { global.options.WebRatesDenom = 1000; }

        global.options.MakeContentPages = !ckNavOnly.Checked;
        // ValidateUserInput has already made sure a state is selected.
        global.options.AreaMappingState = ddlState.SelectedValue.ToString();
        //Default to the current year if QUALANIX data is not being used.
        global.options.WebCensusYear = (global.options.QUALANIXDataReady) ? int.Parse(ddlYear.SelectedValue.ToString()) : DateTime.Now.Year;
        // The area-mapping year follows the census year, and the quarter is always "1".
        global.options.AreaMappingYear = global.options.WebCensusYear.ToString();
        global.options.AreaMappingQtr = "1";
        global.options.WebCost2ChargeRatio = ckC2C_Ratio.Checked ? "Y" : "N";
        global.options.WebShowCharges = ckCharges.Checked;
        global.options.WebShowCosts = ckCosts.Checked;

        // begin Region save
        SqlCommandBuilder RegionCB = new SqlCommandBuilder(RegionDA);

        // Get the changes and save them.
        DataSet dsChanges = RegionDS.GetChanges();
        // GetChanges returns null when no grid row was edited, so Update is skipped. Otherwise
        // Update writes the rows using the commands the builder derives from RegionDA's select.
        if (dsChanges != null)
        {
          try
          {
            RegionDA.Update(dsChanges);
          }
          catch (Exception ex)
          {
            MessageBox.Show(ex.Message);
            global.WizardStayOnScreen = true;
            return;
          }
        }

        // end Region save

        System.Text.StringBuilder SB = new System.Text.StringBuilder(100);
        // SelectedItems comes in list order, so choosing 25 then 5 still saves "5,25". This is the
        // same format the constructor splits.
        for (int i = 0; i < lstZipRadii.SelectedItems.Count; i++)
        {
          if (i > 0) { SB.Append(","); }
          SB.Append(lstZipRadii.SelectedItems[i].ToString());
        }
        global.options.WebZipRadii = SB.ToString();
      }
      catch { }

      // Runs even if the other steps above threw, because their exceptions are swallowed.
      global.options.SaveWebGeneralOptionsToDatabase();

      global.SkipNextScreen = true;
      base.CompleteScreen();
    }
    
    #endregion private override methods

    #region Win Controls

    /// <summary>
    /// Frees the designer components container before the base class disposes the form.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WebWizUtil));
      this.WindowTitleLabel = new System.Windows.Forms.Label();
      this.dgvRegion = new System.Windows.Forms.DataGridView();
      this.lblRegionGrid = new System.Windows.Forms.Label();
      this.ckNavOnly = new System.Windows.Forms.CheckBox();
      this.ErrMsg = new System.Windows.Forms.Label();
      this.ddlState = new System.Windows.Forms.ComboBox();
      this.lblState = new System.Windows.Forms.Label();
      this.ckC2C_Ratio = new System.Windows.Forms.CheckBox();
      this.lblSuppressionInstruction = new System.Windows.Forms.Label();
      this.tbNumeratorSuppress = new System.Windows.Forms.TextBox();
      this.lblDSuppress = new System.Windows.Forms.Label();
      this.tbDenominatorSuppress = new System.Windows.Forms.TextBox();
      this.lblHSuppress = new System.Windows.Forms.Label();
      this.ddlYear = new System.Windows.Forms.ComboBox();
      this.lblYear = new System.Windows.Forms.Label();
      this.rbPerDenom1 = new System.Windows.Forms.RadioButton();
      this.rbPerDenom2 = new System.Windows.Forms.RadioButton();
      this.rbPerDenom3 = new System.Windows.Forms.RadioButton();
      this.gbRatesDenom = new System.Windows.Forms.GroupBox();
      this.label1 = new System.Windows.Forms.Label();
      this.gbTimeFrame = new System.Windows.Forms.GroupBox();
      this.Line10ReportWizard = new System.Windows.Forms.Label();
      this.textBox1 = new System.Windows.Forms.TextBox();
      this.ckCharges = new System.Windows.Forms.CheckBox();
      this.ckCosts = new System.Windows.Forms.CheckBox();
      this.lblRadii = new System.Windows.Forms.Label();
      this.lstZipRadii = new System.Windows.Forms.ListBox();
      this.lblRadiiInstructs = new System.Windows.Forms.Label();
      this.pnlDDonly = new System.Windows.Forms.Panel();
      this.btnClearZipRadii = new System.Windows.Forms.Button();
      this.lblMakeSTD = new System.Windows.Forms.Label();
      this.ckMarginSuppress = new System.Windows.Forms.CheckBox();
      this.WorkArea.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.Banner)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.dgvRegion)).BeginInit();
      this.gbRatesDenom.SuspendLayout();
      this.gbTimeFrame.SuspendLayout();
      this.pnlDDonly.SuspendLayout();
      this.SuspendLayout();
      // 
      // ProgressPanel
      // 
      this.ProgressPanel.Location = new System.Drawing.Point(0, 1);
      this.ProgressPanel.Size = new System.Drawing.Size(144, 625);
      // 
      // WorkArea
      // 
      this.WorkArea.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
      this.WorkArea.Controls.Add(this.ckMarginSuppress);
      this.WorkArea.Controls.Add(this.lblMakeSTD);
      this.WorkArea.Controls.Add(this.btnClearZipRadii);
      this.WorkArea.Controls.Add(this.ErrMsg);
      this.WorkArea.Controls.Add(this.pnlDDonly);
      this.WorkArea.Controls.Add(this.lblRadiiInstructs);
      this.WorkArea.Controls.Add(this.ckNavOnly);
      this.WorkArea.Controls.Add(this.lstZipRadii);
      this.WorkArea.Controls.Add(this.lblRadii);
      this.WorkArea.Controls.Add(this.gbTimeFrame);
      this.WorkArea.Controls.Add(this.lblYear);
      this.WorkArea.Controls.Add(this.ddlYear);
      this.WorkArea.Controls.Add(this.lblSuppressionInstruction);
      this.WorkArea.Controls.Add(this.lblState);
      this.WorkArea.Controls.Add(this.tbNumeratorSuppress);
      this.WorkArea.Controls.Add(this.lblDSuppress);
      this.WorkArea.Controls.Add(this.ddlState);
      this.WorkArea.Controls.Add(this.tbDenominatorSuppress);
      this.WorkArea.Controls.Add(this.lblHSuppress);
      this.WorkArea.Controls.Add(this.lblRegionGrid);
      this.WorkArea.Controls.Add(this.dgvRegion);
      this.WorkArea.Controls.Add(this.WindowTitleLabel);
      this.WorkArea.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.WorkArea.Location = new System.Drawing.Point(144, 1);
      this.WorkArea.Padding = new System.Windows.Forms.Padding(46);
      this.WorkArea.Size = new System.Drawing.Size(722, 620);
      // 
      // Buttons
      // 
      this.Buttons.Location = new System.Drawing.Point(0, 623);
      this.Buttons.Size = new System.Drawing.Size(866, 32);
      // 
      // Banner
      // 
      this.Banner.Size = new System.Drawing.Size(1, 1);
      // 
      // WindowTitleLabel
      // 
      this.WindowTitleLabel.AutoSize = true;
      this.WindowTitleLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.WindowTitleLabel.Location = new System.Drawing.Point(10, 10);
      this.WindowTitleLabel.Name = "WindowTitleLabel";
      this.WindowTitleLabel.Size = new System.Drawing.Size(504, 20);
      this.WindowTitleLabel.TabIndex = 23;
      this.WindowTitleLabel.Text = "Set General Parameters of Information to Present on Website";
      this.WindowTitleLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
      this.WindowTitleLabel.DoubleClick += new System.EventHandler(this.WindowTitleLabel_DoubleClick);
      // 
      // dgvRegion
      // 
      this.dgvRegion.AllowUserToAddRows = false;
      this.dgvRegion.AllowUserToDeleteRows = false;
      this.dgvRegion.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.dgvRegion.Location = new System.Drawing.Point(16, 328);
      this.dgvRegion.Name = "dgvRegion";
      this.dgvRegion.Size = new System.Drawing.Size(513, 264);
      this.dgvRegion.TabIndex = 28;
      // 
      // lblRegionGrid
      // 
      this.lblRegionGrid.AutoSize = true;
      this.lblRegionGrid.Location = new System.Drawing.Point(18, 307);
      this.lblRegionGrid.Name = "lblRegionGrid";
      this.lblRegionGrid.Size = new System.Drawing.Size(184, 16);
      this.lblRegionGrid.TabIndex = 29;
      this.lblRegionGrid.Text = "Regions defined for your data";
      // 
      // ckNavOnly
      // 
      this.ckNavOnly.AutoSize = true;
      this.ckNavOnly.Location = new System.Drawing.Point(589, 6);
      this.ckNavOnly.Name = "ckNavOnly";
      this.ckNavOnly.Size = new System.Drawing.Size(125, 20);
      this.ckNavOnly.TabIndex = 31;
      this.ckNavOnly.Text = "Nav Pages Only";
      this.ckNavOnly.UseVisualStyleBackColor = true;
      this.ckNavOnly.Visible = false;
      // 
      // ErrMsg
      // 
      this.ErrMsg.ForeColor = System.Drawing.Color.Red;
      this.ErrMsg.Location = new System.Drawing.Point(19, 598);
      this.ErrMsg.Name = "ErrMsg";
      this.ErrMsg.Size = new System.Drawing.Size(416, 16);
      this.ErrMsg.TabIndex = 32;
      this.ErrMsg.Visible = false;
      // 
      // ddlState
      // 
      this.ddlState.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.ddlState.Location = new System.Drawing.Point(16, 41);
      this.ddlState.Name = "ddlState";
      this.ddlState.Size = new System.Drawing.Size(75, 24);
      this.ddlState.TabIndex = 4;
      // 
      // lblState
      // 
      this.lblState.AutoSize = true;
      this.lblState.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.lblState.Location = new System.Drawing.Point(95, 46);
      this.lblState.Name = "lblState";
      this.lblState.Size = new System.Drawing.Size(218, 16);
      this.lblState.TabIndex = 7;
      this.lblState.Text = "State  (Use for area level reporting.)";
      this.lblState.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // ckC2C_Ratio
      // 
      this.ckC2C_Ratio.AutoSize = true;
      this.ckC2C_Ratio.Checked = true;
      this.ckC2C_Ratio.CheckState = System.Windows.Forms.CheckState.Checked;
      this.ckC2C_Ratio.Location = new System.Drawing.Point(9, 86);
      this.ckC2C_Ratio.Name = "ckC2C_Ratio";
      this.ckC2C_Ratio.Size = new System.Drawing.Size(358, 20);
      this.ckC2C_Ratio.TabIndex = 9;
      this.ckC2C_Ratio.Text = "Cost to Charge Ratios on Edit Hospital Screen Are Valid";
      this.ckC2C_Ratio.UseVisualStyleBackColor = true;
      this.ckC2C_Ratio.CheckedChanged += new System.EventHandler(this.ckC2C_Ratio_CheckedChanged);
      // 
      // lblSuppressionInstruction
      // 
      this.lblSuppressionInstruction.AutoSize = true;
      this.lblSuppressionInstruction.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblSuppressionInstruction.Location = new System.Drawing.Point(19, 158);
      this.lblSuppressionInstruction.Name = "lblSuppressionInstruction";
      this.lblSuppressionInstruction.Size = new System.Drawing.Size(267, 15);
      this.lblSuppressionInstruction.TabIndex = 37;
      this.lblSuppressionInstruction.Text = "Enter zero to disable ethier suppression modes.";
      this.lblSuppressionInstruction.DoubleClick += new System.EventHandler(this.lblSuppressionInstruction_DoubleClick);
      // 
      // tbNumeratorSuppress
      // 
      this.tbNumeratorSuppress.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
      this.tbNumeratorSuppress.Location = new System.Drawing.Point(16, 106);
      this.tbNumeratorSuppress.MaxLength = 3;
      this.tbNumeratorSuppress.Name = "tbNumeratorSuppress";
      this.tbNumeratorSuppress.Size = new System.Drawing.Size(43, 22);
      this.tbNumeratorSuppress.TabIndex = 36;
      // 
      // lblDSuppress
      // 
      this.lblDSuppress.AutoSize = true;
      this.lblDSuppress.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblDSuppress.Location = new System.Drawing.Point(65, 110);
      this.lblDSuppress.Name = "lblDSuppress";
      this.lblDSuppress.Size = new System.Drawing.Size(214, 16);
      this.lblDSuppress.TabIndex = 35;
      this.lblDSuppress.Text = "Numerator Suppression Threshold";
      // 
      // tbDenominatorSuppress
      // 
      this.tbDenominatorSuppress.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
      this.tbDenominatorSuppress.Location = new System.Drawing.Point(16, 131);
      this.tbDenominatorSuppress.MaxLength = 3;
      this.tbDenominatorSuppress.Name = "tbDenominatorSuppress";
      this.tbDenominatorSuppress.Size = new System.Drawing.Size(43, 22);
      this.tbDenominatorSuppress.TabIndex = 34;
      // 
      // lblHSuppress
      // 
      this.lblHSuppress.AutoSize = true;
      this.lblHSuppress.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblHSuppress.Location = new System.Drawing.Point(65, 134);
      this.lblHSuppress.Name = "lblHSuppress";
      this.lblHSuppress.Size = new System.Drawing.Size(228, 16);
      this.lblHSuppress.TabIndex = 33;
      this.lblHSuppress.Text = "Denominator Suppression Threshold";
      // 
      // ddlYear
      // 
      this.ddlYear.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.ddlYear.Location = new System.Drawing.Point(16, 74);
      this.ddlYear.Name = "ddlYear";
      this.ddlYear.Size = new System.Drawing.Size(75, 24);
      this.ddlYear.TabIndex = 41;
      // 
      // lblYear
      // 
      this.lblYear.AutoSize = true;
      this.lblYear.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.lblYear.Location = new System.Drawing.Point(95, 79);
      this.lblYear.Name = "lblYear";
      this.lblYear.Size = new System.Drawing.Size(177, 16);
      this.lblYear.TabIndex = 42;
      this.lblYear.Text = "Year  (Reference data year.)";
      this.lblYear.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // rbPerDenom1
      // 
      this.rbPerDenom1.AutoSize = true;
      this.rbPerDenom1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.rbPerDenom1.Location = new System.Drawing.Point(30, 48);
      this.rbPerDenom1.Name = "rbPerDenom1";
      this.rbPerDenom1.Size = new System.Drawing.Size(56, 19);
      this.rbPerDenom1.TabIndex = 45;
      this.rbPerDenom1.TabStop = true;
      this.rbPerDenom1.Text = "1,000";
      this.rbPerDenom1.UseVisualStyleBackColor = true;
      // 
      // rbPerDenom2
      // 
      this.rbPerDenom2.AutoSize = true;
      this.rbPerDenom2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.rbPerDenom2.Location = new System.Drawing.Point(96, 48);
      this.rbPerDenom2.Name = "rbPerDenom2";
      this.rbPerDenom2.Size = new System.Drawing.Size(63, 19);
      this.rbPerDenom2.TabIndex = 46;
      this.rbPerDenom2.TabStop = true;
      this.rbPerDenom2.Text = "10,000";
      this.rbPerDenom2.UseVisualStyleBackColor = true;
      // 
      // rbPerDenom3
      // 
      this.rbPerDenom3.AutoSize = true;
      this.rbPerDenom3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.rbPerDenom3.Location = new System.Drawing.Point(172, 48);
      this.rbPerDenom3.Name = "rbPerDenom3";
      this.rbPerDenom3.Size = new System.Drawing.Size(70, 19);
      this.rbPerDenom3.TabIndex = 47;
      this.rbPerDenom3.TabStop = true;
      this.rbPerDenom3.Text = "100,000";
      this.rbPerDenom3.UseVisualStyleBackColor = true;
      // 
      // gbRatesDenom
      // 
      this.gbRatesDenom.Controls.Add(this.label1);
      this.gbRatesDenom.Controls.Add(this.rbPerDenom2);
      this.gbRatesDenom.Controls.Add(this.rbPerDenom3);
      this.gbRatesDenom.Controls.Add(this.rbPerDenom1);
      this.gbRatesDenom.Location = new System.Drawing.Point(10, 5);
      this.gbRatesDenom.Name = "gbRatesDenom";
      this.gbRatesDenom.Size = new System.Drawing.Size(347, 72);
      this.gbRatesDenom.TabIndex = 48;
      this.gbRatesDenom.TabStop = false;
      // 
      // label1
      // 
      this.label1.Location = new System.Drawing.Point(12, 11);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(317, 40);
      this.label1.TabIndex = 48;
      this.label1.Text = "Select the denominator you would like to use in the prevalence of diseases and pr" +
    "ocedures rates.";
      // 
      // gbTimeFrame
      // 
      this.gbTimeFrame.Controls.Add(this.Line10ReportWizard);
      this.gbTimeFrame.Controls.Add(this.textBox1);
      this.gbTimeFrame.Location = new System.Drawing.Point(14, 215);
      this.gbTimeFrame.Name = "gbTimeFrame";
      this.gbTimeFrame.Size = new System.Drawing.Size(694, 80);
      this.gbTimeFrame.TabIndex = 49;
      this.gbTimeFrame.TabStop = false;
      // 
      // Line10ReportWizard
      // 
      this.Line10ReportWizard.Location = new System.Drawing.Point(6, 11);
      this.Line10ReportWizard.Name = "Line10ReportWizard";
      this.Line10ReportWizard.Size = new System.Drawing.Size(668, 40);
      this.Line10ReportWizard.TabIndex = 26;
      this.Line10ReportWizard.Text = resources.GetString("Line10ReportWizard.Text");
      // 
      // textBox1
      // 
      this.textBox1.Location = new System.Drawing.Point(9, 54);
      this.textBox1.Multiline = true;
      this.textBox1.Name = "textBox1";
      this.textBox1.Size = new System.Drawing.Size(662, 22);
      this.textBox1.TabIndex = 0;
      this.textBox1.Text = "in ...";
      // 
      // ckCharges
      // 
      this.ckCharges.AutoSize = true;
      this.ckCharges.Checked = true;
      this.ckCharges.CheckState = System.Windows.Forms.CheckState.Checked;
      this.ckCharges.Location = new System.Drawing.Point(9, 112);
      this.ckCharges.Name = "ckCharges";
      this.ckCharges.Size = new System.Drawing.Size(114, 20);
      this.ckCharges.TabIndex = 50;
      this.ckCharges.Text = "Show Charges";
      this.ckCharges.UseVisualStyleBackColor = true;
      // 
      // ckCosts
      // 
      this.ckCosts.AutoSize = true;
      this.ckCosts.Checked = true;
      this.ckCosts.CheckState = System.Windows.Forms.CheckState.Checked;
      this.ckCosts.Location = new System.Drawing.Point(9, 138);
      this.ckCosts.Name = "ckCosts";
      this.ckCosts.Size = new System.Drawing.Size(97, 20);
      this.ckCosts.TabIndex = 51;
      this.ckCosts.Text = "Show Costs";
      this.ckCosts.UseVisualStyleBackColor = true;
      // 
      // lblRadii
      // 
      this.lblRadii.Location = new System.Drawing.Point(548, 306);
      this.lblRadii.Name = "lblRadii";
      this.lblRadii.Size = new System.Drawing.Size(144, 36);
      this.lblRadii.TabIndex = 52;
      this.lblRadii.Text = "Select ZIP Code Radii  (as many as you want)";
      // 
      // lstZipRadii
      // 
      this.lstZipRadii.FormattingEnabled = true;
      this.lstZipRadii.ItemHeight = 16;
      this.lstZipRadii.Items.AddRange(new object[] {
            "1",
            "5",
            "10",
            "15",
            "20",
            "25",
            "30",
            "40",
            "50",
            "75",
            "100",
            "150",
            "200"});
      this.lstZipRadii.Location = new System.Drawing.Point(589, 345);
      this.lstZipRadii.Name = "lstZipRadii";
      this.lstZipRadii.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
      this.lstZipRadii.Size = new System.Drawing.Size(54, 180);
      this.lstZipRadii.TabIndex = 53;
      // 
      // lblRadiiInstructs
      // 
      this.lblRadiiInstructs.Location = new System.Drawing.Point(543, 562);
      this.lblRadiiInstructs.Name = "lblRadiiInstructs";
      this.lblRadiiInstructs.Size = new System.Drawing.Size(168, 36);
      this.lblRadiiInstructs.TabIndex = 54;
      this.lblRadiiInstructs.Text = "CTRL+Click to add another SHIFT+Click for a range";
      // 
      // pnlDDonly
      // 
      this.pnlDDonly.Controls.Add(this.gbRatesDenom);
      this.pnlDDonly.Controls.Add(this.ckC2C_Ratio);
      this.pnlDDonly.Controls.Add(this.ckCharges);
      this.pnlDDonly.Controls.Add(this.ckCosts);
      this.pnlDDonly.Location = new System.Drawing.Point(341, 43);
      this.pnlDDonly.Name = "pnlDDonly";
      this.pnlDDonly.Size = new System.Drawing.Size(370, 164);
      this.pnlDDonly.TabIndex = 55;
      // 
      // btnClearZipRadii
      // 
      this.btnClearZipRadii.Location = new System.Drawing.Point(568, 533);
      this.btnClearZipRadii.Name = "btnClearZipRadii";
      this.btnClearZipRadii.Size = new System.Drawing.Size(91, 23);
      this.btnClearZipRadii.TabIndex = 56;
      this.btnClearZipRadii.Text = "Select None";
      this.btnClearZipRadii.UseVisualStyleBackColor = true;
      this.btnClearZipRadii.Click += new System.EventHandler(this.btnClearZipRadii_Click);
      // 
      // lblMakeSTD
      // 
      this.lblMakeSTD.AutoSize = true;
      this.lblMakeSTD.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblMakeSTD.ForeColor = System.Drawing.Color.DarkRed;
      this.lblMakeSTD.Location = new System.Drawing.Point(22, 200);
      this.lblMakeSTD.Name = "lblMakeSTD";
      this.lblMakeSTD.Size = new System.Drawing.Size(266, 15);
      this.lblMakeSTD.TabIndex = 57;
      this.lblMakeSTD.Text = "Making Suppression Test Data - do not use live!";
      this.lblMakeSTD.Visible = false;
      // 
      // ckMarginSuppress
      // 
      this.ckMarginSuppress.AutoSize = true;
      this.ckMarginSuppress.Checked = true;
      this.ckMarginSuppress.CheckState = System.Windows.Forms.CheckState.Checked;
      this.ckMarginSuppress.Location = new System.Drawing.Point(16, 179);
      this.ckMarginSuppress.Name = "ckMarginSuppress";
      this.ckMarginSuppress.Size = new System.Drawing.Size(197, 20);
      this.ckMarginSuppress.TabIndex = 58;
      this.ckMarginSuppress.Text = "Perform Margin Suppression";
      this.ckMarginSuppress.UseVisualStyleBackColor = true;
      // 
      // WebWizUtil
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.ClientSize = new System.Drawing.Size(866, 655);
      this.Name = "WebWizUtil";
      this.Text = "Website Wizard";
      this.WorkArea.ResumeLayout(false);
      this.WorkArea.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.Banner)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.dgvRegion)).EndInit();
      this.gbRatesDenom.ResumeLayout(false);
      this.gbRatesDenom.PerformLayout();
      this.gbTimeFrame.ResumeLayout(false);
      this.gbTimeFrame.PerformLayout();
      this.pnlDDonly.ResumeLayout(false);
      this.pnlDDonly.PerformLayout();
      this.ResumeLayout(false);

    }
    #endregion

    #region Control Events

    /// <summary>
    /// Double-clicking the title reveals the hidden Nav Pages Only checkbox, which maps to
    /// MakeContentPages.
    /// </summary>
    private void WindowTitleLabel_DoubleClick(object sender, EventArgs e)
    {
      ckNavOnly.Visible = true;
    }

    /// <summary>
    /// Costs can be shown only while cost-to-charge ratios are marked valid; unchecking clears and
    /// disables Show Costs. The handler also fires in the constructor when the loaded value differs
    /// from the designer's checked default.
    /// </summary>
    private void ckC2C_Ratio_CheckedChanged(object sender, EventArgs e)
    {
      if (ckC2C_Ratio.Checked)
      {
        ckCosts.Enabled = true;
      }
      else
      {
        ckCosts.Checked = false;
        ckCosts.Enabled = false;
      }
    }

    private void btnClearZipRadii_Click(object sender, EventArgs e)
    {
      lstZipRadii.SelectedItems.Clear();
    }

    /// <summary>
    /// Double-clicking the instruction label toggles the suppression test data flag, and the red
    /// warning label shows while it is on.
    /// </summary>
    private void lblSuppressionInstruction_DoubleClick(object sender, EventArgs e)
    {
      global.options.webMakeSuppressionTestData = ! global.options.webMakeSuppressionTestData;
      lblMakeSTD.Visible = global.options.webMakeSuppressionTestData; 
    }

    #endregion Control Events
  }
}
