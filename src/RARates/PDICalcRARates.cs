/*
 * Drives PDI risk-adjustment setup by calling PDISetModule for a fixed sequence of module numbers,
 * then ReadRA. Before each step it raises QINotification so listeners can track progress. Any
 * exception is rethrown wrapped, with the number of the step in progress in the message.
 */
using System;

namespace RARates
{
    class PDICalcRARates
    {
        #region Notification
        // Here we define a notification event a helper to call notification delegate
        public event QINotificationEventHandler QINotification;

        /// <summary>
        /// Raises QINotification only when at least one handler is attached. With no subscribers
        /// the call does nothing.
        /// </summary>
        protected virtual void Notify(QINotificationEventArgs e)
        {
            if (QINotification != null) QINotification(this, e);
        }
        #endregion
        #region Properties

        private string _moduleName = "PDI";

        private PDIIndicatorRA RA;

        #endregion
        public PDICalcRARates()
        {
        }

        #region Methodss

        public void CalculateRates()
        {

            // modnum is updated before each step, so the wrapped exception names the step that
            // failed. It is set to 0 before ReadRA, so a failure there reports "PDI0".
            int modnum = -1;

            try
            {
                RA = new PDIIndicatorRA(_moduleName);

                modnum = 1;
                Notify(new QINotificationEventArgs(_moduleName, 1, "started"));
                RA.PDISetModule(1, "PDI", 12, 12);

                modnum = 2;
                Notify(new QINotificationEventArgs(_moduleName, 2, "started"));
                RA.PDISetModule(2, "PDI", 5, 5);


                modnum = 5;
                Notify(new QINotificationEventArgs(_moduleName, 5, "started"));
                RA.PDISetModule(5, "PDI", 3, 3);

                modnum = 6;
                Notify(new QINotificationEventArgs(_moduleName, 6, "started"));
                RA.PDISetModule(6, "PDI", 15, 15);


                modnum = 8;
                Notify(new QINotificationEventArgs(_moduleName, 8, "started"));
                RA.PDISetModule(8, "PDI", 2, 2);

                modnum = 9;
                Notify(new QINotificationEventArgs(_moduleName, 9, "started"));
                RA.PDISetModule(9, "PDI", 16, 16);

                modnum = 10;
                Notify(new QINotificationEventArgs(_moduleName, 10, "started"));
                RA.PDISetModule(10, "PDI", 12, 12);


                modnum = 11;
                Notify(new QINotificationEventArgs(_moduleName, 11, "started"));
                RA.PDISetModule(11, "PDI", 2, 2);


                modnum = 12;
                Notify(new QINotificationEventArgs(_moduleName, 12, "started"));
                RA.PDISetModule(12, "PDI", 34, 34);


                modnum = 0;
                // This last notification reuses step number 12, with a finishing message in place
                // of "started".
                Notify(new QINotificationEventArgs(_moduleName, 12, "Finishing PDI"));
                RA.ReadRA();




            }
            catch (Exception ex)
            {
                // The original exception is kept as InnerException, so its details survive the
                // wrap.
                throw (new Exception("Application Exception in PDISetModule; PDI" + modnum.ToString(), ex));
            }
        }

        #endregion


    }
}
