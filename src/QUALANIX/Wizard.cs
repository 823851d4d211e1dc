/*
 * Runs a modal, step-by-step wizard. The constructor picks a static list of screen entries by
 * wizard number, then shows each entry's form in turn as a dialog owned by the main window. The
 * DialogResult each form returns decides whether the wizard moves forward, goes back or stops.
 * Entry flags let screens be passed forward while global.SkipNextScreen is set and passed again
 * when Back is pressed; GoBack undoes those marks. Heading entries only appear in the progress
 * list each form draws. Skip, stay-on-screen, cancel and error flags shared through global are
 * reset, read and set across the loop.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Windows.Forms;

namespace QUALANIX
{
    /// <summary>
    /// All of the work happens in the constructor, so creating a Wizard runs it to its end before
    /// returning.
    /// </summary>
    class Wizard
    {
        #region Constructor

        //For WizardNum
        public const int DataLoad = 1;
        /// <summary>
        /// Of these wizard numbers, only DataLoad and EditHospital have a case in the constructor's
        /// switch; any other value ends there with an error.
        /// </summary>
        public const int MeasureLoad = 13;
        public const int AreaReport = 2;
        public const int ProviderReport = 3;
        public const int EditHospital = 11;
        public const int WebQIbench = 12;
        
        /// <summary>
        /// Runs synchronously and returns when the screens run out, the user cancels, an error or
        /// timeout result or a failed screen construction ends the loop, or the number is unknown.
        /// </summary>
        public Wizard(MainWindow main, int wizardnum)
                {
                    try
                    {
                        // Turned off while the modal screens run; the finally block turns them
                        // back on, even after the early return for an unknown number.
                        global.MainWindow.MinimizeBox = false;
                        global.MainWindow.MaximizeBox = false;

                        // Cleared so that the flags read after the constructor reflect only this
                        // run.
                        global.WizardCancelled         = false;
                        global.WizardErrorOccurred     = false;
            
                        MenuItem[] ScreensToUse;
                        DialogResult Stage = DialogResult.Cancel;

                        // Mode flags start false; only the DataLoad case sets one back.
                        global.AreaMap    = false;
                        
                        global.WebReport  = false;
                        global.DataLoad   = false; 

                        switch(wizardnum)
                        {
                            case DataLoad:
                                global.DataLoad = true;
                                ScreensToUse = DataLoadScreens;
                                break;

                            case EditHospital:

                                // The full list needs CMS data plus either loaded rows or QI data.
                                // For example, LoadedCMS 0 with LoadedRows 5 fails both tests and
                                // gets the discharge-only list.
                                if (global.options.LoadedCMS > 0 && (global.options.LoadedRows>0 || global.options.QUALANIX_QI_DataLoaded()))
                                    ScreensToUse = RegionsAndHospitals;
                                else if(global.options.LoadedCMS > 0)
                                    ScreensToUse = RegionsAndCMS_OnlyHospitals;
                                else
                                    ScreensToUse = RegionsAndDischargeOnlyHospitals;
                                break;
                            default:
                                // The return inside try still runs the finally, but it skips the
                                // ShowLog check at the end.
                                global.Logger.ShowError("Unknown menu selection - " + wizardnum);
                                return;
                        }

                        // screens keeps headings for drawing the progress list, and screenSet
                        // drops them, so s indexes real screens only. For DataLoadScreens that
                        // gives eleven screens: index 0 is the splash and index 10 the finish
                        // screen.
                        ArrayList menuItemList = new ArrayList();
                        ArrayList itemList     = new ArrayList();
                        foreach( MenuItem item in ScreensToUse )
                        {
                            if (! item.IsHeading)
                                itemList.Add(item);
                            menuItemList.Add(item);
                        }
                        MenuItem[] screens   = (MenuItem[]) menuItemList.ToArray(typeof(MenuItem));
                        MenuItem[] screenSet = (MenuItem[]) itemList.ToArray(typeof(MenuItem));

                        // s is the current screen's index; each pass skips, shows or breaks out,
                        // and reaching screenSet.Length is the normal end.
                        int s = 0;
                        while ( s < screenSet.Length )
                        {
                            MenuItem OneScreen = screenSet[s];

                            // A Skippable screen is passed unbuilt while SkipNextScreen is set,
                            // and the mark lets GoBack pass it too. KeepSkipping leaves the flag
                            // set for the following screens, as Data Mapping through Data Errors
                            // Report do until Value Mapping clears it.
                            if ( OneScreen.Skippable && global.SkipNextScreen )
                            {
                                // make sure that after we go back we re-inspect the screen to see if we should
                                // skip if back is pressed
                                OneScreen.SkipWhenBackIsPressed = true;
                                s++;
                                // s is already incremented, so the logged number is the 1-based
                                // position: index 3 logs as screen 4.
                                global.Logger.Log("Skipping screen " + s + ": " + OneScreen.ScreenClass.ToString());
                                
                                if ( ! OneScreen.KeepSkipping )
                                    global.SkipNextScreen = false;

                            } else {

                                global.Logger.LogHeading(OneScreen.MenuDescription);

                                // A type without a parameterless constructor yields null here, and
                                // the Invoke below then throws into the catch.
                                ConstructorInfo constructor = OneScreen.ScreenClass.GetConstructor(System.Type.EmptyTypes);

                                QIScreen iForm = null; 
                                try
                                {
                                    iForm = (QIScreen)constructor.Invoke(null); 
                                }
                                catch (Exception e)
                                {
                                    global.Logger.ShowError("Invoking screen " + OneScreen.ScreenClass.Name, e);
                                    global.WizardErrorOccurred = true;
                                    // This break leaves the whole while loop, so the wizard ends
                                    // after reporting the failure.
                                    break; 
                                }


                                // Reached with SkipNextScreen clear or on a screen that is not
                                // Skippable. If the flag is set now and the screen does not keep
                                // skipping, the form is discarded unshown and the flag is
                                // consumed, so only this one screen is passed; screens with
                                // KeepSkipping are shown anyway.
                                if ( ! OneScreen.KeepSkipping && global.SkipNextScreen )
                                {
                                    global.SkipNextScreen = false;
                                    OneScreen.SkipWhenBackIsPressed = true;
                                    s++;
                                    iForm.Dispose();
                                } else {

                                  // set global flag forcing WIzard to stay on screen in response
                                  // to "NEXT" choice, defaults to false on any screen
                                  global.WizardStayOnScreen = false; 

                                    // Rebuilt for each showing. Displayed headings and screens are
                                    // listed in order, with the current one highlighted. Splash
                                    // and unlisted entries have IsDisplayed false and are left
                                    // out, so while a splash is shown nothing is highlighted.
                                    foreach (MenuItem thisscreen in screens)
                                    {
                                        if (thisscreen.IsDisplayed)
                                        {
                                            if (thisscreen.IsHeading)
                                            {
                                                iForm.ProgressAddHeading(thisscreen.Heading);
                                            } 
                                            else if (thisscreen != OneScreen) { 
                                                iForm.ProgressAddItem(thisscreen.MenuDescription);
                                            } else {
                                                iForm.ProgressAddHilightedItem(thisscreen.MenuDescription);
                                            }
                                        }
                                    }

                                    iForm.SetLoadHandler();

                                    // Blocks until the form closes; the result is compared against
                                    // the result fields below.
                                    Stage = iForm.ShowDialog(main);
                                    iForm.Dispose();

                                    global.Logger.Log(OneScreen.MenuDescription + " result is " + Stage);
                                    
                                    // Cancel, error and timeout each end the loop; only the error
                                    // message is suppressed in batch mode.
                                    if (Stage == CancelResult)
                                    {
                                        global.Logger.Log("User cancelled Wizard");
                                        global.WizardCancelled = true;
                                        break;
                                    } 
                                    else if (Stage == ErrorResult)
                                    {
                                        if (!global.BatchMode)  // in batch mode nobody is at the screen; the log tells
                                            MessageBox.Show("An error occurred.  See the Session Log for details");
                                        global.WizardErrorOccurred = true;
                                        break;
                                    }
                                    else if (Stage == TimeoutError) 
                                    {
                                        MessageBox.Show("A Timeout error has occurred.  \nThe 'Indicator Flag Query Timeout' value in Program Options may be to small for this dataset");
                                        global.WizardErrorOccurred = true;
                                        break;
                                    } 
                                    // Next advances only when the screen has not set
                                    // WizardStayOnScreen, while OK always advances. A result
                                    // matched by none of these branches, such as Next with that
                                    // flag set, leaves s unchanged, so the same screen is built
                                    // and shown again.
                                    if ((!global.WizardStayOnScreen && Stage == NextResult) || Stage == OkResult)
                                    { 
                                        // global flag to stay on same screen when NEXT is pressed, 
                                        // defaults to false and must be reinited to false on Next screens
                                        // this is brute force replication of Back logic to allow continue
                                        // on same screen if error arises
                                        s++;
                                        // a screen that passed the skip on (Check Readability on the skip path) is passed by Back too
                                        if (OneScreen.KeepSkipping && global.SkipNextScreen)
                                            OneScreen.SkipWhenBackIsPressed = true;
                                    }

                                    if (Stage == BackResult)
                                    {
                                        // May return s itself when no earlier screen can be
                                        // returned to.
                                        s = GoBack(s, screenSet);
                                    }
                                }
                            }
                        }
                        global.Logger.iAmAt("After the wizard loop, global errors: " + global.WizardErrorOccurred + ", cancelled = "+ global.WizardCancelled);
                    }
                    catch (Exception e)
                    {
                        // This handler does not set WizardErrorOccurred, so the log opens only if
                        // an earlier step set it.
                        global.Logger.ShowError("Wizard", e);
                    }
                    finally
                    {
                        global.MainWindow.MinimizeBox = true;
                        global.MainWindow.MaximizeBox = true;
                    }
                    // Reached after a normal end, cancel, error or caught exception, but not after
                    // the unknown-number return.
                    if (global.WizardErrorOccurred)
                        main.ShowLog();
        }

        /// <summary>
        /// SkipWhenBackIsPressed starts false, so Back stops at this entry until a skip or a Next
        /// with a pending skip marks it.
        /// </summary>
        private static MenuItem Item(System.Type screenClass, string menuDescription, bool skippable, bool keepskipping)
        {
			MenuItem m = new MenuItem();
            m.ScreenClass          = screenClass;
            m.MenuDescription      = menuDescription;
            m.Skippable            = skippable;
            m.KeepSkipping         = keepskipping;

            return m;
        }

        /// <summary>
        /// A plain entry is never Skippable and its KeepSkipping is false. If SkipNextScreen is set
        /// on reaching it, the form is built, then dropped and the flag cleared.
        /// </summary>
        private static MenuItem Item(System.Type screenClass, string menuDescription)
        {
            MenuItem m = new MenuItem();
            m.ScreenClass          = screenClass;
            m.MenuDescription      = menuDescription;
            m.SkipWhenBackIsPressed = false;
            m.KeepSkipping         = false;

            return m;
        }

        /// <summary>
        /// Hidden from the progress list and initially marked to be passed by Back. KeepSkipping
        /// keeps its default true, so the entry is shown even while a skip is pending.
        /// </summary>
        private static MenuItem UnlistedItem(System.Type screenClass)
        {
            MenuItem m = new MenuItem();
            m.ScreenClass = screenClass;
            m.SkipWhenBackIsPressed = true;
            m.IsDisplayed = false;
            
            return m;
        }

        /// <summary>
        /// Same as an unlisted entry plus IsSplash; each list starts with one.
        /// </summary>
        private static MenuItem Splash(System.Type screenClass)
        {
            MenuItem m = new MenuItem();
            m.ScreenClass = screenClass;
            m.SkipWhenBackIsPressed = true;
            m.IsDisplayed = false;
            m.IsSplash    = true;
            
            return m;
        }

        /// <summary>
        /// Filtered out of screenSet, so it is only drawn as a section title in the progress list.
        /// </summary>
        private static MenuItem Heading(String heading)
        {
            MenuItem m = new MenuItem();
            m.Heading = heading;
            m.IsHeading = true;
            return m;
        }

        /// <summary>
        /// Walks back from the screen before s and clears SkipWhenBackIsPressed on each marked
        /// entry, so those entries are judged afresh going forward. It returns the first unmarked
        /// index. For example, at Load Data (index 8) with indices 2 to 7 marked by the skip path,
        /// it clears them and returns 1, Select Input File.
        /// </summary>
        private int GoBack(int s, MenuItem[] screens)
        {
			int t = s - 1;

            for (; t >= 0; t--)
            {
                if (!screens[t].SkipWhenBackIsPressed)
                {
                    break;
                }

                screens[t].SkipWhenBackIsPressed = false;
            }

            // Cleared so that the screens walked over are not skipped again because of a pending
            // skip.
            global.SkipNextScreen = false;

            if (t >= 0)
            {
                return t;
            }
            // Every entry before s was marked, so this restores the marks cleared above and the
            // current screen is shown again. From Select Input File (index 1), the splash at 0 is
            // passed, re-marked, and the wizard stays on index 1.
            for (int u = 0; u < s; u++)
                screens[u].SkipWhenBackIsPressed = true;
            return s;
        }

        #endregion

        // The WizardResult
        public static DialogResult BackResult            = DialogResult.No;
        /// <summary>
        /// Wizard outcomes expressed as the DialogResult values screens return, so Back is No and
        /// Next is Yes.
        /// </summary>
        public static DialogResult NextResult            = DialogResult.Yes;
        public static DialogResult OkResult              = DialogResult.OK;
        public static DialogResult CancelResult          = DialogResult.Cancel;
        public static DialogResult ErrorResult           = DialogResult.Abort;
        public static DialogResult TimeoutError          = DialogResult.Retry;

        /// <summary>
        /// One wizard step or heading. Skippable lets a pending skip pass the screen unbuilt.
        /// KeepSkipping leaves the skip pending and, after Next with a pending skip, marks the
        /// screen for Back. SkipWhenBackIsPressed is the mark GoBack reads and clears.
        /// </summary>
        class MenuItem
		{
			public System.Type ScreenClass;
			public bool SkipWhenBackIsPressed;
			public bool Skippable;
			/// <summary>
			/// Splash and unlisted entries keep this default of true; the two-argument Item sets it
			/// false.
			/// </summary>
			public bool KeepSkipping = true;
            public bool IsDisplayed  = true;
            public String MenuDescription = "";
			public bool IsHeading;
            public bool IsSplash;
			public String Heading = "";
		}

        /// <summary>
        /// Used when CMS data and either rows or QI data are loaded. Each editor is Skippable
        /// without KeepSkipping, so one pending skip passes only the next editor.
        /// </summary>
        private static MenuItem[] RegionsAndHospitals = {
                                                            Splash(typeof(RegWizWelcome)),
                                                            Item(typeof(WHospitalRegions), "Edit Regions"),
                                                            Item(typeof(WEditHospitalTable), "Discharge Hospital Editor", true, false),
                                                            Item(typeof(HospitalLinker), "Link Hospitals", true, false),
                                                            Item(typeof(CMSHospitalEditor), "CMS Hospital Editor", true, false),
                                                            Item(typeof(HospitalSelection), "Hospital Selection")
                                                        };

        /// <summary>
        /// Used when no CMS data is loaded.
        /// </summary>
        private static MenuItem[] RegionsAndDischargeOnlyHospitals = {
                                                            Splash(typeof(RegWizWelcome)),
                                                            Item(typeof(WHospitalRegions), "Edit Regions"),
                                                            Item(typeof(WEditHospitalTable), "Discharge Hospital Editor", true, false),
                                                            Item(typeof(HospitalSelection), "Hospital Selection")
                                                        };
        /// <summary>
        /// Used when CMS data is loaded but neither rows nor QI data.
        /// </summary>
        private static MenuItem[] RegionsAndCMS_OnlyHospitals = {
                                                            Splash(typeof(RegWizWelcome)),
                                                            Item(typeof(WHospitalRegions), "Edit Regions"),
                                                            Item(typeof(CMSHospitalEditor), "CMS Hospital Editor", true, false),
                                                            Item(typeof(HospitalSelection), "Hospital Selection")
                                                        };

        /// <summary>
        /// If SkipNextScreen is set when Next is pressed on Check Readability, that screen is
        /// marked for Back. Data Mapping through Data Errors Report are then passed with the skip
        /// kept, Value Mapping is passed and clears it, and Load Data is shown next.
        /// </summary>
        private static MenuItem[] DataLoadScreens = { 
                                                        Splash(typeof(WizardSpash)), 

                                                        Heading("Select and Check File"),
                                                        Item(typeof(WSelectFile), "Select Input File"),
                                                        // shown on the skip path too: there it applies the mapping file to the stage tables
                                                        Item(typeof(WVerifyFile), "Check Readability", false, true),

                                                        Heading("Specify Data Mapping"),
                                                        Item(typeof(WDataMapper), "Data Mapping", true, true),
                                                        Item(typeof(WCheckColumnsReport), "View Mapping Summary", true, true),
                                                        Item(typeof(WPrepareCrosswalk), "Check For Data Errors", true, true),
                                                        Item(typeof(WCheckColumnValues), "Data Errors Report", true, true),
                                                        Item(typeof(WCrosswalk), "Value Mapping", true, false),    // the last screen the skip passes
                                                        
                                                        Heading("Load Data"),
                                                        Item(typeof(WDataLoad), "Load Data"),
                                                        Item(typeof(WDataLoadReport), "Data Load Report"),
                                                        UnlistedItem(typeof(FinishDataLoadWizard))
                                                    };

    }
}
