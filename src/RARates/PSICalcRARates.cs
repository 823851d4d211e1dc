/*
 * Runs a fixed sequence of PSI indicator calculations and reports progress through an event.
 * CalculateRates creates one PSIIndicatorRA for the module, then for each indicator in turn raises
 * QINotification with status "started" before calling PSISetModule for it, and ends with a
 * "Finishing PSI" notification and a ReadRA call. QINotificationEventArgs carries the module name,
 * indicator number and status text to subscribers. Any exception is rethrown wrapped, tagged with
 * the indicator that was in progress.
 */
using System;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;


namespace RARates
{
    /// <summary>
    /// Event payload whose three values are set by the constructor and stay writable through the
    /// properties afterwards.
    /// </summary>
    public class QINotificationEventArgs : EventArgs
    {

        // fields of our EventArgs object    
        int _indicator;
        string _module;
        string _status;
        
        // constructor:
        public QINotificationEventArgs(string moduleName, int indicator, string status)
        {
            // initialise fields:
            _indicator = indicator;
            _module = moduleName;
            _status = status;
        }
        
        // properties for accessing EventArgs:
        public int Indicator
        {
            get { return _indicator; }
            set { _indicator = value; }
        }

        public string ModuleName
        {
            get { return _module; }
            set { _module = value; }
        }

        public string Status
        {
            get { return _status; }
            set { _status = value; }
        }

    }

    internal class PSICalcRARates
    {
        /// <summary>
        /// Passed to the PSIIndicatorRA constructor, to every PSISetModule call and to every
        /// notification.
        /// </summary>
        string _moduleName = "PSI";

        public event QINotificationEventHandler QINotification;

        /// <summary>
        /// Raises the event only when at least one handler is subscribed, with this instance as the
        /// sender.
        /// </summary>
        protected virtual void Notify(QINotificationEventArgs e)
        {
            if (QINotification != null)
            {
                QINotification(this, e);
            }
        }

        /// <summary>
        /// Created anew on each CalculateRates call and shared by all of that call's PSISetModule
        /// calls and its ReadRA.
        /// </summary>
        PSIIndicatorRA RA;
        
        public PSICalcRARates()
        {
        }


        public void CalculateRates()
        {
            //Initialize the Module
            int iInd = -1;
            // iInd is set before each notification, so the catch names the indicator whose
            // notification or PSISetModule failed; it stays -1 if the PSIIndicatorRA constructor
            // throws.
            try
            {
                RA = new PSIIndicatorRA(_moduleName);
                iInd = 2;
                Notify(new QINotificationEventArgs(_moduleName, 2, "started"));
                // Each call passes the indicator number and then the same value twice; the
                // sequence skips indicators 1 and 5.
                RA.PSISetModule(2, _moduleName, 23, 23);
                iInd = 3;
                Notify(new QINotificationEventArgs(_moduleName, 3, "started"));
                RA.PSISetModule(3, _moduleName, 125, 125);
                iInd = 4;
                Notify(new QINotificationEventArgs(_moduleName, 4, "started"));
                RA.PSISetModule(4, _moduleName, 87, 87);
                iInd = 6;
                Notify(new QINotificationEventArgs(_moduleName, 6, "started"));
                RA.PSISetModule(6, _moduleName, 24, 24);
                iInd = 7;
                Notify(new QINotificationEventArgs(_moduleName, 7, "started"));
                RA.PSISetModule(7, _moduleName, 92, 92);
                iInd = 8;
                Notify(new QINotificationEventArgs(_moduleName, 8, "started"));
                RA.PSISetModule(8, _moduleName, 2, 2);
                iInd = 9;
                Notify(new QINotificationEventArgs(_moduleName, 9, "started"));
                RA.PSISetModule(9, _moduleName, 72, 72);
                iInd = 10;
                Notify(new QINotificationEventArgs(_moduleName, 10, "started"));
                RA.PSISetModule(10, _moduleName, 18, 18);
                iInd = 11;
                Notify(new QINotificationEventArgs(_moduleName, 11, "started"));
                RA.PSISetModule(11, _moduleName, 86, 86);
                iInd = 12;
                Notify(new QINotificationEventArgs(_moduleName, 12, "started"));
                RA.PSISetModule(12, _moduleName, 108, 108);
                iInd = 13;
                Notify(new QINotificationEventArgs(_moduleName, 13, "started"));
                RA.PSISetModule(13, _moduleName, 36, 36);
                iInd = 14;
                Notify(new QINotificationEventArgs(_moduleName, 14, "started"));
                RA.PSISetModule(14, _moduleName, 15, 15);
                iInd = 15;
                Notify(new QINotificationEventArgs(_moduleName, 15, "started"));
                RA.PSISetModule(15, _moduleName, 99, 99);
                // Resetting to 0 makes a failure in the final notification or in ReadRA report as
                // "PSI0", although that notification still carries indicator 15.
                iInd = 0;
                Notify(new QINotificationEventArgs(_moduleName, 15, "Finishing PSI"));
                RA.ReadRA();
            }
            catch (Exception ex)
            {
                // A failure during indicator 7 yields a message ending "; PSI7", with the original
                // exception kept as the inner exception.
                throw new Exception("Application Exception in PSISetModule; PSI" + iInd.ToString() , ex);
            }
        }

    }
}
