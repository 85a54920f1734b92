using StringTree = bj;
using StringTreeBase = b3;
using StringSetEntry = be;
using StringSetEntryAllocator = bu;
using System;
using System.Collections.Generic;
using Agilent.CTD.Calibration;

/// <summary>
/// The members that the other pieces call and that none of them holds: the cached singleton slots,
/// vector growth, reserve, resize and copy, iterator equality and adoption, tree copy, search and
/// destruction, and the readers that turn native containers and parameters into managed values.
/// Vectors keep the layout the pieces use: +4 first, +8 last, +12 end of capacity.
/// </summary>
internal partial class Module1
{
	internal static unsafe ap* instancePtr;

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

	internal static unsafe c7* a3;

	internal static unsafe de* a4;

	internal static unsafe gz* a8;

	/// <summary>
	/// Moves the elements of a vector into a new block of capacity elements. Elements are moved
	/// bitwise: each one owns its buffers through words that stay valid at the new address.
	/// </summary>
	internal static unsafe void Reallocate(void* vector, uint capacity, uint size)
	{
		int first = *(int*)((byte*)vector + 4);
		uint used = (uint)(*(int*)((byte*)vector + 8) - first);
		byte* block = (byte*)a(capacity * size);
		if (first != 0)
		{
			a((void*)block, (void*)first, used);
			a((bw*)vector);
			c((void*)first);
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

	internal static unsafe void ReserveAdditional(at* vector, uint count)
	{
		Grow(vector, count, 4, CalculateGrowth(vector, Wanted(vector, count, 4)));
	}

	internal static unsafe void b(au* vector, uint count)
	{
		Grow(vector, count, 8, CalculateGrowth(vector, Wanted(vector, count, 8)));
	}

	internal static unsafe void c(az* vector, uint count)
	{
		Grow(vector, count, 4, CalculateGrowth(vector, Wanted(vector, count, 4)));
	}

	internal static unsafe void e(ax* vector, uint count)
	{
		Grow(vector, count, 20, CalculateGrowth(vector, Wanted(vector, count, 20)));
	}

	internal static unsafe void b(g0* vector, uint count)
	{
		Grow(vector, count, 8, qt(vector, Wanted(vector, count, 8)));
	}

	internal static unsafe void b(ct* vector, uint count)
	{
		Grow(vector, count, 8, ol(vector, Wanted(vector, count, 8)));
	}

	internal static unsafe void a(cx* vector, uint count)
	{
		Grow(vector, count, 20, Growth(vector, Wanted(vector, count, 20), 20));
	}

	internal static unsafe void a(c8* vector, uint count)
	{
		Grow(vector, count, 24, Growth(vector, Wanted(vector, count, 24), 24));
	}

	internal static unsafe void b(d7* vector, uint count)
	{
		Grow(vector, count, 80, Growth(vector, Wanted(vector, count, 80), 80));
	}

	internal static unsafe void a(d6* vector, uint count)
	{
		Grow(vector, count, 360, Growth(vector, Wanted(vector, count, 360), 360));
	}

	internal static unsafe void d(at* vector, uint count)
	{
		Reserve(vector, count, 4);
	}

	internal static unsafe void a(au* vector, uint count)
	{
		Reserve(vector, count, 8);
	}

	internal static unsafe void b(az* vector, uint count)
	{
		Reserve(vector, count, 4);
	}

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool c(at* vector, uint count)
	{
		return Buy(vector, count, 4);
	}

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool c(d7* vector, uint count)
	{
		return Buy(vector, count, 80);
	}

	/// <summary>
	/// Resize of a vector of 20-byte vectors: new elements are empty vectors, and elements past the
	/// new size are destroyed.
	/// </summary>
	internal static unsafe void qe(db* vector, uint count)
	{
		int size = (*(int*)((byte*)vector + 8) - *(int*)((byte*)vector + 4)) / 20;
		for (int index = size - 1; index >= (int)count; index--)
		{
			Tidy((at*)(*(int*)((byte*)vector + 4) + index * 20));
		}
		Resize(vector, count, 20);
	}

	internal static unsafe void qf(du* vector, uint count)
	{
		int size = (*(int*)((byte*)vector + 8) - *(int*)((byte*)vector + 4)) / 20;
		for (int index = size - 1; index >= (int)count; index--)
		{
			Tidy((az*)(*(int*)((byte*)vector + 4) + index * 20));
		}
		Resize(vector, count, 20);
	}

	internal static unsafe void c(ax* vector, uint count)
	{
		int size = (*(int*)((byte*)vector + 8) - *(int*)((byte*)vector + 4)) / 20;
		for (int index = size - 1; index >= (int)count; index--)
		{
			Tidy((au*)(*(int*)((byte*)vector + 4) + index * 20));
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

	internal static unsafe void a(IEnumerable<string> values, at* vector)
	{
		i* value = (i*)a(4u);
		try
		{
			foreach (string text in values)
			{
				fixed (char* chars = text)
				{
					rg(value, chars);
				}
				try
				{
					PushBack(vector, value);
				}
				finally
				{
					ok(value);
				}
			}
		}
		finally
		{
			c((void*)value);
		}
	}

	internal static unsafe void a(IEnumerable<int> values, az* vector)
	{
		int* value = (int*)a(4u);
		try
		{
			foreach (int item in values)
			{
				*value = item;
				a(vector, value);
			}
		}
		finally
		{
			c((void*)value);
		}
	}

	internal static unsafe void a(IEnumerable<double> values, au* vector)
	{
		double* value = (double*)a(8u);
		try
		{
			foreach (double item in values)
			{
				*value = item;
				a(vector, value);
			}
		}
		finally
		{
			c((void*)value);
		}
	}

	internal static unsafe double[] mu(au* vector)
	{
		double[] result = new double[Size(vector)];
		for (int index = 0; index < result.Length; index++)
		{
			result[index] = *nk(vector, (uint)index);
		}
		return result;
	}

	internal static unsafe char* GetBuffer(i* value)
	{
		return (char*)*(int*)value;
	}

	/// <summary>
	/// Builds copies of [first, last) into raw memory at destination and returns the end.
	/// </summary>
	internal static unsafe i* UninitializedCopy(i* first, i* last, i* destination, bk* allocator, int unused, am tag)
	{
		for (; first != last; first = (i*)((byte*)first + 4), destination = (i*)((byte*)destination + 4))
		{
			Construct(allocator, destination, first);
		}
		return destination;
	}

	/// <summary>
	/// Copy-assigns [first, last) over the live elements at destination and returns the end.
	/// </summary>
	internal static unsafe i* a(i* first, i* last, i* destination)
	{
		for (; first != last; first = (i*)((byte*)first + 4), destination = (i*)((byte*)destination + 4))
		{
			a(destination, first);
		}
		return destination;
	}

	internal static unsafe @do.b* b(@do.b* first, @do.b* last, @do.b* destination)
	{
		for (; first != last; first = (@do.b*)((byte*)first + 80), destination = (@do.b*)((byte*)destination + 80))
		{
			a(destination, first);
		}
		return destination;
	}

	internal static unsafe @do.b* b(d7* vector, @do.b* first, @do.b* last, @do.b* destination)
	{
		for (; first != last; first = (@do.b*)((byte*)first + 80), destination = (@do.b*)((byte*)destination + 80))
		{
			b(destination, first);
		}
		return destination;
	}

	/// <summary>
	/// Copy-constructs an 80-byte entry: two strings, an int, a flag, an int vector, a string
	/// vector, an int and a vector of entries.
	/// </summary>
	internal static unsafe @do.b* b(@do.b* self, @do.b* other)
	{
		for (int offset = 0; offset < 80; offset++)
		{
			*((byte*)self + offset) = 0;
		}
		b((i*)self, (i*)other);
		b((i*)((byte*)self + 4), (i*)((byte*)other + 4));
		return a(self, other);
	}

	internal static unsafe void a(@do.b* self)
	{
		ok((i*)self);
		ok((i*)((byte*)self + 4));
		Tidy((az*)((byte*)self + 16));
		Tidy((at*)((byte*)self + 36));
		a((d7*)((byte*)self + 60));
	}

	/// <summary>
	/// Copy assignment of an int vector.
	/// </summary>
	internal static unsafe az* mw(az* self, az* other)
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
	internal static unsafe void a(fx* self, fx* other)
	{
		MoveFrom((az*)self, (az*)other);
	}

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool Equal<T>(T* left, T* right) where T : unmanaged
	{
		return *(int*)((byte*)left + 8) == *(int*)((byte*)right + 8);
	}

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool a(dv* left, dv* right)
	{
		return Equal(left, right);
	}

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool a(dz* left, dz* right)
	{
		return Equal(left, right);
	}

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool a(d2* left, d2* right)
	{
		return Equal(left, right);
	}

	/// <summary>
	/// Adopts the source iterator's container: the proxy word is copied.
	/// </summary>
	internal static unsafe void a(ck* target, ck* source)
	{
		*(int*)target = *(int*)source;
	}

	/// <summary>
	/// Builds an iterator from another at the same position.
	/// </summary>
	internal static unsafe gl* a(gl* result, e4* source)
	{
		*(int*)result = 0;
		*(int*)((byte*)result + 4) = 0;
		a((ck*)result, (ck*)source);
		*(int*)((byte*)result + 8) = *(int*)((byte*)source + 8);
		return result;
	}

	/// <summary>
	/// An iterator's destructor: it leaves its container.
	/// </summary>
	internal static unsafe void a(a1* iterator)
	{
		*(int*)iterator = 0;
		*(int*)((byte*)iterator + 4) = 0;
	}

	internal static unsafe void a(ax* first, ax* last, eg* allocator, am tag)
	{
		for (; first != last; first = (ax*)((byte*)first + 20))
		{
			Tidy(first);
		}
	}

	internal static unsafe void a(da* first, da* last, fj* allocator, am tag)
	{
		for (; first != last; first = (da*)((byte*)first + 24))
		{
			ok((i*)first);
			Tidy((au*)((byte*)first + 4));
		}
	}

	internal static unsafe void a(a6* first, a6* last, di* allocator, am tag)
	{
		for (; first != last; first = (a6*)((byte*)first + 8))
		{
			ok((i*)first);
			ok((i*)((byte*)first + 4));
		}
	}

	/// <summary>
	/// Copy-constructs a pair of strings.
	/// </summary>
	internal static unsafe void a(di* allocator, a6* place, a6* value)
	{
		if (place != null)
		{
			b((i*)place, (i*)value);
			b((i*)((byte*)place + 4), (i*)((byte*)value + 4));
		}
	}

	/// <summary>
	/// Destroys a map value: a string and a vector of strings.
	/// </summary>
	internal static unsafe void qq(gt* value)
	{
		ok((i*)value);
		Tidy((at*)((byte*)value + 4));
	}

	/// <summary>
	/// Copy-constructs a vector of double vectors.
	/// </summary>
	internal static unsafe void nx(ax* place, ax* value)
	{
		Empty(place);
		int first = *(int*)((byte*)value + 4);
		int count = (*(int*)((byte*)value + 8) - first) / 20;
		Reserve(place, (uint)count, 20);
		for (int index = 0; index < count; index++)
		{
			a(place, (au*)(first + index * 20));
		}
	}

	internal static unsafe CalInfo CalInfoInAccessor(CalibrationParameters_t* parameters)
	{
		return new CalInfo(parameters->NumberOfPorts, parameters->NumberOfPoints);
	}

	/// <summary>
	/// Reads a native set of strings in its order, from the leftmost node on.
	/// </summary>
	internal static unsafe string[] AccessDevicePortConfigSet(StringTree* set)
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
	internal static unsafe StringTreeBase.Node* nv(b3* tree, i* key)
	{
		StringTreeBase.Node* head = (StringTreeBase.Node*)*(int*)((byte*)tree + 8);
		StringTreeBase.Node* result = head;
		StringTreeBase.Node* node = Read(Parent(head));
		while (*IsNil(node) == 0)
		{
			if (a(Value(node), GetBuffer(key)) < 0)
			{
				node = Read(Right(node));
			}
			else
			{
				result = node;
				node = Read(Left(node));
			}
		}
		return (result == head || a(Value(result), GetBuffer(key)) == 0) ? result : head;
	}

	/// <summary>
	/// Builds the result: an iterator at node.
	/// </summary>
	internal static unsafe ch* a(bj* tree, ch* result, StringTreeBase.Node* node, bool adopt)
	{
		*(int*)result = *(int*)tree;
		*(int*)((byte*)result + 4) = 0;
		*(int*)((byte*)result + 8) = (int)node;
		return result;
	}

	/// <summary>
	/// Find in a set of ints held at +12 of each node: the node holding key, or the head.
	/// </summary>
	internal static unsafe f3.a* a(fn* tree, int* key)
	{
		f3.a* head = (f3.a*)*(int*)((byte*)tree + 8);
		f3.a* result = head;
		f3.a* node = ((f3.a*)*(int*)((byte*)head + 4));
		while (node != head && node != null)
		{
			if (*(int*)((byte*)node + 12) < *key)
			{
				node = ((f3.a*)*(int*)((byte*)node + 8));
			}
			else
			{
				result = node;
				node = ((f3.a*)*(int*)node);
			}
		}
		return (result == head || *(int*)((byte*)result + 12) == *key) ? result : head;
	}

	/// <summary>
	/// Builds the result pair: an iterator at node and the flag at +12.
	/// </summary>
	internal static unsafe gj* a(ed* tree, gj* result, f3.a* node, bool flag)
	{
		*(int*)result = *(int*)tree;
		*(int*)((byte*)result + 4) = 0;
		*(int*)((byte*)result + 8) = (int)node;
		*(byte*)((byte*)result + 12) = flag ? (byte)1 : (byte)0;
		return result;
	}

	internal static unsafe void DestroyTree(StringTree* tree)
	{
		StringTreeBase.Node* head = (StringTreeBase.Node*)*(int*)((byte*)tree + 8);
		if (head != null)
		{
			EraseSubtree(tree, Read(Root(tree)));
			c((void*)head);
		}
		*(int*)((byte*)tree + 8) = 0;
		*(int*)((byte*)tree + 12) = 0;
		c((bw*)tree);
	}

	/// <summary>
	/// Copy-constructs a set of strings with the same shape and colours.
	/// </summary>
	internal static unsafe void CopyTree(StringTree* target, StringTree* source)
	{
		*(int*)target = 0;
		b((bw*)target);
		StringTreeBase.Node* head = (StringTreeBase.Node*)a(20u);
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
		StringTreeBase.Node* copy = (StringTreeBase.Node*)a(20u);
		b(Value(copy), Value(node));
		*Color(copy) = *Color(node);
		Write(Parent(copy), parent);
		Write(Left(copy), CopySubtree(Read(Left(node)), copy, head));
		Write(Right(copy), CopySubtree(Read(Right(node)), copy, head));
		return copy;
	}

	internal static unsafe void DestroyRange(StringSetEntry* first, StringSetEntry* last, StringSetEntryAllocator* allocator, am tag)
	{
		for (; first != last; first = (StringSetEntry*)((byte*)first + 20))
		{
			Destroy(first);
		}
	}

	/// <summary>
	/// Clear: the strings are destroyed and the block is kept.
	/// </summary>
	internal static unsafe void b(at* vector)
	{
		for (i* item = ((i*)*(int*)((byte*)vector + 4)); item != ((i*)*(int*)((byte*)vector + 8)); item = (i*)((byte*)item + 4))
		{
			ok(item);
		}
		*(int*)((byte*)vector + 8) = *(int*)((byte*)vector + 4);
	}

	internal static unsafe void b(d7* vector)
	{
		for (byte* item = ((byte*)*(int*)((byte*)vector + 4)); item != ((byte*)*(int*)((byte*)vector + 8)); item += 80)
		{
			a((@do.b*)item);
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
		a((void*)*(int*)((byte*)self + 4), (void*)first, bytes);
		*(int*)((byte*)self + 8) = *(int*)((byte*)self + 4) + (int)bytes;
	}

	internal static unsafe void a(au* place, au* value)
	{
		CopyPlain(place, value, 8);
	}

	internal static unsafe void a(av* place, av* value)
	{
		CopyPlain(place, value, 16);
	}

	/// <summary>
	/// Copy-constructs a vector of 20-byte vectors of pairs.
	/// </summary>
	internal static unsafe void a(cx* place, cx* value)
	{
		Empty(place);
		int first = *(int*)((byte*)value + 4);
		int count = (*(int*)((byte*)value + 8) - first) / 20;
		Reserve(place, (uint)count, 20);
		for (int index = 0; index < count; index++)
		{
			a(place, (av*)(first + index * 20));
		}
	}

	/// <summary>
	/// Copy-constructs a vector of 24-byte entries.
	/// </summary>
	internal static unsafe void a(c8* place, c8* value)
	{
		Empty(place);
		int first = *(int*)((byte*)value + 4);
		int count = (*(int*)((byte*)value + 8) - first) / 24;
		Reserve(place, (uint)count, 24);
		for (int index = 0; index < count; index++)
		{
			a(place, (da*)(first + index * 24));
		}
	}

	/// <summary>
	/// A 24-byte entry: a string and a vector of doubles.
	/// </summary>
	internal static unsafe void a(da* place, da* value)
	{
		b((i*)place, (i*)value);
		a((au*)((byte*)place + 4), (au*)((byte*)value + 4));
	}

	internal static unsafe void b(dq* vector)
	{
		Tidy((az*)((byte*)vector + 4));
		*(int*)((byte*)vector + 24) = 0;
	}

	/// <summary>
	/// Appends one bit: the bits live in 32-bit words at +4, the bit count at +24.
	/// </summary>
	internal static unsafe void a(dq* vector, bool value)
	{
		uint count = (uint)*(int*)((byte*)vector + 24);
		az* words = (az*)((byte*)vector + 4);
		if (count % 32 == 0)
		{
			int* zero = (int*)a(4u);
			a(words, zero);
			c((void*)zero);
		}
		uint* word = (uint*)(*(int*)((byte*)words + 4)) + count / 32;
		*word = value ? (*word | (1u << (int)(count % 32))) : (*word & ~(1u << (int)(count % 32)));
		*(int*)((byte*)vector + 24) = (int)count + 1;
	}

	internal static unsafe void a(du* vector)
	{
		for (byte* item = ((byte*)*(int*)((byte*)vector + 4)); item != ((byte*)*(int*)((byte*)vector + 8)); item += 20)
		{
			Tidy((az*)item);
		}
		Tidy((az*)vector);
	}

	/// <summary>
	/// Clear of a set of ints: its nodes (20 bytes, the int at +12, the nil flag at +17) are freed.
	/// </summary>
	internal static unsafe void a(ed* tree)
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
			c((void*)node);
		}
	}

	internal static unsafe void c(ed* tree)
	{
		a(tree);
		c(((void*)*(int*)((byte*)tree + 8)));
		*(int*)((byte*)tree + 8) = 0;
	}

	/// <summary>
	/// Copy-constructs a set of ints.
	/// </summary>
	internal static unsafe void a(ed* target, ed* source)
	{
		byte* head = (byte*)a(20u);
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
		byte* copy = (byte*)a(20u);
		a((void*)copy, (void*)node, 20u);
		*(int*)(copy + 4) = (int)parent;
		*(int*)copy = (int)CopyInts(((byte*)*(int*)node), copy, head);
		*(int*)(copy + 8) = (int)CopyInts(((byte*)*(int*)(node + 8)), copy, head);
		return copy;
	}

	/// <summary>
	/// Destroys a map of a string to a string vector: nodes hold the value at +12, the nil flag at
	/// +37.
	/// </summary>
	internal static unsafe void b(gs* tree)
	{
		gv.a* head = ((gv.a*)*(int*)((byte*)tree + 8));
		if (head != null)
		{
			EraseValues(Read(e(head)));
			c((void*)head);
		}
		*(int*)((byte*)tree + 8) = 0;
		*(int*)((byte*)tree + 12) = 0;
		c((bw*)tree);
	}

	internal static unsafe void EraseValues(gv.a* node)
	{
		if (*h(node) == 0)
		{
			EraseValues(Read(d(node)));
			EraseValues(Read(f(node)));
			qq(g(node));
			c((void*)node);
		}
	}

	/// <summary>
	/// Copy-constructs an error object: the leading word, and a new handle at +4 copied by the
	/// handle-slot rules.
	/// </summary>
	internal static unsafe void b(ao* self, ao* other)
	{
		*(int*)self = *(int*)other;
		Construct((f*)((byte*)self + 4));
		CopyFrom((f*)((byte*)self + 4), (f*)((byte*)other + 4));
	}

	internal static unsafe void a(cx* first, cx* last, c3* allocator, am tag)
	{
		for (; first != last; first = (cx*)((byte*)first + 20))
		{
			c(first);
		}
	}

	/// <summary>
	/// Map entries whose layout the pieces show only as two words: copied word by word.
	/// </summary>
	internal static unsafe void a(fq* place, fq* value)
	{
		a((void*)place, (void*)value, 8u);
	}

	internal static unsafe void a(fq* place, eu* value)
	{
		a((void*)place, (void*)value, 8u);
	}

	internal static unsafe void a(fp* place, er* value)
	{
		a((void*)place, (void*)value, 8u);
	}

	/// <summary>
	/// The 360-byte entry shows no owned member in the pieces: it is copied byte by byte.
	/// </summary>
	internal static unsafe void a(@do.c* place, @do.c* value)
	{
		a((void*)place, (void*)value, 360u);
	}

	internal static unsafe an* a(an* first, an* last, an* destination, cc* allocator, int unused, am tag)
	{
		uint bytes = (uint)((byte*)last - (byte*)first);
		a((void*)destination, (void*)first, bytes);
		return (an*)((byte*)destination + bytes);
	}

	internal static unsafe a2* a(a2* first, a2* last, a2* destination, ce* allocator, int unused, am tag)
	{
		for (; first != last; first = (a2*)((byte*)first + 20), destination = (a2*)((byte*)destination + 20))
		{
			CopyPlain(destination, first, 1);
		}
		return destination;
	}

	internal static unsafe be* a(be* first, be* last, be* destination, bu* allocator, int unused, am tag)
	{
		for (; first != last; first = (be*)((byte*)first + 20), destination = (be*)((byte*)destination + 20))
		{
			CopyConstruct(destination, first);
		}
		return destination;
	}

	internal static unsafe au* a(au* first, au* last, au* destination, b6* allocator, int unused, am tag)
	{
		for (; first != last; first = (au*)((byte*)first + 20), destination = (au*)((byte*)destination + 20))
		{
			a(destination, first);
		}
		return destination;
	}

	internal static unsafe a6* a(a6* first, a6* last, a6* destination, di* allocator, int unused, am tag)
	{
		for (; first != last; first = (a6*)((byte*)first + 8), destination = (a6*)((byte*)destination + 8))
		{
			a(allocator, destination, first);
		}
		return destination;
	}

	internal static unsafe c8* a(c8* first, c8* last, c8* destination, gh* allocator, int unused, am tag)
	{
		for (; first != last; first = (c8*)((byte*)first + 20), destination = (c8*)((byte*)destination + 20))
		{
			a(allocator, destination, first);
		}
		return destination;
	}

	internal static unsafe ao* a(ao* first, ao* last, ao* destination, g2* allocator, int unused, am tag)
	{
		for (; first != last; first = (ao*)((byte*)first + 8), destination = (ao*)((byte*)destination + 8))
		{
			a(allocator, destination, first);
		}
		return destination;
	}

	/// <summary>
	/// Destroys a vector of 20-byte vectors of entries.
	/// </summary>
	internal static unsafe void c(eb* vector)
	{
		for (byte* item = ((byte*)*(int*)((byte*)vector + 4)); item != ((byte*)*(int*)((byte*)vector + 8)); item += 20)
		{
			c((c8*)item);
		}
		Tidy((az*)vector);
	}
}
