/*
 * Covers FrequencySegmentRef and FrequencySegmentListRef slots. A segment is built from start,
 * stop and point count, or from an explicit frequency vector. The tests read frequencies and
 * ranges, compare exactly or within a tolerance, and copy, assign and destroy. Lists are edited
 * with AddSegment, InsertSegment and RemoveSegment, and their frequency index runs across all
 * points of all segments in order. Copies must equal their source yet be separate managed objects,
 * and a null source makes the target null.
 */
using Xunit;

public unsafe class SegmentTests
{
	private static FrequencySegmentRef* Segment(double start, double stop, int points)
	{
		// Without a type argument the segment is linear, as the GetSegmentType assertion below
		// shows.
		return Module1.Construct(NativeCaller.Alloc<FrequencySegmentRef>(4u), start, stop, points);
	}

	private static T* EmptySlot<T>() where T : unmanaged
	{
		// Uses the ObjectRef constructor to make an empty slot, then casts it to the slot type the
		// test needs.
		return (T*)Module1.Construct(NativeCaller.Alloc<ObjectRef>(4u));
	}

	[Fact]
	public void BuildsComparesCopiesAndAssignsSegmentsAndLists()
	{
		FrequencySegmentRef* segment = Segment(1e9, 3e9, 3);
		// This list built from 1, 2 and 3 GHz must compare equal to the linear segment with 3
		// points from 1 to 3 GHz.
		FrequencySegmentRef* listed = Module1.Construct(NativeCaller.Alloc<FrequencySegmentRef>(4u), NativeCaller.Doubles(1e9, 2e9, 3e9));
		double low, high;
		Module1.GetFrequencyRange(listed, &low, &high);
		Assert.Equal(new[] { 1e9, 3e9 }, new[] { low, high });
		Assert.Equal(FrequencySegmentRef.EMSegmentType.Linear, Module1.GetSegmentType(segment));
		Assert.Equal(3, Module1.GetNumberOfPoints(segment));
		Assert.Equal(new[] { 1e9, 3e9 }, new[] { Module1.GetStartFrequency(segment), Module1.GetStopFrequency(segment) });
		// Three linear points over 1 to 3 GHz step by (3e9-1e9)/2 = 1e9.
		Assert.Equal(new[] { 1e9, 2e9, 3e9 }, new[] { Module1.GetFrequency(segment, 0), Module1.GetFrequency(segment, 1), Module1.GetFrequency(segment, 2) });
		Assert.True(Module1.IsEqual(segment, listed));
		Assert.True(Module1.IsEqual(segment, listed, 1.0));

		FrequencySegmentRef* copy = EmptySlot<FrequencySegmentRef>();
		Module1.CopyFrom(copy, segment);
		// The Logarithmic target's own values are replaced by assignment, so it ends up equal to
		// the linear segment.
		FrequencySegmentRef* assigned = Module1.Construct(NativeCaller.Alloc<FrequencySegmentRef>(4u), 5e9, 6e9, 2, FrequencySegmentRef.EMSegmentType.Logarithmic);
		Module1.Assign(assigned, segment);
		foreach (FrequencySegmentRef* other in new[] { copy, assigned })
		{
			Assert.True(Module1.IsEqual(other, segment));
			// Each copy is equal to the segment but is not the same object.
			Assert.NotSame(NativeCaller.Target(segment), NativeCaller.Target(other));
		}

		FrequencySegmentListRef* list = Module1.Construct(NativeCaller.Alloc<FrequencySegmentListRef>(4u), segment);
		// Three logarithmic points from 1 to 100 GHz are 1e9, 1e10 and 1e11. After the three
		// linear points, index 4 is 1e10, there are six points, and the range spans 1e9 to 1e11.
		Module1.AddSegment(list, Module1.Construct(NativeCaller.Alloc<FrequencySegmentRef>(4u), 1e9, 1e11, 3, FrequencySegmentRef.EMSegmentType.Logarithmic));
		Module1.GetFrequencyRange(list, &low, &high);
		Assert.Equal(new[] { 1e9, 1e11 }, new[] { low, high });
		Assert.Equal(2, Module1.GetNumberOfSegments(list));
		Assert.Equal(6, Module1.GetNumberOfPoints(list));
		Assert.Equal(1e10, Module1.GetFrequency(list, 4));
		FrequencySegmentListRef* listCopy = EmptySlot<FrequencySegmentListRef>();
		Module1.CopyFrom(listCopy, list);
		FrequencySegmentListRef* listAssigned = Module1.Construct(NativeCaller.Alloc<FrequencySegmentListRef>(4u));
		Module1.Assign(listAssigned, list);
		foreach (FrequencySegmentListRef* other in new[] { listCopy, listAssigned })
		{
			Assert.True(Module1.IsEqual(other, list));
			Assert.NotSame(NativeCaller.Target(list), NativeCaller.Target(other));
		}

		Module1.Destroy(copy);
		Module1.Destroy(listCopy);
		// Destroy writes zero into the word of each destroyed slot.
		Assert.Equal(0, *(int*)copy);
		Assert.Equal(0, *(int*)listCopy);
	}

	[Fact]
	public void ListsAddInsertAndRemoveInOrder()
	{
		FrequencySegmentListRef* list = Module1.Construct(NativeCaller.Alloc<FrequencySegmentListRef>(4u));
		Assert.True(Module1.IsEmpty(list));
		Module1.AddSegment(list, Segment(1e9, 2e9, 2));
		Module1.InsertSegment(list, 0, Segment(5e9, 5e9, 1));
		Module1.InsertSegment(list, 2, Segment(7e9, 8e9, 2));
		// Index 0 puts the one-point 5 GHz segment first, and index 2 places the 7 to 8 GHz
		// segment last, so the points read 5, 1, 2, 7, 8 GHz.
		Assert.Equal(new[] { 5e9, 1e9, 2e9, 7e9, 8e9 }, new[] { Module1.GetFrequency(list, 0), Module1.GetFrequency(list, 1), Module1.GetFrequency(list, 2), Module1.GetFrequency(list, 3), Module1.GetFrequency(list, 4) });
		// RemoveSegment takes a segment index, not a point index, so removing index 1 drops both
		// the 1 GHz and 2 GHz points.
		Module1.RemoveSegment(list, 1);
		Assert.Equal(new[] { 5e9, 7e9 }, new[] { Module1.GetFrequency(list, 0), Module1.GetFrequency(list, 1) });
		Module1.RemoveSegment(list, 0);
		Module1.RemoveSegment(list, 0);
		Assert.True(Module1.IsEmpty(list));
	}

	[Fact]
	public void CopyOrAssignmentOfANullSlotGivesNull()
	{
		FrequencySegmentRef* copy = EmptySlot<FrequencySegmentRef>();
		Module1.CopyFrom(copy, NativeCaller.Slot<FrequencySegmentRef>(null));
		FrequencySegmentRef* assigned = Segment(1e9, 2e9, 2);
		Module1.Assign(assigned, NativeCaller.Slot<FrequencySegmentRef>(null));
		FrequencySegmentListRef* listCopy = EmptySlot<FrequencySegmentListRef>();
		Module1.CopyFrom(listCopy, NativeCaller.Slot<FrequencySegmentListRef>(null));
		FrequencySegmentListRef* listAssigned = Module1.Construct(NativeCaller.Alloc<FrequencySegmentListRef>(4u), Segment(1e9, 2e9, 2));
		Module1.Assign(listAssigned, NativeCaller.Slot<FrequencySegmentListRef>(null));
		// All four targets are null, including the two that held a segment or a list before the
		// assignment.
		Assert.True(Module1.IsNull((ObjectRef*)copy));
		Assert.True(Module1.IsNull((ObjectRef*)assigned));
		Assert.True(Module1.IsNull((ObjectRef*)listCopy));
		Assert.True(Module1.IsNull((ObjectRef*)listAssigned));
	}

	[Fact]
	public void SelfAssignmentKeepsTheSameObject()
	{
		FrequencySegmentRef* segment = Segment(1e9, 2e9, 2);
		object before = NativeCaller.Target(segment);
		// Self-assignment returns the slot and keeps the same managed object.
		Assert.True(Module1.Assign(segment, segment) == segment);
		Assert.Same(before, NativeCaller.Target(segment));
		FrequencySegmentListRef* list = Module1.Construct(NativeCaller.Alloc<FrequencySegmentListRef>(4u), segment);
		before = NativeCaller.Target(list);
		Assert.True(Module1.Assign(list, list) == list);
		Assert.Same(before, NativeCaller.Target(list));
	}

	[Fact]
	public void ToleranceAllowsWhatExactEqualityDoesNot()
	{
		FrequencySegmentRef* segment = Segment(1e9, 3e9, 3);
		// Both ends move by 0.5 Hz, so a tolerance of 1.0 accepts the segment, 0.25 rejects it,
		// and an exact comparison fails.
		FrequencySegmentRef* shifted = Segment(1e9 + 0.5, 3e9 + 0.5, 3);
		Assert.False(Module1.IsEqual(segment, shifted));
		Assert.True(Module1.IsEqual(segment, shifted, 1.0));
		Assert.False(Module1.IsEqual(segment, shifted, 0.25));
		FrequencySegmentListRef* list = Module1.Construct(NativeCaller.Alloc<FrequencySegmentListRef>(4u), segment);
		FrequencySegmentListRef* shiftedList = Module1.Construct(NativeCaller.Alloc<FrequencySegmentListRef>(4u), shifted);
		Assert.False(Module1.IsEqual(list, shiftedList));
		Assert.True(Module1.IsEqual(list, shiftedList, 1.0));
		Assert.False(Module1.IsEqual(list, shiftedList, 0.25));
		bool exact = true;
		// The overload with a bool pointer reports whether the match was exact. It gives false for
		// the shifted list within 1.0 and true for a list of the same segment at tolerance 0.
		Assert.True(Module1.IsEqual(list, shiftedList, 1.0, &exact));
		Assert.False(exact);
		Assert.True(Module1.IsEqual(list, Module1.Construct(NativeCaller.Alloc<FrequencySegmentListRef>(4u), segment), 0.0, &exact));
		Assert.True(exact);
	}
}
