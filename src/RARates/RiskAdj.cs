/*
 * Runs the full risk-adjustment sequence as six numbered steps: setting flags, then IQI, PSI, PDI
 * and NQI rate calculations, each finished before the next begins. Each sub-calculator's
 * notifications are relayed through this object's own QINotification event with the current step
 * prefix added, so listeners see a single progress stream.
 */
using System;

namespace RARates
{
	internal class RiskAdj
	{
		private string _moduleName = "RiskAdj";
		/// <summary>
		/// Handlers read this when relaying, so it must be set before each sub-calculation starts.
		/// </summary>
		private string _step = string.Empty;

		public event QINotificationEventHandler QINotification;
		protected virtual void Notify(QINotificationEventArgs e) 
		{
			if (QINotification != null) 
				QINotification(this, e);
		}

		public RiskAdj()
		{
		}


		public void CalculateRiskAdjustments()
		{
			SetRiskAdjWorkFolder myProgramFiles = new SetRiskAdjWorkFolder(QUALANIX.global.ProgramFiles);

			_step = "(1 of 6): ";
			Notify(new QINotificationEventArgs(_moduleName, 0, string.Format("{0} Setting flags", _step)));
			ra_flags myRAFlags = new ra_flags();
			myRAFlags.QINotification+=new QINotificationEventHandler(RAFlagsNotificationReceived);
			myRAFlags.SetRAFlags();
	
			_step = "(2 of 6): ";
			Notify(new QINotificationEventArgs(_moduleName, 0, string.Format("{0} Computing IQI", _step)));
			IQICalcRARates myIQIRates = new IQICalcRARates();
			myIQIRates.QINotification+=new QINotificationEventHandler(QINotificationReceived);
			myIQIRates.CalculateRates();

			_step = "(3 of 6): ";
			Notify(new QINotificationEventArgs(_moduleName, 0, string.Format("{0} Computing PSI", _step)));
			PSICalcRARates myPSIRates = new PSICalcRARates();
			myPSIRates.QINotification+=new QINotificationEventHandler(QINotificationReceived);
			myPSIRates.CalculateRates();

			_step = "(4 of 6): ";
			Notify(new QINotificationEventArgs(_moduleName, 0, string.Format("{0} Computing PDI", _step)));
			PDICalcRARates myPDIRates = new PDICalcRARates();
			myPDIRates.QINotification+=new QINotificationEventHandler(QINotificationReceived);
			myPDIRates.CalculateRates();

			_step = "(5 of 6): ";
			Notify(new QINotificationEventArgs(_moduleName, 0, string.Format("{0} Computing NQI", _step)));
			NQICalcRARates myNQIRates = new NQICalcRARates();
			myNQIRates.QINotification+=new QINotificationEventHandler(QINotificationReceived);
			myNQIRates.CalculateRates();

			_step = "(6 of 6): ";
			Notify(new QINotificationEventArgs(_moduleName, 0, string.Format("{0} Computing flags", _step)));
		}



		private void RAFlagsNotificationReceived(object sender, QINotificationEventArgs e)
		{
			// The arguments object is changed in place and re-raised, so the sub-calculator's
			// listeners and this object's listeners share the rewritten status.
			e.Status = string.Format("{0} {1}", _step,e.Status);
			Notify(e);
		}



		private void QINotificationReceived(object sender, QINotificationEventArgs e)
		{
			// For example, step "(3 of 6): ", module PSI, indicator 4 and status "started" give
			// "(3 of 6):  Risk Adjustment Calculation for module PSI (indicator 4) started", with
			// a double space because _step already ends in a space.
			string newStatus = String.Format("{0} Risk Adjustment Calculation for module {1} (indicator {2}) {3}", _step, e.ModuleName, e.Indicator, e.Status);
			e.Status = newStatus;
			Notify(e);
		}
	}
}
