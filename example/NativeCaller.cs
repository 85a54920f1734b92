using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Agilent.CTD.Calibration;
using StringTree = bj;
using StringTreeBase = b3;

/// <summary>
/// The native caller's part: builds the small native objects, strings, vectors and sets that the
/// bridge's statics take, with the library's own allocator (memory below 2 GB), and reads them back.
/// The example and the tests share it.
/// </summary>
internal static unsafe class NativeCaller
{
	[DllImport("vnanative", EntryPoint = "vn_invalid_index_count")]
	internal static extern int InvalidIndexCount();

	internal static T* Alloc<T>(uint size) where T : unmanaged
	{
		return (T*)Module1.a(size);
	}

	internal static i* String(string text)
	{
		i* value = Alloc<i>(4u);
		fixed (char* chars = text)
		{
			Module1.rg(value, chars);
		}
		return value;
	}

	internal static string Text(i* value)
	{
		return new string(Module1.GetBuffer(value));
	}

	/// <summary>
	/// An empty 20-byte vector with its container proxy.
	/// </summary>
	internal static T* Vector<T>() where T : unmanaged
	{
		T* vector = Alloc<T>(20u);
		Module1.b((bw*)vector);
		return vector;
	}

	internal static at* Strings(params string[] values)
	{
		at* vector = Vector<at>();
		Module1.a(values, vector);
		return vector;
	}

	internal static au* Doubles(params double[] values)
	{
		au* vector = Vector<au>();
		Module1.a((IEnumerable<double>)values, vector);
		return vector;
	}

	/// <summary>
	/// A 4-byte slot holding a handle to target at +0.
	/// </summary>
	internal static T* Slot<T>(object target) where T : unmanaged
	{
		j* slot = Alloc<j>(4u);
		Module1.AllocHandle(slot);
		Module1.SetTarget(slot, target);
		return (T*)slot;
	}

	/// <summary>
	/// An 8-byte holder: a leading word, then a handle to target at +4.
	/// </summary>
	internal static T* Holder<T>(object target) where T : unmanaged
	{
		byte* holder = Alloc<byte>(8u);
		Module1.AllocHandle((j*)(holder + 4));
		Module1.SetTarget((j*)(holder + 4), target);
		return (T*)holder;
	}

	internal static object Target(void* slot)
	{
		return Module1.GetTarget((j*)slot);
	}

	internal static ao* Error(string message)
	{
		return Holder<ao>(new ErrorCondition(message, ErrorEnumeration.RuntimeError, "NativeCaller"));
	}

	internal static g0* Errors(params string[] messages)
	{
		g0* list = Vector<g0>();
		foreach (string message in messages)
		{
			ao* error = Error(message);
			Module1.a(list, error);
			Module1.om(error);
		}
		return list;
	}

	/// <summary>
	/// A native set of strings: a head node and, in sorted order, one node each, chained as right
	/// children (a valid search tree; the bridge only reads it).
	/// </summary>
	internal static StringTree* Set(params string[] values)
	{
		string[] sorted = (string[])values.Clone();
		Array.Sort(sorted, StringComparer.Ordinal);
		StringTree* set = Alloc<StringTree>(20u);
		Module1.b((bw*)set);
		StringTreeBase.Node* head = Alloc<StringTreeBase.Node>(20u);
		*Module1.IsNil(head) = 1;
		*Module1.Color(head) = 1;
		StringTreeBase.Node* parent = head;
		StringTreeBase.Node* first = head;
		foreach (string value in sorted)
		{
			StringTreeBase.Node* node = Alloc<StringTreeBase.Node>(20u);
			fixed (char* chars = value)
			{
				Module1.rg(Module1.Value(node), chars);
			}
			Module1.Write(Module1.Left(node), head);
			Module1.Write(Module1.Right(node), head);
			Module1.Write(Module1.Parent(node), parent);
			if (parent == head)
			{
				Module1.Write(Module1.Parent(head), node);
				first = node;
			}
			else
			{
				Module1.Write(Module1.Right(parent), node);
			}
			parent = node;
		}
		Module1.Write(Module1.Left(head), first);
		Module1.Write(Module1.Right(head), parent);
		if (parent == head)
		{
			Module1.Write(Module1.Parent(head), head);
		}
		*(int*)((byte*)set + 8) = (int)head;
		*(int*)((byte*)set + 12) = sorted.Length;
		return set;
	}

	/// <summary>
	/// Reads a native vector of int vectors (20 bytes each).
	/// </summary>
	internal static int[][] IntRows(du* rows)
	{
		int first = *(int*)((byte*)rows + 4);
		int[][] result = new int[(*(int*)((byte*)rows + 8) - first) / 20][];
		for (int row = 0; row < result.Length; row++)
		{
			int* begin = ((int*)*(int*)((byte*)first + row * 20 + 4));
			result[row] = new int[((int*)*(int*)((byte*)first + row * 20 + 8)) - begin];
			for (int item = 0; item < result[row].Length; item++)
			{
				result[row][item] = begin[item];
			}
		}
		return result;
	}
}
