// Stand-in for the engine's shared cal-kit manager (CalKitManager), written for this bridge from
// its call sites. Rules:
// - GetInstance() makes one shared manager on first use and returns that same one on every call.
// - ErrorReporter starts as a new ReportError and can be replaced.
// - GetErrorsReportShorthandConnectorGenders() reads and
//   SetErrorsReportShorthandConnectorGenders(value) sets that setting (false at first).
// - AllowXMLSaveOfECalKits and CalKitsKeyedWithVersionNumber are plain settings (false at first).
// - MaximumIDNumberForStandards starts at DefaultMaximumIDNumberForStandards (30); a value below 1
//   throws ArgumentOutOfRangeException and keeps the old one.
using System;

namespace Agilent.CTD.Calibration
{
	internal class CalKitManager
	{
		/// <summary>
		/// The highest standard ID number a new manager allows.
		/// </summary>
		public const int DefaultMaximumIDNumberForStandards = 30;

		private static readonly object instanceLock = new object();
		private static CalKitManager instance;

		private ReportError errorReporter = new ReportError();
		private bool errorsReportShorthandConnectorGenders;
		private int maximumIDNumberForStandards = DefaultMaximumIDNumberForStandards;

		/// <summary>
		/// The shared manager, made on first use.
		/// </summary>
		public static CalKitManager GetInstance()
		{
			lock (instanceLock)
			{
				if (instance == null)
				{
					instance = new CalKitManager();
				}
				return instance;
			}
		}

		public ReportError ErrorReporter
		{
			get
			{
				return errorReporter;
			}
			set
			{
				errorReporter = value;
			}
		}

		/// <summary>
		/// Reads ErrorsReportShorthandConnectorGenders.
		/// </summary>
		public bool GetErrorsReportShorthandConnectorGenders()
		{
			return errorsReportShorthandConnectorGenders;
		}

		/// <summary>
		/// Sets ErrorsReportShorthandConnectorGenders.
		/// </summary>
		public void SetErrorsReportShorthandConnectorGenders(bool value)
		{
			errorsReportShorthandConnectorGenders = value;
		}

		public bool AllowXMLSaveOfECalKits { get; set; }

		public bool CalKitsKeyedWithVersionNumber { get; set; }

		public int MaximumIDNumberForStandards
		{
			get
			{
				return maximumIDNumberForStandards;
			}
			set
			{
				if (value < 1)
				{
					throw new ArgumentOutOfRangeException("value", value, "The maximum ID number for standards must be at least 1.");
				}
				maximumIDNumberForStandards = value;
			}
		}
	}
}
