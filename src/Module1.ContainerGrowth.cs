using System;
using System.Collections.Generic;
using Agilent.CTD.Calibration;

/// <summary>
/// The cached singleton slots, vector growth, reserve, resize and copy, iterator equality and
/// adoption, tree copy, search and destruction, and the readers that turn native containers and
/// parameters into managed values.
/// Vectors keep the layout the pieces use: +4 first, +8 last, +12 end of capacity.
/// </summary>
internal partial class Module1
{
	internal static unsafe CalKitManagerRef* CalKitManagerSlot;

	/// <summary>
	/// Node links are 32-bit words: they are read and written as such, never as native pointers.
	/// </summary>
	internal static unsafe T* Read<T>(T** link) where T : unmanaged
	{
		return (T*)*(int*)link;
	}

	internal static unsafe void Write<T>(T** link, T* node) where T : unmanaged
	{
		*(int*)link = (int)node;
	}

	internal static unsafe NameListServiceRef* NameListServiceSlot;

	internal static unsafe SecondRefreshServiceRef* SecondRefreshServiceSlot;

	internal static unsafe RefreshServiceRef* RefreshServiceSlot;

	/// <summary>
	/// Moves the elements of a vector into a new block of capacity elements. Elements are moved
	/// bitwise: each one owns its buffers through words that stay valid at the new address.
	/// </summary>
	internal static unsafe void Reallocate(void* vector, uint capacity, uint size)
	{
		int first = *(int*)((byte*)vector + 4);
		uint used = (uint)(*(int*)((byte*)vector + 8) - first);
		byte* block = (byte*)AllocateMemory(capacity * size);
		if (first != 0)
		{
			MoveMemory(block, (void*)first, used);
			OrphanAll((ContainerBase*)vector);
			FreeMemory((void*)first);
		}
		*(int*)((byte*)vector + 4) = (int)block;
		*(int*)((byte*)vector + 8) = (int)(block + used);
		*(int*)((byte*)vector + 12) = (int)(block + capacity * size);
	}

	/// <summary>
	/// Makes room for count more elements: when the spare capacity is short, the vector moves to a
	/// block of capacity elements, which the vector's growth rule gives.
	/// </summary>
	internal static unsafe void Grow(void* vector, uint count, uint size, uint capacity)
	{
		if ((uint)(*(int*)((byte*)vector + 12) - *(int*)((byte*)vector + 8)) / size < count)
		{
			Reallocate(vector, capacity, size);
		}
	}

	/// <summary>
	/// The element count after count more.
	/// </summary>
	internal static unsafe uint Wanted(void* vector, uint count, uint size)
	{
		return (uint)(*(int*)((byte*)vector + 8) - *(int*)((byte*)vector + 4)) / size + count;
	}

	/// <summary>
	/// The growth rule of the vectors that have none of their own: half the capacity more, or what
	/// is wanted when that is more.
	/// </summary>
	internal static unsafe uint Growth(void* vector, uint wanted, uint size)
	{
		uint capacity = (uint)(*(int*)((byte*)vector + 12) - *(int*)((byte*)vector + 4)) / size;
		return (capacity + capacity / 2 < wanted) ? wanted : capacity + capacity / 2;
	}

	/// <summary>
	/// Reserve: the capacity becomes at least count elements; it never shrinks.
	/// </summary>
	internal static unsafe void Reserve(void* vector, uint count, uint size)
	{
		if ((uint)(*(int*)((byte*)vector + 12) - *(int*)((byte*)vector + 4)) / size < count)
		{
			Reallocate(vector, count, size);
		}
	}

	/// <summary>
	/// Buys storage for count elements in an empty vector. Zero buys nothing and returns false.
	/// </summary>
	internal static unsafe bool Buy(void* vector, uint count, uint size)
	{
		*(int*)((byte*)vector + 4) = 0;
		*(int*)((byte*)vector + 8) = 0;
		*(int*)((byte*)vector + 12) = 0;
		if (count == 0)
		{
			return false;
		}
		Reallocate(vector, count, size);
		return true;
	}

	internal static unsafe void ReserveAdditional(StringVector* vector, uint count)
	{
		Grow(vector, count, 4, CalculateGrowth(vector, Wanted(vector, count, 4)));
	}

	internal static unsafe void ReserveAdditional(DoubleVector* vector, uint count)
	{
		Grow(vector, count, 8, CalculateGrowth(vector, Wanted(vector, count, 8)));
	}

	internal static unsafe void ReserveAdditional(IntVector* vector, uint count)
	{
		Grow(vector, count, 4, CalculateGrowth(vector, Wanted(vector, count, 4)));
	}

	internal static unsafe void ReserveAdditional(DoubleMatrix* vector, uint count)
	{
		Grow(vector, count, 20, CalculateGrowth(vector, Wanted(vector, count, 20)));
	}

	internal static unsafe void ReserveAdditional(ErrorConditionRefVector* vector, uint count)
	{
		Grow(vector, count, 8, CalculateGrowth(vector, Wanted(vector, count, 8)));
	}

	internal static unsafe void ReserveAdditional(StringPairVector* vector, uint count)
	{
		Grow(vector, count, 8, CalculateGrowth(vector, Wanted(vector, count, 8)));
	}

	internal static unsafe void ReserveAdditional(ComplexMatrix* vector, uint count)
	{
		Grow(vector, count, 20, Growth(vector, Wanted(vector, count, 20), 20));
	}

	internal static unsafe void ReserveAdditional(NamedDoublesVector* vector, uint count)
	{
		Grow(vector, count, 24, Growth(vector, Wanted(vector, count, 24), 24));
	}

	internal static unsafe void ReserveAdditional(RecordVector* vector, uint count)
	{
		Grow(vector, count, 80, Growth(vector, Wanted(vector, count, 80), 80));
	}

	internal static unsafe void ReserveAdditional(d6* vector, uint count)
	{
		Grow(vector, count, 360, Growth(vector, Wanted(vector, count, 360), 360));
	}

	internal static unsafe void Reserve(StringVector* vector, uint count)
	{
		Reserve(vector, count, 4);
	}

	internal static unsafe void Reserve(DoubleVector* vector, uint count)
	{
		Reserve(vector, count, 8);
	}

	internal static unsafe void Reserve(IntVector* vector, uint count)
	{
		Reserve(vector, count, 4);
	}

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool Buy(StringVector* vector, uint count)
	{
		return Buy(vector, count, 4);
	}

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool Buy(RecordVector* vector, uint count)
	{
		return Buy(vector, count, 80);
	}

	/// <summary>
	/// Resize of a vector of 20-byte vectors: new elements are empty vectors, and elements past the
	/// new size are destroyed.
	/// </summary>
	internal static unsafe void Resize(StringMatrix* vector, uint count)
	{
		int oldCount = (*(int*)((byte*)vector + 8) - *(int*)((byte*)vector + 4)) / 20;
		for (int index = oldCount - 1; index >= (int)count; index--)
		{
			Tidy((StringVector*)(*(int*)((byte*)vector + 4) + index * 20));
		}
		Resize(vector, count, 20);
	}

	internal static unsafe void Resize(IntMatrix* vector, uint count)
	{
		int oldCount = (*(int*)((byte*)vector + 8) - *(int*)((byte*)vector + 4)) / 20;
		for (int index = oldCount - 1; index >= (int)count; index--)
		{
			Tidy((IntVector*)(*(int*)((byte*)vector + 4) + index * 20));
		}
		Resize(vector, count, 20);
	}

	internal static unsafe void Resize(DoubleMatrix* vector, uint count)
	{
		int oldCount = (*(int*)((byte*)vector + 8) - *(int*)((byte*)vector + 4)) / 20;
		for (int index = oldCount - 1; index >= (int)count; index--)
		{
			Tidy((DoubleVector*)(*(int*)((byte*)vector + 4) + index * 20));
		}
		Resize(vector, count, 20);
	}

	/// <summary>
	/// Sets the element count; new elements are zero-filled, which is an empty vector.
	/// </summary>
	internal static unsafe void Resize(void* vector, uint count, uint size)
	{
		Reserve(vector, count, size);
		byte* last = (byte*)*(int*)((byte*)vector + 8);
		byte* end = (byte*)(*(int*)((byte*)vector + 4) + count * size);
		for (byte* item = last; item < end; item++)
		{
			*item = 0;
		}
		*(int*)((byte*)vector + 8) = (int)end;
	}

	internal static unsafe void AppendRange(IEnumerable<string> values, StringVector* vector)
	{
		NativeString* value = (NativeString*)AllocateMemory(4u);
		try
		{
			foreach (string text in values)
			{
				fixed (char* chars = text)
				{
					Construct(value, chars);
				}
				try
				{
					PushBack(vector, value);
				}
				finally
				{
					Destroy(value);
				}
			}
		}
		finally
		{
			FreeMemory(value);
		}
	}

	internal static unsafe void AppendRange(IEnumerable<int> values, IntVector* vector)
	{
		int* value = (int*)AllocateMemory(4u);
		try
		{
			foreach (int item in values)
			{
				*value = item;
				PushBack(vector, value);
			}
		}
		finally
		{
			FreeMemory(value);
		}
	}

	internal static unsafe void AppendRange(IEnumerable<double> values, DoubleVector* vector)
	{
		double* value = (double*)AllocateMemory(8u);
		try
		{
			foreach (double item in values)
			{
				*value = item;
				PushBack(vector, value);
			}
		}
		finally
		{
			FreeMemory(value);
		}
	}

	internal static unsafe double[] ToManagedArray(DoubleVector* vector)
	{
		double[] result = new double[Size(vector)];
		for (int index = 0; index < result.Length; index++)
		{
			result[index] = *At(vector, (uint)index);
		}
		return result;
	}

	internal static unsafe char* GetBuffer(NativeString* value)
	{
		return (char*)*(int*)value;
	}

	/// <summary>
	/// Builds copies of [first, last) into raw memory at destination and returns the end.
	/// </summary>
	internal static unsafe NativeString* UninitializedCopy(NativeString* first, NativeString* last, NativeString* destination, StringAllocator* allocator, int unused, IteratorTag tag)
	{
		for (; first != last; first = (NativeString*)((byte*)first + 4), destination = (NativeString*)((byte*)destination + 4))
		{
			Construct(allocator, destination, first);
		}
		return destination;
	}

	/// <summary>
	/// Copy-assigns [first, last) over the live elements at destination and returns the end.
	/// </summary>
	internal static unsafe NativeString* AssignRange(NativeString* first, NativeString* last, NativeString* destination)
	{
		for (; first != last; first = (NativeString*)((byte*)first + 4), destination = (NativeString*)((byte*)destination + 4))
		{
			Assign(destination, first);
		}
		return destination;
	}

	internal static unsafe ErrorCorrectionManagerRef.Record* AssignRange(ErrorCorrectionManagerRef.Record* first, ErrorCorrectionManagerRef.Record* last, ErrorCorrectionManagerRef.Record* destination)
	{
		for (; first != last; first = (ErrorCorrectionManagerRef.Record*)((byte*)first + 80), destination = (ErrorCorrectionManagerRef.Record*)((byte*)destination + 80))
		{
			Assign(destination, first);
		}
		return destination;
	}

	internal static unsafe ErrorCorrectionManagerRef.Record* UninitializedCopy(RecordVector* vector, ErrorCorrectionManagerRef.Record* first, ErrorCorrectionManagerRef.Record* last, ErrorCorrectionManagerRef.Record* destination)
	{
		for (; first != last; first = (ErrorCorrectionManagerRef.Record*)((byte*)first + 80), destination = (ErrorCorrectionManagerRef.Record*)((byte*)destination + 80))
		{
			CopyConstruct(destination, first);
		}
		return destination;
	}

	/// <summary>
	/// Copy-constructs an 80-byte entry: two strings, an int, a flag, an int vector, a string
	/// vector, an int and a vector of entries.
	/// </summary>
	internal static unsafe ErrorCorrectionManagerRef.Record* CopyConstruct(ErrorCorrectionManagerRef.Record* self, ErrorCorrectionManagerRef.Record* other)
	{
		for (int offset = 0; offset < 80; offset++)
		{
			*((byte*)self + offset) = 0;
		}
		CopyConstruct((NativeString*)self, (NativeString*)other);
		CopyConstruct((NativeString*)((byte*)self + 4), (NativeString*)((byte*)other + 4));
		return Assign(self, other);
	}

	internal static unsafe void Destroy(ErrorCorrectionManagerRef.Record* self)
	{
		Destroy((NativeString*)self);
		Destroy((NativeString*)((byte*)self + 4));
		Tidy((IntVector*)((byte*)self + 16));
		Tidy((StringVector*)((byte*)self + 36));
		Tidy((RecordVector*)((byte*)self + 60));
	}

	/// <summary>
	/// Copy assignment of an int vector.
	/// </summary>
	internal static unsafe IntVector* Assign(IntVector* self, IntVector* other)
	{
		if (self != other)
		{
			AssignPlain(self, other, 4);
		}
		return self;
	}

	/// <summary>
	/// Move assignment of the word vector inside a bool vector.
	/// </summary>
	internal static unsafe void Assign(BoolWordVector* self, BoolWordVector* other)
	{
		MoveFrom((IntVector*)self, (IntVector*)other);
	}

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool Equal<T>(T* left, T* right) where T : unmanaged
	{
		return *(int*)((byte*)left + 8) == *(int*)((byte*)right + 8);
	}

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool AreEqual(IntMatrixIterator* left, IntMatrixIterator* right)
	{
		return Equal(left, right);
	}

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool AreEqual(dz* left, dz* right)
	{
		return Equal(left, right);
	}

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool AreEqual(d2* left, d2* right)
	{
		return Equal(left, right);
	}

	/// <summary>
	/// Adopts the source iterator's container: the proxy word is copied.
	/// </summary>
	internal static unsafe void AdoptIterator(IteratorBase* target, IteratorBase* source)
	{
		*(int*)target = *(int*)source;
	}

	/// <summary>
	/// Builds an iterator from another at the same position.
	/// </summary>
	internal static unsafe gl* CopyConstruct(gl* result, e4* source)
	{
		*(int*)result = 0;
		*(int*)((byte*)result + 4) = 0;
		AdoptIterator((IteratorBase*)result, (IteratorBase*)source);
		*(int*)((byte*)result + 8) = *(int*)((byte*)source + 8);
		return result;
	}

	/// <summary>
	/// An iterator's destructor: it leaves its container.
	/// </summary>
	internal static unsafe void DestroyIterator(a1* iterator)
	{
		*(int*)iterator = 0;
		*(int*)((byte*)iterator + 4) = 0;
	}

	internal static unsafe void DestroyRange(DoubleMatrix* first, DoubleMatrix* last, DoubleMatrixAllocator* allocator, IteratorTag tag)
	{
		for (; first != last; first = (DoubleMatrix*)((byte*)first + 20))
		{
			Tidy(first);
		}
	}

	internal static unsafe void DestroyRange(NamedDoubles* first, NamedDoubles* last, NamedDoublesAllocator* allocator, IteratorTag tag)
	{
		for (; first != last; first = (NamedDoubles*)((byte*)first + 24))
		{
			Destroy((NativeString*)first);
			Tidy((DoubleVector*)((byte*)first + 4));
		}
	}

	internal static unsafe void DestroyRange(StringPair* first, StringPair* last, StringPairAllocator* allocator, IteratorTag tag)
	{
		for (; first != last; first = (StringPair*)((byte*)first + 8))
		{
			Destroy((NativeString*)first);
			Destroy((NativeString*)((byte*)first + 4));
		}
	}

	/// <summary>
	/// Copy-constructs a pair of strings.
	/// </summary>
	internal static unsafe void Construct(StringPairAllocator* allocator, StringPair* place, StringPair* value)
	{
		if (place != null)
		{
			CopyConstruct((NativeString*)place, (NativeString*)value);
			CopyConstruct((NativeString*)((byte*)place + 4), (NativeString*)((byte*)value + 4));
		}
	}

	/// <summary>
	/// Destroys a map value: a string and a vector of strings.
	/// </summary>
	internal static unsafe void Destroy(StringVectorMapValue* value)
	{
		Destroy((NativeString*)value);
		Tidy((StringVector*)((byte*)value + 4));
	}

	/// <summary>
	/// Copy-constructs a vector of double vectors.
	/// </summary>
	internal static unsafe void CopyConstruct(DoubleMatrix* place, DoubleMatrix* value)
	{
		Empty(place);
		int first = *(int*)((byte*)value + 4);
		int count = (*(int*)((byte*)value + 8) - first) / 20;
		Reserve(place, (uint)count, 20);
		for (int index = 0; index < count; index++)
		{
			PushBack(place, (DoubleVector*)(first + index * 20));
		}
	}

	internal static unsafe CalInfo CalInfoInAccessor(CalibrationParameters_t* parameters)
	{
		return new CalInfo(parameters->NumberOfPorts, parameters->NumberOfPoints);
	}

	/// <summary>
	/// Reads a native set of strings in its order, from the leftmost node on.
	/// </summary>
	internal static unsafe string[] ToManagedArray(StringTree* set)
	{
		List<string> result = new List<string>();
		StringTreeBase.Node* head = (StringTreeBase.Node*)*(int*)((byte*)set + 8);
		StringTreeBase.Node* node = Read(Left(head));
		while (node != head && *IsNil(node) == 0)
		{
			result.Add(new string(GetBuffer(Value(node))));
			if (*IsNil(Read(Right(node))) == 0)
			{
				node = Read(Right(node));
				while (*IsNil(Read(Left(node))) == 0)
				{
					node = Read(Left(node));
				}
			}
			else
			{
				StringTreeBase.Node* parent = Read(Parent(node));
				while (*IsNil(parent) == 0 && node == Read(Right(parent)))
				{
					node = parent;
					parent = Read(Parent(node));
				}
				node = parent;
			}
		}
		return result.ToArray();
	}

	/// <summary>
	/// Find: the node holding key, or the head when none does (the lower bound, checked).
	/// </summary>
	internal static unsafe StringTreeBase.Node* FindNode(StringTreeBase* tree, NativeString* key)
	{
		StringTreeBase.Node* head = (StringTreeBase.Node*)*(int*)((byte*)tree + 8);
		StringTreeBase.Node* result = head;
		StringTreeBase.Node* node = Read(Parent(head));
		while (*IsNil(node) == 0)
		{
			if (Compare(Value(node), GetBuffer(key)) < 0)
			{
				node = Read(Right(node));
			}
			else
			{
				result = node;
				node = Read(Left(node));
			}
		}
		return (result == head || Compare(Value(result), GetBuffer(key)) == 0) ? result : head;
	}

	/// <summary>
	/// Builds the result: an iterator at node.
	/// </summary>
	internal static unsafe StringTreeConstIterator* MakeIterator(StringTree* tree, StringTreeConstIterator* result, StringTreeBase.Node* node, bool adopt)
	{
		*(int*)result = *(int*)tree;
		*(int*)((byte*)result + 4) = 0;
		*(int*)((byte*)result + 8) = (int)node;
		return result;
	}

	/// <summary>
	/// Find in a set of ints held at +12 of each node: the node holding key, or the head.
	/// </summary>
	internal static unsafe IntTreeNodeBase.Node* FindNode(IntTreeBase* tree, int* key)
	{
		IntTreeNodeBase.Node* head = (IntTreeNodeBase.Node*)*(int*)((byte*)tree + 8);
		IntTreeNodeBase.Node* result = head;
		IntTreeNodeBase.Node* node = ((IntTreeNodeBase.Node*)*(int*)((byte*)head + 4));
		while (node != head && node != null)
		{
			if (*(int*)((byte*)node + 12) < *key)
			{
				node = ((IntTreeNodeBase.Node*)*(int*)((byte*)node + 8));
			}
			else
			{
				result = node;
				node = ((IntTreeNodeBase.Node*)*(int*)node);
			}
		}
		return (result == head || *(int*)((byte*)result + 12) == *key) ? result : head;
	}

	/// <summary>
	/// Builds the result pair: an iterator at node and the flag at +12.
	/// </summary>
	internal static unsafe IntSetFindResult* MakeIteratorPair(IntTree* tree, IntSetFindResult* result, IntTreeNodeBase.Node* node, bool flag)
	{
		*(int*)result = *(int*)tree;
		*(int*)((byte*)result + 4) = 0;
		*(int*)((byte*)result + 8) = (int)node;
		*((byte*)result + 12) = flag ? (byte)1 : (byte)0;
		return result;
	}

	internal static unsafe void DestroyTree(StringTree* tree)
	{
		StringTreeBase.Node* head = (StringTreeBase.Node*)*(int*)((byte*)tree + 8);
		if (head != null)
		{
			EraseSubtree(tree, Read(Root(tree)));
			FreeMemory(head);
		}
		*(int*)((byte*)tree + 8) = 0;
		*(int*)((byte*)tree + 12) = 0;
		Destroy((ContainerBase*)tree);
	}

	/// <summary>
	/// Copy-constructs a set of strings with the same shape and colours.
	/// </summary>
	internal static unsafe void CopyTree(StringTree* target, StringTree* source)
	{
		*(int*)target = 0;
		Construct((ContainerBase*)target);
		StringTreeBase.Node* head = (StringTreeBase.Node*)AllocateMemory(20u);
		Write(Left(head), head);
		Write(Parent(head), head);
		Write(Right(head), head);
		*Color(head) = 1;
		*IsNil(head) = 1;
		*(int*)((byte*)target + 8) = (int)head;
		StringTreeBase.Node* sourceHead = (StringTreeBase.Node*)*(int*)((byte*)source + 8);
		StringTreeBase.Node* root = CopySubtree(Read(Parent(sourceHead)), head, head);
		Write(Parent(head), root);
		if (root != head)
		{
			StringTreeBase.Node* node = root;
			while (*IsNil(Read(Left(node))) == 0)
			{
				node = Read(Left(node));
			}
			Write(Left(head), node);
			node = root;
			while (*IsNil(Read(Right(node))) == 0)
			{
				node = Read(Right(node));
			}
			Write(Right(head), node);
		}
		*(int*)((byte*)target + 12) = *(int*)((byte*)source + 12);
	}

	internal static unsafe StringTreeBase.Node* CopySubtree(StringTreeBase.Node* node, StringTreeBase.Node* parent, StringTreeBase.Node* head)
	{
		if (*IsNil(node) != 0)
		{
			return head;
		}
		StringTreeBase.Node* copy = (StringTreeBase.Node*)AllocateMemory(20u);
		CopyConstruct(Value(copy), Value(node));
		*Color(copy) = *Color(node);
		Write(Parent(copy), parent);
		Write(Left(copy), CopySubtree(Read(Left(node)), copy, head));
		Write(Right(copy), CopySubtree(Read(Right(node)), copy, head));
		return copy;
	}

	internal static unsafe void DestroyRange(StringSetEntry* first, StringSetEntry* last, StringSetEntryAllocator* allocator, IteratorTag tag)
	{
		for (; first != last; first = (StringSetEntry*)((byte*)first + 20))
		{
			Destroy(first);
		}
	}

	/// <summary>
	/// Clear: the strings are destroyed and the block is kept.
	/// </summary>
	internal static unsafe void Clear(StringVector* vector)
	{
		for (NativeString* item = ((NativeString*)*(int*)((byte*)vector + 4)); item != ((NativeString*)*(int*)((byte*)vector + 8)); item = (NativeString*)((byte*)item + 4))
		{
			Destroy(item);
		}
		*(int*)((byte*)vector + 8) = *(int*)((byte*)vector + 4);
	}

	internal static unsafe void Clear(RecordVector* vector)
	{
		for (byte* item = ((byte*)*(int*)((byte*)vector + 4)); item != ((byte*)*(int*)((byte*)vector + 8)); item += 80)
		{
			Destroy((ErrorCorrectionManagerRef.Record*)item);
		}
		*(int*)((byte*)vector + 8) = *(int*)((byte*)vector + 4);
	}

	/// <summary>
	/// Makes raw memory an empty vector: no proxy, no block.
	/// </summary>
	internal static unsafe void Empty(void* vector)
	{
		for (int offset = 0; offset < 20; offset++)
		{
			*((byte*)vector + offset) = 0;
		}
	}

	/// <summary>
	/// Copy-constructs a vector whose elements are plain bytes (doubles, pairs of doubles, bytes).
	/// </summary>
	internal static unsafe void CopyPlain(void* place, void* value, uint size)
	{
		Empty(place);
		AssignPlain(place, value, size);
	}

	/// <summary>
	/// Copy-assigns a vector of plain elements: the live elements are dropped, the block is kept
	/// when it is large enough, and the source's bytes are copied in.
	/// </summary>
	internal static unsafe void AssignPlain(void* self, void* other, uint size)
	{
		int first = *(int*)((byte*)other + 4);
		uint bytes = (uint)(*(int*)((byte*)other + 8) - first);
		*(int*)((byte*)self + 8) = *(int*)((byte*)self + 4);
		Reserve(self, bytes / size, size);
		MoveMemory((void*)*(int*)((byte*)self + 4), (void*)first, bytes);
		*(int*)((byte*)self + 8) = *(int*)((byte*)self + 4) + (int)bytes;
	}

	internal static unsafe void CopyConstruct(DoubleVector* place, DoubleVector* value)
	{
		CopyPlain(place, value, 8);
	}

	internal static unsafe void CopyConstruct(ComplexVector* place, ComplexVector* value)
	{
		CopyPlain(place, value, 16);
	}

	/// <summary>
	/// Copy-constructs a vector of 20-byte vectors of pairs.
	/// </summary>
	internal static unsafe void CopyConstruct(ComplexMatrix* place, ComplexMatrix* value)
	{
		Empty(place);
		int first = *(int*)((byte*)value + 4);
		int count = (*(int*)((byte*)value + 8) - first) / 20;
		Reserve(place, (uint)count, 20);
		for (int index = 0; index < count; index++)
		{
			PushBack(place, (ComplexVector*)(first + index * 20));
		}
	}

	/// <summary>
	/// Copy-constructs a vector of 24-byte entries.
	/// </summary>
	internal static unsafe void CopyConstruct(NamedDoublesVector* place, NamedDoublesVector* value)
	{
		Empty(place);
		int first = *(int*)((byte*)value + 4);
		int count = (*(int*)((byte*)value + 8) - first) / 24;
		Reserve(place, (uint)count, 24);
		for (int index = 0; index < count; index++)
		{
			PushBack(place, (NamedDoubles*)(first + index * 24));
		}
	}

	/// <summary>
	/// A 24-byte entry: a string and a vector of doubles.
	/// </summary>
	internal static unsafe void CopyConstruct(NamedDoubles* place, NamedDoubles* value)
	{
		CopyConstruct((NativeString*)place, (NativeString*)value);
		CopyConstruct((DoubleVector*)((byte*)place + 4), (DoubleVector*)((byte*)value + 4));
	}

	internal static unsafe void Tidy(BoolVector* vector)
	{
		Tidy((IntVector*)((byte*)vector + 4));
		*(int*)((byte*)vector + 24) = 0;
	}

	/// <summary>
	/// Appends one bit: the bits live in 32-bit words at +4, the bit count at +24.
	/// </summary>
	internal static unsafe void PushBack(BoolVector* vector, bool value)
	{
		uint count = (uint)*(int*)((byte*)vector + 24);
		IntVector* words = (IntVector*)((byte*)vector + 4);
		if (count % 32 == 0)
		{
			int* zero = (int*)AllocateMemory(4u);
			PushBack(words, zero);
			FreeMemory(zero);
		}
		uint* word = (uint*)(*(int*)((byte*)words + 4)) + count / 32;
		*word = value ? (*word | (1u << (int)(count % 32))) : (*word & ~(1u << (int)(count % 32)));
		*(int*)((byte*)vector + 24) = (int)count + 1;
	}

	internal static unsafe void Tidy(IntMatrix* vector)
	{
		for (byte* item = ((byte*)*(int*)((byte*)vector + 4)); item != ((byte*)*(int*)((byte*)vector + 8)); item += 20)
		{
			Tidy((IntVector*)item);
		}
		Tidy((IntVector*)vector);
	}

	/// <summary>
	/// Clear of a set of ints: its nodes (20 bytes, the int at +12, the nil flag at +17) are freed.
	/// </summary>
	internal static unsafe void Clear(IntTree* tree)
	{
		byte* head = ((byte*)*(int*)((byte*)tree + 8));
		if (head != null)
		{
			EraseInts(((byte*)*(int*)(head + 4)));
			*(int*)(head + 4) = (int)head;
			*(int*)head = (int)head;
			*(int*)(head + 8) = (int)head;
		}
		*(int*)((byte*)tree + 12) = 0;
	}

	internal static unsafe void EraseInts(byte* node)
	{
		if (node != null && node[17] == 0)
		{
			EraseInts(((byte*)*(int*)(node + 8)));
			EraseInts(((byte*)*(int*)node));
			FreeMemory(node);
		}
	}

	internal static unsafe void DestroyTree(IntTree* tree)
	{
		Clear(tree);
		FreeMemory(((void*)*(int*)((byte*)tree + 8)));
		*(int*)((byte*)tree + 8) = 0;
	}

	/// <summary>
	/// Copy-constructs a set of ints.
	/// </summary>
	internal static unsafe void CopyTree(IntTree* target, IntTree* source)
	{
		byte* head = (byte*)AllocateMemory(20u);
		head[16] = 1;
		head[17] = 1;
		*(int*)target = 0;
		*(int*)((byte*)target + 8) = (int)head;
		byte* sourceHead = ((byte*)*(int*)((byte*)source + 8));
		byte* root = CopyInts(((byte*)*(int*)(sourceHead + 4)), head, head);
		*(int*)(head + 4) = (int)root;
		byte* node = root;
		while (node != head && ((byte*)*(int*)node) != head)
		{
			node = ((byte*)*(int*)node);
		}
		*(int*)head = (int)node;
		node = root;
		while (node != head && ((byte*)*(int*)(node + 8)) != head)
		{
			node = ((byte*)*(int*)(node + 8));
		}
		*(int*)(head + 8) = (int)node;
		*(int*)((byte*)target + 12) = *(int*)((byte*)source + 12);
	}

	internal static unsafe byte* CopyInts(byte* node, byte* parent, byte* head)
	{
		if (node[17] != 0)
		{
			return head;
		}
		byte* copy = (byte*)AllocateMemory(20u);
		MoveMemory(copy, node, 20u);
		*(int*)(copy + 4) = (int)parent;
		*(int*)copy = (int)CopyInts(((byte*)*(int*)node), copy, head);
		*(int*)(copy + 8) = (int)CopyInts(((byte*)*(int*)(node + 8)), copy, head);
		return copy;
	}

	/// <summary>
	/// Destroys a map of a string to a string vector: nodes hold the value at +12, the nil flag at
	/// +37.
	/// </summary>
	internal static unsafe void DestroyTree(StringVectorMapTree* tree)
	{
		StringVectorMapNodeBase.Node* head = ((StringVectorMapNodeBase.Node*)*(int*)((byte*)tree + 8));
		if (head != null)
		{
			EraseValues(Read(Parent(head)));
			FreeMemory(head);
		}
		*(int*)((byte*)tree + 8) = 0;
		*(int*)((byte*)tree + 12) = 0;
		Destroy((ContainerBase*)tree);
	}

	internal static unsafe void EraseValues(StringVectorMapNodeBase.Node* node)
	{
		if (*IsNil(node) == 0)
		{
			EraseValues(Read(Right(node)));
			EraseValues(Read(Left(node)));
			Destroy(Value(node));
			FreeMemory(node);
		}
	}

	/// <summary>
	/// Copy-constructs an error object: the leading word, and a new handle at +4 copied by the
	/// handle-slot rules.
	/// </summary>
	internal static unsafe void CopyConstruct(ErrorConditionRef* self, ErrorConditionRef* other)
	{
		*(int*)self = *(int*)other;
		Construct((ObjectRef*)((byte*)self + 4));
		CopyFrom((ObjectRef*)((byte*)self + 4), (ObjectRef*)((byte*)other + 4));
	}

	internal static unsafe void DestroyRange(ComplexMatrix* first, ComplexMatrix* last, ComplexMatrixAllocator* allocator, IteratorTag tag)
	{
		for (; first != last; first = (ComplexMatrix*)((byte*)first + 20))
		{
			Tidy(first);
		}
	}

	/// <summary>
	/// Map entries whose layout the pieces show only as two words: copied word by word.
	/// </summary>
	internal static unsafe void CopyConstruct(fq* place, fq* value)
	{
		MoveMemory(place, value, 8u);
	}

	internal static unsafe void CopyConstruct(fq* place, eu* value)
	{
		MoveMemory(place, value, 8u);
	}

	internal static unsafe void CopyConstruct(fp* place, er* value)
	{
		MoveMemory(place, value, 8u);
	}

	/// <summary>
	/// The 360-byte entry shows no owned member in the pieces: it is copied byte by byte.
	/// </summary>
	internal static unsafe void CopyConstruct(ErrorCorrectionManagerRef.c* place, ErrorCorrectionManagerRef.c* value)
	{
		MoveMemory(place, value, 360u);
	}

	internal static unsafe NativeComplex* UninitializedCopy(NativeComplex* first, NativeComplex* last, NativeComplex* destination, ComplexAllocator* allocator, int unused, IteratorTag tag)
	{
		uint bytes = (uint)((byte*)last - (byte*)first);
		MoveMemory(destination, first, bytes);
		return (NativeComplex*)((byte*)destination + bytes);
	}

	internal static unsafe ByteVector* UninitializedCopy(ByteVector* first, ByteVector* last, ByteVector* destination, ByteVectorAllocator* allocator, int unused, IteratorTag tag)
	{
		for (; first != last; first = (ByteVector*)((byte*)first + 20), destination = (ByteVector*)((byte*)destination + 20))
		{
			CopyPlain(destination, first, 1);
		}
		return destination;
	}

	internal static unsafe StringSetEntry* UninitializedCopy(StringSetEntry* first, StringSetEntry* last, StringSetEntry* destination, StringSetEntryAllocator* allocator, int unused, IteratorTag tag)
	{
		for (; first != last; first = (StringSetEntry*)((byte*)first + 20), destination = (StringSetEntry*)((byte*)destination + 20))
		{
			CopyConstruct(destination, first);
		}
		return destination;
	}

	internal static unsafe DoubleVector* UninitializedCopy(DoubleVector* first, DoubleVector* last, DoubleVector* destination, DoubleVectorAllocator* allocator, int unused, IteratorTag tag)
	{
		for (; first != last; first = (DoubleVector*)((byte*)first + 20), destination = (DoubleVector*)((byte*)destination + 20))
		{
			CopyConstruct(destination, first);
		}
		return destination;
	}

	internal static unsafe StringPair* UninitializedCopy(StringPair* first, StringPair* last, StringPair* destination, StringPairAllocator* allocator, int unused, IteratorTag tag)
	{
		for (; first != last; first = (StringPair*)((byte*)first + 8), destination = (StringPair*)((byte*)destination + 8))
		{
			Construct(allocator, destination, first);
		}
		return destination;
	}

	internal static unsafe NamedDoublesVector* UninitializedCopy(NamedDoublesVector* first, NamedDoublesVector* last, NamedDoublesVector* destination, NamedDoublesVectorAllocator* allocator, int unused, IteratorTag tag)
	{
		for (; first != last; first = (NamedDoublesVector*)((byte*)first + 20), destination = (NamedDoublesVector*)((byte*)destination + 20))
		{
			Construct(allocator, destination, first);
		}
		return destination;
	}

	internal static unsafe ErrorConditionRef* UninitializedCopy(ErrorConditionRef* first, ErrorConditionRef* last, ErrorConditionRef* destination, ErrorConditionRefAllocator* allocator, int unused, IteratorTag tag)
	{
		for (; first != last; first = (ErrorConditionRef*)((byte*)first + 8), destination = (ErrorConditionRef*)((byte*)destination + 8))
		{
			Construct(allocator, destination, first);
		}
		return destination;
	}

	/// <summary>
	/// Destroys a vector of 20-byte vectors of entries.
	/// </summary>
	internal static unsafe void Tidy(NamedDoublesMatrix* vector)
	{
		for (byte* item = ((byte*)*(int*)((byte*)vector + 4)); item != ((byte*)*(int*)((byte*)vector + 8)); item += 20)
		{
			Tidy((NamedDoublesVector*)item);
		}
		Tidy((IntVector*)vector);
	}
}
