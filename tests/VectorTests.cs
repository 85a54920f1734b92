/*
 * Tests the native vector types through their raw words. Offset 4 holds the first element, offset
 * 8 the end of the used elements and offset 12 the end of the storage, so size and capacity are
 * address differences divided by the element size. Managed arrays are appended with ToNativeVector
 * and AppendRange and read back with ToManagedArray. The tests cover growth, pushing back an
 * element held in the vector's own storage, copy and move assignment, null input and access past
 * the end.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

public unsafe class VectorTests
{
	/// <summary>
	/// Reads the 32-bit word at a byte offset, and the helpers below treat such words as addresses.
	/// </summary>
	private static int Word(void* vector, int offset)
	{
		return *(int*)((byte*)vector + offset);
	}

	private static int[] Words(void* vector, int size)
	{
		return Enumerable.Range(0, size / 4).Select(index => Word(vector, index * 4)).ToArray();
	}

	private static int Capacity(void* vector, int size)
	{
		// Capacity is (end of storage - first) / element size. For example, four 4-byte strings
		// give 16/4 = 4.
		return (Word(vector, 12) - Word(vector, 4)) / size;
	}

	private static int[] Ints(IntVector* vector)
	{
		int* first = (int*)Word(vector, 4);
		// The used count is (end of used - first) / 4, and that many ints are read starting at
		// first.
		return Enumerable.Range(0, (Word(vector, 8) - Word(vector, 4)) / 4).Select(index => first[index]).ToArray();
	}

	private static double[][] DoubleRows(DoubleMatrix* rows)
	{
		// The outer count comes from Module1.Size, and each row is read through ConstAt and
		// converted.
		return Enumerable.Range(0, (int)Module1.Size(rows)).Select(row => Module1.ToManagedArray(Module1.ConstAt(rows, (uint)row))).ToArray();
	}

	private static IntVector* IntVector(params int[] values)
	{
		IntVector* vector = NativeCaller.Vector<IntVector>();
		// AppendRange adds to whatever the vector already holds.
		Module1.AppendRange(values, vector);
		return vector;
	}

	[Fact]
	public void ManagedArraysAppendToNativeVectors()
	{
		StringVector* strings = NativeCaller.Vector<StringVector>();
		StringMatrix* rows = NativeCaller.Vector<StringMatrix>();
		IntMatrix* ints = NativeCaller.Vector<IntMatrix>();
		DoubleMatrix* doubles = NativeCaller.Vector<DoubleMatrix>();
		// Two batches show that each call appends after the earlier contents rather than replacing
		// them.
		for (int batch = 0; batch < 2; batch++)
		{
			Module1.ToNativeVector(new[] { "x" + batch, "y" + batch }, strings);
			Module1.ToNativeVector(new[] { new[] { "r" + batch, "s" + batch }, new string[0] }, rows);
			// A null row becomes an empty row.
			Module1.ToNativeVector(new[] { new[] { batch, batch + 1 }, null }, ints);
			Module1.ToNativeVector(new[] { new[] { batch + 0.5, batch + 0.25 } }, doubles);
		}
		Assert.Equal(new[] { "x0", "y0", "x1", "y1" }, Module1.ToManagedArray(strings));
		Assert.Equal(new[] { new[] { "r0", "s0" }, new string[0], new[] { "r1", "s1" }, new string[0] }, Module1.ToManagedArray(rows));
		Assert.Equal(new[] { new[] { 0, 1 }, new int[0], new[] { 1, 2 }, new int[0] }, NativeCaller.IntRows(ints));
		Assert.Equal(new[] { new[] { 0.5, 0.25 }, new[] { 1.5, 1.25 } }, DoubleRows(doubles));
	}

	[Fact]
	public void SetsAndBitsReadBackInOrder()
	{
		// The set reads back in string order, so 'port 10' falls between 'port 1' and 'port 2'.
		Assert.Equal(new[] { "port 1", "port 10", "port 2" }, Module1.ToManagedArray(NativeCaller.Set("port 2", "port 10", "port 1")));
		Assert.Empty(Module1.ToManagedArray(NativeCaller.Set()));
		// The bit vector is a 28-byte block: word 24 holds the bit count, and words 8 and 12 bound
		// its 32-bit storage words.
		BoolVector* bits = NativeCaller.Alloc<BoolVector>(28u);
		bool[] values = Enumerable.Range(0, 40).Select(index => index % 3 == 0).ToArray();
		Module1.AppendRange(values, bits);
		Assert.Equal(40, Word(bits, 24));
		// Forty bits need two 32-bit words.
		Assert.Equal(2, (Word(bits, 12) - Word(bits, 8)) / 4);
		uint* words = (uint*)Word(bits, 8);
		// Bit i sits in word i/32 at bit i%32. For example, bit 33 is bit 1 of word 1.
		Assert.Equal(values, Enumerable.Range(0, 40).Select(index => (words[index / 32] >> (index % 32) & 1u) != 0));
	}

	[Fact]
	public void PushBackOfItsOwnElementWhenFull()
	{
		StringVector* strings = NativeCaller.Strings("a", "b", "c");
		// The end of storage equals the end of the used elements, so the vector is full and the
		// push back must reallocate while its source lives in the old block.
		Assert.Equal(Word(strings, 12), Word(strings, 8));
		Module1.PushBack(strings, Module1.At(strings, 1u));
		Assert.Equal(new[] { "a", "b", "c", "b" }, Module1.ToManagedArray(strings));
		DoubleVector* doubles = NativeCaller.Doubles(1.5, 2.5, 3.5);
		Assert.Equal(Word(doubles, 12), Word(doubles, 8));
		Module1.PushBack(doubles, Module1.At(doubles, 1u));
		Assert.Equal(new[] { 1.5, 2.5, 3.5, 2.5 }, Module1.ToManagedArray(doubles));
		IntVector* ints = IntVector(4, 5, 6);
		Assert.Equal(Word(ints, 12), Word(ints, 8));
		// For ints, the element's address is the first-element word plus one.
		Module1.PushBack(ints, (int*)Word(ints, 4) + 1);
		Assert.Equal(new[] { 4, 5, 6, 5 }, Ints(ints));
	}

	[Fact]
	public void GrowthByHalfKeepsEarlierElements()
	{
		StringVector* strings = NativeCaller.Strings("a", "b", "c", "d");
		Assert.Equal(4, Capacity(strings, 4));
		// Growth adds half the capacity: 4 + 4/2 = 6 covers a request of 5, while a request of 9
		// exceeds 6 and is used as it is.
		Assert.Equal(6u, Module1.CalculateGrowth(strings, 5u));
		Assert.Equal(9u, Module1.CalculateGrowth(strings, 9u));
		Module1.PushBack(strings, NativeCaller.String("e"));
		Assert.Equal(6, Capacity(strings, 4));
		Assert.Equal(new[] { "a", "b", "c", "d", "e" }, Module1.ToManagedArray(strings));

		DoubleVector* doubles = NativeCaller.Doubles(1, 2, 3, 4);
		Assert.Equal(4, Capacity(doubles, 8));
		Assert.Equal(6u, Module1.CalculateGrowth(doubles, 5u));
		Module1.AppendRange(new double[] { 5 }, doubles);
		Assert.Equal(6, Capacity(doubles, 8));
		Assert.Equal(new double[] { 1, 2, 3, 4, 5 }, Module1.ToManagedArray(doubles));

		IntVector* ints = IntVector(1, 2, 3, 4);
		Assert.Equal(4, Capacity(ints, 4));
		Assert.Equal(6u, Module1.CalculateGrowth(ints, 5u));
		Module1.AppendRange(new[] { 5 }, ints);
		Assert.Equal(6, Capacity(ints, 4));
		Assert.Equal(new[] { 1, 2, 3, 4, 5 }, Ints(ints));

		DoubleMatrix* rows = NativeCaller.Vector<DoubleMatrix>();
		Module1.ToNativeVector(new[] { new double[] { 1 }, new double[] { 2 }, new double[] { 3 }, new double[] { 4 } }, rows);
		// Each element of the matrix takes 20 bytes, so capacity divides by 20.
		Assert.Equal(4, Capacity(rows, 20));
		Assert.Equal(6u, Module1.CalculateGrowth(rows, 5u));
		Module1.PushBack(rows, NativeCaller.Doubles(5, 6));
		Assert.Equal(6, Capacity(rows, 20));
		Assert.Equal(new[] { new double[] { 1 }, new double[] { 2 }, new double[] { 3 }, new double[] { 4 }, new double[] { 5, 6 } }, DoubleRows(rows));
	}

	[Fact]
	public void AssignmentInEachCaseThenMoveAndTidy()
	{
		StringVector* target = NativeCaller.Strings("a", "b", "c", "d");
		int block = Word(target, 4);
		// Assigning fewer elements keeps the same block, and the three 4-byte words after the one
		// remaining element are zeroed.
		Module1.CopyAssign(target, NativeCaller.Strings("x"));
		Assert.Equal(new[] { "x" }, Module1.ToManagedArray(target));
		Assert.Equal(block, Word(target, 4));
		Assert.Equal(new[] { 0, 0, 0 }, Words((void*)Word(target, 8), 12));
		Module1.CopyAssign(target, NativeCaller.Strings("p", "q", "r"));
		Assert.Equal(new[] { "p", "q", "r" }, Module1.ToManagedArray(target));
		Assert.Equal(block, Word(target, 4));
		Assert.Equal(4, Capacity(target, 4));
		// Five elements exceed capacity 4, so the new block holds exactly five rather than the
		// growth formula's 6.
		Module1.CopyAssign(target, NativeCaller.Strings("1", "2", "3", "4", "5"));
		Assert.Equal(new[] { "1", "2", "3", "4", "5" }, Module1.ToManagedArray(target));
		Assert.Equal(5, Capacity(target, 4));
		// Self-assignment leaves the contents unchanged.
		Module1.CopyAssign(target, target);
		Assert.Equal(new[] { "1", "2", "3", "4", "5" }, Module1.ToManagedArray(target));
		Module1.CopyAssign(target, NativeCaller.Vector<StringVector>());
		Assert.Empty(Module1.ToManagedArray(target));

		StringVector* source = NativeCaller.Strings("m", "n");
		int sourceWords = Word(source, 4);
		// This Assign moves: the target takes over the source's block, and all three of the
		// source's words become zero.
		Module1.Assign(target, source);
		Assert.Equal(new[] { "m", "n" }, Module1.ToManagedArray(target));
		Assert.Equal(sourceWords, Word(target, 4));
		Assert.Equal(new[] { 0, 0, 0 }, new[] { Word(source, 4), Word(source, 8), Word(source, 12) });
		// Tidy releases the storage and zeroes all three words.
		Module1.Tidy(target);
		Assert.Equal(new[] { 0, 0, 0 }, new[] { Word(target, 4), Word(target, 8), Word(target, 12) });
	}

	[Fact]
	public void NullArraysLeaveTheVectorsAsTheyWere()
	{
		StringVector* strings = NativeCaller.Strings("a");
		StringMatrix* rows = NativeCaller.Vector<StringMatrix>();
		Module1.ToNativeVector(new[] { new[] { "b" } }, rows);
		IntMatrix* ints = NativeCaller.Vector<IntMatrix>();
		Module1.ToNativeVector(new[] { new[] { 1 } }, ints);
		DoubleMatrix* doubles = NativeCaller.Vector<DoubleMatrix>();
		Module1.ToNativeVector(new[] { new[] { 1.0 } }, doubles);
		BoolVector* bits = NativeCaller.Alloc<BoolVector>(28u);
		Module1.AppendRange(new[] { true }, bits);
		// Snapshots every word of each vector, and null input must leave all of them unchanged.
		int[][] before = { Words(strings, 20), Words(rows, 20), Words(ints, 20), Words(doubles, 20), Words(bits, 28) };
		Module1.ToNativeVector(null, strings);
		Module1.ToNativeVector(null, rows);
		Module1.ToNativeVector(null, ints);
		Module1.ToNativeVector(null, doubles);
		Module1.AppendRange(null, bits);
		Assert.Equal(before, new[] { Words(strings, 20), Words(rows, 20), Words(ints, 20), Words(doubles, 20), Words(bits, 28) });
	}

	[Fact]
	public void NullRowsLeaveEmptyRowsInTheirPlace()
	{
		IntMatrix* ints = NativeCaller.Vector<IntMatrix>();
		Module1.ToNativeVector(new[] { new[] { 1 }, null, new[] { 2, 3 } }, ints);
		Assert.Equal(new[] { new[] { 1 }, new int[0], new[] { 2, 3 } }, NativeCaller.IntRows(ints));
		DoubleMatrix* doubles = NativeCaller.Vector<DoubleMatrix>();
		Module1.ToNativeVector(new[] { new[] { 1.5 }, null, new[] { 2.5, 3.5 } }, doubles);
		Assert.Equal(new[] { new[] { 1.5 }, new double[0], new[] { 2.5, 3.5 } }, DoubleRows(doubles));
	}

	[Fact]
	public void AccessPastTheEndCallsTheInvalidIndexHandler()
	{
		StringVector* strings = NativeCaller.Strings("a", "b");
		int before = NativeCaller.InvalidIndexCount();
		Assert.Equal("b", NativeCaller.Text(Module1.At(strings, 1u)));
		Assert.Equal(before, NativeCaller.InvalidIndexCount());
		// Index 2 of a two-element vector calls the invalid-index handler once, which NativeCaller
		// counts.
		Module1.At(strings, 2u);
		Assert.Equal(before + 1, NativeCaller.InvalidIndexCount());
	}
}
