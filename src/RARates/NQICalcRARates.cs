/*
 * Computes NQI risk-adjusted rates through a single NQIIndicatorRA, making three NQISetModule
 * calls for steps 1, 2 and 3 and then calling ReadRA. A notification is raised before each call.
 * iRunningModule records the current step, with 0 for ReadRA, so that any failure is rethrown
 * naming the step.
 */
using System;

namespace RARates
{
	internal class NQICalcRARates
	{
		private NQIIndicatorRA RA;
		private string _moduleName = "NQI";


		public event QINotificationEventHandler  QINotification;
		protected virtual void Notify(QINotificationEventArgs e) 
		{
			if (QINotification != null) 
				QINotification(this, e);
		}


		public NQICalcRARates()
		{
		}

		public void CalculateRates()
		{
			int iRunningModule = -1;
			try
			{
				//1 NQI
				RA = new NQIIndicatorRA(_moduleName);
				iRunningModule = 1;
				Notify(new QINotificationEventArgs(_moduleName,1,"started"));
				RA.NQISetModule(1, _moduleName, 2, 2);

				//2 NQI
				iRunningModule = 2;
				Notify(new QINotificationEventArgs(_moduleName,2,"started"));
				RA.NQISetModule(2, _moduleName, 30, 30);

				//3 NQI
				iRunningModule = 3;
				Notify(new QINotificationEventArgs(_moduleName,3,"started"));
				RA.NQISetModule(3, _moduleName, 10, 10);

				// NQI ALL
				iRunningModule = 0;
				Notify(new QINotificationEventArgs(_moduleName,0,"Finishing NQI"));
				RA.ReadRA();
		   	}
			catch (Exception ex)
			{
				// The original exception is kept as the inner exception.
				throw new Exception("Application Exception in NQISetModule; NQI" + iRunningModule.ToString(),ex);
			}	

		}
	}
}
