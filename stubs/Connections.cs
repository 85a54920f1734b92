// Stand-ins for the engine's connectors, devices and connections, written for this bridge from its
// call sites. Rules:
// - Connector: made from a name such as "3.5 mm male", "3.5 mm female" or "APC-7". When the last
//   word of the name is "male" or "female" (any case), that word is its gender and the words before
//   it are its family; otherwise it is sexless and the whole name is its family. Families compare
//   without regard to case or to repeated spaces. MatesWith(other) tells whether this connector
//   mates with other: same family and opposite genders (male with female); a sexless connector
//   mates only with a sexless one of the same family. Nothing mates with null.
// - CompositeDevice: a device with connectors. SetConnectors(names) replaces its connectors with
//   one Connector per name (null gives none); GetConnector(index) gives the connector at index, or
//   null when there is none (negative or past the end); ConnectorCount counts them.
// - Connection: a composite device with a Name (null is kept as "") and the per-connection state
//   the error-correction manager keeps (TriggersCompleted, MeasurementsComplete, PreMeasureState,
//   StandardOriented, SelectedStandard, ValidatedCalMethods). A connection whose name contains
//   "ECal" (any case), an electronic calibration module, is multistate (IsMultistate) and needs
//   MultistateMinTriggers (2) triggers; any other needs SingleStateMinTriggers (1) (MinTriggers).
//   The copy constructor copies the name, the connectors and all the state; it is internal, so a
//   native handle copy (which looks for a public one) shares the connection instead.
using System;
using System.Collections.Generic;

namespace Agilent.CTD.Calibration.CalStandard
{
	internal class Connector
	{
		private enum Gender
		{
			None,
			Male,
			Female
		}

		private readonly string name;
		private readonly string family;
		private readonly Gender gender;

		public Connector(string name)
		{
			this.name = name;
			List<string> words = new List<string>(name.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries));
			gender = Gender.None;
			if (words.Count > 0)
			{
				string last = words[words.Count - 1];
				if (string.Equals(last, "male", StringComparison.OrdinalIgnoreCase))
				{
					gender = Gender.Male;
				}
				else if (string.Equals(last, "female", StringComparison.OrdinalIgnoreCase))
				{
					gender = Gender.Female;
				}
				if (gender != Gender.None)
				{
					words.RemoveAt(words.Count - 1);
				}
			}
			family = string.Join(" ", words.ToArray());
		}

		public string Name
		{
			get
			{
				return name;
			}
		}

		/// <summary>
		/// Whether this connector mates with other: same family and opposite genders, or both
		/// sexless and the same family.
		/// </summary>
		public bool MatesWith(Connector other)
		{
			if (other == null || !string.Equals(family, other.family, StringComparison.OrdinalIgnoreCase))
			{
				return false;
			}
			if (gender == Gender.None || other.gender == Gender.None)
			{
				return gender == Gender.None && other.gender == Gender.None;
			}
			return gender != other.gender;
		}
	}

	internal class CompositeDevice
	{
		private readonly List<Connector> connectors = new List<Connector>();

		public CompositeDevice()
		{
		}

		/// <summary>
		/// Copies the connectors of other (connectors never change, so they are shared).
		/// </summary>
		protected CompositeDevice(CompositeDevice other)
		{
			connectors.AddRange(other.connectors);
		}

		/// <summary>
		/// Replaces the connectors with one Connector per name.
		/// </summary>
		public void SetConnectors(string[] names)
		{
			connectors.Clear();
			if (names == null)
			{
				return;
			}
			foreach (string name in names)
			{
				connectors.Add(new Connector(name));
			}
		}

		/// <summary>
		/// The connector at index, or null when there is none.
		/// </summary>
		public Connector GetConnector(int index)
		{
			if (index < 0 || index >= connectors.Count)
			{
				return null;
			}
			return connectors[index];
		}

		public int ConnectorCount
		{
			get
			{
				return connectors.Count;
			}
		}
	}
}

namespace Agilent.CTD.Calibration.ConnectionList
{
	internal class Connection : CalStandard.CompositeDevice
	{
		/// <summary>
		/// Triggers a multistate connection needs.
		/// </summary>
		public const int MultistateMinTriggers = 2;

		/// <summary>
		/// Triggers any other connection needs.
		/// </summary>
		public const int SingleStateMinTriggers = 1;

		/// <summary>
		/// The word in a connection's name that makes it multistate.
		/// </summary>
		public const string MultistateMarker = "ECal";

		private string name = "";

		public Connection()
		{
		}

		internal Connection(Connection other)
			: base(other)
		{
			name = other.name;
			TriggersCompleted = other.TriggersCompleted;
			MeasurementsComplete = other.MeasurementsComplete;
			PreMeasureState = other.PreMeasureState;
			StandardOriented = other.StandardOriented;
			SelectedStandard = other.SelectedStandard;
			ValidatedCalMethods = other.ValidatedCalMethods == null ? null : (string[])other.ValidatedCalMethods.Clone();
		}

		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				name = value ?? "";
			}
		}

		public bool IsMultistate
		{
			get
			{
				return name.IndexOf(MultistateMarker, StringComparison.OrdinalIgnoreCase) >= 0;
			}
		}

		public int MinTriggers
		{
			get
			{
				return IsMultistate ? MultistateMinTriggers : SingleStateMinTriggers;
			}
		}

		public int TriggersCompleted { get; internal set; }

		public bool MeasurementsComplete { get; internal set; }

		public bool PreMeasureState { get; internal set; }

		public bool StandardOriented { get; internal set; }

		/// <summary>
		/// The cal standard selected for this connection, or null when none is.
		/// </summary>
		public string SelectedStandard { get; internal set; }

		/// <summary>
		/// The cal methods last validated for a path starting at this connection, or null.
		/// </summary>
		public string[] ValidatedCalMethods { get; internal set; }
	}
}
