// Stand-in for the engine's calibration (error-correction) manager, written for this bridge from
// its call sites, with the two small inputs it takes, CalInfo and ProgressHandler. It keeps what it
// is told and answers from that; it computes no real error terms. Rules:
// - Connection list: InitializeCalibration(bufferID, names, calInfo) replaces the list with one new
//   Connection per name (pre-measure state = InitConnectionsWithPreMeasure) and remembers bufferID
//   and calInfo; it returns false, changing nothing, for a null or empty name list.
//   ComputeCalibrationSequence(bufferID) is false unless the manager was initialised with that
//   bufferID and the list is not empty; the sequence it records (CalibrationSequence) is the
//   connection names in list order.
// - Any connection index that is negative or past the list throws ArgumentOutOfRangeException.
// - Multistate and triggers: see Connection (a name containing "ECal" is multistate and needs 2
//   triggers, any other needs 1). SetMeasurementTriggersComplete counts one trigger and reports
//   progress. SetMeasurementsComplete is false while the connection's triggers are below its
//   minimum, else marks it complete. A complete connection is locked:
//   SetMeasurementTriggersComplete, SetConnectionPreMeasureState and
//   SetStandardOrientationFromConnection return false for it, changing nothing, until
//   ResetConnectionMeasurements sets its triggers to 0 and its completion to false.
//   AreMeasurementsComplete() is true when the list is not empty and every connection is complete;
//   AreMeasurementsComplete(index) is that connection's completion.
// - ComputeErrorTerms(bufferID) is true only for the bufferID of the last InitializeCalibration and
//   when AreMeasurementsComplete() is true; it then sets ErrorTermsComputed, reports progress, and
//   releases the MMS4Lib object (sets it to null) when ReleaseMMS4LibCalibratorAfterCal is on.
// - ClearConnList() empties the list and is true when it held anything.
// - UpdateConnectionListStandardsFromCalKits() selects for each connection the standard named like
//   the connection (this stand-in has no kits) and is true when the list is not empty;
//   RemoveCalStandardSelections(index) clears that connection's selection.
// - Strategy lists start as: one-port {"OSL"}, two-port {"SOLT", "SOLR", "TRL"}, two-port
//   multistate {"Multistate SOLT", "Multistate SOLR"}; TwoPortCalsDualReflectometerOnly starts
//   empty. A null list or set is kept as an empty one.
// - GetValidatedListOfCalMethods(calInfo, connections, descriptiveName, ref result): one connection
//   uses the one-port list; two use the two-port multistate list when either name contains "ECal",
//   else the two-port list; other counts, or fewer ports in calInfo than connections, give no
//   methods. A two-port method in TwoPortCalsDualReflectometerOnly is kept only when calInfo has at
//   least DualReflectometerMinPorts (4) ports. descriptiveName != 0 gives "<method> (<connections
//   joined by ", ">)". result is always set (an empty array when nothing fits); true when it is not
//   empty. The overload with a start connection validates the path start.Name followed by the
//   connections, cut to pathLength names (pathLength outside 1..that count gives false), with plain
//   names; it records the result in start.ValidatedCalMethods when makeCopy is false, and on a copy
//   of start (leaving start untouched) when makeCopy is true.
// - RemoveCalStrategies(n): n = 1 empties the one-port list, n = 2 empties both two-port lists,
//   true for those; any other n changes nothing and is false. RemoveAllCalStrategies empties all
//   three.
// - AppendConnection(other, index, makeCopy) appends other's connection at index: a copy when
//   makeCopy, else the same object, which is refused (false) when it is already in this list.
//   AppendConnectionList(other, makeCopy) does the same for each of other's connections, skipping
//   objects already in the list when not copying.
// - GetAdapterRemovalBaseConnections(names, calInfo, descriptiveName, ref first, ref second): needs
//   two names. Each of the first two names gives the first listed connection of that name, or else
//   a new connection (not added to the list) named by it, "Adapter removal base N: <name>" when
//   descriptiveName != 0.
// - ComputeSwitchMatchCorrection(cal1, cal2, vna, switch, testset) records a correction for that
//   port triple. IsSwitchCorrectionAvailable(vna, sw, ts) is true once one was recorded for that
//   triple.
// - GetPortZ0(first, second, ref z0): the ports known are 1..N, N being the VnaSystem's connector
//   count when it has connectors, else the port count of the last CalInfo (0 before any). For two
//   known ports z0 = SystemZ0 (50 at first) and the answer is true; otherwise false with z0
//   untouched.
// - ErrorReporter starts as a new ReportError. DeltaAverageFactor starts at 1. The other settings
//   (UsingUncertainties, IncludeSingleEndedMeas, ReleaseMMS4LibCalibratorAfterCal and
//   MMS4LibObject, each with its Set and Get method, InitConnectionsWithPreMeasure, VnaSystem,
//   InitializeCallback -> ProgressHandler, InitializeTestsetInterface -> TestsetInterface) are kept
//   as given, null clearing the object ones.
// CalInfo: the port and point counts of a calibration. ProgressHandler: counts the progress reports
// it is given.
using System;
using System.Collections.Generic;
using Agilent.CTD.Calibration.ConnectionList;
using Agilent.CTD.Utility;

namespace Agilent.CTD.Calibration
{
	internal class CalInfo
	{
		private readonly int numberOfPorts;
		private readonly int numberOfPoints;

		public CalInfo(int numberOfPorts, int numberOfPoints)
		{
			this.numberOfPorts = numberOfPorts;
			this.numberOfPoints = numberOfPoints;
		}

		public int NumberOfPorts
		{
			get
			{
				return numberOfPorts;
			}
		}

		public int NumberOfPoints
		{
			get
			{
				return numberOfPoints;
			}
		}
	}

	internal class ProgressHandler
	{
		/// <summary>
		/// How many progress reports the handler has been given.
		/// </summary>
		public int ReportCount { get; private set; }

		public void Report()
		{
			ReportCount++;
		}
	}

	internal class ErrorCorrectionManager
	{
		/// <summary>
		/// Ports a calibration needs before a dual-reflectometer-only method is offered.
		/// </summary>
		public const int DualReflectometerMinPorts = 4;

		/// <summary>
		/// The reference impedance a new manager gives every known port, in ohms.
		/// </summary>
		public const double DefaultSystemZ0 = 50.0;

		private readonly List<Connection> connections = new List<Connection>();
		private readonly HashSet<Tuple<int, int, int>> switchCorrections = new HashSet<Tuple<int, int, int>>();
		private ReportError errorReporter = new ReportError();
		private bool initialized;
		private int bufferID;
		private CalInfo calInfo;
		private List<string> onePortCalStrategyPriority = new List<string> { "OSL" };
		private List<string> twoPortCalStrategyPriority = new List<string> { "SOLT", "SOLR", "TRL" };
		private List<string> twoPortECalStrategyPriority = new List<string> { "Multistate SOLT", "Multistate SOLR" };
		private Set<string> twoPortCalsDualReflectometerOnly = new Set<string>(new string[0]);
		private int deltaAverageFactor = 1;
		private double systemZ0 = DefaultSystemZ0;
		private bool usingUncertainties;
		private bool includeSingleEndedMeas;
		private bool releaseMMS4LibCalibratorAfterCal;
		private object mms4LibObject;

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
		/// The connection names in measuring order, recorded by ComputeCalibrationSequence; null
		/// before that.
		/// </summary>
		public string[] CalibrationSequence { get; private set; }

		/// <summary>
		/// Whether ComputeErrorTerms succeeded since the last InitializeCalibration.
		/// </summary>
		public bool ErrorTermsComputed { get; private set; }

		public ProgressHandler ProgressHandler { get; private set; }

		public TestsetInterface TestsetInterface { get; private set; }

		public bool InitConnectionsWithPreMeasure { get; set; }

		public Connection VnaSystem { get; set; }

		public List<string> OnePortCalStrategyPriority
		{
			get
			{
				return onePortCalStrategyPriority;
			}
			set
			{
				onePortCalStrategyPriority = value ?? new List<string>();
			}
		}

		public List<string> TwoPortCalStrategyPriority
		{
			get
			{
				return twoPortCalStrategyPriority;
			}
			set
			{
				twoPortCalStrategyPriority = value ?? new List<string>();
			}
		}

		public List<string> TwoPortECalStrategyPriority
		{
			get
			{
				return twoPortECalStrategyPriority;
			}
			set
			{
				twoPortECalStrategyPriority = value ?? new List<string>();
			}
		}

		public Set<string> TwoPortCalsDualReflectometerOnly
		{
			get
			{
				return twoPortCalsDualReflectometerOnly;
			}
			set
			{
				twoPortCalsDualReflectometerOnly = value ?? new Set<string>(new string[0]);
			}
		}

		public int DeltaAverageFactor
		{
			get
			{
				return deltaAverageFactor;
			}
			set
			{
				deltaAverageFactor = value;
			}
		}

		public double SystemZ0
		{
			get
			{
				return systemZ0;
			}
			set
			{
				systemZ0 = value;
			}
		}

		public void InitializeCallback(ProgressHandler handler)
		{
			ProgressHandler = handler;
		}

		public void InitializeTestsetInterface(TestsetInterface testset)
		{
			TestsetInterface = testset;
		}

		/// <summary>
		/// Sets UsingUncertainties.
		/// </summary>
		public void SetUsingUncertainties(bool value)
		{
			usingUncertainties = value;
		}

		/// <summary>
		/// Reads UsingUncertainties.
		/// </summary>
		public bool GetUsingUncertainties()
		{
			return usingUncertainties;
		}

		/// <summary>
		/// Sets IncludeSingleEndedMeas.
		/// </summary>
		public void SetIncludeSingleEndedMeas(bool value)
		{
			includeSingleEndedMeas = value;
		}

		/// <summary>
		/// Reads IncludeSingleEndedMeas.
		/// </summary>
		public bool GetIncludeSingleEndedMeas()
		{
			return includeSingleEndedMeas;
		}

		/// <summary>
		/// Sets ReleaseMMS4LibCalibratorAfterCal.
		/// </summary>
		public void SetReleaseMMS4LibCalibratorAfterCal(bool value)
		{
			releaseMMS4LibCalibratorAfterCal = value;
		}

		/// <summary>
		/// Reads ReleaseMMS4LibCalibratorAfterCal.
		/// </summary>
		public bool GetReleaseMMS4LibCalibratorAfterCal()
		{
			return releaseMMS4LibCalibratorAfterCal;
		}

		/// <summary>
		/// Sets MMS4LibObject; null clears it.
		/// </summary>
		public void SetMMS4LibObject(object value)
		{
			mms4LibObject = value;
		}

		/// <summary>
		/// Reads MMS4LibObject.
		/// </summary>
		public object GetMMS4LibObject()
		{
			return mms4LibObject;
		}

		public bool InitializeCalibration(int bufferID, string[] connectionNames, CalInfo calInfo)
		{
			if (connectionNames == null || connectionNames.Length == 0)
			{
				return false;
			}
			connections.Clear();
			foreach (string name in connectionNames)
			{
				Connection connection = new Connection();
				connection.Name = name;
				connection.PreMeasureState = InitConnectionsWithPreMeasure;
				connections.Add(connection);
			}
			this.bufferID = bufferID;
			this.calInfo = calInfo;
			initialized = true;
			CalibrationSequence = null;
			ErrorTermsComputed = false;
			return true;
		}

		public bool ComputeCalibrationSequence(int bufferID)
		{
			if (!initialized || bufferID != this.bufferID || connections.Count == 0)
			{
				return false;
			}
			string[] sequence = new string[connections.Count];
			for (int index = 0; index < connections.Count; index++)
			{
				sequence[index] = connections[index].Name;
			}
			CalibrationSequence = sequence;
			return true;
		}

		public int GetConnectionListSize()
		{
			return connections.Count;
		}

		public bool IsConnectionMultistate(int index)
		{
			return ConnectionAt(index).IsMultistate;
		}

		public int GetMinNumberOfTriggersRequiredForConnection(int index)
		{
			return ConnectionAt(index).MinTriggers;
		}

		public int GetNumberOfTriggersCompletedForConnection(int index)
		{
			return ConnectionAt(index).TriggersCompleted;
		}

		public bool SetMeasurementTriggersComplete(int index)
		{
			Connection connection = ConnectionAt(index);
			if (connection.MeasurementsComplete)
			{
				return false;
			}
			connection.TriggersCompleted++;
			ReportProgress();
			return true;
		}

		public bool SetConnectionPreMeasureState(int index, bool state)
		{
			Connection connection = ConnectionAt(index);
			if (connection.MeasurementsComplete)
			{
				return false;
			}
			connection.PreMeasureState = state;
			return true;
		}

		public bool SetStandardOrientationFromConnection(int index)
		{
			Connection connection = ConnectionAt(index);
			if (connection.MeasurementsComplete)
			{
				return false;
			}
			connection.StandardOriented = true;
			return true;
		}

		public bool SetMeasurementsComplete(int index)
		{
			Connection connection = ConnectionAt(index);
			if (connection.TriggersCompleted < connection.MinTriggers)
			{
				return false;
			}
			connection.MeasurementsComplete = true;
			return true;
		}

		/// <summary>
		/// AreMeasurementsComplete: true when the list is not empty and every connection is
		/// complete.
		/// </summary>
		public bool AreMeasurementsComplete()
		{
			if (connections.Count == 0)
			{
				return false;
			}
			foreach (Connection connection in connections)
			{
				if (!connection.MeasurementsComplete)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// AreMeasurementsComplete for one connection.
		/// </summary>
		public bool AreMeasurementsComplete(int index)
		{
			return ConnectionAt(index).MeasurementsComplete;
		}

		public void ResetConnectionMeasurements(int index)
		{
			Connection connection = ConnectionAt(index);
			connection.TriggersCompleted = 0;
			connection.MeasurementsComplete = false;
		}

		public bool ComputeErrorTerms(int bufferID)
		{
			if (!initialized || bufferID != this.bufferID || !AreMeasurementsComplete())
			{
				return false;
			}
			ErrorTermsComputed = true;
			ReportProgress();
			if (releaseMMS4LibCalibratorAfterCal)
			{
				mms4LibObject = null;
			}
			return true;
		}

		/// <summary>
		/// ClearConnList: empties the list; true when it held anything.
		/// </summary>
		public bool ClearConnList()
		{
			bool hadConnections = connections.Count > 0;
			connections.Clear();
			return hadConnections;
		}

		/// <summary>
		/// UpdateConnectionListStandardsFromCalKits: selects for each connection the standard named
		/// like it; true when the list is not empty.
		/// </summary>
		public bool UpdateConnectionListStandardsFromCalKits()
		{
			foreach (Connection connection in connections)
			{
				connection.SelectedStandard = connection.Name;
			}
			return connections.Count > 0;
		}

		/// <summary>
		/// RemoveCalStandardSelections for one connection.
		/// </summary>
		public void RemoveCalStandardSelections(int index)
		{
			ConnectionAt(index).SelectedStandard = null;
		}

		/// <summary>
		/// GetPortZ0: SystemZ0 for two known ports, else false with z0 untouched.
		/// </summary>
		public bool GetPortZ0(int first, int second, ref double z0)
		{
			int ports = VnaSystem != null && VnaSystem.ConnectorCount > 0 ? VnaSystem.ConnectorCount : (calInfo == null ? 0 : calInfo.NumberOfPorts);
			if (first < 1 || first > ports || second < 1 || second > ports)
			{
				return false;
			}
			z0 = systemZ0;
			return true;
		}

		public bool GetValidatedListOfCalMethods(CalInfo calInfo, string[] connectionNames, int descriptiveName, ref string[] result)
		{
			result = new string[0];
			if (connectionNames == null || connectionNames.Length < 1 || connectionNames.Length > 2 || calInfo.NumberOfPorts < connectionNames.Length)
			{
				return false;
			}
			List<string> priority;
			if (connectionNames.Length == 1)
			{
				priority = onePortCalStrategyPriority;
			}
			else if (NamesMultistate(connectionNames))
			{
				priority = twoPortECalStrategyPriority;
			}
			else
			{
				priority = twoPortCalStrategyPriority;
			}
			List<string> methods = new List<string>();
			foreach (string method in priority)
			{
				if (connectionNames.Length == 2 && twoPortCalsDualReflectometerOnly.Contains(method) && calInfo.NumberOfPorts < DualReflectometerMinPorts)
				{
					continue;
				}
				methods.Add(descriptiveName != 0 ? method + " (" + string.Join(", ", connectionNames) + ")" : method);
			}
			result = methods.ToArray();
			return result.Length > 0;
		}

		public bool GetValidatedListOfCalMethods(CalInfo calInfo, string[] connectionNames, Connection start, int pathLength, bool makeCopy, ref string[] result)
		{
			List<string> path = new List<string>();
			path.Add(start.Name);
			if (connectionNames != null)
			{
				path.AddRange(connectionNames);
			}
			if (pathLength < 1 || pathLength > path.Count)
			{
				result = new string[0];
				return false;
			}
			bool found = GetValidatedListOfCalMethods(calInfo, path.GetRange(0, pathLength).ToArray(), 0, ref result);
			Connection target = makeCopy ? new Connection(start) : start;
			target.ValidatedCalMethods = (string[])result.Clone();
			return found;
		}

		public bool AppendConnection(ErrorCorrectionManager other, int itsOwnNextPort, bool makeCopy)
		{
			return Append(other.ConnectionAt(itsOwnNextPort), makeCopy);
		}

		public void AppendConnectionList(ErrorCorrectionManager other, bool makeCopy)
		{
			foreach (Connection connection in other.connections.ToArray())
			{
				Append(connection, makeCopy);
			}
		}

		public bool RemoveCalStrategies(int numberOfConnections)
		{
			if (numberOfConnections == 1)
			{
				onePortCalStrategyPriority.Clear();
				return true;
			}
			if (numberOfConnections == 2)
			{
				twoPortCalStrategyPriority.Clear();
				twoPortECalStrategyPriority.Clear();
				return true;
			}
			return false;
		}

		public void RemoveAllCalStrategies()
		{
			onePortCalStrategyPriority.Clear();
			twoPortCalStrategyPriority.Clear();
			twoPortECalStrategyPriority.Clear();
		}

		public void GetAdapterRemovalBaseConnections(string[] baseConnectionNames, CalInfo calInfo, int descriptiveName, ref Connection first, ref Connection second)
		{
			first = FindOrBuildBase(baseConnectionNames[0], 1, descriptiveName);
			second = FindOrBuildBase(baseConnectionNames[1], 2, descriptiveName);
		}

		public void ComputeSwitchMatchCorrection(int cal1, int cal2, int vnaPort, int switchPort, int testsetPort)
		{
			switchCorrections.Add(Tuple.Create(vnaPort, switchPort, testsetPort));
		}

		public bool IsSwitchCorrectionAvailable(int vna, int sw, int ts)
		{
			return switchCorrections.Contains(Tuple.Create(vna, sw, ts));
		}

		private Connection ConnectionAt(int index)
		{
			if (index < 0 || index >= connections.Count)
			{
				throw new ArgumentOutOfRangeException("index", index, "The connection list has " + connections.Count + " connections.");
			}
			return connections[index];
		}

		private bool Append(Connection connection, bool makeCopy)
		{
			if (makeCopy)
			{
				connections.Add(new Connection(connection));
				return true;
			}
			if (connections.Contains(connection))
			{
				return false;
			}
			connections.Add(connection);
			return true;
		}

		private Connection FindOrBuildBase(string name, int number, int descriptiveName)
		{
			foreach (Connection connection in connections)
			{
				if (string.Equals(connection.Name, name ?? "", StringComparison.Ordinal))
				{
					return connection;
				}
			}
			Connection built = new Connection();
			built.Name = descriptiveName != 0 ? "Adapter removal base " + number + ": " + name : name;
			return built;
		}

		private static bool NamesMultistate(string[] names)
		{
			foreach (string name in names)
			{
				if (name != null && name.IndexOf(Connection.MultistateMarker, StringComparison.OrdinalIgnoreCase) >= 0)
				{
					return true;
				}
			}
			return false;
		}

		private void ReportProgress()
		{
			if (ProgressHandler != null)
			{
				ProgressHandler.Report();
			}
		}
	}
}
