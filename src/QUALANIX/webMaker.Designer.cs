namespace QUALANIX
{
    partial class WebMaker
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.gbxPageStyle = new System.Windows.Forms.GroupBox();
            this.panel9 = new System.Windows.Forms.Panel();
            this.listStates = new System.Windows.Forms.ListBox();
            this.lblStates = new System.Windows.Forms.Label();
            this.lblYear = new System.Windows.Forms.Label();
            this.ddlYear = new System.Windows.Forms.ComboBox();
            this.panel8 = new System.Windows.Forms.Panel();
            this.btnAllRadii = new System.Windows.Forms.Button();
            this.btnClearRadii = new System.Windows.Forms.Button();
            this.lblRadii = new System.Windows.Forms.Label();
            this.lstZipRadii = new System.Windows.Forms.ListBox();
            this.panel7 = new System.Windows.Forms.Panel();
            this.label10 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.tbxMapFont = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.tbxMapHt = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.tbxMapWd = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.panel6 = new System.Windows.Forms.Panel();
            this.ckMarginSuppress = new System.Windows.Forms.CheckBox();
            this.lblSuppressionInstruction = new System.Windows.Forms.Label();
            this.tbDenominatorSuppress = new System.Windows.Forms.TextBox();
            this.lblHSuppress = new System.Windows.Forms.Label();
            this.tbNumeratorSuppress = new System.Windows.Forms.TextBox();
            this.lblDSuppress = new System.Windows.Forms.Label();
            this.lblYearExample = new System.Windows.Forms.Label();
            this.tbxTimeFrame = new System.Windows.Forms.TextBox();
            this.lblTimeFrame = new System.Windows.Forms.Label();
            this.lblAreaExample = new System.Windows.Forms.Label();
            this.tbxLogoWidth = new System.Windows.Forms.TextBox();
            this.lblAreaName = new System.Windows.Forms.Label();
            this.lblBrowserTitle = new System.Windows.Forms.Label();
            this.tbxAreaName = new System.Windows.Forms.TextBox();
            this.lblImageWidth = new System.Windows.Forms.Label();
            this.tbxLogoHeight = new System.Windows.Forms.TextBox();
            this.lblImageSize = new System.Windows.Forms.Label();
            this.tbxScreenTitle = new System.Windows.Forms.TextBox();
            this.btnLogoImage = new System.Windows.Forms.Button();
            this.lblLogoImage = new System.Windows.Forms.Label();
            this.tbxLogoName = new System.Windows.Forms.TextBox();
            this.tbxEntityName = new System.Windows.Forms.TextBox();
            this.lblEntityName = new System.Windows.Forms.Label();
            this.btnCustomize = new System.Windows.Forms.Button();
            this.btnSelectProvMsrs = new System.Windows.Forms.Button();
            this.WindowTitleLabel = new System.Windows.Forms.Label();
            this.btnCreate = new System.Windows.Forms.Button();
            this.btnShow = new System.Windows.Forms.Button();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.tbxTargetFolder = new System.Windows.Forms.TextBox();
            this.lblTargetFolder = new System.Windows.Forms.Label();
            this.btnTargetFolder = new System.Windows.Forms.Button();
            this.gbxPages = new System.Windows.Forms.GroupBox();
            this.panel5 = new System.Windows.Forms.Panel();
            this.ckCharges = new System.Windows.Forms.CheckBox();
            this.ckCosts = new System.Windows.Forms.CheckBox();
            this.ckUtilMedians = new System.Windows.Forms.CheckBox();
            this.ckUtilPages = new System.Windows.Forms.CheckBox();
            this.panel4 = new System.Windows.Forms.Panel();
            this.rbPerDenom2 = new System.Windows.Forms.RadioButton();
            this.rbPerDenom3 = new System.Windows.Forms.RadioButton();
            this.rbPerDenom1 = new System.Windows.Forms.RadioButton();
            this.ckRatesPages = new System.Windows.Forms.CheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.ckPHCmaps = new System.Windows.Forms.CheckBox();
            this.btnSelectAreaMsrs = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.ckQualPages = new System.Windows.Forms.CheckBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.ckHome = new System.Windows.Forms.CheckBox();
            this.lblUserMsg = new System.Windows.Forms.Label();
            this.lblProgress = new System.Windows.Forms.Label();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.btn_RunTest = new System.Windows.Forms.Button();
            this.btnSampleMaps = new System.Windows.Forms.Button();
            this.ckNavOnly = new System.Windows.Forms.CheckBox();
            this.WorkArea.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Banner)).BeginInit();
            this.gbxPageStyle.SuspendLayout();
            this.panel9.SuspendLayout();
            this.panel8.SuspendLayout();
            this.panel7.SuspendLayout();
            this.panel6.SuspendLayout();
            this.gbxPages.SuspendLayout();
            this.panel5.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // WorkArea
            // 
            this.WorkArea.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.WorkArea.Controls.Add(this.ckNavOnly);
            this.WorkArea.Controls.Add(this.btnSampleMaps);
            this.WorkArea.Controls.Add(this.btn_RunTest);
            this.WorkArea.Controls.Add(this.gbxPages);
            this.WorkArea.Controls.Add(this.WindowTitleLabel);
            this.WorkArea.Controls.Add(this.gbxPageStyle);
            this.WorkArea.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.WorkArea.Location = new System.Drawing.Point(0, 1);
            this.WorkArea.Padding = new System.Windows.Forms.Padding(46);
            this.WorkArea.Size = new System.Drawing.Size(866, 632);
            // 
            // Buttons
            // 
            this.Buttons.Location = new System.Drawing.Point(0, 636);
            this.Buttons.Size = new System.Drawing.Size(866, 32);
            this.Buttons.TabIndex = 1000;
            // 
            // Banner
            // 
            this.Banner.Size = new System.Drawing.Size(1, 1);
            // 
            // gbxPageStyle
            // 
            this.gbxPageStyle.BackColor = System.Drawing.Color.AliceBlue;
            this.gbxPageStyle.Controls.Add(this.panel9);
            this.gbxPageStyle.Controls.Add(this.lblYear);
            this.gbxPageStyle.Controls.Add(this.ddlYear);
            this.gbxPageStyle.Controls.Add(this.panel8);
            this.gbxPageStyle.Controls.Add(this.panel7);
            this.gbxPageStyle.Controls.Add(this.panel6);
            this.gbxPageStyle.Controls.Add(this.lblYearExample);
            this.gbxPageStyle.Controls.Add(this.tbxTimeFrame);
            this.gbxPageStyle.Controls.Add(this.lblTimeFrame);
            this.gbxPageStyle.Controls.Add(this.lblAreaExample);
            this.gbxPageStyle.Controls.Add(this.tbxLogoWidth);
            this.gbxPageStyle.Controls.Add(this.lblAreaName);
            this.gbxPageStyle.Controls.Add(this.lblBrowserTitle);
            this.gbxPageStyle.Controls.Add(this.tbxAreaName);
            this.gbxPageStyle.Controls.Add(this.lblImageWidth);
            this.gbxPageStyle.Controls.Add(this.tbxLogoHeight);
            this.gbxPageStyle.Controls.Add(this.lblImageSize);
            this.gbxPageStyle.Controls.Add(this.tbxScreenTitle);
            this.gbxPageStyle.Controls.Add(this.btnLogoImage);
            this.gbxPageStyle.Controls.Add(this.lblLogoImage);
            this.gbxPageStyle.Controls.Add(this.tbxLogoName);
            this.gbxPageStyle.Controls.Add(this.tbxEntityName);
            this.gbxPageStyle.Controls.Add(this.lblEntityName);
            this.gbxPageStyle.Location = new System.Drawing.Point(10, 32);
            this.gbxPageStyle.Name = "gbxPageStyle";
            this.gbxPageStyle.Size = new System.Drawing.Size(843, 282);
            this.gbxPageStyle.TabIndex = 2;
            this.gbxPageStyle.TabStop = false;
            this.gbxPageStyle.Text = "Set Options";
            // 
            // panel9
            // 
            this.panel9.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel9.Controls.Add(this.listStates);
            this.panel9.Controls.Add(this.lblStates);
            this.panel9.Location = new System.Drawing.Point(621, 20);
            this.panel9.Name = "panel9";
            this.panel9.Size = new System.Drawing.Size(210, 110);
            this.panel9.TabIndex = 1038;
            // 
            // listStates
            // 
            this.listStates.FormattingEnabled = true;
            this.listStates.ItemHeight = 16;
            this.listStates.Location = new System.Drawing.Point(27, 20);
            this.listStates.Name = "listStates";
            this.listStates.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.listStates.Size = new System.Drawing.Size(160, 84);
            this.listStates.TabIndex = 1032;
            // 
            // lblStates
            // 
            this.lblStates.Location = new System.Drawing.Point(4, 1);
            this.lblStates.Name = "lblStates";
            this.lblStates.Size = new System.Drawing.Size(145, 18);
            this.lblStates.TabIndex = 1031;
            this.lblStates.Text = "Choose State(s):";
            // 
            // lblYear
            // 
            this.lblYear.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblYear.Location = new System.Drawing.Point(24, 224);
            this.lblYear.Name = "lblYear";
            this.lblYear.Size = new System.Drawing.Size(110, 18);
            this.lblYear.TabIndex = 1037;
            this.lblYear.Text = "Reporting Year:";
            this.lblYear.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblYear.Visible = false;
            // 
            // ddlYear
            // 
            this.ddlYear.Location = new System.Drawing.Point(137, 222);
            this.ddlYear.Name = "ddlYear";
            this.ddlYear.Size = new System.Drawing.Size(75, 24);
            this.ddlYear.TabIndex = 1036;
            this.ddlYear.Visible = false;
            // 
            // panel8
            // 
            this.panel8.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel8.Controls.Add(this.btnAllRadii);
            this.panel8.Controls.Add(this.btnClearRadii);
            this.panel8.Controls.Add(this.lblRadii);
            this.panel8.Controls.Add(this.lstZipRadii);
            this.panel8.Location = new System.Drawing.Point(621, 20);
            this.panel8.Name = "panel8";
            this.panel8.Size = new System.Drawing.Size(210, 110);
            this.panel8.TabIndex = 5;
            // 
            // btnAllRadii
            // 
            this.btnAllRadii.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnAllRadii.BackColor = System.Drawing.Color.LightSteelBlue;
            this.btnAllRadii.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnAllRadii.Location = new System.Drawing.Point(61, 32);
            this.btnAllRadii.Name = "btnAllRadii";
            this.btnAllRadii.Size = new System.Drawing.Size(80, 24);
            this.btnAllRadii.TabIndex = 30;
            this.btnAllRadii.Text = "All Radii";
            this.btnAllRadii.UseVisualStyleBackColor = false;
            this.btnAllRadii.Click += new System.EventHandler(this.btnAllRadii_Click);
            // 
            // btnClearRadii
            // 
            this.btnClearRadii.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnClearRadii.BackColor = System.Drawing.Color.LightSteelBlue;
            this.btnClearRadii.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnClearRadii.Location = new System.Drawing.Point(61, 68);
            this.btnClearRadii.Name = "btnClearRadii";
            this.btnClearRadii.Size = new System.Drawing.Size(80, 24);
            this.btnClearRadii.TabIndex = 31;
            this.btnClearRadii.Text = "None";
            this.btnClearRadii.UseVisualStyleBackColor = false;
            this.btnClearRadii.Click += new System.EventHandler(this.btnClearRadii_Click);
            // 
            // lblRadii
            // 
            this.lblRadii.Location = new System.Drawing.Point(4, 5);
            this.lblRadii.Name = "lblRadii";
            this.lblRadii.Size = new System.Drawing.Size(145, 18);
            this.lblRadii.TabIndex = 1031;
            this.lblRadii.Text = "Select ZIP Code Radii:";
            // 
            // lstZipRadii
            // 
            this.lstZipRadii.FormattingEnabled = true;
            this.lstZipRadii.ItemHeight = 16;
            this.lstZipRadii.Items.AddRange(new object[] {
            "5",
            "10",
            "25",
            "50",
            "75",
            "100",
            "150",
            "200"});
            this.lstZipRadii.Location = new System.Drawing.Point(151, 3);
            this.lstZipRadii.Name = "lstZipRadii";
            this.lstZipRadii.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lstZipRadii.Size = new System.Drawing.Size(54, 100);
            this.lstZipRadii.TabIndex = 33;
            // 
            // panel7
            // 
            this.panel7.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel7.Controls.Add(this.label10);
            this.panel7.Controls.Add(this.label9);
            this.panel7.Controls.Add(this.tbxMapFont);
            this.panel7.Controls.Add(this.label7);
            this.panel7.Controls.Add(this.tbxMapHt);
            this.panel7.Controls.Add(this.label1);
            this.panel7.Controls.Add(this.label3);
            this.panel7.Controls.Add(this.tbxMapWd);
            this.panel7.Controls.Add(this.label2);
            this.panel7.Location = new System.Drawing.Point(405, 20);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(210, 110);
            this.panel7.TabIndex = 4;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(146, 64);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(51, 16);
            this.label10.TabIndex = 1026;
            this.label10.Text = "(pixels)";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(146, 36);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(51, 16);
            this.label9.TabIndex = 1025;
            this.label9.Text = "(pixels)";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tbxMapFont
            // 
            this.tbxMapFont.Location = new System.Drawing.Point(112, 6);
            this.tbxMapFont.Name = "tbxMapFont";
            this.tbxMapFont.Size = new System.Drawing.Size(30, 22);
            this.tbxMapFont.TabIndex = 21;
            this.tbxMapFont.Text = "7";
            // 
            // label7
            // 
            this.label7.AutoEllipsis = true;
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(13, 9);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(96, 16);
            this.label7.TabIndex = 1022;
            this.label7.Text = "Map Font Size:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tbxMapHt
            // 
            this.tbxMapHt.Location = new System.Drawing.Point(113, 33);
            this.tbxMapHt.Name = "tbxMapHt";
            this.tbxMapHt.Size = new System.Drawing.Size(30, 22);
            this.tbxMapHt.TabIndex = 22;
            this.tbxMapHt.Text = "100";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(145, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(52, 16);
            this.label1.TabIndex = 108;
            this.label1.Text = "(points)";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(65, 64);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(45, 16);
            this.label3.TabIndex = 104;
            this.label3.Text = "Width:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tbxMapWd
            // 
            this.tbxMapWd.Location = new System.Drawing.Point(113, 61);
            this.tbxMapWd.Name = "tbxMapWd";
            this.tbxMapWd.Size = new System.Drawing.Size(30, 22);
            this.tbxMapWd.TabIndex = 23;
            this.tbxMapWd.Text = "100";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(61, 36);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(50, 16);
            this.label2.TabIndex = 102;
            this.label2.Text = "Height:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // panel6
            // 
            this.panel6.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel6.Controls.Add(this.ckMarginSuppress);
            this.panel6.Controls.Add(this.lblSuppressionInstruction);
            this.panel6.Controls.Add(this.tbDenominatorSuppress);
            this.panel6.Controls.Add(this.lblHSuppress);
            this.panel6.Controls.Add(this.tbNumeratorSuppress);
            this.panel6.Controls.Add(this.lblDSuppress);
            this.panel6.Location = new System.Drawing.Point(76, 20);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(320, 110);
            this.panel6.TabIndex = 3;
            // 
            // ckMarginSuppress
            // 
            this.ckMarginSuppress.AutoSize = true;
            this.ckMarginSuppress.Checked = true;
            this.ckMarginSuppress.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckMarginSuppress.Location = new System.Drawing.Point(26, 81);
            this.ckMarginSuppress.Name = "ckMarginSuppress";
            this.ckMarginSuppress.Size = new System.Drawing.Size(197, 20);
            this.ckMarginSuppress.TabIndex = 12;
            this.ckMarginSuppress.Text = "Perform Margin Suppression";
            this.ckMarginSuppress.UseVisualStyleBackColor = true;
            // 
            // lblSuppressionInstruction
            // 
            this.lblSuppressionInstruction.AutoSize = true;
            this.lblSuppressionInstruction.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSuppressionInstruction.Location = new System.Drawing.Point(49, 60);
            this.lblSuppressionInstruction.Name = "lblSuppressionInstruction";
            this.lblSuppressionInstruction.Size = new System.Drawing.Size(258, 15);
            this.lblSuppressionInstruction.TabIndex = 1036;
            this.lblSuppressionInstruction.Text = "Enter zero to disable either suppression mode";
            // 
            // tbDenominatorSuppress
            // 
            this.tbDenominatorSuppress.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.tbDenominatorSuppress.Location = new System.Drawing.Point(10, 34);
            this.tbDenominatorSuppress.MaxLength = 3;
            this.tbDenominatorSuppress.Name = "tbDenominatorSuppress";
            this.tbDenominatorSuppress.Size = new System.Drawing.Size(30, 22);
            this.tbDenominatorSuppress.TabIndex = 11;
            this.tbDenominatorSuppress.Text = "0";
            // 
            // lblHSuppress
            // 
            this.lblHSuppress.AutoSize = true;
            this.lblHSuppress.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHSuppress.Location = new System.Drawing.Point(42, 37);
            this.lblHSuppress.Name = "lblHSuppress";
            this.lblHSuppress.Size = new System.Drawing.Size(228, 16);
            this.lblHSuppress.TabIndex = 1034;
            this.lblHSuppress.Text = "Denominator Suppression Threshold";
            // 
            // tbNumeratorSuppress
            // 
            this.tbNumeratorSuppress.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.tbNumeratorSuppress.Location = new System.Drawing.Point(10, 6);
            this.tbNumeratorSuppress.MaxLength = 3;
            this.tbNumeratorSuppress.Name = "tbNumeratorSuppress";
            this.tbNumeratorSuppress.Size = new System.Drawing.Size(30, 22);
            this.tbNumeratorSuppress.TabIndex = 10;
            this.tbNumeratorSuppress.Text = "0";
            // 
            // lblDSuppress
            // 
            this.lblDSuppress.AutoSize = true;
            this.lblDSuppress.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDSuppress.Location = new System.Drawing.Point(42, 9);
            this.lblDSuppress.Name = "lblDSuppress";
            this.lblDSuppress.Size = new System.Drawing.Size(214, 16);
            this.lblDSuppress.TabIndex = 1032;
            this.lblDSuppress.Text = "Numerator Suppression Threshold";
            // 
            // lblYearExample
            // 
            this.lblYearExample.AutoSize = true;
            this.lblYearExample.Location = new System.Drawing.Point(650, 226);
            this.lblYearExample.Name = "lblYearExample";
            this.lblYearExample.Size = new System.Drawing.Size(183, 16);
            this.lblYearExample.TabIndex = 1029;
            this.lblYearExample.Text = "for example \"in the year 2006\"";
            // 
            // tbxTimeFrame
            // 
            this.tbxTimeFrame.Location = new System.Drawing.Point(366, 224);
            this.tbxTimeFrame.Multiline = true;
            this.tbxTimeFrame.Name = "tbxTimeFrame";
            this.tbxTimeFrame.Size = new System.Drawing.Size(281, 22);
            this.tbxTimeFrame.TabIndex = 48;
            // 
            // lblTimeFrame
            // 
            this.lblTimeFrame.Location = new System.Drawing.Point(200, 226);
            this.lblTimeFrame.Name = "lblTimeFrame";
            this.lblTimeFrame.Size = new System.Drawing.Size(160, 18);
            this.lblTimeFrame.TabIndex = 1027;
            this.lblTimeFrame.Text = "Timeframe Description:";
            this.lblTimeFrame.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblAreaExample
            // 
            this.lblAreaExample.AutoSize = true;
            this.lblAreaExample.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblAreaExample.Location = new System.Drawing.Point(650, 254);
            this.lblAreaExample.Name = "lblAreaExample";
            this.lblAreaExample.Size = new System.Drawing.Size(159, 16);
            this.lblAreaExample.TabIndex = 1020;
            this.lblAreaExample.Text = "for example: \"in My State\"";
            this.lblAreaExample.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tbxLogoWidth
            // 
            this.tbxLogoWidth.Location = new System.Drawing.Point(270, 194);
            this.tbxLogoWidth.Name = "tbxLogoWidth";
            this.tbxLogoWidth.Size = new System.Drawing.Size(40, 22);
            this.tbxLogoWidth.TabIndex = 44;
            this.tbxLogoWidth.Text = "127";
            // 
            // lblAreaName
            // 
            this.lblAreaName.Location = new System.Drawing.Point(200, 254);
            this.lblAreaName.Name = "lblAreaName";
            this.lblAreaName.Size = new System.Drawing.Size(160, 18);
            this.lblAreaName.TabIndex = 1013;
            this.lblAreaName.Text = "Area Description:";
            this.lblAreaName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblBrowserTitle
            // 
            this.lblBrowserTitle.Location = new System.Drawing.Point(10, 139);
            this.lblBrowserTitle.Name = "lblBrowserTitle";
            this.lblBrowserTitle.Size = new System.Drawing.Size(160, 18);
            this.lblBrowserTitle.TabIndex = 1011;
            this.lblBrowserTitle.Text = "Browser Title:";
            this.lblBrowserTitle.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tbxAreaName
            // 
            this.tbxAreaName.Location = new System.Drawing.Point(366, 252);
            this.tbxAreaName.Name = "tbxAreaName";
            this.tbxAreaName.Size = new System.Drawing.Size(281, 22);
            this.tbxAreaName.TabIndex = 49;
            // 
            // lblImageWidth
            // 
            this.lblImageWidth.AutoSize = true;
            this.lblImageWidth.Location = new System.Drawing.Point(222, 197);
            this.lblImageWidth.Name = "lblImageWidth";
            this.lblImageWidth.Size = new System.Drawing.Size(45, 16);
            this.lblImageWidth.TabIndex = 116;
            this.lblImageWidth.Text = "Width:";
            this.lblImageWidth.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tbxLogoHeight
            // 
            this.tbxLogoHeight.Location = new System.Drawing.Point(172, 194);
            this.tbxLogoHeight.Name = "tbxLogoHeight";
            this.tbxLogoHeight.Size = new System.Drawing.Size(40, 22);
            this.tbxLogoHeight.TabIndex = 43;
            this.tbxLogoHeight.Text = "112";
            // 
            // lblImageSize
            // 
            this.lblImageSize.Location = new System.Drawing.Point(10, 196);
            this.lblImageSize.Name = "lblImageSize";
            this.lblImageSize.Size = new System.Drawing.Size(160, 18);
            this.lblImageSize.TabIndex = 1014;
            this.lblImageSize.Text = "Logo Image - Height:";
            this.lblImageSize.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tbxScreenTitle
            // 
            this.tbxScreenTitle.Location = new System.Drawing.Point(172, 136);
            this.tbxScreenTitle.Name = "tbxScreenTitle";
            this.tbxScreenTitle.Size = new System.Drawing.Size(570, 22);
            this.tbxScreenTitle.TabIndex = 41;
            // 
            // btnLogoImage
            // 
            this.btnLogoImage.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnLogoImage.BackColor = System.Drawing.Color.LightSteelBlue;
            this.btnLogoImage.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnLogoImage.Location = new System.Drawing.Point(748, 193);
            this.btnLogoImage.Name = "btnLogoImage";
            this.btnLogoImage.Size = new System.Drawing.Size(80, 24);
            this.btnLogoImage.TabIndex = 46;
            this.btnLogoImage.Text = "Browse...";
            this.btnLogoImage.UseVisualStyleBackColor = false;
            this.btnLogoImage.Click += new System.EventHandler(this.btnLogoImage_Click);
            // 
            // lblLogoImage
            // 
            this.lblLogoImage.AutoSize = true;
            this.lblLogoImage.Location = new System.Drawing.Point(327, 196);
            this.lblLogoImage.Name = "lblLogoImage";
            this.lblLogoImage.Size = new System.Drawing.Size(33, 16);
            this.lblLogoImage.TabIndex = 1007;
            this.lblLogoImage.Text = "File:";
            this.lblLogoImage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tbxLogoName
            // 
            this.tbxLogoName.Location = new System.Drawing.Point(366, 194);
            this.tbxLogoName.Name = "tbxLogoName";
            this.tbxLogoName.Size = new System.Drawing.Size(376, 22);
            this.tbxLogoName.TabIndex = 45;
            // 
            // tbxEntityName
            // 
            this.tbxEntityName.Location = new System.Drawing.Point(172, 165);
            this.tbxEntityName.Name = "tbxEntityName";
            this.tbxEntityName.Size = new System.Drawing.Size(570, 22);
            this.tbxEntityName.TabIndex = 42;
            // 
            // lblEntityName
            // 
            this.lblEntityName.Location = new System.Drawing.Point(10, 167);
            this.lblEntityName.Name = "lblEntityName";
            this.lblEntityName.Size = new System.Drawing.Size(160, 18);
            this.lblEntityName.TabIndex = 1000;
            this.lblEntityName.Text = "Name in Site Header:";
            this.lblEntityName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnCustomize
            // 
            this.btnCustomize.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnCustomize.BackColor = System.Drawing.Color.LightSteelBlue;
            this.btnCustomize.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCustomize.Location = new System.Drawing.Point(60, 35);
            this.btnCustomize.Name = "btnCustomize";
            this.btnCustomize.Size = new System.Drawing.Size(200, 24);
            this.btnCustomize.TabIndex = 107;
            this.btnCustomize.Text = "Customize Colors and Fonts";
            this.btnCustomize.UseVisualStyleBackColor = false;
            this.btnCustomize.Click += new System.EventHandler(this.btnCustomize_Click);
            // 
            // btnSelectProvMsrs
            // 
            this.btnSelectProvMsrs.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnSelectProvMsrs.BackColor = System.Drawing.Color.LightSteelBlue;
            this.btnSelectProvMsrs.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSelectProvMsrs.Location = new System.Drawing.Point(60, 35);
            this.btnSelectProvMsrs.Name = "btnSelectProvMsrs";
            this.btnSelectProvMsrs.Size = new System.Drawing.Size(200, 24);
            this.btnSelectProvMsrs.TabIndex = 112;
            this.btnSelectProvMsrs.Text = "Select Provider Measures";
            this.btnSelectProvMsrs.UseVisualStyleBackColor = false;
            this.btnSelectProvMsrs.Click += new System.EventHandler(this.btnSelectProvMsrs_Click);
            // 
            // WindowTitleLabel
            // 
            this.WindowTitleLabel.AutoSize = true;
            this.WindowTitleLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.WindowTitleLabel.Location = new System.Drawing.Point(16, 4);
            this.WindowTitleLabel.Name = "WindowTitleLabel";
            this.WindowTitleLabel.Size = new System.Drawing.Size(181, 20);
            this.WindowTitleLabel.TabIndex = 1;
            this.WindowTitleLabel.Text = "Generate Web Pages";
            this.WindowTitleLabel.DoubleClick += new System.EventHandler(this.WindowTitleLabel_Click);
            // 
            // btnCreate
            // 
            this.btnCreate.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnCreate.BackColor = System.Drawing.Color.LightSteelBlue;
            this.btnCreate.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCreate.Location = new System.Drawing.Point(623, 272);
            this.btnCreate.Name = "btnCreate";
            this.btnCreate.Size = new System.Drawing.Size(103, 26);
            this.btnCreate.TabIndex = 150;
            this.btnCreate.Text = "Create Pages";
            this.btnCreate.UseVisualStyleBackColor = false;
            this.btnCreate.Click += new System.EventHandler(this.btnCreate_Click);
            // 
            // btnShow
            // 
            this.btnShow.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnShow.BackColor = System.Drawing.Color.LightSteelBlue;
            this.btnShow.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnShow.Location = new System.Drawing.Point(740, 272);
            this.btnShow.Name = "btnShow";
            this.btnShow.Size = new System.Drawing.Size(88, 26);
            this.btnShow.TabIndex = 151;
            this.btnShow.Text = "Show Site";
            this.btnShow.UseVisualStyleBackColor = false;
            this.btnShow.Click += new System.EventHandler(this.btnShow_Click);
            // 
            // tbxTargetFolder
            // 
            this.tbxTargetFolder.Location = new System.Drawing.Point(116, 23);
            this.tbxTargetFolder.Name = "tbxTargetFolder";
            this.tbxTargetFolder.Size = new System.Drawing.Size(619, 22);
            this.tbxTargetFolder.TabIndex = 101;
            // 
            // lblTargetFolder
            // 
            this.lblTargetFolder.AutoSize = true;
            this.lblTargetFolder.Location = new System.Drawing.Point(20, 26);
            this.lblTargetFolder.Name = "lblTargetFolder";
            this.lblTargetFolder.Size = new System.Drawing.Size(93, 16);
            this.lblTargetFolder.TabIndex = 1003;
            this.lblTargetFolder.Text = "Target Folder:";
            this.lblTargetFolder.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnTargetFolder
            // 
            this.btnTargetFolder.AutoSize = true;
            this.btnTargetFolder.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnTargetFolder.BackColor = System.Drawing.Color.LightSteelBlue;
            this.btnTargetFolder.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnTargetFolder.Location = new System.Drawing.Point(751, 16);
            this.btnTargetFolder.Name = "btnTargetFolder";
            this.btnTargetFolder.Size = new System.Drawing.Size(77, 26);
            this.btnTargetFolder.TabIndex = 102;
            this.btnTargetFolder.Text = "Browse...";
            this.btnTargetFolder.UseVisualStyleBackColor = false;
            this.btnTargetFolder.Click += new System.EventHandler(this.btnTargetFolder_Click);
            // 
            // gbxPages
            // 
            this.gbxPages.Controls.Add(this.panel5);
            this.gbxPages.Controls.Add(this.panel4);
            this.gbxPages.Controls.Add(this.panel3);
            this.gbxPages.Controls.Add(this.panel2);
            this.gbxPages.Controls.Add(this.panel1);
            this.gbxPages.Controls.Add(this.lblUserMsg);
            this.gbxPages.Controls.Add(this.btnTargetFolder);
            this.gbxPages.Controls.Add(this.lblProgress);
            this.gbxPages.Controls.Add(this.tbxTargetFolder);
            this.gbxPages.Controls.Add(this.lblTargetFolder);
            this.gbxPages.Controls.Add(this.btnShow);
            this.gbxPages.Controls.Add(this.btnCreate);
            this.gbxPages.Location = new System.Drawing.Point(10, 316);
            this.gbxPages.Name = "gbxPages";
            this.gbxPages.Size = new System.Drawing.Size(843, 308);
            this.gbxPages.TabIndex = 100;
            this.gbxPages.TabStop = false;
            this.gbxPages.Text = "Generate Pages";
            // 
            // panel5
            // 
            this.panel5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel5.Controls.Add(this.ckCharges);
            this.panel5.Controls.Add(this.ckCosts);
            this.panel5.Controls.Add(this.ckUtilMedians);
            this.panel5.Controls.Add(this.ckUtilPages);
            this.panel5.Location = new System.Drawing.Point(421, 154);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(360, 102);
            this.panel5.TabIndex = 125;
            // 
            // ckCharges
            // 
            this.ckCharges.AutoSize = true;
            this.ckCharges.Checked = true;
            this.ckCharges.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckCharges.Location = new System.Drawing.Point(30, 29);
            this.ckCharges.Name = "ckCharges";
            this.ckCharges.Size = new System.Drawing.Size(114, 20);
            this.ckCharges.TabIndex = 131;
            this.ckCharges.Text = "Show Charges";
            this.ckCharges.UseVisualStyleBackColor = true;
            // 
            // ckCosts
            // 
            this.ckCosts.AutoSize = true;
            this.ckCosts.Checked = true;
            this.ckCosts.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckCosts.Location = new System.Drawing.Point(30, 53);
            this.ckCosts.Name = "ckCosts";
            this.ckCosts.Size = new System.Drawing.Size(269, 20);
            this.ckCosts.TabIndex = 132;
            this.ckCosts.Text = "Show Costs (Requires Valid Cost Ratios)";
            this.ckCosts.UseVisualStyleBackColor = true;
            // 
            // ckUtilMedians
            // 
            this.ckUtilMedians.AutoSize = true;
            this.ckUtilMedians.BackColor = System.Drawing.Color.AliceBlue;
            this.ckUtilMedians.Enabled = false;
            this.ckUtilMedians.Location = new System.Drawing.Point(30, 77);
            this.ckUtilMedians.Name = "ckUtilMedians";
            this.ckUtilMedians.Size = new System.Drawing.Size(279, 20);
            this.ckUtilMedians.TabIndex = 133;
            this.ckUtilMedians.Text = "Compute Medians (Very Time Consuming)";
            this.ckUtilMedians.UseVisualStyleBackColor = false;
            // 
            // ckUtilPages
            // 
            this.ckUtilPages.AutoSize = true;
            this.ckUtilPages.BackColor = System.Drawing.Color.AliceBlue;
            this.ckUtilPages.Location = new System.Drawing.Point(10, 5);
            this.ckUtilPages.Name = "ckUtilPages";
            this.ckUtilPages.Size = new System.Drawing.Size(127, 20);
            this.ckUtilPages.TabIndex = 130;
            this.ckUtilPages.Text = "Utilization Pages";
            this.ckUtilPages.UseVisualStyleBackColor = false;
            this.ckUtilPages.CheckedChanged += new System.EventHandler(this.ckUtilPages_CheckedChanged);
            // 
            // panel4
            // 
            this.panel4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel4.Controls.Add(this.rbPerDenom2);
            this.panel4.Controls.Add(this.rbPerDenom3);
            this.panel4.Controls.Add(this.rbPerDenom1);
            this.panel4.Controls.Add(this.ckRatesPages);
            this.panel4.Controls.Add(this.label4);
            this.panel4.Location = new System.Drawing.Point(421, 54);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(360, 101);
            this.panel4.TabIndex = 120;
            // 
            // rbPerDenom2
            // 
            this.rbPerDenom2.AutoSize = true;
            this.rbPerDenom2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rbPerDenom2.Location = new System.Drawing.Point(107, 61);
            this.rbPerDenom2.Name = "rbPerDenom2";
            this.rbPerDenom2.Size = new System.Drawing.Size(63, 19);
            this.rbPerDenom2.TabIndex = 123;
            this.rbPerDenom2.TabStop = true;
            this.rbPerDenom2.Text = "10,000";
            this.rbPerDenom2.UseVisualStyleBackColor = true;
            // 
            // rbPerDenom3
            // 
            this.rbPerDenom3.AutoSize = true;
            this.rbPerDenom3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rbPerDenom3.Location = new System.Drawing.Point(183, 61);
            this.rbPerDenom3.Name = "rbPerDenom3";
            this.rbPerDenom3.Size = new System.Drawing.Size(70, 19);
            this.rbPerDenom3.TabIndex = 124;
            this.rbPerDenom3.TabStop = true;
            this.rbPerDenom3.Text = "100,000";
            this.rbPerDenom3.UseVisualStyleBackColor = true;
            // 
            // rbPerDenom1
            // 
            this.rbPerDenom1.AutoSize = true;
            this.rbPerDenom1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rbPerDenom1.Location = new System.Drawing.Point(41, 61);
            this.rbPerDenom1.Name = "rbPerDenom1";
            this.rbPerDenom1.Size = new System.Drawing.Size(56, 19);
            this.rbPerDenom1.TabIndex = 122;
            this.rbPerDenom1.TabStop = true;
            this.rbPerDenom1.Text = "1,000";
            this.rbPerDenom1.UseVisualStyleBackColor = true;
            // 
            // ckRatesPages
            // 
            this.ckRatesPages.AutoSize = true;
            this.ckRatesPages.BackColor = System.Drawing.Color.AliceBlue;
            this.ckRatesPages.Location = new System.Drawing.Point(10, 5);
            this.ckRatesPages.Name = "ckRatesPages";
            this.ckRatesPages.Size = new System.Drawing.Size(150, 20);
            this.ckRatesPages.TabIndex = 121;
            this.ckRatesPages.Text = "County Rates Pages";
            this.ckRatesPages.UseVisualStyleBackColor = false;
            this.ckRatesPages.CheckedChanged += new System.EventHandler(this.ckUtilPages_CheckedChanged);
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(33, 33);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(252, 22);
            this.label4.TabIndex = 1025;
            this.label4.Text = "Select the denominator to use for rates:";
            // 
            // panel3
            // 
            this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel3.Controls.Add(this.ckPHCmaps);
            this.panel3.Controls.Add(this.btnSelectAreaMsrs);
            this.panel3.Location = new System.Drawing.Point(66, 188);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(360, 68);
            this.panel3.TabIndex = 115;
            // 
            // ckPHCmaps
            // 
            this.ckPHCmaps.AutoSize = true;
            this.ckPHCmaps.BackColor = System.Drawing.Color.AliceBlue;
            this.ckPHCmaps.Location = new System.Drawing.Point(10, 5);
            this.ckPHCmaps.Name = "ckPHCmaps";
            this.ckPHCmaps.Size = new System.Drawing.Size(177, 20);
            this.ckPHCmaps.TabIndex = 116;
            this.ckPHCmaps.Text = "Maps of Avoidable Stays";
            this.ckPHCmaps.UseVisualStyleBackColor = false;
            // 
            // btnSelectAreaMsrs
            // 
            this.btnSelectAreaMsrs.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnSelectAreaMsrs.BackColor = System.Drawing.Color.LightSteelBlue;
            this.btnSelectAreaMsrs.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSelectAreaMsrs.Location = new System.Drawing.Point(60, 35);
            this.btnSelectAreaMsrs.Name = "btnSelectAreaMsrs";
            this.btnSelectAreaMsrs.Size = new System.Drawing.Size(200, 24);
            this.btnSelectAreaMsrs.TabIndex = 117;
            this.btnSelectAreaMsrs.Text = "Select Area Measures";
            this.btnSelectAreaMsrs.UseVisualStyleBackColor = false;
            this.btnSelectAreaMsrs.Click += new System.EventHandler(this.btnSelectAreaMsrs_Click);
            // 
            // panel2
            // 
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel2.Controls.Add(this.ckQualPages);
            this.panel2.Controls.Add(this.btnSelectProvMsrs);
            this.panel2.Location = new System.Drawing.Point(66, 121);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(360, 68);
            this.panel2.TabIndex = 110;
            // 
            // ckQualPages
            // 
            this.ckQualPages.AutoSize = true;
            this.ckQualPages.BackColor = System.Drawing.Color.AliceBlue;
            this.ckQualPages.Location = new System.Drawing.Point(10, 5);
            this.ckQualPages.Name = "ckQualPages";
            this.ckQualPages.Size = new System.Drawing.Size(164, 20);
            this.ckQualPages.TabIndex = 111;
            this.ckQualPages.Text = "Hospital Quality Pages";
            this.ckQualPages.UseVisualStyleBackColor = false;
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.ckHome);
            this.panel1.Controls.Add(this.btnCustomize);
            this.panel1.Location = new System.Drawing.Point(66, 54);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(360, 68);
            this.panel1.TabIndex = 105;
            // 
            // ckHome
            // 
            this.ckHome.AutoSize = true;
            this.ckHome.BackColor = System.Drawing.Color.AliceBlue;
            this.ckHome.Location = new System.Drawing.Point(10, 5);
            this.ckHome.Name = "ckHome";
            this.ckHome.Size = new System.Drawing.Size(220, 20);
            this.ckHome.TabIndex = 106;
            this.ckHome.Text = "Menu Pages, Images and Styles";
            this.ckHome.UseVisualStyleBackColor = false;
            // 
            // lblUserMsg
            // 
            this.lblUserMsg.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblUserMsg.ForeColor = System.Drawing.Color.DarkRed;
            this.lblUserMsg.Location = new System.Drawing.Point(96, 275);
            this.lblUserMsg.Name = "lblUserMsg";
            this.lblUserMsg.Size = new System.Drawing.Size(507, 22);
            this.lblUserMsg.TabIndex = 1009;
            this.lblUserMsg.Text = " ";
            this.lblUserMsg.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblProgress
            // 
            this.lblProgress.AutoSize = true;
            this.lblProgress.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblProgress.Location = new System.Drawing.Point(20, 278);
            this.lblProgress.Name = "lblProgress";
            this.lblProgress.Size = new System.Drawing.Size(75, 16);
            this.lblProgress.TabIndex = 1019;
            this.lblProgress.Text = "Progress:";
            this.lblProgress.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // btn_RunTest
            // 
            this.btn_RunTest.AutoSize = true;
            this.btn_RunTest.Location = new System.Drawing.Point(768, 2);
            this.btn_RunTest.Name = "btn_RunTest";
            this.btn_RunTest.Size = new System.Drawing.Size(95, 26);
            this.btn_RunTest.TabIndex = 2222;
            this.btn_RunTest.Text = "Run Test";
            this.btn_RunTest.UseVisualStyleBackColor = true;
            this.btn_RunTest.Visible = false;
            this.btn_RunTest.Click += new System.EventHandler(this.btn_RunTest_Click);
            // 
            // btnSampleMaps
            // 
            this.btnSampleMaps.AutoSize = true;
            this.btnSampleMaps.Location = new System.Drawing.Point(623, 2);
            this.btnSampleMaps.Name = "btnSampleMaps";
            this.btnSampleMaps.Size = new System.Drawing.Size(139, 26);
            this.btnSampleMaps.TabIndex = 2223;
            this.btnSampleMaps.Text = "Make Sample Maps";
            this.btnSampleMaps.UseVisualStyleBackColor = true;
            this.btnSampleMaps.Visible = false;
            this.btnSampleMaps.Click += new System.EventHandler(this.btnSampleMaps_Click);
            // 
            // ckNavOnly
            // 
            this.ckNavOnly.AutoSize = true;
            this.ckNavOnly.BackColor = System.Drawing.Color.AliceBlue;
            this.ckNavOnly.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ckNavOnly.Location = new System.Drawing.Point(211, 4);
            this.ckNavOnly.Name = "ckNavOnly";
            this.ckNavOnly.Size = new System.Drawing.Size(103, 17);
            this.ckNavOnly.TabIndex = 2224;
            this.ckNavOnly.Text = "Nav Pages Only";
            this.ckNavOnly.UseVisualStyleBackColor = false;
            this.ckNavOnly.Visible = false;
            // 
            // WebMaker
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(866, 668);
            this.Name = "WebMaker";
            this.Text = "Generate Website";
            this.WorkArea.ResumeLayout(false);
            this.WorkArea.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Banner)).EndInit();
            this.gbxPageStyle.ResumeLayout(false);
            this.gbxPageStyle.PerformLayout();
            this.panel9.ResumeLayout(false);
            this.panel8.ResumeLayout(false);
            this.panel7.ResumeLayout(false);
            this.panel7.PerformLayout();
            this.panel6.ResumeLayout(false);
            this.panel6.PerformLayout();
            this.gbxPages.ResumeLayout(false);
            this.gbxPages.PerformLayout();
            this.panel5.ResumeLayout(false);
            this.panel5.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox gbxPageStyle;
        private System.Windows.Forms.Label WindowTitleLabel;
        internal System.Windows.Forms.Button btnCreate;

        internal System.Windows.Forms.Button btnShow;
        private System.Windows.Forms.CheckBox ckUtilMedians;
        private System.Windows.Forms.TextBox tbxEntityName;
        private System.Windows.Forms.Label lblEntityName;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.Label lblTargetFolder;
        private System.Windows.Forms.TextBox tbxTargetFolder;
        private System.Windows.Forms.GroupBox gbxPages;
        internal System.Windows.Forms.Button btnTargetFolder;
        internal System.Windows.Forms.Button btnLogoImage;
        private System.Windows.Forms.Label lblLogoImage;
        private System.Windows.Forms.TextBox tbxLogoName;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        internal System.Windows.Forms.Button btnSelectProvMsrs;
        
        private System.Windows.Forms.Label lblUserMsg;
        
        private System.Windows.Forms.Label lblBrowserTitle;
        private System.Windows.Forms.TextBox tbxScreenTitle;
        private System.Windows.Forms.Label lblAreaName;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox tbxMapWd;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbxMapHt;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbxLogoHeight;
        private System.Windows.Forms.Label lblImageSize;
        private System.Windows.Forms.TextBox tbxLogoWidth;
        private System.Windows.Forms.Label lblImageWidth;
        private System.Windows.Forms.Label lblProgress;
        
        private System.Windows.Forms.Label lblAreaExample;
        private System.Windows.Forms.TextBox tbxMapFont;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Button btn_RunTest;
        internal System.Windows.Forms.Button btnCustomize;
        internal System.Windows.Forms.Button btnSelectAreaMsrs;
        private System.Windows.Forms.CheckBox ckRatesPages;
        private System.Windows.Forms.CheckBox ckHome;
        private System.Windows.Forms.CheckBox ckPHCmaps;
        private System.Windows.Forms.CheckBox ckUtilPages;
        private System.Windows.Forms.CheckBox ckQualPages;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.RadioButton rbPerDenom2;
        private System.Windows.Forms.RadioButton rbPerDenom3;
        private System.Windows.Forms.RadioButton rbPerDenom1;
        private System.Windows.Forms.CheckBox ckCharges;
        private System.Windows.Forms.CheckBox ckCosts;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.ListBox lstZipRadii;
        private System.Windows.Forms.Label lblRadii;
        private System.Windows.Forms.Label lblTimeFrame;
        private System.Windows.Forms.TextBox tbxTimeFrame;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label lblYearExample;
        private System.Windows.Forms.TextBox tbNumeratorSuppress;
        private System.Windows.Forms.Label lblDSuppress;
        private System.Windows.Forms.TextBox tbDenominatorSuppress;
        private System.Windows.Forms.Label lblHSuppress;
        private System.Windows.Forms.Label lblSuppressionInstruction;
        private System.Windows.Forms.CheckBox ckMarginSuppress;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Panel panel8;
        internal System.Windows.Forms.Button btnAllRadii;
        internal System.Windows.Forms.Button btnClearRadii;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.CheckBox ckNavOnly;
        private System.Windows.Forms.Button btnSampleMaps;
        private System.Windows.Forms.ComboBox ddlYear;
        private System.Windows.Forms.Label lblYear;
        private System.Windows.Forms.Panel panel9;
        private System.Windows.Forms.Label lblStates;
        private System.Windows.Forms.ListBox listStates;
        private System.Windows.Forms.TextBox tbxAreaName;

    }
}
