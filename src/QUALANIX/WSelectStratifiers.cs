/*
 * Lists the stratifiers available for the current target (Provider or Area) as labels in the
 * right-hand panel, loads that target's saved stratifier groups into set controls on the left, and
 * on completion rewrites the saved groups for that target. The constructor opens one connection
 * and fills AllStrats in GetStrats before reading groups, since saving later maps each
 * stratifier's text back to its id through that table. Dragging a grouped stratifier back onto the
 * right panel removes it from its set. SSStratifier is the label used both in the source list and
 * inside sets, and it carries an insertion-marker line that follows its position.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Collections;


namespace QUALANIX
{
	public class WSelectStratifiers : GWizardScreen
	{
		private System.Windows.Forms.Label StratsHeader;
		private System.Windows.Forms.Panel StratGroupsPanel;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel StratsPanel;
		private System.Windows.Forms.Label StratsGroupInstructions;
    private System.Windows.Forms.Label WindowTitleLabel;

    
    /// <summary>
    /// Top-left point of the first set; ArrangeSets stacks every later set below it.
    /// </summary>
    private Point FirstSetLocation=new Point(10,10);
		private const int StratsPanelCol1 = 25;

		/// <summary>
		/// Ordered SSStratifierSet controls; their order sets both the vertical layout and the
		/// group numbers written by SaveStrats.
		/// </summary>
		private ArrayList Sets;
		/// <summary>
		/// Stratifier labels keyed by their text (the stratifier name); GetIdFor uses it to turn
		/// names back into ids.
		/// </summary>
		private Hashtable AllStrats = new Hashtable();

		private const int SetSpacingY=8;

		public const int SpaceBetweenStratsInPanel = 11;
		public const int SpaceBetweenHeaderAndFirstStrat = 10;
		
		public const int StratWidth = 185;
		public const int StratHeight = 23;


    /// <summary>
    /// Either "Provider" or "Area"; it is bound as the target parameter in all three SQL statements
    /// and used in the titles.
    /// </summary>
    public string target;
    


    public WSelectStratifiers()
		{

      // Any target other than Provider is treated as Area.
      if (global.Target == Target.Provider)
        target = "Provider";
      else
        target = "Area";

      InitializeComponent();

      this.Text = "Select Stratifiers for " + target + " Indicators";
      if (target.Equals("Area"))
        helpPage = Help.Select_Stratifiers_For_Use_With_Area_Indicators;
      else
        helpPage = Help.Select_Stratifiers_For_Use_With_Provider_Indicators;

      WindowTitleLabel.Text = "Select Stratifiers For Use With " + target + " Indicators";



      
      Sets = new ArrayList();


      SqlConnection conn;
			try
			{
        // If the connection cannot be opened, the constructor shows an error and returns, leaving
        // both panels empty and the drop handlers unwired.
        conn = new SqlConnection(global.ExtractStringFromSS(global.dbSecureConnString));
				conn.Open();
			}
			catch
			{
				global.Logger.ShowError("Error opening SQL connection");
				return;
			}

      // Stratifiers are loaded before groups so AllStrats is filled before any set exists.
      GetStrats(conn);

      // When no saved group rows come back, or the group query failed, one empty set is shown
      // instead.
      if (!GetStratGroups(conn))
			{
				AddSet();
			}

			conn.Close();

			// The source panel is a drop target only for removing stratifiers from sets; see
			// SPDragDrop.
			StratsPanel.AllowDrop = true;
			StratsPanel.DragDrop+=new DragEventHandler(this.SPDragDrop);
			StratsPanel.DragEnter+=new DragEventHandler(this.SPDragEnter);
			StratsPanel.DragLeave+=new EventHandler(this.SPDragLeave);
      StratGroupsPanel.AutoScrollPosition= new System.Drawing.Point(0,0);
		}

    


    /// <summary>
    /// Persists the sets as they stand when the wizard screen is completed.
    /// </summary>
    public override void CompleteScreen()
    {
      SaveStrats();
    }


    /// <summary>
    /// Creates a set and fills it with the named stratifiers, then rearranges so stacking uses the
    /// set's height after filling.
    /// </summary>
    public void AddSet(string[] members)
		{
			SSStratifierSet set=AddSet();
			foreach (string member in members)
			{
				set.AddStratifier(member);
			}
			ArrangeSets();
		}

    /// <summary>
    /// The new set is appended to Sets, and ArrangeSets then moves it from FirstSetLocation to its
    /// stacked position below the earlier sets.
    /// </summary>
    public SSStratifierSet AddSet()
    {
      SSStratifierSet set = new SSStratifierSet("", this);
      set.Parent = StratGroupsPanel;
      set.Location = FirstSetLocation;
      set.Show();
      Sets.Add(set);

      ArrangeSets();
      return set;
    }

    


		/// <summary>
		/// The parameter shadows the field; the set receives the group's target as read from the
		/// database.
		/// </summary>
		public SSStratifierSet AddSet(string target)
    {
      SSStratifierSet set = AddSet();
      set.target = target;
      return set;
    }

    public void GetStrats(SqlConnection conn)
		{						

			try
			{
				// Keeps only stratifiers whose target is 'All' or the current target and that are
				// marked available for reports, ordered by target and then display order.
				SqlCommand myCommand = new SqlCommand("SELECT name, id, has_input_mapped, num_values FROM STRATIFIERS " + 
					" WHERE (target = 'All' OR target = @target) AND avail_for_reports = 'Y' ORDER BY target, display_order", conn);
				myCommand.Parameters.AddWithValue("@target", target);
				SqlDataReader myReader = myCommand.ExecuteReader();
				
			

				// The first label starts 10 px below the header's bottom edge: 10 + 8 + 16 = y 34
				// at x 25; each following label moves down by its height 23 plus 11, giving 34,
				// 68, 102, and so on.
				Point startLocation = new Point(StratsPanelCol1,SpaceBetweenHeaderAndFirstStrat + StratsHeader.Location.Y + StratsHeader.Size.Height); 
				bool enabled;
				int numVals;
				while (myReader.Read()) 
				{					
					string strat = myReader.GetString(0);
					short id = myReader.GetInt16(1);
					
					// A NULL has_input_mapped, or any value other than "Y" in any case, makes the
					// label disabled: it gets no drag handlers and shows a different tooltip.
					if (myReader.IsDBNull(2))
					{
						enabled=false;
					}
					else
					{
						string inputMapped = myReader.GetString(2);
						enabled = (inputMapped.ToUpper().Equals("Y"));
					}
					
					// A NULL count becomes -1, which makes the tooltip leave out the number of
					// values.
					numVals = (myReader.IsDBNull(3)) ? -1 : myReader.GetInt32(3);

					SSStratifier label = new SSStratifier(strat, id, enabled, numVals);
					label.Location = startLocation;
					startLocation.Y +=  label.Size.Height + SpaceBetweenStratsInPanel;					
					label.Parent = StratsPanel;
					label.Show();

					AllStrats.Add(label.Text,label);
				}

				myReader.Close();
			}
			catch(SqlException SQLexc)
			{
				global.Logger.ShowError(SQLexc);
			}
      
		}
    
		/// <summary>
		/// Rows come back ordered by group number and then sort order; each new group number starts
		/// a new set, and the following rows append to it. For example, rows (1,A), (1,B), (2,C)
		/// give the sets [A,B] and [C]. Returns true only when at least one row was read, and false
		/// when there are no rows or a SqlException occurs.
		/// </summary>
		public bool GetStratGroups(SqlConnection conn)
		{
      bool results= true;

      try
      {
        SqlCommand myCommand = new SqlCommand("SELECT sg.group_number, sg.group_target, st.name " +
          " FROM STRATIFIER_GROUPS sg JOIN STRATIFIERS st ON st.id = sg.strat_id " +
          "WHERE sg.group_target = @target " + 
					"ORDER BY sg.group_number, sg.sort_order", conn);
        myCommand.Parameters.AddWithValue("@target", target);
        SqlDataReader myReader = myCommand.ExecuteReader();
			
				// Sentinel meaning no row has been seen yet; it is checked again after the loop to
				// decide the result.
				int currentGroup = -1155;
				SSStratifierSet currentSet=null;
        while (myReader.Read())
        {
					int groupNum = myReader.GetInt32(0);
					string groupTarget;
					if (groupNum!=currentGroup)
					{
						currentGroup = groupNum;
						groupTarget = myReader.GetString(1);
						currentSet=this.AddSet(groupTarget);
					}
          string newStrat = myReader.GetString(2);
					if (newStrat != null)
						currentSet.AddStratifier(newStrat);
				}

        myReader.Close();
				results = (currentGroup != -1155);
			}
			catch(SqlException SQLexc)
      {
				global.Logger.ShowError(SQLexc);
				return false;
      }
      
			return results;
    }


		/// <summary>
		/// Inside one transaction, deletes every saved group row for this target and inserts one
		/// row per stratifier per non-empty set; a SqlException rolls the transaction back, so the
		/// previously saved groups stay in place.
		/// </summary>
		public void SaveStrats()
		{
			SqlConnection conn = new SqlConnection(global.ExtractStringFromSS(global.dbSecureConnString));
			SqlTransaction trans = null;
			try
			{
				conn.Open();
				trans = conn.BeginTransaction();
				// delete all saved strats for THIS target
				SqlCommand myCommand = new SqlCommand("DELETE STRATIFIER_GROUPS WHERE group_target = @target", conn, trans);
				myCommand.Parameters.AddWithValue("@target", target);
				myCommand.ExecuteNonQuery();

				// get sql to save groups
				string insertCommand = "INSERT INTO STRATIFIER_GROUPS " +
					" (group_number, group_target, sort_order, strat_id) " +
					" VALUES (@group_number, @group_target, @sort_order, @strat_id)";
				myCommand=new SqlCommand(insertCommand, conn, trans);

				// make some paramters
				SqlParameter group_numberParam = new SqlParameter("@group_number",SqlDbType.Int);
				SqlParameter group_targetParam = new SqlParameter("@group_target", SqlDbType.VarChar, 10);
				SqlParameter sort_orderParam = new SqlParameter("@sort_order",SqlDbType.Int);
				SqlParameter strat_idParam = new SqlParameter("@strat_id",SqlDbType.SmallInt);
				myCommand.Parameters.Add(group_numberParam);
				myCommand.Parameters.Add(group_targetParam);
				myCommand.Parameters.Add(sort_orderParam);
				myCommand.Parameters.Add(strat_idParam);

				// for each group...
				int groupNum=0;
				// Groups are renumbered from 1 in Sets order, and sets whose GetStrats returns
				// null are skipped without using up a number. For example, the sets [A,B], null,
				// [C] are saved as group 1 (A sort 0, B sort 1) and group 2 (C sort 0).
				foreach (SSStratifierSet set in this.Sets)
				{
					string[] strats = set.GetStrats();
					string logStatement = "Saving strat group " + groupNum + ": ";
					if (strats == null)
					{
						logStatement += "Discarding empty group";
						continue;
					}
					group_numberParam.Value = ++groupNum;
					group_targetParam.Value = target;
					// for each strat...
					for (int j=0; j<strats.Length; j++)
					{
						sort_orderParam.Value=j;
						// An unknown name yields -1 from GetIdFor after an error is shown.
						strat_idParam.Value = GetIdFor(strats[j]);
						myCommand.ExecuteNonQuery();
						logStatement += strats[j] + ", ";
					}
				}
				trans.Commit();
			}
			catch(SqlException SQLexc)
			{
				if (trans != null)
					trans.Rollback();
				global.Logger.ShowError(SQLexc);
			}
			finally
			{
				if (conn!=null)
				{
					if (conn.State == ConnectionState.Open)
					{
						conn.Close();
					}
				}
			}
    
      
		}
    
   /// <summary>
   /// A name missing from AllStrats gives a null entry, so reading id throws; the exception is
   /// logged and shown, and -1 is returned.
   /// </summary>
   public int GetIdFor(string strat_text){
		 try
		 {
			 SSStratifier strat = ((SSStratifier)AllStrats[strat_text]);
			 return strat.id;
		 }
		 catch (Exception exc)
		 {
			 global.Logger.Log("Error getting stratifier for " + strat_text);
			 global.Logger.ShowError(exc);
		   return -1;
		 }
   }



		/// <summary>
		/// Sets are placed with the panel scrolled to its origin, because child locations in an
		/// autoscrolled panel are relative to the current scroll offset. AutoScrollPosition reads
		/// back negative values but is set with positive ones, hence the negation when the old
		/// position is restored. Stacking starts at y 10, and each next set goes at the previous y
		/// plus that set's height plus 8.
		/// </summary>
		public void ArrangeSets()
		{
      Point ScrollPosition = StratGroupsPanel.AutoScrollPosition;
      Point oldPanelPosition = new Point(-ScrollPosition.X, -StratGroupsPanel.AutoScrollPosition.Y);
      StratGroupsPanel.AutoScrollPosition = new System.Drawing.Point(0,0);

      StratGroupsPanel.SuspendLayout();


			Point currentLocation = new Point(this.FirstSetLocation.X, this.FirstSetLocation.Y);
			foreach(SSStratifierSet set in Sets)
			{
				set.Location = currentLocation;
				currentLocation.Y += set.Height + SetSpacingY;
			}
			UserControl lastSet = (UserControl)Sets[0];

      StratGroupsPanel.ResumeLayout();
      StratGroupsPanel.AutoScrollPosition =  oldPanelPosition;
		}
		
		/// <summary>
		/// Accepts the drag as a move and shows a 3D border while it hovers; leaving or dropping
		/// restores the single border.
		/// </summary>
		private void SPDragEnter(object sender, DragEventArgs e)
		{
			e.Effect = DragDropEffects.Move;
			StratsPanel.BorderStyle = BorderStyle.Fixed3D;
				

		}
		private void SPDragLeave(object sender, EventArgs e)
		{
			StratsPanel.BorderStyle = BorderStyle.FixedSingle;
		}

		/// <summary>
		/// Only a stratifier that is currently in a set is removed from that set; dropping a label
		/// from the source list back onto the panel changes nothing. The data format name is the
		/// full type name, because the drag passes the label object itself.
		/// </summary>
		private void SPDragDrop(object sender, DragEventArgs e)
		{
			try
			{
				// Get the data
        IDataObject data = e.Data;
        SSStratifier dragged = data.GetData("QUALANIX.SSStratifier") as SSStratifier;
        if (dragged.IsInAStratGroup())
        {                
          // remove
          SSStratifierSet s = dragged.Set;
          string strat = dragged.Text;
          s.RemoveStrat(dragged);
          dragged = null;
        }
        StratsPanel.BorderStyle = BorderStyle.FixedSingle;
      }
			catch (Exception exc)
			{
				global.Logger.ShowError(exc);
			}
		}



		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
      this.StratsHeader = new System.Windows.Forms.Label();
      this.StratsPanel = new System.Windows.Forms.Panel();
      this.StratsGroupInstructions = new System.Windows.Forms.Label();
      this.StratGroupsPanel = new System.Windows.Forms.Panel();
      this.WindowTitleLabel = new System.Windows.Forms.Label();
      this.WorkArea.SuspendLayout();
      this.StratsPanel.SuspendLayout();
      // 
      // ProgressPanel
      // 
      this.ProgressPanel.Name = "ProgressPanel";
      this.ProgressPanel.Size = new System.Drawing.Size(144, 1648);
      // 
      // WorkArea
      // 
      this.WorkArea.Controls.Add(this.WindowTitleLabel);
      this.WorkArea.Controls.Add(this.StratGroupsPanel);
      this.WorkArea.Controls.Add(this.StratsPanel);
      this.WorkArea.DockPadding.All = 46;
      this.WorkArea.Name = "WorkArea";
      this.WorkArea.Size = new System.Drawing.Size(2392, 1656);
      // 
      // Buttons
      // 
      this.Buttons.Location = new System.Drawing.Point(0, 636);
      this.Buttons.Name = "Buttons";
      this.Buttons.Size = new System.Drawing.Size(898, 32);
      // 
      // Banner
      // 
      this.Banner.Name = "Banner";
      this.Banner.Size = new System.Drawing.Size(2960, 46);
       
      // 
      // StratsHeader
      // 
      this.StratsHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold);
      this.StratsHeader.Location = new System.Drawing.Point(24, 8);
      this.StratsHeader.Name = "StratsHeader";
      this.StratsHeader.Size = new System.Drawing.Size(160, 16);
      this.StratsHeader.TabIndex = 0;
      this.StratsHeader.Text = "Select From Stratifiers:";
      this.StratsHeader.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // StratsPanel
      // 
      this.StratsPanel.BackColor = System.Drawing.Color.WhiteSmoke;
      this.StratsPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.StratsPanel.Controls.Add(this.StratsGroupInstructions);
      this.StratsPanel.Controls.Add(this.StratsHeader);
      this.StratsPanel.Location = new System.Drawing.Point(480, 8);
      this.StratsPanel.Name = "StratsPanel";
      this.StratsPanel.Size = new System.Drawing.Size(256, 568);
      this.StratsPanel.TabIndex = 6;
      // 
      // StratsGroupInstructions
      // 
      this.StratsGroupInstructions.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Italic);
      this.StratsGroupInstructions.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
      this.StratsGroupInstructions.Location = new System.Drawing.Point(24, 536);
      this.StratsGroupInstructions.Name = "StratsGroupInstructions";
      this.StratsGroupInstructions.Size = new System.Drawing.Size(184, 23);
      this.StratsGroupInstructions.TabIndex = 1;
      this.StratsGroupInstructions.Text = "Drag here to remove ";
      this.StratsGroupInstructions.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // StratGroupsPanel
      // 
      this.StratGroupsPanel.AutoScroll = true;
      this.StratGroupsPanel.Location = new System.Drawing.Point(8, 40);
      this.StratGroupsPanel.Name = "StratGroupsPanel";
      this.StratGroupsPanel.Size = new System.Drawing.Size(448, 488);
      this.StratGroupsPanel.TabIndex = 7;
      // 
      // WindowTitleLabel
      // 
      this.WindowTitleLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
      this.WindowTitleLabel.Location = new System.Drawing.Point(48, 8);
      this.WindowTitleLabel.Name = "WindowTitleLabel";
      this.WindowTitleLabel.Size = new System.Drawing.Size(392, 23);
      this.WindowTitleLabel.TabIndex = 8;
      this.WindowTitleLabel.Text = "Select Stratifiers for Use With Provider Indicators";
      // 
      // WSelectStratifiers
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.ClientSize = new System.Drawing.Size(898, 668);
      this.Name = "WSelectStratifiers";
      this.Text = "Select Stratifiers";
      this.WorkArea.ResumeLayout(false);
      this.StratsPanel.ResumeLayout(false);

		}

	}

  /// <summary>
  /// Label for one stratifier; Set is null for labels in the source list and refers to the owning
  /// set for labels placed in a group.
  /// </summary>
  public class SSStratifier : Label
  {
    public static Font regularFont = new Font("Microsoft Sans Serif", 10, FontStyle.Regular);
    public static Font boldFont = new Font("Microsoft Sans Serif", 10, FontStyle.Bold);
    public static Size StratSize = new Size(WSelectStratifiers.StratWidth, WSelectStratifiers.StratHeight);
    public static Color StratBg = Color.LightGray;
    public static Color HighlightColor = Color.LightYellow;
    public SSStratifierSet Set;
    public Label newStratMarker;
    /// <summary>
    /// Offset of the insertion marker from the label's top-left corner: 5 px left and 10 px up.
    /// </summary>
    public static Point positionOfInsertionPoint = new Point(-5, -10);

    public string name;
    public int id;

    /// <summary>
    /// Source-list constructor: an enabled label gets a gray background, a tooltip and drag
    /// handlers, while a disabled one keeps the default background and cannot be dragged. Each
    /// tooltip is disposed together with its label.
    /// </summary>
    public SSStratifier(string strat, int id, bool enabled, int numVals)
    {
      this.SuspendLayout();

      if (enabled)
				this.BackColor = Color.LightGray;

			BorderStyle = BorderStyle.FixedSingle;
			this.Name = "Strat";
			this.Size = StratSize;
			this.TabIndex = 0;
			this.Show();
			

      this.name = strat;
      this.id = id;
      this.Text = strat;
      this.Font = regularFont;
      this.Show();
      MakeMarker();

      if (enabled) {
        ToolTip sT = new ToolTip();
        this.Disposed += delegate { sT.Dispose(); };
				if (numVals >= 0)
        	sT.SetToolTip(this, "Stratifier " + name + " has "+ numVals + " distinct values in your data.");
				else
					sT.SetToolTip(this,  "Stratifier " + name);

        this.MouseDown += new MouseEventHandler(ST_MouseDown);
        this.QueryContinueDrag+= new QueryContinueDragEventHandler(ST_QueryContinueDrag);
        this.MouseUp += new MouseEventHandler(ST_MouseUp);
        this.MouseMove += new MouseEventHandler(ST_MouseMove);
        this.GiveFeedback += new GiveFeedbackEventHandler(ST_GiveFeedback);
      }
      else {
        ToolTip sT = new ToolTip();
        this.Disposed += delegate { sT.Dispose(); };
        sT.SetToolTip(this, "Your input data mapping does not include data for this stratifier.");
      }

    }

    

    /// <summary>
    /// Set-member constructor: the label is always draggable, is parented to Set.Box, and is itself
    /// a drop target whose drop, enter and leave events go to the owning set's handlers.
    /// </summary>
    public SSStratifier(SSStratifierSet Set, string name, int id)
    {
      this.SuspendLayout();
			this.BackColor = Color.LightGray;
			BorderStyle = BorderStyle.FixedSingle;
			this.Name = "Strat";
			this.Size = StratSize;
			this.TabIndex = 0;
			this.Show();
			
			
      this.name = name;
      this.id = id;
      this.Set = Set;
      this.Parent = Set.Box;
      this.Text = name;
      this.Font = regularFont;
      this.ForeColor = Color.Black;
      MakeMarker();

      this.MouseDown += new MouseEventHandler(ST_MouseDown);
      this.QueryContinueDrag+= new QueryContinueDragEventHandler(ST_QueryContinueDrag);
      this.MouseUp += new MouseEventHandler(ST_MouseUp);
      this.MouseMove += new MouseEventHandler(ST_MouseMove);
      this.GiveFeedback += new GiveFeedbackEventHandler(ST_GiveFeedback);


      // allow strats to be drop targets
      this.AllowDrop=true;
      // Wire up the strat_drop from the set to catch drops on strats directly
      // in the set
      // Wire up strat_dragenter and strat_dragleave so we can give them the
      // correct set, rather than letting them use their Parent as a determinant
      // of set
      this.DragDrop += new DragEventHandler(Set.strat_DragDrop);
      this.DragEnter += new DragEventHandler(Set.strat_DragEnter);
      this.DragLeave += new EventHandler(Set.strat_DragLeave);
    }

    
    
    /// <summary>
    /// The hidden 300x3 marker takes the label's parent at the time of the call, so in the set
    /// constructor it lands in Set.Box; the LocationChanged handler keeps it aligned with the
    /// label.
    /// </summary>
    public void MakeMarker()
    {
      // create an label for lighting up which strat a new strat will
      // be conceptually inserted behind when dropped.
      newStratMarker=new Label();
      newStratMarker.Size = new Size(300,3);
      newStratMarker.BorderStyle = BorderStyle.FixedSingle;
      newStratMarker.Parent=this.Parent;
      newStratMarker.Visible=false;
      this.LocationChanged += new EventHandler(SSStratifier_LocationChanged); 

    }

    public void HighlightForInsert()
    {
      newStratMarker.Visible = true;
    }


    public void UnHighlightForInsert()
    {
      newStratMarker.Visible = false;
    }

  

    public bool IsInAStratGroup()
    {
      return (Set != null);
    }
    /// <summary>
    /// Restores the normal gray background and hides the insertion marker.
    /// </summary>
    public void UnHighlight()
    {
      this.BackColor = StratBg;
      UnHighlightForInsert();
    }

    /// <summary>
    /// Marks the pressed label yellow; MouseUp, or the end of a drag in ST_QueryContinueDrag,
    /// restores the gray background.
    /// </summary>
    private void ST_MouseDown(object sender, MouseEventArgs e)
    {
      Label callingLabel =  sender as Label;
      callingLabel.BackColor = HighlightColor; 
    }
    private void ST_MouseUp(object sender, MouseEventArgs e)
    {
      SSStratifier callingLabel =  sender as SSStratifier;
      UnHighlight();
      callingLabel.UnHighlightForInsert();
      this.UnHighlightForInsert();
    }

    /// <summary>
    /// Holding the left button while moving starts a move drag that carries the label itself as the
    /// data.
    /// </summary>
    private void ST_MouseMove(object sender, MouseEventArgs e)
    {
      Label callingLabel =  sender as Label;
      if ((e.Button & MouseButtons.Left ) == MouseButtons.Left)
        callingLabel.DoDragDrop(sender, DragDropEffects.Move);
    }

    /// <summary>
    /// When the drag is dropped or cancelled, the highlight is cleared.
    /// </summary>
    private void ST_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
    {
      if (e.Action == DragAction.Cancel ||
           e.Action == DragAction.Drop )
        UnHighlight();
    }
    private void ST_GiveFeedback(object sender, GiveFeedbackEventArgs e)
    {
      e.UseDefaultCursors = true;
    }

    /// <summary>
    /// For example, a label at (10,40) puts its marker at (5,30).
    /// </summary>
    private void SSStratifier_LocationChanged(object sender, EventArgs e)
    {
      newStratMarker.Location = new Point(this.Location.X + positionOfInsertionPoint.X, this.Location.Y + positionOfInsertionPoint.Y);
    }

  }
}
