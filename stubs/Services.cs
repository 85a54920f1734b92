// Stand-ins for three cached engine services (x4, wh, w5), written for this bridge from its call
// sites. Each is one shared instance, made on first use and returned by its static accessor on
// every call. Rules:
// - x4 (x4.a()): b() refreshes the service; RefreshCount counts the refreshes.
// - wh (wh.ay()): a(names), e(names) and f(names) each replace their own list of names with a copy
//   of the given ones (null gives an empty list), read back as NamesA, NamesE and NamesF.
// - w5 (w5.a()): c() refreshes the service; RefreshCount counts the refreshes.
using System.Collections.Generic;

namespace Agilent.CTD.Calibration
{
	internal class x4
	{
		private static readonly object instanceLock = new object();
		private static x4 instance;

		private int refreshCount;

		/// <summary>
		/// The shared instance, made on first use.
		/// </summary>
		public static x4 a()
		{
			lock (instanceLock)
			{
				if (instance == null)
				{
					instance = new x4();
				}
				return instance;
			}
		}

		/// <summary>
		/// Refreshes the service.
		/// </summary>
		public void b()
		{
			refreshCount++;
		}

		public int RefreshCount
		{
			get
			{
				return refreshCount;
			}
		}
	}

	internal class wh
	{
		private static readonly object instanceLock = new object();
		private static wh instance;

		private string[] namesA = new string[0];
		private string[] namesE = new string[0];
		private string[] namesF = new string[0];

		/// <summary>
		/// The shared instance, made on first use.
		/// </summary>
		public static wh ay()
		{
			lock (instanceLock)
			{
				if (instance == null)
				{
					instance = new wh();
				}
				return instance;
			}
		}

		public void a(string[] names)
		{
			namesA = Copy(names);
		}

		public void e(string[] names)
		{
			namesE = Copy(names);
		}

		public void f(string[] names)
		{
			namesF = Copy(names);
		}

		public IList<string> NamesA
		{
			get
			{
				return System.Array.AsReadOnly(namesA);
			}
		}

		public IList<string> NamesE
		{
			get
			{
				return System.Array.AsReadOnly(namesE);
			}
		}

		public IList<string> NamesF
		{
			get
			{
				return System.Array.AsReadOnly(namesF);
			}
		}

		private static string[] Copy(string[] names)
		{
			return names == null ? new string[0] : (string[])names.Clone();
		}
	}

	internal class w5
	{
		private static readonly object instanceLock = new object();
		private static w5 instance;

		private int refreshCount;

		/// <summary>
		/// The shared instance, made on first use.
		/// </summary>
		public static w5 a()
		{
			lock (instanceLock)
			{
				if (instance == null)
				{
					instance = new w5();
				}
				return instance;
			}
		}

		/// <summary>
		/// Refreshes the service.
		/// </summary>
		public void c()
		{
			refreshCount++;
		}

		public int RefreshCount
		{
			get
			{
				return refreshCount;
			}
		}
	}
}
