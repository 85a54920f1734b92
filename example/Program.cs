/*
 * Runs a fixed series of demonstrations of the bridge. Each one builds its native-side inputs
 * through NativeCaller (allocator memory, handle slots, vectors, sorted sets), calls Module1
 * statics as a native caller would, and prints what came back. Sections share nothing except the
 * process-wide instances fetched in CalKitManager and Services. Each calibration manager is built
 * fresh by NewManager. No native block allocated here is ever freed, and the run ends with forced
 * garbage collections in Slots.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using Agilent.CTD.Calibration;
using Agilent.CTD.Calibration.ConnectionList;

/// <summary>
/// Does the native caller's part for each feature of the bridge and prints what came back.
/// </summary>
internal static unsafe class Program
{
	/// <summary>
	/// The sections run in this order and none catches exceptions, so a throw in one stops all
	/// later ones. Main returns 0 only after all of them finish.
	/// </summary>
	private static int Main()
	{
		CalKitManager();
		ErrorReporting();
		CalibrationFlow();
		ManagerSettings();
		CalMethodsAndEditing();
		RawData();
		Segments();
		Connections();
		Services();
		Vectors();
		Slots();
		return 0;
	}

	/// <summary>
	/// Calls the instance getter twice and compares the two pointers to show whether it hands back
	/// a cached slot. The loop writes every setting true, then false, with ID limits 40 and 60, and
	/// reads each one back so a mismatch is visible.
	/// </summary>
	private static void CalKitManager()
	{
		Console.WriteLine("== shared cal-kit manager");
		CalKitManagerRef* manager = Module1.GetCalKitManagerInstance();
		Console.WriteLine("same pointer twice: " + (manager == Module1.GetCalKitManagerInstance()));
		// A 4-byte slot from the library allocator is constructed in place before the manager
		// receives it.
		ReportErrorRef* reporter = Module1.Construct(NativeCaller.Alloc<ReportErrorRef>(4u));
		Console.WriteLine("reporter set: " + Module1.SetErrorReporter(manager, reporter));
		foreach (bool value in new[] { true, false })
		{
			Module1.SetErrorsReportShorthandConnectorGenders(manager, value);
			Module1.SetAllowXMLSaveOfECalKits(manager, value);
			Module1.SetCalKitsKeyedWithVersionNumber(manager, value);
			Module1.SetMaximumIDNumberForStandards(manager, value ? 40 : 60);
			Console.WriteLine("genders {0}, XML save {1}, keyed by version {2}, max ID {3}",
				Module1.GetErrorsReportShorthandConnectorGenders(manager), Module1.GetAllowXMLSaveOfECalKits(manager),
				Module1.GetCalKitsKeyedWithVersionNumber(manager),
				Module1.GetMaximumIDNumberForStandards(manager));
		}
	}

	/// <summary>
	/// GetReporter gives the managed ReportError behind the native slot, so counts and messages
	/// read through report show what the native calls did to it.
	/// </summary>
	private static void ErrorReporting()
	{
		Console.WriteLine("== error reporting");
		ReportErrorRef* reporter = Module1.Construct(NativeCaller.Alloc<ReportErrorRef>(4u));
		ReportError report = Module1.GetReporter(reporter);
		ErrorConditionRef* error = NativeCaller.Error("first error");
		Module1.AddError(reporter, error);
		Console.WriteLine("after one error: " + report.Errors.Count);
		// The limit of 2 is set before three messages are handed over, so the printed list and
		// limit show how a replacement larger than the limit is treated.
		report.Errors.SetLimit(2);
		Module1.SetErrors(reporter, NativeCaller.Errors("one", "two", "three"));
		Console.WriteLine("after replacing from three: [{0}], limit {1}",
			string.Join(", ", report.Errors.Select(e => e.Message)), report.Errors.GetLimit());
		// The error built for AddError is kept and reused here to read and then change its
		// enumeration.
		Console.WriteLine("enumeration: " + Module1.GetEnumeration(error));
		Module1.SetEnumeration(error, ErrorConditionRef.EMErrorEnumeration.Warning);
		Console.WriteLine("enumeration after setting Warning: " + Module1.GetEnumeration(error));
	}

	/// <summary>
	/// Every manager gets 2 ports and 201 points in an 8-byte parameters block, plus the given
	/// names as a native string vector. The block is never freed.
	/// </summary>
	private static ErrorCorrectionManagerRef* NewManager(params string[] names)
	{
		ErrorCorrectionManagerRef* manager = Module1.Construct(NativeCaller.Alloc<ErrorCorrectionManagerRef>(4u));
		CalibrationParameters_t* parameters = NativeCaller.Alloc<CalibrationParameters_t>(8u);
		parameters->NumberOfPorts = 2;
		parameters->NumberOfPoints = 201;
		Module1.InitializeCalibration(manager, 1, NativeCaller.Strings(names), parameters);
		return manager;
	}

	private static void CalibrationFlow()
	{
		Console.WriteLine("== calibration flow");
		ErrorCorrectionManagerRef* manager = NewManager("Open", "Short", "Load");
		Console.WriteLine("sequence: " + Module1.ComputeCalibrationSequence(manager, 1));
		int size = Module1.GetConnectionListSize(manager);
		Console.WriteLine("list size: " + size);
		for (int index = 0; index < size; index++)
		{
			Module1.SetConnectionPreMeasureState(manager, index, true);
			Module1.SetStandardOrientationFromConnection(manager, index);
			// Marks triggers complete until the completed count reaches the required minimum. When
			// the minimum is already met, the body never runs.
			while (Module1.GetNumberOfTriggersCompletedForConnection(manager, index) < Module1.GetMinNumberOfTriggersRequiredForConnection(manager, index))
			{
				Module1.SetMeasurementTriggersComplete(manager, index);
			}
			// C# evaluates arguments left to right, so SetMeasurementsComplete runs for this index
			// before AreMeasurementsComplete reads the overall state.
			Console.WriteLine("connection {0}: multistate {1}, complete {2}, all complete {3}", index,
				Module1.IsConnectionMultistate(manager, index), Module1.SetMeasurementsComplete(manager, index), Module1.AreMeasurementsComplete(manager));
		}
		Console.WriteLine("error terms: " + Module1.ComputeErrorTerms(manager, 1));
		Module1.ResetConnectionMeasurements(manager, 0);
		Console.WriteLine("connection 0 complete after reset: " + Module1.AreMeasurementsComplete(manager, 0));
		// AreMeasurementsComplete(manager, 7) is evaluated first, so anything it logs is already
		// in the list. Last() throws if the reporter's list is empty.
		Console.WriteLine("index 7 complete: {0}, logged: {1}", Module1.AreMeasurementsComplete(manager, 7), Module1.GetManager(manager).ErrorReporter.Errors.Last().Message);
		// ClearConnList runs before the size is read, so the size printed is the one after
		// clearing.
		Console.WriteLine("cleared: {0}, size {1}", Module1.ClearConnList(manager), Module1.GetConnectionListSize(manager));
	}

	private static void ManagerSettings()
	{
		Console.WriteLine("== manager settings and hand-overs");
		ErrorCorrectionManagerRef* manager = NewManager("Port 1", "Port 2");
		ErrorCorrectionManager engine = Module1.GetManager(manager);
		foreach (bool value in new[] { true, false })
		{
			Module1.SetInitConnectionsWithPreMeasure(manager, value);
			// Delta average is 4 on the true pass and 8 on the false pass. The getters below echo
			// all five settings.
			Module1.SetDeltaAverageFactor(manager, value ? 4 : 8);
			Module1.SetUsingUncertainties(manager, value);
			Module1.SetIncludeSingleEndedMeas(manager, value);
			Module1.SetReleaseMMS4LibCalibratorAfterCal(manager, value);
			Console.WriteLine("pre-measure {0}, delta average {1}, uncertainties {2}, single-ended {3}, release {4}",
				Module1.GetInitConnectionsWithPreMeasure(manager), Module1.GetDeltaAverageFactor(manager),
				Module1.GetUsingUncertainties(manager), Module1.GetIncludeSingleEndedMeas(manager), Module1.GetReleaseMMS4LibCalibratorAfterCal(manager));
		}
		Module1.SetOnePortCalStrategyPriority(manager, NativeCaller.Strings("OSL", "QSOLT"));
		Module1.SetTwoPortCalStrategyPriority(manager, NativeCaller.Strings("TRL", "SOLT"));
		Module1.SetTwoPortECalStrategyPriority(manager, NativeCaller.Strings("Multistate SOLR"));
		// NativeCaller.Set sorts ordinally, so the native set holds "SOLR" before "TRL" whatever
		// the argument order.
		Module1.SetTwoPortCalsDualReflectometerOnly(manager, NativeCaller.Set("TRL", "SOLR"));
		Console.WriteLine("priorities: [{0}] [{1}] [{2}], dual reflectometer only: [{3}]",
			string.Join(", ", engine.OnePortCalStrategyPriority), string.Join(", ", engine.TwoPortCalStrategyPriority),
			string.Join(", ", engine.TwoPortECalStrategyPriority), string.Join(", ", engine.TwoPortCalsDualReflectometerOnly));
		Connection vna = new Connection { Name = "VNA" };
		Module1.SetVnaSystem(manager, NativeCaller.Slot<ConnectionRef>(vna));
		// The second slot targets a string, not a Connection. Printing VnaSystem.Name afterwards
		// shows which hand-over was kept, and the last error's Source shows what was logged.
		Module1.SetVnaSystem(manager, NativeCaller.Slot<ConnectionRef>("not a connection"));
		Console.WriteLine("VNA system: {0}, logged: {1}", engine.VnaSystem.Name, engine.ErrorReporter.Errors.Last().Source);
		ReportErrorRef* reporter = Module1.Construct(NativeCaller.Alloc<ReportErrorRef>(4u));
		Module1.SetErrorReporter(manager, reporter);
		// The result is discarded. The call is made only so the newly installed reporter, not the
		// previous one, receives whatever it logs.
		Module1.AreMeasurementsComplete(manager, 9);
		Console.WriteLine("new reporter got: " + Module1.GetReporter(reporter).Errors.Last().Message);
		ProgressHandler progress = new ProgressHandler();
		// Holder puts the handle to progress at +4 after a leading word, the layout the callback
		// hand-over reads.
		Module1.InitializeCallback(manager, NativeCaller.Holder<CallbackHolderBase>(progress));
		// The 8 bytes are never written. Only their address is checked, through Callbacks.
		TestsetCallbackInterface* testset = NativeCaller.Alloc<TestsetCallbackInterface>(8u);
		Module1.InitializeTestsetInterface(manager, testset);
		Console.WriteLine("progress handed over: {0}, test set wraps the pointer: {1}", engine.ProgressHandler == progress,
			engine.TestsetInterface.Callbacks == (IntPtr)testset);
		Module1.InitializeTestsetInterface(manager, null);
		Console.WriteLine("null test set: " + (engine.TestsetInterface == null));
		object library = new object();
		// GetIUnknownForObject gives the COM wrapper's IUnknown for a plain object. The round trip
		// compares the returned object with the original by reference.
		Module1.SetMMS4LibObject(manager, (IUnknown*)Marshal.GetIUnknownForObject(library));
		IUnknown* back = Module1.GetMMS4LibObject(manager);
		Console.WriteLine("COM object back: " + (Marshal.GetObjectForIUnknown((IntPtr)back) == library));
		Module1.SetMMS4LibObject(manager, (IUnknown*)null);
		Console.WriteLine("COM object after null: " + (Module1.GetMMS4LibObject(manager) == null));
		double z0;
		// Taking &z0 makes z0 definitely assigned. GetPortZ0 runs before z0 is read, so the
		// printed value is whatever the call left there.
		Console.WriteLine("port Z0 found: {0}, {1}", Module1.GetPortZ0(manager, 1, 2, &z0), z0);
	}

	private static void CalMethodsAndEditing()
	{
		Console.WriteLine("== cal methods and connection-list editing");
		ErrorCorrectionManagerRef* manager = NewManager("Port 1", "Port 2");
		// Only NumberOfPorts is set. NumberOfPoints keeps whatever bytes the allocator returned.
		CalibrationParameters_t* parameters = NativeCaller.Alloc<CalibrationParameters_t>(8u);
		parameters->NumberOfPorts = 2;
		// An empty native vector is filled by the call, then read back with ToManagedArray.
		StringVector* methods = NativeCaller.Vector<StringVector>();
		Module1.GetValidatedListOfCalMethods(manager, parameters, NativeCaller.Strings("Port 1", "Port 2"), 1, methods);
		Console.WriteLine("cal methods: " + string.Join("; ", Module1.ToManagedArray(methods)));
		ErrorCorrectionManagerRef* other = NewManager("Thru", "Adapter");
		// The second manager was initialized with two names, the list of 2 in the message.
		Module1.AppendConnectionList(manager, other, true);
		Console.WriteLine("size after appending a list of 2: " + Module1.GetConnectionListSize(manager));
		Module1.AppendConnection(manager, other, 0, false);
		Console.WriteLine("size after appending one: " + Module1.GetConnectionListSize(manager));
		Console.WriteLine("strategies removed: " + Module1.RemoveCalStrategies(manager, 1));
		Module1.RemoveAllCalStrategies(manager);
		// Both slots start with null targets. Their Name is read below, so the call must leave a
		// Connection in each.
		ConnectionRef* first = NativeCaller.Slot<ConnectionRef>(null);
		ConnectionRef* second = NativeCaller.Slot<ConnectionRef>(null);
		Module1.GetAdapterRemovalBaseConnections(manager, NativeCaller.Strings("Port 1", "Thru"), parameters, 0, first, second);
		Console.WriteLine("adapter removal bases: {0}, {1}", Module1.GetConnection(first).Name, Module1.GetConnection(second).Name);
		// The same three ints are queried before and after ComputeSwitchMatchCorrection, to show
		// its effect.
		Console.WriteLine("switch correction before: " + Module1.IsSwitchCorrectionAvailable(manager, 1, 2, 3));
		Module1.ComputeSwitchMatchCorrection(manager, 0, 1, 1, 2, 3);
		Console.WriteLine("switch correction after: " + Module1.IsSwitchCorrectionAvailable(manager, 1, 2, 3));
	}

	private static void RawData()
	{
		Console.WriteLine("== raw data");
		double*[] channels = new double*[8];
		for (int channel = 0; channel < 8; channel++)
		{
			// Each 48-byte block holds six doubles, read as three consecutive pairs. Slot s of
			// channel c holds c + 1 + s/10: channel 0, slot 3 gives 1.3.
			channels[channel] = NativeCaller.Alloc<double>(48u);
			for (int slot = 0; slot < 6; slot++)
			{
				channels[channel][slot] = channel + 1 + slot / 10.0;
			}
		}
		// A 32-byte block holds four doubles: 1e9, 2e9, 3e9, 4e9.
		double* f = NativeCaller.Alloc<double>(32u);
		for (int channel = 0; channel < 4; channel++)
		{
			f[channel] = 1e9 * (channel + 1);
		}
		double*[] outputs = { NativeCaller.Alloc<double>(48u), NativeCaller.Alloc<double>(48u), NativeCaller.Alloc<double>(48u) };
		// The first argument is null and the count is 3, matching the three pairs in each input
		// and output block.
		bool done = Module1.GetRawData(null, 3, (NativeComplex*)channels[0], (NativeComplex*)channels[1], (NativeComplex*)channels[2], (NativeComplex*)channels[3],
			(NativeComplex*)channels[4], (NativeComplex*)channels[5], (NativeComplex*)channels[6], (NativeComplex*)channels[7], f, (NativeComplex*)outputs[0], (NativeComplex*)outputs[1], (NativeComplex*)outputs[2]);
		Console.WriteLine("computed: " + done);
		for (int output = 0; output < 3; output++)
		{
			// "ABC" only labels the three outputs. Each point prints doubles 2p and 2p+1 with four
			// decimals.
			Console.WriteLine("{0}: {1}", "ABC"[output], string.Join(" ", Enumerable.Range(0, 3)
				.Select(point => string.Format("({0:F4}, {1:F4})", outputs[output][2 * point], outputs[output][2 * point + 1]))));
		}
	}

	private static void Segments()
	{
		Console.WriteLine("== frequency segments");
		// Three evenly spaced points from 1e9 to 3e9 would be 1e9, 2e9, 3e9, the values the listed
		// segment is built from. The two IsEqual calls compare them without and with a 1 Hz
		// tolerance.
		FrequencySegmentRef* segment = Module1.Construct(NativeCaller.Alloc<FrequencySegmentRef>(4u), 1e9, 3e9, 3);
		FrequencySegmentRef* listed = Module1.Construct(NativeCaller.Alloc<FrequencySegmentRef>(4u), NativeCaller.Doubles(1e9, 2e9, 3e9));
		double low, high;
		Module1.GetFrequencyRange(segment, &low, &high);
		Console.WriteLine("points {0}, edges {1} .. {2}, range {3} .. {4}, value at 1: {5}", Module1.GetNumberOfPoints(segment),
			Module1.GetStartFrequency(segment), Module1.GetStopFrequency(segment), low, high, Module1.GetFrequency(segment, 1));
		Console.WriteLine("equal to the listed one: {0}, within 1 Hz: {1}", Module1.IsEqual(segment, listed), Module1.IsEqual(segment, listed, 1.0));
		FrequencySegmentRef* copy = NativeCaller.Alloc<FrequencySegmentRef>(4u);
		// The copy slot is constructed as a plain ObjectRef and only then filled by CopyFrom.
		// "Distinct" compares the two targets by reference.
		Module1.Construct((ObjectRef*)copy);
		Module1.CopyFrom(copy, segment);
		Console.WriteLine("copy equal: {0}, distinct: {1}", Module1.IsEqual(copy, segment), NativeCaller.Target(copy) != NativeCaller.Target(segment));
		FrequencySegmentListRef* list = Module1.Construct(NativeCaller.Alloc<FrequencySegmentListRef>(4u), segment);
		// Appends a logarithmic segment of 5 points from 4e9 to 6e9, so the list holds 3 + 5 = 8
		// points if counts add.
		Module1.AddSegment(list, Module1.Construct(NativeCaller.Alloc<FrequencySegmentRef>(4u), 4e9, 6e9, 5, FrequencySegmentRef.EMSegmentType.Logarithmic));
		Module1.GetFrequencyRange(list, &low, &high);
		Console.WriteLine("list: {0} segments, {1} points, range {2} .. {3}, value at 4: {4}", Module1.GetNumberOfSegments(list), Module1.GetNumberOfPoints(list), low, high, Module1.GetFrequency(list, 4));
		FrequencySegmentListRef* assigned = Module1.Construct(NativeCaller.Alloc<FrequencySegmentListRef>(4u));
		Module1.Assign(assigned, list);
		// exact starts false, so printing it is defined even if IsEqual never writes it. The
		// IsEqual call with &exact runs before exact is read as an argument.
		bool exact = false;
		Console.WriteLine("assigned equal: {0}, within 0: {1} (exact {2}), distinct: {3}", Module1.IsEqual(assigned, list),
			Module1.IsEqual(assigned, list, 0.0, &exact), exact, NativeCaller.Target(assigned) != NativeCaller.Target(list));
	}

	private static void Connections()
	{
		Console.WriteLine("== connections");
		ConnectionRef* connection = Module1.Construct(NativeCaller.Alloc<ConnectionRef>(4u));
		// Three connector names, so valid indices are 0 to 2. Index 5 in the last call is outside
		// them, and its return value is printed.
		Module1.SetConnectors(connection, NativeCaller.Strings("3.5 mm male", "3.5 mm female", "Type-N female"));
		// mates is not reset between calls, so a call that does not write it leaves the previous
		// answer in place.
		bool mates = false;
		Module1.ConnectorsMate(connection, 0, 1, &mates);
		Console.WriteLine("3.5 mm male with 3.5 mm female: " + mates);
		Module1.ConnectorsMate(connection, 0, 2, &mates);
		Console.WriteLine("3.5 mm male with Type-N female: " + mates);
		Console.WriteLine("connector 5 found: " + Module1.ConnectorsMate(connection, 0, 5, &mates));
	}

	private static void Services()
	{
		Console.WriteLine("== cached engine services");
		RefreshServiceRef* refresh = Module1.GetRefreshServiceInstance();
		NameListServiceRef* nameList = Module1.GetNameListServiceInstance();
		SecondRefreshServiceRef* secondRefresh = Module1.GetSecondRefreshServiceInstance();
		// Each getter is called a second time and compared with its first pointer, to show
		// caching.
		Console.WriteLine("same pointers: {0} {1} {2}", refresh == Module1.GetRefreshServiceInstance(), nameList == Module1.GetNameListServiceInstance(), secondRefresh == Module1.GetSecondRefreshServiceInstance());
		Module1.SetNamesA(nameList, NativeCaller.Strings("a1", "a2"));
		Module1.SetNamesE(nameList, NativeCaller.Strings("e1"));
		Module1.SetNamesF(nameList, NativeCaller.Strings("f1", "f2", "f3"));
		Module1.Refresh(refresh);
		Module1.Refresh(secondRefresh);
		// Target returns the managed object behind the slot. The cast throws if it is some other
		// type.
		NameListService names = (NameListService)NativeCaller.Target(nameList);
		Console.WriteLine("name lists [{0}] [{1}] [{2}]; refresh service refreshed {3}, second refresh service refreshed {4}", string.Join(", ", names.NamesA),
			string.Join(", ", names.NamesE), string.Join(", ", names.NamesF), Module1.GetRefreshService(refresh).RefreshCount, ((SecondRefreshService)NativeCaller.Target(secondRefresh)).RefreshCount);
	}

	private static void Vectors()
	{
		Console.WriteLine("== managed arrays into native vectors");
		StringVector* strings = NativeCaller.Vector<StringVector>();
		StringMatrix* rows = NativeCaller.Vector<StringMatrix>();
		IntMatrix* ints = NativeCaller.Vector<IntMatrix>();
		DoubleMatrix* doubles = NativeCaller.Vector<DoubleMatrix>();
		// Both batches write into the same four vectors, so the printed contents show whether
		// ToNativeVector appends to or replaces earlier batches. Row inputs include an empty row
		// and a null row.
		for (int batch = 0; batch < 2; batch++)
		{
			Module1.ToNativeVector(new[] { "x" + batch, "y" + batch }, strings);
			Module1.ToNativeVector(new[] { new[] { "r" + batch }, new string[0] }, rows);
			Module1.ToNativeVector(new[] { new[] { batch, batch + 1 }, null }, ints);
			Module1.ToNativeVector(new[] { new[] { batch + 0.5 } }, doubles);
		}
		Console.WriteLine("strings: " + string.Join(", ", Module1.ToManagedArray(strings)));
		Console.WriteLine("string rows: " + string.Join(" | ", Module1.ToManagedArray(rows).Select(row => string.Join(", ", row))));
		// The int rows are read through NativeCaller.IntRows, which walks 20-byte inner vectors
		// directly.
		Console.WriteLine("int rows: " + string.Join(" | ", NativeCaller.IntRows(ints).Select(row => string.Join(", ", row))));
		Console.WriteLine("double rows: " + string.Join(" | ", Enumerable.Range(0, (int)Module1.Size(doubles))
			.Select(row => string.Join(", ", Module1.ToManagedArray(Module1.ConstAt(doubles, (uint)row))))));
	}

	private static void Slots()
	{
		Console.WriteLine("== GC control and handle slots");
		// Three kinds of value go through the same slot copy. "New object" compares the copy's
		// target with the original by reference.
		foreach (object value in new object[] { new Version(1, 2), new int[] { 1, 2 }, new object() })
		{
			ObjectRef* source = NativeCaller.Slot<ObjectRef>(value);
			ObjectRef* copy = Module1.Construct(NativeCaller.Alloc<ObjectRef>(4u));
			Console.WriteLine("fresh slot null: " + Module1.IsNull(copy));
			Module1.CopyFrom(copy, source);
			Console.WriteLine("{0}: new object {1}, equal {2}, null {3}", value.GetType().Name,
				NativeCaller.Target(copy) != value, Module1.AreEqual(copy, source), Module1.IsNull(copy));
		}
		// A full collection, a generation-0 collection and a wait for finalizers run once all
		// slots have been created.
		Module1.Collect();
		Module1.Collect(0);
		Module1.WaitForPendingFinalizers();
		Console.WriteLine("collected");
	}
}
