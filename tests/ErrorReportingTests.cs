/*
 * Checks the link between native ReportErrorRef slots and the managed ReportError, whose Errors
 * collection is a queue with a limit. Each test builds a slot with Module1.Construct over a
 * four-byte block and reaches the managed reporter through GetReporter. It then checks that native
 * calls such as AddError, SetErrors and Assign show up in that same queue. Native error entries
 * keep their managed ErrorCondition in the word at offset 4.
 */
using System.Linq;
using Agilent.CTD.Calibration;
using Xunit;

public unsafe class ErrorReportingTests
{
	/// <summary>
	/// Turns the queue into its messages in queue order, so the assertions can compare plain string
	/// arrays.
	/// </summary>
	private static string[] Messages(ReportError report)
	{
		return report.Errors.Select(e => e.Message).ToArray();
	}

	[Fact]
	public void ReporterTakesErrorsAndReplacesTheQueueContents()
	{
		ReportErrorRef* reporter = Module1.Construct(NativeCaller.Alloc<ReportErrorRef>(4u));
		ReportError report = Module1.GetReporter(reporter);
		Assert.Empty(report.Errors);
		ErrorConditionRef* error = NativeCaller.Error("first error");
		Module1.AddError(reporter, error);
		// The word at offset 4 of the native error holds its managed target, and the queue must
		// hold that same object, not a copy.
		Assert.Same(NativeCaller.Target((byte*)error + 4), Assert.Single(report.Errors));
		report.Errors.SetLimit(2);
		// The count is read before SetErrors so the test can show that replacing the contents
		// reads the source list without any out-of-range access.
		int invalidIndexes = NativeCaller.InvalidIndexCount();
		Module1.SetErrors(reporter, NativeCaller.Errors("one", "two", "three"));
		Assert.Equal(invalidIndexes, NativeCaller.InvalidIndexCount());
		Assert.Equal(new[] { "one", "two", "three" }, Messages(report));
		// The limit was 2 but three errors arrived, so the limit rises to the new count of 3 and
		// no error is dropped.
		Assert.Equal(3, report.Errors.GetLimit());
		// An error from NativeCaller.Error starts as RuntimeError, and setting Warning through the
		// native slot must also reach the managed ErrorCondition, as the next lines check.
		Assert.Equal(ErrorConditionRef.EMErrorEnumeration.RuntimeError, Module1.GetEnumeration(error));
		Module1.SetEnumeration(error, ErrorConditionRef.EMErrorEnumeration.Warning);
		Assert.Equal(ErrorConditionRef.EMErrorEnumeration.Warning, Module1.GetEnumeration(error));
		Assert.Equal(ErrorEnumeration.Warning, ((ErrorCondition)NativeCaller.Target((byte*)error + 4)).Enumeration);
	}

	[Fact]
	public void AssignSharesReporterAndDestroyReleasesOnlyItsSlot()
	{
		ReportErrorRef* first = Module1.Construct(NativeCaller.Alloc<ReportErrorRef>(4u));
		ReportErrorRef* second = Module1.Construct(NativeCaller.Alloc<ReportErrorRef>(4u));
		// Assign returns its target, and afterwards both slots resolve to one reporter object, so
		// an error added through either slot is seen through both.
		Assert.True(Module1.Assign(second, first) == second);
		Assert.Same(Module1.GetReporter(first), Module1.GetReporter(second));
		Module1.AddError(second, NativeCaller.Error("through the copy"));
		Assert.Equal(new[] { "through the copy" }, Messages(Module1.GetReporter(first)));
		// Destroying the copy zeroes only its own word, and the reporter is still reachable
		// through the first slot with its one error.
		Module1.Destroy(second);
		Assert.Equal(0, *(int*)second);
		Assert.Single(Module1.GetReporter(first).Errors);
	}

	[Fact]
	public void PushBackCopiesErrorsIncludingOneFromItsOwnStorage()
	{
		ErrorConditionRefVector* list = NativeCaller.Vector<ErrorConditionRefVector>();
		Module1.PushBack(list, NativeCaller.Error("outside"));
		// Pushing back the list's own first entry means the source may sit in storage that growth
		// releases, so four identical messages show that each copy was taken safely.
		for (int round = 0; round < 3; round++)
		{
			// The first entry of the list itself, pushed back while the storage may have to grow.
			Module1.PushBack(list, (ErrorConditionRef*)*(int*)((byte*)list + 4));
		}
		ReportErrorRef* reporter = Module1.Construct(NativeCaller.Alloc<ReportErrorRef>(4u));
		Module1.SetErrors(reporter, list);
		Assert.Equal(new[] { "outside", "outside", "outside", "outside" }, Messages(Module1.GetReporter(reporter)));
	}

	[Fact]
	public void ReplacingRaisesTheLimitOnlyWhenItIsSmaller()
	{
		ReportErrorRef* reporter = Module1.Construct(NativeCaller.Alloc<ReportErrorRef>(4u));
		ReportError report = Module1.GetReporter(reporter);
		report.Errors.SetLimit(5);
		Module1.SetErrors(reporter, NativeCaller.Errors("a", "b", "c"));
		// With limit 5 and three errors the limit stays 5.
		Assert.Equal(5, report.Errors.GetLimit());
		Assert.Equal(new[] { "a", "b", "c" }, Messages(report));
		report.Errors.SetLimit(1);
		Module1.SetErrors(reporter, NativeCaller.Errors("d", "e", "f"));
		// With limit 1 and three errors the limit grows to 3, so a replacement only ever raises
		// the limit to fit.
		Assert.Equal(3, report.Errors.GetLimit());
		Assert.Equal(new[] { "d", "e", "f" }, Messages(report));
	}

	[Fact]
	public void ReplacingFromAnEmptyListClearsTheQueue()
	{
		ReportErrorRef* reporter = Module1.Construct(NativeCaller.Alloc<ReportErrorRef>(4u));
		ReportError report = Module1.GetReporter(reporter);
		Module1.AddError(reporter, NativeCaller.Error("old"));
		Module1.SetErrors(reporter, NativeCaller.Errors());
		Assert.Empty(report.Errors);
		// An empty source empties the queue and also resets the limit to the queue's DefaultLimit.
		Assert.Equal(Agilent.CTD.Utility.LimitedQueue<ErrorCondition>.DefaultLimit, report.Errors.GetLimit());
	}

	[Fact]
	public void AddingPastTheLimitDropsTheOldest()
	{
		ReportErrorRef* reporter = Module1.Construct(NativeCaller.Alloc<ReportErrorRef>(4u));
		ReportError report = Module1.GetReporter(reporter);
		report.Errors.SetLimit(2);
		foreach (string message in new[] { "one", "two", "three" })
		{
			Module1.AddError(reporter, NativeCaller.Error(message));
		}
		// With limit 2 and three adds, 'one' is dropped first, which leaves the two newest in
		// arrival order.
		Assert.Equal(new[] { "two", "three" }, Messages(report));
	}
}
