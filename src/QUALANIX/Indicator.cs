/*
 * Holds the descriptive and calculation settings of one quality indicator, identified by module
 * and number. Each constructor fills only the fields its caller supplies, so which fields are
 * meaningful depends on which constructor built the object. The remaining fields keep their
 * defaults: null, false, 0, or the initializers below. Yes/no flags arrive either as bool or as
 * text; for text, only "Y" in any case counts as true, and null or any other text counts as false.
 */
using System;
using System.Collections;

namespace QUALANIX
{
	public class Indicator
	{
		public string module;
		public string description;
		public string name;
		/// <summary>
		/// Both lists are created only by the constructor taking initialCheck; every other
		/// constructor leaves them null.
		/// </summary>
		public ArrayList tab_memberships;
		public ArrayList tab_membership_indexes;
		public string target;
		public string colname;
		public bool summarizeDenominator;
		/// <summary>
		/// Starts true, but the first constructor overwrites it from numChar, so there it is true
		/// only for "Y".
		/// </summary>
		public bool summarizeNumerator = true;
		public bool riskAdjustDischarge;
		public bool riskAdjustPop;
		public string summaryTable;
		public string quotedModule;
		public string riskAdjustMethod = "";
		public bool provider;
		public bool area;
		/// <summary>
		/// -1 marks an id or number that no constructor set; several constructors, including the
		/// sampling and data-row ones, leave id at -1.
		/// </summary>
		public int id = -1;
		public int indicatorNumber = -1;
		public bool isSelected;
		public bool isComposite;
		public string indType;
		/// <summary>
		/// Stays true unless the constructor taking hasRatesChar receives anything other than "Y".
		/// </summary>
		public bool hasRates = true;
		public float webBenchmark;
		public int webVolumeMin;
		public int webVolumeMax;
		public int scale;
		public string desire;

		/// <summary>
		/// Set only by the sampling constructor, which fills nothing else besides module and
		/// number.
		/// </summary>
		public string sampleType;
		public int availCases;
		public float sampleProbability;

		public Indicator(string module, int number, int id, string target, string colname, string summaryTable, 
			string numChar, string denChar, string riskadjDischargeChar, string riskadjPopChar, 
			string isCompositeChar, string isSelectedChar)
		{
			this.module = module;
			this.indicatorNumber = number;
			this.id = id;
			this.target = target;
			this.colname = colname;

			// The module name wrapped in single quotes, so IQI becomes 'IQI'.
			this.quotedModule = "'" + module + "'";
			this.summaryTable = summaryTable;
			// ToUpper lets "y" and "Y" both mean true, and the null check keeps a missing value
			// false instead of throwing.
			this.summarizeDenominator = (denChar != null && denChar.ToUpper().Equals("Y"));
			this.summarizeNumerator = (numChar != null && numChar.ToUpper().Equals("Y"));
			this.riskAdjustDischarge = (riskadjDischargeChar != null && riskadjDischargeChar.ToUpper().Equals("Y"));
			this.riskAdjustPop = (riskadjPopChar != null && riskadjPopChar.ToUpper().Equals("Y"));
			this.isComposite = (isCompositeChar != null && isCompositeChar.ToUpper().Equals("Y"));
			this.isSelected = (isSelectedChar != null && isSelectedChar.ToUpper().Equals("Y"));
			// Exact, case-sensitive matches. Target must not be null here or Equals throws
			// NullReferenceException, and any other value leaves both flags false.
			this.provider = target.Equals("Provider");
			this.area = target.Equals("Area");
		}

		public Indicator(int pindicatorNum, string pmodule, float psampleProbability, string psampleType, int pavailCases)
		{
			this.sampleType = psampleType;
			this.availCases = pavailCases;
			this.sampleProbability = psampleProbability;
			this.module = pmodule;
			this.indicatorNumber = pindicatorNum;
		}

		public Indicator(int number, string module, string target, string name, string description, bool initialCheck)
		{
			tab_memberships = new ArrayList();
			tab_membership_indexes = new ArrayList();
			this.module = module;
			this.description = description;
			this.name = name;
			this.indicatorNumber = number;
			this.quotedModule = "'" + module + "'";
			this.target = target;
			this.isSelected = initialCheck;
		}

		/// <summary>
		/// Takes raw column values. Number, web_volume_min and web_volume_max must be boxed Int16
		/// and benchmark a boxed double, or the unboxing casts throw InvalidCastException. Module,
		/// scale, desire and ind_type are cast with no DBNull check.
		/// </summary>
		public Indicator(object module, object number, object name, object description, object scale, object desire, object ind_type,object benchmark,
			object web_volume_min, object web_volume_max)
		{
			this.module = (string) module;
			indicatorNumber = (int) ((Int16)number);
			this.name = (name == System.DBNull.Value) ? null: (string) name;
			this.description = (description == System.DBNull.Value) ? null: (string) description;
			this.scale = (int) scale;
			this.desire = (string) desire;
			this.indType = (string) ind_type;
			// A missing benchmark becomes -1, and missing volume bounds become 0.
			this.webBenchmark = (benchmark == System.DBNull.Value) ? -1 : (float)((double) benchmark);
			this.webVolumeMin = (web_volume_min != System.DBNull.Value) ? (int) ((Int16) web_volume_min) : 0;
			this.webVolumeMax = (web_volume_max != System.DBNull.Value) ? (int) ((Int16) web_volume_max) : 0;
		}

		public Indicator(string module, int number, string target, string colname, string hasRatesChar, 
			string riskAdjDischarge, string riskAdjPop)
		{
			this.module = module;
			this.indicatorNumber = number;
			this.target = target;
			this.colname = colname;
			this.quotedModule = "'" + module + "'";
			this.hasRates = (hasRatesChar != null && hasRatesChar.ToUpper().Equals("Y"));
			this.riskAdjustDischarge = (riskAdjDischarge != null && riskAdjDischarge.ToUpper().Equals("Y"));
			this.riskAdjustPop = (riskAdjPop != null && riskAdjPop.ToUpper().Equals("Y"));
			this.provider = target.Equals("Provider");
			this.area = target.Equals("Area");
		}
		public Indicator(string module, int number, int id, string name, string colname, 
			bool hasDenominator, bool riskAdjDischarge)
		{
			this.module = module;
			this.indicatorNumber = number;
			this.name = name;
			this.colname = colname;
			this.summarizeDenominator = hasDenominator;
			this.riskAdjustDischarge = riskAdjDischarge;
			this.id = id;
		}
		/// <summary>
		/// Same as the previous constructor but also records the risk-adjustment method, which
		/// otherwise stays empty.
		/// </summary>
		public Indicator(string module, int number, int id, string name, string colname, 
			bool hasDenominator, bool riskAdjDischarge, string riskAdjMethod)
		{
			this.module = module;
			this.indicatorNumber = number;
			this.name = name;
			this.colname = colname;
			this.summarizeDenominator = hasDenominator;
			this.riskAdjustDischarge = riskAdjDischarge;
			this.id = id;
			this.riskAdjustMethod = riskAdjMethod;
		}

 		public override string ToString() 
		{
			// There is no separator between module and number, so module IQI, number 8 and name
			// null give "IQI8: ".
			return module + indicatorNumber + ": " + name;
		}
	}
}
