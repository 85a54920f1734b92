using Xunit;

public unsafe class SegmentTests
{
	private static ar* Segment(double start, double stop, int points)
	{
		return Module1.a(NativeCaller.Alloc<ar>(4u), start, stop, points);
	}

	private static T* EmptySlot<T>() where T : unmanaged
	{
		return (T*)Module1.Construct((f*)NativeCaller.Alloc<f>(4u));
	}

	[Fact]
	public void BuildsComparesCopiesAndAssignsSegmentsAndLists()
	{
		ar* segment = Segment(1e9, 3e9, 3);
		ar* listed = Module1.a(NativeCaller.Alloc<ar>(4u), NativeCaller.Doubles(1e9, 2e9, 3e9));
		double low, high;
		Module1.a(listed, &low, &high);
		Assert.Equal(new[] { 1e9, 3e9 }, new[] { low, high });
		Assert.Equal(ar.EMSegmentType.Linear, Module1.d(segment));
		Assert.Equal(3, Module1.c(segment));
		Assert.Equal(new[] { 1e9, 3e9 }, new[] { Module1.b(segment), Module1.a(segment) });
		Assert.Equal(new[] { 1e9, 2e9, 3e9 }, new[] { Module1.a(segment, 0), Module1.a(segment, 1), Module1.a(segment, 2) });
		Assert.True(Module1.qv(segment, listed));
		Assert.True(Module1.a(segment, listed, 1.0));

		ar* copy = EmptySlot<ar>();
		Module1.b(copy, segment);
		ar* assigned = Module1.a(NativeCaller.Alloc<ar>(4u), 5e9, 6e9, 2, ar.EMSegmentType.Logarithmic);
		Module1.a(assigned, segment);
		foreach (ar* other in new[] { copy, assigned })
		{
			Assert.True(Module1.qv(other, segment));
			Assert.NotSame(NativeCaller.Target(segment), NativeCaller.Target(other));
		}

		@as* list = Module1.b(NativeCaller.Alloc<@as>(4u), segment);
		Module1.a(list, Module1.a(NativeCaller.Alloc<ar>(4u), 1e9, 1e11, 3, ar.EMSegmentType.Logarithmic));
		Module1.a(list, &low, &high);
		Assert.Equal(new[] { 1e9, 1e11 }, new[] { low, high });
		Assert.Equal(2, Module1.c(list));
		Assert.Equal(6, Module1.nz(list));
		Assert.Equal(1e10, Module1.rb(list, 4));
		@as* listCopy = EmptySlot<@as>();
		Module1.b(listCopy, list);
		@as* listAssigned = Module1.a(NativeCaller.Alloc<@as>(4u));
		Module1.a(listAssigned, list);
		foreach (@as* other in new[] { listCopy, listAssigned })
		{
			Assert.True(Module1.ra(other, list));
			Assert.NotSame(NativeCaller.Target(list), NativeCaller.Target(other));
		}

		Module1.qx(copy);
		Module1.b(listCopy);
		Assert.Equal(0, *(int*)copy);
		Assert.Equal(0, *(int*)listCopy);
	}

	[Fact]
	public void ListsAddInsertAndRemoveInOrder()
	{
		@as* list = Module1.a(NativeCaller.Alloc<@as>(4u));
		Assert.True(Module1.qy(list));
		Module1.a(list, Segment(1e9, 2e9, 2));
		Module1.a(list, 0, Segment(5e9, 5e9, 1));
		Module1.a(list, 2, Segment(7e9, 8e9, 2));
		Assert.Equal(new[] { 5e9, 1e9, 2e9, 7e9, 8e9 }, new[] { Module1.rb(list, 0), Module1.rb(list, 1), Module1.rb(list, 2), Module1.rb(list, 3), Module1.rb(list, 4) });
		Module1.a(list, 1);
		Assert.Equal(new[] { 5e9, 7e9 }, new[] { Module1.rb(list, 0), Module1.rb(list, 1) });
		Module1.a(list, 0);
		Module1.a(list, 0);
		Assert.True(Module1.qy(list));
	}

	[Fact]
	public void CopyOrAssignmentOfANullSlotGivesNull()
	{
		ar* copy = EmptySlot<ar>();
		Module1.b(copy, NativeCaller.Slot<ar>(null));
		ar* assigned = Segment(1e9, 2e9, 2);
		Module1.a(assigned, NativeCaller.Slot<ar>(null));
		@as* listCopy = EmptySlot<@as>();
		Module1.b(listCopy, NativeCaller.Slot<@as>(null));
		@as* listAssigned = Module1.b(NativeCaller.Alloc<@as>(4u), Segment(1e9, 2e9, 2));
		Module1.a(listAssigned, NativeCaller.Slot<@as>(null));
		Assert.True(Module1.IsNull((f*)copy));
		Assert.True(Module1.IsNull((f*)assigned));
		Assert.True(Module1.IsNull((f*)listCopy));
		Assert.True(Module1.IsNull((f*)listAssigned));
	}

	[Fact]
	public void SelfAssignmentKeepsTheSameObject()
	{
		ar* segment = Segment(1e9, 2e9, 2);
		object before = NativeCaller.Target(segment);
		Assert.True(Module1.a(segment, segment) == segment);
		Assert.Same(before, NativeCaller.Target(segment));
		@as* list = Module1.b(NativeCaller.Alloc<@as>(4u), segment);
		before = NativeCaller.Target(list);
		Assert.True(Module1.a(list, list) == list);
		Assert.Same(before, NativeCaller.Target(list));
	}

	[Fact]
	public void ToleranceAllowsWhatExactEqualityDoesNot()
	{
		ar* segment = Segment(1e9, 3e9, 3);
		ar* shifted = Segment(1e9 + 0.5, 3e9 + 0.5, 3);
		Assert.False(Module1.qv(segment, shifted));
		Assert.True(Module1.a(segment, shifted, 1.0));
		Assert.False(Module1.a(segment, shifted, 0.25));
		@as* list = Module1.b(NativeCaller.Alloc<@as>(4u), segment);
		@as* shiftedList = Module1.b(NativeCaller.Alloc<@as>(4u), shifted);
		Assert.False(Module1.ra(list, shiftedList));
		Assert.True(Module1.a(list, shiftedList, 1.0));
		Assert.False(Module1.a(list, shiftedList, 0.25));
		bool exact = true;
		Assert.True(Module1.a(list, shiftedList, 1.0, &exact));
		Assert.False(exact);
		Assert.True(Module1.a(list, Module1.b(NativeCaller.Alloc<@as>(4u), segment), 0.0, &exact));
		Assert.True(exact);
	}
}
