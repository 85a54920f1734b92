// Stand-ins for three cached engine services (RefreshService, NameListService,
// SecondRefreshService), written for this bridge from its call sites. Each is one shared instance,
// made on first use and returned by its GetInstance() on every call. Rules:
// - RefreshService: Refresh() refreshes the service; RefreshCount counts the refreshes.
// - NameListService: SetNamesA(names), SetNamesE(names) and SetNamesF(names) each replace their own
//   list of names with a copy of the given ones (null gives an empty list), read back as NamesA,
//   NamesE and NamesF.
// - SecondRefreshService: Refresh() refreshes the service; RefreshCount counts the refreshes.
using System.Collections.Generic;

namespace Agilent.CTD.Calibration
{
	internal class RefreshService
	{
		private static readonly object instanceLock = new object();
		private static RefreshService instance;

		private int refreshCount;

		/// <summary>
		/// The shared instance, made on first use.
		/// </summary>
		public static RefreshService GetInstance()
		{
			lock (instanceLock)
			{
				if (instance == null)
				{
					instance = new RefreshService();
				}
				return instance;
			}
		}

		/// <summary>
		/// Refreshes the service.
		/// </summary>
		public void Refresh()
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

	internal class NameListService
	{
		private static readonly object instanceLock = new object();
		private static NameListService instance;

		private string[] namesA = new string[0];
		private string[] namesE = new string[0];
		private string[] namesF = new string[0];

		/// <summary>
		/// The shared instance, made on first use.
		/// </summary>
		public static NameListService GetInstance()
		{
			lock (instanceLock)
			{
				if (instance == null)
				{
					instance = new NameListService();
				}
				return instance;
			}
		}

		public void SetNamesA(string[] names)
		{
			namesA = Copy(names);
		}

		public void SetNamesE(string[] names)
		{
			namesE = Copy(names);
		}

		public void SetNamesF(string[] names)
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

	internal class SecondRefreshService
	{
		private static readonly object instanceLock = new object();
		private static SecondRefreshService instance;

		private int refreshCount;

		/// <summary>
		/// The shared instance, made on first use.
		/// </summary>
		public static SecondRefreshService GetInstance()
		{
			lock (instanceLock)
			{
				if (instance == null)
				{
					instance = new SecondRefreshService();
				}
				return instance;
			}
		}

		/// <summary>
		/// Refreshes the service.
		/// </summary>
		public void Refresh()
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
