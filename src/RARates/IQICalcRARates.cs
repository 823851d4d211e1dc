/*
 * Runs the risk-adjusted rate calculation for a fixed list of IQI indicators. For each one in
 * turn, it raises QINotification with the indicator number and "started", then passes the number
 * and two repeated constant arguments to IQIIndicatorRA.IQISetModule. After the last indicator it
 * notifies "Finishing IQI" and calls ReadRA. A failure at any step stops the run and is rethrown
 * naming the indicator in progress.
 */
using System;
using System.Data.SqlClient;
using ALTENOR.MSDB;
using Microsoft.VisualBasic;
using Microsoft.ApplicationBlocks.Data;
using MONAHRQ.Util;

namespace RARates
{
	internal class IQICalcRARates
	{
		private IQIIndicatorRA RA;
		public event QINotificationEventHandler QINotification;

        #region Notification Event
        /// <summary>
        /// The null check lets the calculation run with no subscribers attached.
        /// </summary>
        protected virtual void Notify(QINotificationEventArgs e)
        {
            if (QINotification != null)
                QINotification(this, e);
        }
        #endregion Notification Event



        /// <summary>
        /// Name of the software module that runs the risk adjustment.
        /// </summary>
        private string _moduleName = "IQI";

        public IQICalcRARates()
		{
		}
		
		#region  RA Module Instantiations 
		public void CalculateRates()
		{
			// Tracks the indicator in progress so the exception message can name it. It is set
			// before each notification, so a throw from Notify is labelled too, and -1 means the
			// failure came from creating IQIIndicatorRA.
			int indVal = -1;
			try
			{
				// Each call builds a new IQIIndicatorRA, replacing any earlier one held in RA.
				RA = new IQIIndicatorRA(_moduleName);
				indVal = 8;
                Notify(new QINotificationEventArgs(_moduleName, 8, "started"));
				RA.IQISetModule(8, _moduleName, 5, 5);
				
				indVal = 9;
                Notify(new QINotificationEventArgs(_moduleName, 9, "started"));
				RA.IQISetModule(9, _moduleName, 6, 6);
				
				indVal = 11;
                Notify(new QINotificationEventArgs(_moduleName, 11, "started"));
				RA.IQISetModule(11, _moduleName, 11, 11);
				
				indVal = 12;
                Notify(new QINotificationEventArgs(_moduleName, 12, "started"));
				RA.IQISetModule(12, _moduleName, 23, 23);
				
				indVal = 13;
                Notify(new QINotificationEventArgs(_moduleName, 13, "started"));
				RA.IQISetModule(13, _moduleName, 16, 16);
				
				indVal = 14;
                Notify(new QINotificationEventArgs(_moduleName, 14, "started"));
				RA.IQISetModule(14, _moduleName, 6, 6);
				
				indVal = 15;
                Notify(new QINotificationEventArgs(_moduleName, 15, "started"));
				RA.IQISetModule(15, _moduleName, 26, 26);
				
				indVal = 16;
                Notify(new QINotificationEventArgs(_moduleName, 16, "started"));
				RA.IQISetModule(16, _moduleName, 28, 28);
				
				indVal = 17;
                Notify(new QINotificationEventArgs(_moduleName, 17, "started"));
				RA.IQISetModule(17, _moduleName, 29, 29);
				
				indVal = 18;
                Notify(new QINotificationEventArgs(_moduleName, 18, "started"));
				RA.IQISetModule(18, _moduleName, 24, 24);
				
				indVal = 19;
                Notify(new QINotificationEventArgs(_moduleName, 19, "started"));
				RA.IQISetModule(19, _moduleName, 17, 17);
				
				indVal = 20;
                Notify(new QINotificationEventArgs(_moduleName, 20, "started"));
				RA.IQISetModule(20, _moduleName, 28, 28);
				
				indVal = 30;
                Notify(new QINotificationEventArgs(_moduleName, 30, "started"));
				RA.IQISetModule(30, _moduleName, 21, 21);
				
				indVal = 31;
                Notify(new QINotificationEventArgs(_moduleName, 31, "started"));
				RA.IQISetModule(31, _moduleName, 6, 6);
				
				indVal = 32;
                Notify(new QINotificationEventArgs(_moduleName, 32, "started"));
				RA.IQISetModule(32, _moduleName, 23, 23);
				
				// 0 marks the final ReadRA stage, so a failure there reports IQI0.
				indVal = 0;
                Notify(new QINotificationEventArgs(_moduleName, 0, "Finishing IQI"));
				RA.ReadRA();
			}
			catch (Exception ex)
			{
				// The caught exception is kept as InnerException; for example, a failure on
				// indicator 15 gives "Application Exception in IQISetModule; IQI15".
				throw new Exception("Application Exception in IQISetModule; IQI" + indVal.ToString(), ex);
			}
		}
#endregion
    }
}
