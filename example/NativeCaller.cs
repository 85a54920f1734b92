using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Agilent.CTD.Calibration;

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
		return (T*)Module1.AllocateMemory(size);
	}

	internal static NativeString* String(string text)
	{
		NativeString* value = Alloc<NativeString>(4u);
		fixed (char* chars = text)
		{
			Module1.Construct(value, chars);
		}
		return value;
	}

	internal static string Text(NativeString* value)
	{
		return new string(Module1.GetBuffer(value));
	}

	/// <summary>
	/// An empty 20-byte vector with its container proxy.
	/// </summary>
	internal static T* Vector<T>() where T : unmanaged
	{
		T* vector = Alloc<T>(20u);
		Module1.Construct((ContainerBase*)vector);
		return vector;
	}

	internal static StringVector* Strings(params string[] values)
	{
		StringVector* vector = Vector<StringVector>();
		Module1.ToNativeVector(values, vector);
		return vector;
	}

	internal static DoubleVector* Doubles(params double[] values)
	{
		DoubleVector* vector = Vector<DoubleVector>();
		Module1.AppendRange(values, vector);
		return vector;
	}

	/// <summary>
	/// A 4-byte slot holding a handle to target at +0.
	/// </summary>
	internal static T* Slot<T>(object target) where T : unmanaged
	{
		GcHandleSlot* slot = Alloc<GcHandleSlot>(4u);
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
		Module1.AllocHandle((GcHandleSlot*)(holder + 4));
		Module1.SetTarget((GcHandleSlot*)(holder + 4), target);
		return (T*)holder;
	}

	internal static object Target(void* slot)
	{
		return Module1.GetTarget((GcHandleSlot*)slot);
	}

	internal static ErrorConditionRef* Error(string message)
	{
		return Holder<ErrorConditionRef>(new ErrorCondition(message, ErrorEnumeration.RuntimeError, "NativeCaller"));
	}

	internal static ErrorConditionRefVector* Errors(params string[] messages)
	{
		ErrorConditionRefVector* list = Vector<ErrorConditionRefVector>();
		foreach (string message in messages)
		{
			ErrorConditionRef* error = Error(message);
			Module1.PushBack(list, error);
			Module1.Destroy(error);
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
		Module1.Construct((ContainerBase*)set);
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
				Module1.Construct(Module1.Value(node), chars);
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
	internal static int[][] IntRows(IntMatrix* rows)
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
