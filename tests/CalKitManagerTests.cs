/*
 * Tests the calibration-kit manager through Module1 calls, reading results back both through those
 * calls and from the managed CalKitManager behind the handle. The manager is a shared instance, so
 * each test first installs a freshly built error reporter, and its error count starts from zero.
 * One test checks that accepted settings round-trip; the other checks that refused settings return
 * false, keep the prior value and log one entry each.
 */
using System.Linq;
using Agilent.CTD.Calibration;
using Xunit;

public unsafe class CalKitManagerTests
{
	[Fact]
	public void SharedManagerTakesReporterAndKeepsSettings()
	{
		CalKitManagerRef* manager = Module1.GetCalKitManagerInstance();
		Assert.True(manager != null);
		// Both calls must yield the same pointer, which shows the instance is shared rather than
		// made per call.
		Assert.True(manager == Module1.GetCalKitManagerInstance());
		CalKitManager engine = Module1.GetManager(manager);
		ReportErrorRef* reporter = Module1.Construct(NativeCaller.Alloc<ReportErrorRef>(4u));
		Assert.True(Module1.SetErrorReporter(manager, reporter));
		Assert.Same(Module1.GetReporter(reporter), engine.ErrorReporter);
		// Setting true and then false guarantees at least one real change, so a getter that only
		// returned a default would fail one of the passes.
		foreach (bool value in new[] { true, false })
		{
			Assert.True(Module1.SetErrorsReportShorthandConnectorGenders(manager, value));
			Assert.True(Module1.SetAllowXMLSaveOfECalKits(manager, value));
			Assert.True(Module1.SetCalKitsKeyedWithVersionNumber(manager, value));
			Assert.True(Module1.SetMaximumIDNumberForStandards(manager, value ? 40 : 60));
			Assert.Equal(value, Module1.GetErrorsReportShorthandConnectorGenders(manager));
			Assert.Equal(value, Module1.GetAllowXMLSaveOfECalKits(manager));
			Assert.Equal(value, Module1.GetCalKitsKeyedWithVersionNumber(manager));
			Assert.Equal(value ? 40 : 60, Module1.GetMaximumIDNumberForStandards(manager));
			Assert.Equal(value, engine.GetErrorsReportShorthandConnectorGenders());
			Assert.Equal(value ? 40 : 60, engine.MaximumIDNumberForStandards);
		}
		Assert.Empty(engine.ErrorReporter.Errors);
	}

	[Fact]
	public void RefusedSettersReturnFalseKeepOldValueAndLogOnce()
	{
		CalKitManagerRef* manager = Module1.GetCalKitManagerInstance();
		CalKitManager engine = Module1.GetManager(manager);
		ReportErrorRef* reporter = Module1.Construct(NativeCaller.Alloc<ReportErrorRef>(4u));
		Assert.True(Module1.SetErrorReporter(manager, reporter));
		ReportError report = Module1.GetReporter(reporter);

		// A slot holding a string instead of a reporter is refused; the earlier reporter stays
		// installed and receives the single logged entry.
		Assert.False(Module1.SetErrorReporter(manager, NativeCaller.Slot<ReportErrorRef>("text")));
		Assert.Same(report, engine.ErrorReporter);
		ErrorCondition logged = Assert.Single(report.Errors);
		Assert.StartsWith("Unexpected error: ", logged.Message);
		Assert.Equal("CalKitManager.ErrorReporter.set", logged.Source);

		Assert.True(Module1.SetMaximumIDNumberForStandards(manager, 45));
		// Zero is refused, so the 45 from the line above must survive, and a second entry is
		// logged.
		Assert.False(Module1.SetMaximumIDNumberForStandards(manager, 0));
		Assert.Equal(45, Module1.GetMaximumIDNumberForStandards(manager));
		Assert.Equal(2, report.Errors.Count);
		logged = report.Errors.Last();
		Assert.StartsWith("Unexpected error: ", logged.Message);
		Assert.Equal("CalKitManager.MaximumIDNumberForStandards.set", logged.Source);
	}
}
