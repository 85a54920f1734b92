/*
 * Checks how ObjectRef slots, four-byte words that hold a handle to a managed object, are copied,
 * assigned and destroyed. The nested classes steer how CopyFrom copies: one has a copy
 * constructor, one has only Clone, and one has a copy constructor that throws. A plain object is
 * shared as it is. The holder tests keep the handle at offset 4 after a leading word and check
 * that assignment and Destroy touch only the handle word.
 */
using System;
using Xunit;

public unsafe class HandleSlotTests
{
	/// <summary>
	/// MadeBy records which path made a copy, and Equals treats every instance as equal, so
	/// AreEqual can compare copies made by different paths.
	/// </summary>
	public class WithCopyConstructor : ICloneable
	{
		public WithCopyConstructor(string madeBy)
		{
			MadeBy = madeBy;
		}

		public WithCopyConstructor(WithCopyConstructor other)
			: this("constructor")
		{
		}

		public string MadeBy { get; }

		public object Clone()
		{
			return new WithCopyConstructor("clone");
		}

		public override bool Equals(object obj)
		{
			return obj is WithCopyConstructor;
		}

		public override int GetHashCode()
		{
			return 1;
		}
	}

	public class CloneOnly : ICloneable
	{
		/// <summary>
		/// Lets a test make Clone throw, to show that a failing Clone is not caught.
		/// </summary>
		public bool Fails { get; set; }

		public object Clone()
		{
			if (Fails)
			{
				throw new InvalidOperationException("clone failed");
			}
			return new CloneOnly();
		}

		public override bool Equals(object obj)
		{
			return obj is CloneOnly;
		}

		public override int GetHashCode()
		{
			return 2;
		}
	}

	public class FailingCopyConstructor : ICloneable
	{
		public FailingCopyConstructor()
		{
		}

		/// <summary>
		/// Always throws, so the copy must come from Clone instead.
		/// </summary>
		public FailingCopyConstructor(FailingCopyConstructor other)
		{
			throw new InvalidOperationException("copy failed");
		}

		public object Clone()
		{
			return new FailingCopyConstructor();
		}
	}

	/// <summary>
	/// A constructed slot with no object, which IsNull reports as null.
	/// </summary>
	private static ObjectRef* EmptySlot()
	{
		return Module1.Construct(NativeCaller.Alloc<ObjectRef>(4u));
	}

	[Fact]
	public void CopiesByConstructorThenCloneThenSharing()
	{
		object[] values = { new WithCopyConstructor("original"), new CloneOnly(), new object() };
		ObjectRef*[] copies = new ObjectRef*[values.Length];
		for (int index = 0; index < values.Length; index++)
		{
			ObjectRef* source = NativeCaller.Slot<ObjectRef>(values[index]);
			copies[index] = EmptySlot();
			Assert.True(Module1.IsNull(copies[index]));
			Module1.CopyFrom(copies[index], source);
			Assert.False(Module1.IsNull(copies[index]));
			Assert.True(Module1.AreEqual(copies[index], source));
		}
		// The copy constructor is chosen over Clone, so MadeBy reads 'constructor'. The CloneOnly
		// value is cloned into a new object, while the plain object is shared by reference.
		Assert.Equal("constructor", ((WithCopyConstructor)NativeCaller.Target(copies[0])).MadeBy);
		Assert.NotSame(values[1], NativeCaller.Target(copies[1]));
		Assert.Same(values[2], NativeCaller.Target(copies[2]));
		ObjectRef* emptied = NativeCaller.Slot<ObjectRef>(new CloneOnly());
		// Copying from an empty slot empties the target. Two empty slots compare equal, and an
		// empty slot and a full one do not.
		Module1.CopyFrom(emptied, EmptySlot());
		Assert.True(Module1.IsNull(emptied));
		Assert.True(Module1.AreEqual(emptied, EmptySlot()));
		Assert.False(Module1.AreEqual(emptied, copies[2]));
		// The slot still holds its object after a full collection and a finalizer pass.
		Module1.Collect();
		Module1.Collect(0);
		Module1.WaitForPendingFinalizers();
		Assert.False(Module1.IsNull(copies[0]));
	}

	[Fact]
	public void AFailingCopyConstructorFallsBackToCloneButAFailingCloneReachesTheCaller()
	{
		FailingCopyConstructor value = new FailingCopyConstructor();
		ObjectRef* copy = EmptySlot();
		Module1.CopyFrom(copy, NativeCaller.Slot<ObjectRef>(value));
		// The copy constructor threw, yet the slot holds a new FailingCopyConstructor made by
		// Clone.
		Assert.IsType<FailingCopyConstructor>(NativeCaller.Target(copy));
		Assert.NotSame(value, NativeCaller.Target(copy));
		IntPtr target = (IntPtr)EmptySlot();
		IntPtr source = (IntPtr)NativeCaller.Slot<ObjectRef>(new CloneOnly { Fails = true });
		// The exception from Clone reaches the caller unchanged.
		Assert.Throws<InvalidOperationException>(() => Module1.CopyFrom((ObjectRef*)target, (ObjectRef*)source));
	}

	[Fact]
	public void AssignmentCopiesTheObjectIntoTheSlotAtItsOffsetAndSelfAssignmentKeepsIt()
	{
		WithCopyConstructor value = new WithCopyConstructor("original");
		ObjectRef* slot = NativeCaller.Slot<ObjectRef>(value);
		// Self-assignment returns the slot and keeps the original object rather than a copy of it.
		Assert.True(Module1.Assign(slot, slot) == slot);
		Assert.Same(value, NativeCaller.Target(slot));

		// Holders keep the handle four bytes in, and self-assignment through each holder cast
		// keeps the original object.
		byte* refHolder = NativeCaller.Holder<byte>(value);
		Assert.True(Module1.Assign((ObjectRefHolder*)refHolder, (ObjectRefHolder*)refHolder) == (ObjectRefHolder*)refHolder);
		Assert.Same(value, NativeCaller.Target(refHolder + 4));
		byte* hHolder = NativeCaller.Holder<byte>(value);
		Assert.True(Module1.Assign((h*)hHolder, (h*)hHolder) == (h*)hHolder);
		Assert.Same(value, NativeCaller.Target(hHolder + 4));

		byte* refTarget = NativeCaller.Holder<byte>(null);
		byte* hTarget = NativeCaller.Holder<byte>(null);
		*(int*)refTarget = 0x1234;
		*(int*)hTarget = 0x1234;
		// The leading word set above must survive assignment. Each target gets a copy made by the
		// constructor, while the source keeps its original.
		Module1.Assign((ObjectRefHolder*)refTarget, (ObjectRefHolder*)refHolder);
		Module1.Assign((h*)hTarget, (h*)hHolder);
		foreach (byte* target in new[] { refTarget, hTarget })
		{
			Assert.Equal(0x1234, *(int*)target);
			Assert.Equal("constructor", ((WithCopyConstructor)NativeCaller.Target(target + 4)).MadeBy);
		}
		Assert.Same(value, NativeCaller.Target(refHolder + 4));
	}

	[Fact]
	public void DestroyFreesTheHandleAndZeroesItsWord()
	{
		ObjectRef* slot = NativeCaller.Slot<ObjectRef>(new object());
		// Destroy frees the handle and writes zero into the slot's word.
		Module1.Destroy(slot);
		Assert.Equal(0, *(int*)slot);
		byte* holder = NativeCaller.Holder<byte>(new object());
		*(int*)holder = 0x1234;
		// For a holder only the handle word at offset 4 is zeroed, and the leading word keeps its
		// value.
		Module1.Destroy((ObjectRefHolder*)holder);
		Assert.Equal(new[] { 0x1234, 0 }, new[] { *(int*)holder, *(int*)(holder + 4) });
	}
}
