/*
 * Drives the error-correction manager through Module1 calls and checks each effect on the managed
 * ErrorCorrectionManager behind the handle. NewManager builds a manager and initializes a
 * calibration over the given connection names. Listed reads a listed connection back, and
 * AssertLogged checks the reporter's log. The tests cover the measurement flow from sequencing to
 * error terms, refusals that log versus refusals that stay silent, settings and handed-over
 * objects, strategy lists, and whether appended connections are copied or shared.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using Agilent.CTD.Calibration;
using Agilent.CTD.Calibration.ConnectionList;
using Xunit;

public unsafe class ErrorCorrectionManagerTests
{
	/// <summary>
	/// Builds a parameter block for the given port count with a fixed point count; every call here
	/// passes 2.
	/// </summary>
	private static CalibrationParameters_t* Params(int ports)
	{
		CalibrationParameters_t* parameters = NativeCaller.Alloc<CalibrationParameters_t>(8u);
		parameters->NumberOfPorts = ports;
		parameters->NumberOfPoints = 201;
		return parameters;
	}

	/// <summary>
	/// Fails the test at once if initialization is refused, so each test starts from a manager that
	/// lists one connection per given name, as the size checks show.
	/// </summary>
	private static ErrorCorrectionManagerRef* NewManager(params string[] names)
	{
		ErrorCorrectionManagerRef* manager = Module1.Construct(NativeCaller.Alloc<ErrorCorrectionManagerRef>(4u));
		Assert.True(Module1.InitializeCalibration(manager, 1, NativeCaller.Strings(names), Params(2)));
		return manager;
	}

	/// <summary>
	/// The listed connection of that name, found through the adapter-removal lookup.
	/// </summary>
	private static Connection Listed(ErrorCorrectionManagerRef* manager, string name)
	{
		// The same name is passed for both base connections, so the first slot holds the match,
		// and only that slot is read.
		ConnectionRef* first = NativeCaller.Slot<ConnectionRef>(null);
		ConnectionRef* second = NativeCaller.Slot<ConnectionRef>(null);
		Module1.GetAdapterRemovalBaseConnections(manager, NativeCaller.Strings(name, name), Params(2), 0, first, second);
		return Module1.GetConnection(first);
	}

	private static void AssertLogged(ReportError report, int count, string source)
	{
		// Checks the running total, so an extra or missing entry fails, and checks that the newest
		// entry names the manager member that refused the call.
		Assert.Equal(count, report.Errors.Count);
		Assert.StartsWith("Unexpected error: ", report.Errors.Last().Message);
		Assert.Equal("ErrorCorrectionManager." + source, report.Errors.Last().Source);
	}

	[Fact]
	public void CalibrationFlowCompletesResetsAndClears()
	{
		ErrorCorrectionManagerRef* manager = NewManager("Open", "ECal Thru", "Load");
		ErrorCorrectionManager engine = Module1.GetManager(manager);
		// The sequence keeps the order in which the names were given, and one connection is listed
		// per name.
		Assert.True(Module1.ComputeCalibrationSequence(manager, 1));
		Assert.Equal(new[] { "Open", "ECal Thru", "Load" }, engine.CalibrationSequence);
		Assert.Equal(3, Module1.GetConnectionListSize(manager));
		for (int index = 0; index < 3; index++)
		{
			// Until the connection at this index is finished, the overall check must stay false,
			// including on the last pass.
			Assert.False(Module1.AreMeasurementsComplete(manager));
			Assert.True(Module1.SetConnectionPreMeasureState(manager, index, true));
			Assert.True(Module1.SetStandardOrientationFromConnection(manager, index));
			// Only index 1, the ECal Thru, is multistate and needs two triggers; the others need
			// one. The completed count climbs from 0 to that minimum one trigger at a time.
			Assert.Equal(index == 1, Module1.IsConnectionMultistate(manager, index));
			int minimum = Module1.GetMinNumberOfTriggersRequiredForConnection(manager, index);
			Assert.Equal(index == 1 ? 2 : 1, minimum);
			for (int trigger = 0; trigger < minimum; trigger++)
			{
				Assert.Equal(trigger, Module1.GetNumberOfTriggersCompletedForConnection(manager, index));
				Assert.True(Module1.SetMeasurementTriggersComplete(manager, index));
			}
			Assert.Equal(minimum, Module1.GetNumberOfTriggersCompletedForConnection(manager, index));
			// Marking a connection complete succeeds here because its triggers have reached the
			// minimum; IncompleteMeasurementsAreRefusedWithoutLogging covers the refusal.
			Assert.True(Module1.SetMeasurementsComplete(manager, index));
			Assert.True(Module1.AreMeasurementsComplete(manager, index));
		}
		Assert.True(Module1.AreMeasurementsComplete(manager));
		// Reads the first connection back to confirm that the pre-measure and orientation calls at
		// index 0 reached the listed object.
		Connection open = Listed(manager, "Open");
		Assert.True(open.PreMeasureState && open.StandardOriented);
		Assert.True(Module1.ComputeErrorTerms(manager, 1));
		Assert.True(engine.ErrorTermsComputed);
		// Resetting one connection clears its completion and its trigger count, and that alone
		// makes the whole set incomplete again.
		Module1.ResetConnectionMeasurements(manager, 0);
		Assert.False(Module1.AreMeasurementsComplete(manager, 0));
		Assert.False(Module1.AreMeasurementsComplete(manager));
		Assert.Equal(0, Module1.GetNumberOfTriggersCompletedForConnection(manager, 0));
		Assert.True(Module1.ClearConnList(manager));
		Assert.Equal(0, Module1.GetConnectionListSize(manager));
		// The whole flow must run without a single logged error.
		Assert.Empty(engine.ErrorReporter.Errors);
	}

	[Fact]
	public void IndexPastTheListGivesFalseOrZeroAndLogsOncePerCall()
	{
		// With one listed connection, both 3 and -1 fall outside the list. Each refused call adds
		// exactly one log entry named after the member, and getters return false or 0.
		ErrorCorrectionManagerRef* manager = NewManager("Open");
		ReportError report = Module1.GetManager(manager).ErrorReporter;
		Assert.False(Module1.SetMeasurementsComplete(manager, 3));
		AssertLogged(report, 1, "SetMeasurementsComplete");
		Assert.False(Module1.AreMeasurementsComplete(manager, 3));
		AssertLogged(report, 2, "AreMeasurementsComplete");
		Assert.False(Module1.IsConnectionMultistate(manager, -1));
		AssertLogged(report, 3, "IsConnectionMultistate");
		Assert.Equal(0, Module1.GetMinNumberOfTriggersRequiredForConnection(manager, 3));
		AssertLogged(report, 4, "GetMinNumberOfTriggersRequiredForConnection");
		Assert.Equal(0, Module1.GetNumberOfTriggersCompletedForConnection(manager, 3));
		AssertLogged(report, 5, "GetNumberOfTriggersCompletedForConnection");
		Assert.False(Module1.SetMeasurementTriggersComplete(manager, 3));
		AssertLogged(report, 6, "SetMeasurementTriggersComplete");
		Assert.False(Module1.SetConnectionPreMeasureState(manager, 3, true));
		AssertLogged(report, 7, "SetConnectionPreMeasureState");
		Assert.False(Module1.SetStandardOrientationFromConnection(manager, 3));
		AssertLogged(report, 8, "SetStandardOrientationFromConnection");
		Module1.ResetConnectionMeasurements(manager, 3);
		AssertLogged(report, 9, "ResetConnectionMeasurements");
		Module1.RemoveCalStandardSelections(manager, 3);
		AssertLogged(report, 10, "RemoveCalStandardSelections");
		// None of the refused calls changed the list.
		Assert.Equal(1, Module1.GetConnectionListSize(manager));
	}

	[Fact]
	public void IncompleteMeasurementsAreRefusedWithoutLogging()
	{
		ErrorCorrectionManagerRef* manager = NewManager("Open", "ECal Thru");
		ErrorCorrectionManager engine = Module1.GetManager(manager);
		// Index 0 has no triggers yet and index 1 has one of its two, so both completions are
		// refused. Unlike an index past the list, this refusal logs nothing.
		Assert.False(Module1.SetMeasurementsComplete(manager, 0));
		Assert.True(Module1.SetMeasurementTriggersComplete(manager, 1));
		Assert.False(Module1.SetMeasurementsComplete(manager, 1));
		Assert.True(Module1.SetMeasurementTriggersComplete(manager, 0));
		Assert.True(Module1.SetMeasurementsComplete(manager, 0));
		// Index 1 is still incomplete, so computing error terms is refused and they stay
		// uncomputed.
		Assert.False(Module1.ComputeErrorTerms(manager, 1));
		Assert.False(engine.ErrorTermsComputed);
		Assert.False(Module1.AreMeasurementsComplete(manager, 1));
		Assert.Empty(engine.ErrorReporter.Errors);
	}

	[Fact]
	public void SettingsAndHandOversReachTheManager()
	{
		ErrorCorrectionManagerRef* manager = NewManager("Port 1", "Port 2");
		ErrorCorrectionManager engine = Module1.GetManager(manager);
		// Setting true and then false makes each setter change its value at least once.
		foreach (bool value in new[] { true, false })
		{
			Module1.SetInitConnectionsWithPreMeasure(manager, value);
			Module1.SetDeltaAverageFactor(manager, value ? 4 : 8);
			Module1.SetUsingUncertainties(manager, value);
			Module1.SetIncludeSingleEndedMeas(manager, value);
			Module1.SetReleaseMMS4LibCalibratorAfterCal(manager, value);
			Assert.Equal(value, Module1.GetInitConnectionsWithPreMeasure(manager));
			Assert.Equal(value ? 4 : 8, Module1.GetDeltaAverageFactor(manager));
			Assert.Equal(value ? 4 : 8, engine.DeltaAverageFactor);
			Assert.Equal(value, Module1.GetUsingUncertainties(manager));
			Assert.Equal(value, Module1.GetIncludeSingleEndedMeas(manager));
			Assert.Equal(value, Module1.GetReleaseMMS4LibCalibratorAfterCal(manager));
		}
		Module1.SetOnePortCalStrategyPriority(manager, NativeCaller.Strings("OSL", "QSOLT"));
		Module1.SetTwoPortCalStrategyPriority(manager, NativeCaller.Strings("TRL", "SOLT"));
		Module1.SetTwoPortECalStrategyPriority(manager, NativeCaller.Strings("Multistate SOLR"));
		// The set is given as TRL, SOLR but read back as SOLR, TRL, so the assertion fixes the
		// order the property yields, not the order of insertion.
		Module1.SetTwoPortCalsDualReflectometerOnly(manager, NativeCaller.Set("TRL", "SOLR"));
		Assert.Equal(new[] { "OSL", "QSOLT" }, engine.OnePortCalStrategyPriority);
		Assert.Equal(new[] { "TRL", "SOLT" }, engine.TwoPortCalStrategyPriority);
		Assert.Equal(new[] { "Multistate SOLR" }, engine.TwoPortECalStrategyPriority);
		Assert.Equal(new[] { "SOLR", "TRL" }, engine.TwoPortCalsDualReflectometerOnly);
		Connection vna = new Connection { Name = "VNA" };
		Module1.SetVnaSystem(manager, NativeCaller.Slot<ConnectionRef>(vna));
		Assert.Same(vna, engine.VnaSystem);
		// Nothing in this test sets a port impedance, and the reading must equal the default
		// system Z0.
		double z0 = 0;
		Assert.True(Module1.GetPortZ0(manager, 1, 2, &z0));
		Assert.Equal(ErrorCorrectionManager.DefaultSystemZ0, z0);
		ProgressHandler progress = new ProgressHandler();
		Module1.InitializeCallback(manager, NativeCaller.Holder<CallbackHolderBase>(progress));
		Assert.Same(progress, engine.ProgressHandler);
		// Completing one trigger reports once through the installed progress handler.
		Assert.True(Module1.SetMeasurementTriggersComplete(manager, 0));
		Assert.Equal(1, progress.ReportCount);
		TestsetCallbackInterface* testset = NativeCaller.Alloc<TestsetCallbackInterface>(8u);
		Module1.InitializeTestsetInterface(manager, testset);
		// The manager keeps the caller's callback pointer as given and does not take ownership of
		// it.
		Assert.Equal((IntPtr)testset, engine.TestsetInterface.Callbacks);
		Assert.False(engine.TestsetInterface.OwnsCallbacks);
		Assert.Empty(engine.ErrorReporter.Errors);
		// Once the reporter is swapped, the next refused call logs to the new reporter, so its
		// count starts at 1.
		ReportErrorRef* reporter = Module1.Construct(NativeCaller.Alloc<ReportErrorRef>(4u));
		Module1.SetErrorReporter(manager, reporter);
		Assert.Same(Module1.GetReporter(reporter), engine.ErrorReporter);
		Assert.False(Module1.AreMeasurementsComplete(manager, 9));
		AssertLogged(Module1.GetReporter(reporter), 1, "AreMeasurementsComplete");
	}

	[Fact]
	public void VnaSystemSetterKeepsOldValueForAnotherObject()
	{
		ErrorCorrectionManagerRef* manager = NewManager("Port 1");
		ErrorCorrectionManager engine = Module1.GetManager(manager);
		Connection vna = new Connection { Name = "VNA" };
		Module1.SetVnaSystem(manager, NativeCaller.Slot<ConnectionRef>(vna));
		// A slot holding a string is refused; the earlier connection stays, and one entry is
		// logged under VnaSystem.set.
		Module1.SetVnaSystem(manager, NativeCaller.Slot<ConnectionRef>("not a connection"));
		Assert.Same(vna, engine.VnaSystem);
		AssertLogged(engine.ErrorReporter, 1, "VnaSystem.set");
	}

	[Fact]
	public void HandOversRoundTripAndNullClearsOrKeeps()
	{
		ErrorCorrectionManagerRef* manager = NewManager("Port 1");
		ErrorCorrectionManager engine = Module1.GetManager(manager);
		object library = new object();
		// The object crosses as a COM IUnknown pointer and must come back as the very same managed
		// object.
		Module1.SetMMS4LibObject(manager, (IUnknown*)Marshal.GetIUnknownForObject(library));
		Assert.Same(library, engine.GetMMS4LibObject());
		IUnknown* back = Module1.GetMMS4LibObject(manager);
		Assert.True(back != null);
		Assert.Same(library, Marshal.GetObjectForIUnknown((IntPtr)back));
		// Null clears the stored object, and the getter then returns a null pointer.
		Module1.SetMMS4LibObject(manager, (IUnknown*)null);
		Assert.Null(engine.GetMMS4LibObject());
		Assert.True(Module1.GetMMS4LibObject(manager) == null);
		Module1.InitializeTestsetInterface(manager, NativeCaller.Alloc<TestsetCallbackInterface>(8u));
		// Null clears the testset interface, whereas the null callback below leaves the earlier
		// progress handler in place.
		Module1.InitializeTestsetInterface(manager, null);
		Assert.Null(engine.TestsetInterface);
		ProgressHandler progress = new ProgressHandler();
		Module1.InitializeCallback(manager, NativeCaller.Holder<CallbackHolderBase>(progress));
		Module1.InitializeCallback(manager, null);
		Assert.Same(progress, engine.ProgressHandler);
		Assert.Empty(engine.ErrorReporter.Errors);
	}

	[Fact]
	public void CalMethodsAndConnectionListEditing()
	{
		ErrorCorrectionManagerRef* manager = NewManager("Port 1", "Port 2");
		ErrorCorrectionManager engine = Module1.GetManager(manager);
		CalibrationParameters_t* parameters = Params(2);
		StringVector* methods = NativeCaller.Vector<StringVector>();
		// The overload taking names and a count yields method labels with the ports in
		// parentheses. The overload taking a start connection yields bare names and also stores
		// them on that connection.
		Assert.True(Module1.GetValidatedListOfCalMethods(manager, parameters, NativeCaller.Strings("Port 1", "Port 2"), 1, methods));
		Assert.Equal(new[] { "SOLT (Port 1, Port 2)", "SOLR (Port 1, Port 2)", "TRL (Port 1, Port 2)" }, Module1.ToManagedArray(methods));
		Connection start = new Connection { Name = "Port 1" };
		StringVector* path = NativeCaller.Vector<StringVector>();
		Assert.True(Module1.GetValidatedListOfCalMethods(manager, parameters, NativeCaller.Strings("Port 2"), NativeCaller.Slot<ConnectionRef>(start), 2, false, path));
		Assert.Equal(new[] { "SOLT", "SOLR", "TRL" }, Module1.ToManagedArray(path));
		Assert.Equal(new[] { "SOLT", "SOLR", "TRL" }, start.ValidatedCalMethods);
		ErrorCorrectionManagerRef* other = NewManager("Thru", "Adapter");
		// Appending the other manager's two connections takes the list from 2 to 4, and the single
		// append below gives 5.
		Module1.AppendConnectionList(manager, other, true);
		Assert.Equal(4, Module1.GetConnectionListSize(manager));
		// The copies appended on the line above do not block this shared append of index 0.
		Assert.True(Module1.AppendConnection(manager, other, 0, false));
		Assert.Equal(5, Module1.GetConnectionListSize(manager));
		// Removing strategies for 1 empties only the one-port list; the two-port list, never set
		// in this test, is expected to be non-empty.
		Assert.True(Module1.RemoveCalStrategies(manager, 1));
		Assert.Empty(engine.OnePortCalStrategyPriority);
		Assert.NotEmpty(engine.TwoPortCalStrategyPriority);
		Module1.RemoveAllCalStrategies(manager);
		Assert.Empty(engine.TwoPortCalStrategyPriority);
		Assert.Empty(engine.TwoPortECalStrategyPriority);
		ConnectionRef* first = NativeCaller.Slot<ConnectionRef>(null);
		ConnectionRef* second = NativeCaller.Slot<ConnectionRef>(null);
		// Each name picks its own listed connection: one original, and one appended from the other
		// manager.
		Module1.GetAdapterRemovalBaseConnections(manager, NativeCaller.Strings("Port 1", "Thru"), parameters, 0, first, second);
		Assert.Equal("Port 1", Module1.GetConnection(first).Name);
		Assert.Equal("Thru", Module1.GetConnection(second).Name);
		// Filling standards from the cal kits gives Port 1 a selected standard, which
		// RemoveCalStandardSelections at index 0 then clears.
		Assert.True(Module1.UpdateConnectionListStandardsFromCalKits(manager));
		Assert.Equal("Port 1", Module1.GetConnection(first).SelectedStandard);
		Module1.RemoveCalStandardSelections(manager, 0);
		Assert.Null(Module1.GetConnection(first).SelectedStandard);
		// Switch correction for these arguments becomes available only after
		// ComputeSwitchMatchCorrection has run.
		Assert.False(Module1.IsSwitchCorrectionAvailable(manager, 1, 2, 3));
		Module1.ComputeSwitchMatchCorrection(manager, 0, 1, 1, 2, 3);
		Assert.True(Module1.IsSwitchCorrectionAvailable(manager, 1, 2, 3));
		Assert.Empty(engine.ErrorReporter.Errors);
	}

	[Fact]
	public void StartSlotHoldingAnotherObjectLeavesTheListAndLogs()
	{
		ErrorCorrectionManagerRef* manager = NewManager("Port 1", "Port 2");
		// The output list is prefilled, so the test can see that a refused call leaves it
		// untouched.
		StringVector* path = NativeCaller.Strings("kept");
		Assert.False(Module1.GetValidatedListOfCalMethods(manager, Params(2), NativeCaller.Strings("Port 2"), NativeCaller.Slot<ConnectionRef>("not a connection"), 2, false, path));
		Assert.Equal(new[] { "kept" }, Module1.ToManagedArray(path));
		AssertLogged(Module1.GetManager(manager).ErrorReporter, 1, "GetValidatedListOfCalMethods");
	}

	[Fact]
	public void AppendsCopyOnlyWhenAsked()
	{
		ErrorCorrectionManagerRef* other = NewManager("Thru");
		Connection original = Listed(other, "Thru");
		ErrorCorrectionManagerRef* copying = NewManager("Port 1");
		// With copy true, the appended connection is a new object with the same name. With false
		// it is the original, and a second shared append of it is refused, leaving the size at 2.
		Assert.True(Module1.AppendConnection(copying, other, 0, true));
		Connection copy = Listed(copying, "Thru");
		Assert.NotSame(original, copy);
		Assert.Equal("Thru", copy.Name);
		ErrorCorrectionManagerRef* sharing = NewManager("Port 1");
		Assert.True(Module1.AppendConnection(sharing, other, 0, false));
		Assert.Same(original, Listed(sharing, "Thru"));
		Assert.False(Module1.AppendConnection(sharing, other, 0, false));
		Assert.Equal(2, Module1.GetConnectionListSize(sharing));
		ErrorCorrectionManagerRef* listCopying = NewManager("Port 1");
		// Whole-list appends follow the same rule: copy true gives new objects, and false shares
		// the originals.
		Module1.AppendConnectionList(listCopying, other, true);
		Assert.NotSame(original, Listed(listCopying, "Thru"));
		ErrorCorrectionManagerRef* listSharing = NewManager("Port 1");
		Module1.AppendConnectionList(listSharing, other, false);
		Assert.Same(original, Listed(listSharing, "Thru"));
	}
}
