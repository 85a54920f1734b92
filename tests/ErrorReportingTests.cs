using System.Linq;
using Agilent.CTD.Calibration;
using Xunit;

public unsafe class ErrorReportingTests
{
	private static string[] Messages(ReportError report)
	{
		return report.Errors.Select(e => e.Message).ToArray();
	}

	[Fact]
	public void ReporterTakesErrorsAndReplacesItsQueue()
	{
		aq* reporter = Module1.lg(NativeCaller.Alloc<aq>(4u));
		ReportError report = Module1.GetReporter(reporter);
		Assert.Empty(report.Errors);
		ao* error = NativeCaller.Error("first error");
		Module1.a(reporter, error);
		Assert.Same(NativeCaller.Target((byte*)error + 4), Assert.Single(report.Errors));
		report.Errors.a(2);
		int invalidIndexes = NativeCaller.InvalidIndexCount();
		Module1.qs(reporter, NativeCaller.Errors("one", "two", "three"));
		Assert.Equal(invalidIndexes, NativeCaller.InvalidIndexCount());
		Assert.Equal(new[] { "one", "two", "three" }, Messages(report));
		Assert.Equal(3, report.Errors.a());
		Assert.Equal(ao.EMErrorEnumeration.RuntimeError, Module1.a(error));
		Module1.a(error, ao.EMErrorEnumeration.Warning);
		Assert.Equal(ao.EMErrorEnumeration.Warning, Module1.a(error));
		Assert.Equal(ErrorEnumeration.Warning, ((ErrorCondition)NativeCaller.Target((byte*)error + 4)).Enumeration);
	}

	[Fact]
	public void AssignSharesReporterAndDestroyReleasesOnlyItsSlot()
	{
		aq* first = Module1.lg(NativeCaller.Alloc<aq>(4u));
		aq* second = Module1.lg(NativeCaller.Alloc<aq>(4u));
		Assert.True(Module1.a(second, first) == second);
		Assert.Same(Module1.GetReporter(first), Module1.GetReporter(second));
		Module1.a(second, NativeCaller.Error("through the copy"));
		Assert.Equal(new[] { "through the copy" }, Messages(Module1.GetReporter(first)));
		Module1.Destroy(second);
		Assert.Equal(0, *(int*)second);
		Assert.Single(Module1.GetReporter(first).Errors);
	}

	[Fact]
	public void PushBackCopiesErrorsIncludingOneFromItsOwnStorage()
	{
		g0* list = NativeCaller.Vector<g0>();
		Module1.a(list, NativeCaller.Error("outside"));
		for (int round = 0; round < 3; round++)
		{
			// The first entry of the list itself, pushed back while the storage may have to grow.
			Module1.a(list, (ao*)*(int*)((byte*)list + 4));
		}
		aq* reporter = Module1.lg(NativeCaller.Alloc<aq>(4u));
		Module1.qs(reporter, list);
		Assert.Equal(new[] { "outside", "outside", "outside", "outside" }, Messages(Module1.GetReporter(reporter)));
	}

	[Fact]
	public void ReplacingRaisesTheLimitOnlyWhenItIsSmaller()
	{
		aq* reporter = Module1.lg(NativeCaller.Alloc<aq>(4u));
		ReportError report = Module1.GetReporter(reporter);
		report.Errors.a(5);
		Module1.qs(reporter, NativeCaller.Errors("a", "b", "c"));
		Assert.Equal(5, report.Errors.a());
		Assert.Equal(new[] { "a", "b", "c" }, Messages(report));
		report.Errors.a(1);
		Module1.qs(reporter, NativeCaller.Errors("d", "e", "f"));
		Assert.Equal(3, report.Errors.a());
		Assert.Equal(new[] { "d", "e", "f" }, Messages(report));
	}

	[Fact]
	public void ReplacingFromAnEmptyListClearsTheQueue()
	{
		aq* reporter = Module1.lg(NativeCaller.Alloc<aq>(4u));
		ReportError report = Module1.GetReporter(reporter);
		Module1.a(reporter, NativeCaller.Error("old"));
		Module1.qs(reporter, NativeCaller.Errors());
		Assert.Empty(report.Errors);
		Assert.Equal(Agilent.CTD.Utility.LimitedQueue<ErrorCondition>.DefaultLimit, report.Errors.a());
	}

	[Fact]
	public void AddingPastTheLimitDropsTheOldest()
	{
		aq* reporter = Module1.lg(NativeCaller.Alloc<aq>(4u));
		ReportError report = Module1.GetReporter(reporter);
		report.Errors.a(2);
		foreach (string message in new[] { "one", "two", "three" })
		{
			Module1.a(reporter, NativeCaller.Error(message));
		}
		Assert.Equal(new[] { "two", "three" }, Messages(report));
	}
}
