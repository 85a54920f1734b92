// Stand-ins for the engine's error reporting, written for this bridge from its call sites.
// - ErrorEnumeration: NoError, Warning, RuntimeError, in the order of the native
//   ErrorConditionRef.EMErrorEnumeration, so the two convert into each other by value.
// - ErrorCondition: an exception that carries its message, its kind (Enumeration) and the place it
//   came from (Exception.Source). GetEnumeration() reads the kind as the native enumeration,
//   SetEnumeration(value) sets it from the native enumeration.
// - ReportError: an error reporter. Each one owns its own queue of errors, Errors, made when the
//   reporter is made; the queue keeps the newest LimitedQueue.DefaultLimit entries unless its limit
//   is changed.
using System;
using Agilent.CTD.Utility;

namespace Agilent.CTD.Calibration
{
	internal enum ErrorEnumeration
	{
		NoError,
		Warning,
		RuntimeError
	}

	internal class ErrorCondition : Exception
	{
		private ErrorEnumeration enumeration;

		public ErrorCondition(string message, ErrorEnumeration enumeration, string source)
			: base(message)
		{
			this.enumeration = enumeration;
			Source = source;
		}

		/// <summary>
		/// The kind of the error.
		/// </summary>
		public ErrorEnumeration Enumeration
		{
			get
			{
				return enumeration;
			}
		}

		/// <summary>
		/// Reads the kind as the native enumeration.
		/// </summary>
		public ErrorConditionRef.EMErrorEnumeration GetEnumeration()
		{
			return (ErrorConditionRef.EMErrorEnumeration)(int)enumeration;
		}

		/// <summary>
		/// Sets the kind from the native enumeration.
		/// </summary>
		public void SetEnumeration(ErrorConditionRef.EMErrorEnumeration value)
		{
			enumeration = (ErrorEnumeration)(int)value;
		}
	}

	internal class ReportError
	{
		private readonly LimitedQueue<ErrorCondition> errors;

		public ReportError()
		{
			errors = new LimitedQueue<ErrorCondition>();
		}

		public LimitedQueue<ErrorCondition> Errors
		{
			get
			{
				return errors;
			}
		}
	}
}
