/*
 * Two groups of helpers live here. The first group lets native callers read and write settings on
 * the shared CalKitManager through a pointer to a GC handle slot. Each of those wrappers turns a
 * thrown exception into a false or zero result, and logs any exception that is not an
 * ErrorCondition into the manager's error list. The second group works on raw 32-bit native
 * containers by fixed byte offsets. A vector keeps a proxy word at 0 and first, last and end
 * pointers at 4, 8 and 12, and iterators built by Begin and End copy the proxy, zero offset 4 and
 * store a position at offset 8. Tidy, MoveFrom and Assign must leave every container with zeroed
 * pointers so later frees and size checks stay consistent.
 */
using Agilent.CTD.Calibration;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Security;
using System.Security.AccessControl;
using System.Security.Permissions;
using System.Timers;

internal partial class Module1
{
	/// <summary>
	/// Resolves the handle slot to the CalKitManager and sets the property, returning true on
	/// success. On any exception it returns false. Exceptions that are not ErrorCondition are first
	/// logged as a runtime error tagged with the setter's name, while ErrorCondition exceptions are
	/// passed over without adding a new entry here.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool SetAllowXMLSaveOfECalKits(CalKitManagerRef* manager, [MarshalAs(UnmanagedType.U1)] bool value)
	{
		try
		{
			((CalKitManager)GetTarget((GcHandleSlot*)manager)).AllowXMLSaveOfECalKits = value;
			return true;
		}
		catch (Exception ex)
		{
			if (!(ex is ErrorCondition))
			{
				((CalKitManager)GetTarget((GcHandleSlot*)manager)).ErrorReporter.Errors.AddError(new ErrorCondition("Unexpected error: " + ex.Message, ErrorEnumeration.RuntimeError, "CalKitManager.AllowXMLSaveOfECalKits.set"));
			}
			return false;
		}
	}

	/// <summary>
	/// Lazily builds one native slot holding a handle to the object from CalKitManager.GetInstance,
	/// caches it in CalKitManagerSlot and returns that same slot on later calls. Any exception is
	/// swallowed and yields null.
	/// </summary>
	internal unsafe static CalKitManagerRef* GetCalKitManagerInstance()
	{
		try
		{
			if (CalKitManagerSlot == null)
			{
				// Four bytes hold the single 32-bit handle word that Construct writes into the
				// block.
				CalKitManagerRef* memory = (CalKitManagerRef*)AllocateMemory(4u);
				CalKitManagerRef* created;
				bool success = false;
				// success becomes true only after Construct returns, so the finally block frees
				// the raw block exactly when construction threw. This way a failed construction
				// does not leak the allocation.
				try
				{
					if (memory != null)
					{
						created = Construct(memory, CalKitManager.GetInstance());
					}
					else
					{
						// When allocation fails, the cached slot stays null, so the next call
						// tries to allocate again.
						created = null;
					}
					success = true;
				}
				finally
				{
					if (!success)
					{
						FreeMemory(memory);
					}
				}
				CalKitManagerSlot = created;
			}
			return CalKitManagerSlot;
		}
		catch (Exception)
		{
		}
		return null;
	}

	/// <summary>
	/// The two link words are cleared first so the target starts out unattached. AdoptIterator then
	/// copies the source's container link, and after that the position word at offset 8 is copied.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	internal unsafe static CheckedIterator* CopyConstruct(CheckedIterator* target, CheckedIterator* source)
	{
		*(int*)target = 0;
		*(int*)((byte*)target + 4) = 0;
		AdoptIterator((IteratorBase*)target, (IteratorBase*)source);
		*(int*)((byte*)target + 8) = *(int*)((byte*)source + 8);
		return target;
	}

	/// <summary>
	/// The iterator owns nothing, so there is nothing to release.
	/// </summary>
	internal unsafe static void DestroyIterator(CheckedIterator* iterator)
	{
	}

	/// <summary>
	/// On failure this returns 0, which callers cannot tell apart from a real maximum of 0. The
	/// error list is the only way to tell the two apart.
	/// </summary>
	internal unsafe static int GetMaximumIDNumberForStandards(CalKitManagerRef* manager)
	{
		try
		{
			return ((CalKitManager)GetTarget((GcHandleSlot*)manager)).MaximumIDNumberForStandards;
		}
		catch (Exception ex)
		{
			if (!(ex is ErrorCondition))
			{
				((CalKitManager)GetTarget((GcHandleSlot*)manager)).ErrorReporter.Errors.AddError(new ErrorCondition("Unexpected error: " + ex.Message, ErrorEnumeration.RuntimeError, "CalKitManager.MaximumIDNumberForStandards.get"));
			}
			return 0;
		}
	}

	/// <summary>
	/// Same pattern as the other setters: true on success, false on any exception, and
	/// non-ErrorCondition exceptions are logged with the setter name.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool SetMaximumIDNumberForStandards(CalKitManagerRef* manager, int value)
	{
		try
		{
			((CalKitManager)GetTarget((GcHandleSlot*)manager)).MaximumIDNumberForStandards = value;
			return true;
		}
		catch (Exception ex)
		{
			if (!(ex is ErrorCondition))
			{
				ErrorCondition errorCondition = new ErrorCondition("Unexpected error: " + ex.Message, ErrorEnumeration.RuntimeError, "CalKitManager.MaximumIDNumberForStandards.set");
				((CalKitManager)GetTarget((GcHandleSlot*)manager)).ErrorReporter.Errors.AddError(errorCondition);
			}
			return false;
		}
	}

	/// <summary>
	/// Same layout and steps as the CheckedIterator copy: clear offsets 0 and 4, adopt the source
	/// link, then copy the position at offset 8.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	internal unsafe static CheckedConstIterator* CopyConstruct(CheckedConstIterator* target, CheckedConstIterator* source)
	{
		*(int*)target = 0;
		*(int*)((byte*)target + 4) = 0;
		AdoptIterator((IteratorBase*)target, (IteratorBase*)source);
		*(int*)((byte*)target + 8) = *(int*)((byte*)source + 8);
		return target;
	}

	internal unsafe static void DestroyIterator(CheckedConstIterator* iterator)
	{
	}

	/// <summary>
	/// Same three steps as the other iterator copies, applied to the list iterator.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	internal unsafe static CheckedListIterator* CopyConstruct(CheckedListIterator* target, CheckedListIterator* source)
	{
		*(int*)target = 0;
		*(int*)((byte*)target + 4) = 0;
		AdoptIterator((IteratorBase*)target, (IteratorBase*)source);
		*(int*)((byte*)target + 8) = *(int*)((byte*)source + 8);
		return target;
	}

	internal unsafe static void DestroyIterator(CheckedListIterator* iterator)
	{
	}

	/// <summary>
	/// Returns false on failure, so a false result may mean either the property is off or the read
	/// threw.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool GetCalKitsKeyedWithVersionNumber(CalKitManagerRef* manager)
	{
		try
		{
			return ((CalKitManager)GetTarget((GcHandleSlot*)manager)).CalKitsKeyedWithVersionNumber;
		}
		catch (Exception ex)
		{
			if (!(ex is ErrorCondition))
			{
				((CalKitManager)GetTarget((GcHandleSlot*)manager)).ErrorReporter.Errors.AddError(new ErrorCondition("Unexpected error: " + ex.Message, ErrorEnumeration.RuntimeError, "CalKitManager.CalKitsKeyedWithVersionNumber.get"));
			}
			return false;
		}
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool SetCalKitsKeyedWithVersionNumber(CalKitManagerRef* manager, [MarshalAs(UnmanagedType.U1)] bool value)
	{
		try
		{
			((CalKitManager)GetTarget((GcHandleSlot*)manager)).CalKitsKeyedWithVersionNumber = value;
			return true;
		}
		catch (Exception ex)
		{
			if (!(ex is ErrorCondition))
			{
				((CalKitManager)GetTarget((GcHandleSlot*)manager)).ErrorReporter.Errors.AddError(new ErrorCondition("Unexpected error: " + ex.Message, ErrorEnumeration.RuntimeError, "CalKitManager.CalKitsKeyedWithVersionNumber.set"));
			}
			return false;
		}
	}

	/// <summary>
	/// A StringSetEntry has the same layout as a StringTree, so destroying the entry tears down its
	/// whole tree.
	/// </summary>
	internal unsafe static void Destroy(StringSetEntry* entry)
	{
		DestroyTree((StringTree*)entry);
	}

	/// <summary>
	/// A NativeComplex is two doubles: the first at offset 0 and the second at offset 8, which
	/// makes 16 bytes per element.
	/// </summary>
	internal unsafe static double First(NativeComplex* pair)
	{
		return *(double*)pair;
	}

	internal unsafe static double Second(NativeComplex* pair)
	{
		return *(double*)((byte*)pair + 8);
	}

	/// <summary>
	/// Move-assignment. The self-assignment guard matters because Tidy would otherwise free the
	/// storage it is about to take. Tidy destroys the target's strings, the proxies are swapped,
	/// and the three pointers are taken over. The source is then zeroed so it no longer owns the
	/// block.
	/// </summary>
	internal unsafe static StringVector* Assign(StringVector* target, StringVector* source)
	{
		if (target != source)
		{
			Tidy(target);
			SwapContainerProxy((ContainerBase*)target, (ContainerBase*)source);
			*(int*)((byte*)target + 4) = *(int*)((byte*)source + 4);
			*(int*)((byte*)target + 8) = *(int*)((byte*)source + 8);
			*(int*)((byte*)target + 12) = *(int*)((byte*)source + 12);
			*(int*)((byte*)source + 4) = 0;
			*(int*)((byte*)source + 8) = 0;
			*(int*)((byte*)source + 12) = 0;
		}
		return target;
	}

	/// <summary>
	/// Appends a copy of value, which occupies 4 bytes per element. If value points into this
	/// vector's own storage, ReserveAdditional may move that storage. So the element's index is
	/// recorded first and its address is recomputed after growth. For example, with first at 0x1000
	/// and value at 0x1008, the index is 2, and the copy is read from newFirst + 8.
	/// </summary>
	internal unsafe static void PushBack(StringVector* vector, NativeString* value)
	{
		uint last = (uint)*(int*)((byte*)vector + 8);
		// Unsigned test of first <= value < last, which means value is a live element of this
		// vector.
		bool inside = (uint)value < last && (uint)*(int*)((byte*)vector + 4) <= (uint)value;
		if (inside)
		{
			int index = ((int)value - *(int*)((byte*)vector + 4)) >> 2;
			// last equal to end means the storage is full, so room for one more element is
			// reserved before writing at last.
			if ((int)last == *(int*)((byte*)vector + 12))
			{
				ReserveAdditional(vector, 1u);
			}
			NativeString* element = (NativeString*)(index * 4 + *(int*)((byte*)vector + 4));
			NativeString* target = (NativeString*)*(int*)((byte*)vector + 8);
			bool success = false;
			try
			{
				// Copy-constructs in place at the old or grown last pointer. If the copy throws,
				// FreePlacement runs and last is not advanced.
				if (target != null)
				{
					CopyConstruct(target, element);
				}
				success = true;
			}
			finally
			{
				if (!success)
				{
					FreePlacement(target, target);
				}
			}
			*(int*)((byte*)vector + 8) = *(int*)((byte*)vector + 8) + 4;
		}
		else
		{
			// Same capacity check as above. Here value lies outside the storage, so its address
			// stays valid after growth.
			if ((int)last == *(int*)((byte*)vector + 12))
			{
				ReserveAdditional(vector, 1u);
			}
			NativeString* target = (NativeString*)*(int*)((byte*)vector + 8);
			bool success = false;
			try
			{
				if (target != null)
				{
					CopyConstruct(target, value);
				}
				success = true;
			}
			finally
			{
				if (!success)
				{
					FreePlacement(target, target);
				}
			}
			*(int*)((byte*)vector + 8) = *(int*)((byte*)vector + 8) + 4;
		}
	}

	/// <summary>
	/// Builds an iterator at the first element. Offset 0 gets the container's proxy word, offset 4
	/// is zeroed, and offset 8 holds the position. The other Begin and End helpers follow the same
	/// pattern, with End using the last pointer, which is one past the final element.
	/// </summary>
	internal unsafe static StringVectorIterator* Begin(StringVector* vector, StringVectorIterator* result)
	{
		int first = *(int*)((byte*)vector + 4);
		*(int*)((byte*)result + 4) = 0;
		*(int*)((byte*)result + 8) = first;
		*(int*)result = *(int*)vector;
		return result;
	}

	internal unsafe static ComplexVectorIterator* Begin(ComplexVector* vector, ComplexVectorIterator* result)
	{
		int first = *(int*)((byte*)vector + 4);
		*(int*)((byte*)result + 4) = 0;
		*(int*)((byte*)result + 8) = first;
		*(int*)result = *(int*)vector;
		return result;
	}

	internal unsafe static ComplexVectorIterator* End(ComplexVector* vector, ComplexVectorIterator* result)
	{
		int last = *(int*)((byte*)vector + 8);
		*(int*)((byte*)result + 4) = 0;
		*(int*)((byte*)result + 8) = last;
		*(int*)result = *(int*)vector;
		return result;
	}

	internal unsafe static uint Size(ComplexVector* vector)
	{
		// Element count is the byte span divided by 16 using a shift. For example, a span of 48
		// bytes gives 3 complex values.
		return (uint)(*(int*)((byte*)vector + 8) - *(int*)((byte*)vector + 4) >> 4);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool NotEqual(ComplexVectorIterator* left, ComplexVectorIterator* right)
	{
		// Defined as the negation of the matching Equal overload. The other NotEqual helpers do
		// the same for their iterator types.
		return !Equal(left, right);
	}

	/// <summary>
	/// Delegates to MoveFrom, which carries the self-assignment guard.
	/// </summary>
	internal unsafe static DoubleVector* Assign(DoubleVector* target, DoubleVector* source)
	{
		MoveFrom(target, source);
		return target;
	}

	/// <summary>
	/// Move-assignment for a vector of rows. Tidy releases every row of the target before the
	/// source's pointers are taken over and zeroed.
	/// </summary>
	internal unsafe static DoubleMatrix* Assign(DoubleMatrix* target, DoubleMatrix* source)
	{
		if (target != source)
		{
			Tidy(target);
			SwapContainerProxy((ContainerBase*)target, (ContainerBase*)source);
			*(int*)((byte*)target + 4) = *(int*)((byte*)source + 4);
			*(int*)((byte*)target + 8) = *(int*)((byte*)source + 8);
			*(int*)((byte*)target + 12) = *(int*)((byte*)source + 12);
			*(int*)((byte*)source + 4) = 0;
			*(int*)((byte*)source + 8) = 0;
			*(int*)((byte*)source + 12) = 0;
		}
		return target;
	}

	internal unsafe static DoubleMatrixIterator* Begin(DoubleMatrix* matrix, DoubleMatrixIterator* result)
	{
		int first = *(int*)((byte*)matrix + 4);
		*(int*)((byte*)result + 4) = 0;
		*(int*)((byte*)result + 8) = first;
		*(int*)result = *(int*)matrix;
		return result;
	}

	internal unsafe static DoubleMatrixIterator* End(DoubleMatrix* matrix, DoubleMatrixIterator* result)
	{
		int last = *(int*)((byte*)matrix + 8);
		*(int*)((byte*)result + 4) = 0;
		*(int*)((byte*)result + 8) = last;
		*(int*)result = *(int*)matrix;
		return result;
	}

	/// <summary>
	/// Each row is a 20-byte DoubleVector, so the count is the byte span divided by 20. For
	/// example, 100 bytes gives 5 rows.
	/// </summary>
	internal unsafe static uint Size(DoubleMatrix* matrix)
	{
		return (uint)((*(int*)((byte*)matrix + 8) - *(int*)((byte*)matrix + 4)) / 20);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool NotEqual(DoubleMatrixIterator* left, DoubleMatrixIterator* right)
	{
		return !Equal(left, right);
	}

	/// <summary>
	/// True when first equals last, which also covers a vector that never allocated, since both
	/// pointers are then 0.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsEmpty(ByteVector* vector)
	{
		return *(int*)((byte*)vector + 4) == *(int*)((byte*)vector + 8);
	}

	/// <summary>
	/// Bounds-checks index against last minus first as unsigned values, so an index past the end
	/// goes to HandleInvalidIndex. Elements are single bytes, so the address is first + index.
	/// </summary>
	internal unsafe static byte* At(ByteVector* vector, uint index)
	{
		uint first = (uint)*(int*)((byte*)vector + 4);
		if (index >= (uint)(*(int*)((byte*)vector + 8) - (int)first))
		{
			HandleInvalidIndex();
		}
		return (byte*)(first + index);
	}

	/// <summary>
	/// Same unsigned bounds check as At, used for read-only access.
	/// </summary>
	internal unsafe static byte* ConstAt(ByteVector* vector, uint index)
	{
		uint first = (uint)*(int*)((byte*)vector + 4);
		if (index >= (uint)(*(int*)((byte*)vector + 8) - (int)first))
		{
			HandleInvalidIndex();
		}
		return (byte*)(first + index);
	}

	/// <summary>
	/// A set's end position is its head node, which is stored at offset 8.
	/// </summary>
	internal unsafe static StringSetIterator* End(StringSet* set, StringSetIterator* result)
	{
		int head = *(int*)((byte*)set + 8);
		*(int*)((byte*)result + 4) = 0;
		*(int*)((byte*)result + 8) = head;
		*(int*)result = *(int*)set;
		return result;
	}

	internal unsafe static uint Size(StringSet* set)
	{
		// Reads the element count stored at offset 12 instead of walking the tree.
		return (uint)*(int*)((byte*)set + 12);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool NotEqual(CheckedIterator* left, CheckedIterator* right)
	{
		return !Equal(left, right);
	}

	internal unsafe static ByteVectorListIterator* Begin(ByteVectorList* list, ByteVectorListIterator* result)
	{
		int first = *(int*)((byte*)list + 4);
		*(int*)((byte*)result + 4) = 0;
		*(int*)((byte*)result + 8) = first;
		*(int*)result = *(int*)list;
		return result;
	}

	/// <summary>
	/// Elements are 20-byte ByteVectors. For example, index 3 checks 3 &lt; span/20 and then
	/// returns first + 60.
	/// </summary>
	internal unsafe static ByteVector* ConstAt(ByteVectorList* list, uint index)
	{
		int first = *(int*)((byte*)list + 4);
		if (index >= (uint)((*(int*)((byte*)list + 8) - first) / 20))
		{
			HandleInvalidIndex();
		}
		return (ByteVector*)((int)(index * 20u) + first);
	}

	internal unsafe static StringSetEntryIterator* Begin(StringSetEntryVector* vector, StringSetEntryIterator* result)
	{
		int first = *(int*)((byte*)vector + 4);
		*(int*)((byte*)result + 4) = 0;
		*(int*)((byte*)result + 8) = first;
		*(int*)result = *(int*)vector;
		return result;
	}

	internal unsafe static StringSetEntryIterator* End(StringSetEntryVector* vector, StringSetEntryIterator* result)
	{
		int last = *(int*)((byte*)vector + 8);
		*(int*)((byte*)result + 4) = 0;
		*(int*)((byte*)result + 8) = last;
		*(int*)result = *(int*)vector;
		return result;
	}

	/// <summary>
	/// An entry is copied by copying its whole tree.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	internal unsafe static StringSetEntry* CopyConstruct(StringSetEntry* target, StringSetEntry* source)
	{
		CopyTree((StringTree*)target, (StringTree*)source);
		return target;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool NotEqual(StringSetEntryIterator* left, StringSetEntryIterator* right)
	{
		return !Equal(left, right);
	}

	internal unsafe static void DestroyIterator(DoubleConstIterator* iterator)
	{
	}

	internal unsafe static void DestroyIterator(AuxIterator* iterator)
	{
	}

	internal unsafe static void Destroy(AuxHelper* helper)
	{
	}

	/// <summary>
	/// Unlike CopyConstruct, this does not clear offsets 0 and 4 first, because the target is
	/// already a live iterator whose link AdoptIterator replaces.
	/// </summary>
	internal unsafe static CheckedIterator* Assign(CheckedIterator* target, CheckedIterator* source)
	{
		AdoptIterator((IteratorBase*)target, (IteratorBase*)source);
		*(int*)((byte*)target + 8) = *(int*)((byte*)source + 8);
		return target;
	}

	internal unsafe static StringVectorIterator* End(StringVector* vector, StringVectorIterator* result)
	{
		int last = *(int*)((byte*)vector + 8);
		*(int*)((byte*)result + 4) = 0;
		*(int*)((byte*)result + 8) = last;
		*(int*)result = *(int*)vector;
		return result;
	}

	/// <summary>
	/// If storage exists, it detaches outstanding iterators with OrphanAll, destroys each 4-byte
	/// string from first up to last, and frees the block. The three pointers are zeroed in every
	/// case, so an empty vector ends in the same state.
	/// </summary>
	internal unsafe static void Tidy(StringVector* vector)
	{
		if (*(int*)((byte*)vector + 4) != 0)
		{
			OrphanAll((ContainerBase*)vector);
			NativeString* last = (NativeString*)*(int*)((byte*)vector + 8);
			NativeString* item = (NativeString*)*(int*)((byte*)vector + 4);
			while (item != last)
			{
				Destroy(item);
				item = (NativeString*)((byte*)item + 4);
			}
			FreeMemory((void*)*(int*)((byte*)vector + 4));
		}
		*(int*)((byte*)vector + 4) = 0;
		*(int*)((byte*)vector + 8) = 0;
		*(int*)((byte*)vector + 12) = 0;
	}

	internal unsafe static ComplexVectorConstIterator* Begin(ComplexVector* vector, ComplexVectorConstIterator* result)
	{
		int first = *(int*)((byte*)vector + 4);
		*(int*)((byte*)result + 4) = 0;
		*(int*)((byte*)result + 8) = first;
		*(int*)result = *(int*)vector;
		return result;
	}

	internal unsafe static ComplexVectorConstIterator* End(ComplexVector* vector, ComplexVectorConstIterator* result)
	{
		int last = *(int*)((byte*)vector + 8);
		*(int*)((byte*)result + 4) = 0;
		*(int*)((byte*)result + 8) = last;
		*(int*)result = *(int*)vector;
		return result;
	}

	/// <summary>
	/// Doubles need no per-element destruction, so the target's block is simply freed before it
	/// takes over the source's proxy and pointers. The source is left empty.
	/// </summary>
	internal unsafe static void MoveFrom(DoubleVector* target, DoubleVector* source)
	{
		if (target != source)
		{
			if (*(int*)((byte*)target + 4) != 0)
			{
				OrphanAll((ContainerBase*)target);
				FreeMemory((void*)*(int*)((byte*)target + 4));
			}
			*(int*)((byte*)target + 4) = 0;
			*(int*)((byte*)target + 8) = 0;
			*(int*)((byte*)target + 12) = 0;
			SwapContainerProxy((ContainerBase*)target, (ContainerBase*)source);
			*(int*)((byte*)target + 4) = *(int*)((byte*)source + 4);
			*(int*)((byte*)target + 8) = *(int*)((byte*)source + 8);
			*(int*)((byte*)target + 12) = *(int*)((byte*)source + 12);
			*(int*)((byte*)source + 4) = 0;
			*(int*)((byte*)source + 8) = 0;
			*(int*)((byte*)source + 12) = 0;
		}
	}

	internal unsafe static DoubleIterator* Begin(DoubleVector* vector, DoubleIterator* result)
	{
		int first = *(int*)((byte*)vector + 4);
		*(int*)((byte*)result + 4) = 0;
		*(int*)((byte*)result + 8) = first;
		*(int*)result = *(int*)vector;
		return result;
	}

	internal unsafe static DoubleConstIterator* Begin(DoubleVector* vector, DoubleConstIterator* result)
	{
		int first = *(int*)((byte*)vector + 4);
		*(int*)((byte*)result + 4) = 0;
		*(int*)((byte*)result + 8) = first;
		*(int*)result = *(int*)vector;
		return result;
	}

	internal unsafe static DoubleIterator* End(DoubleVector* vector, DoubleIterator* result)
	{
		int last = *(int*)((byte*)vector + 8);
		*(int*)((byte*)result + 4) = 0;
		*(int*)((byte*)result + 8) = last;
		*(int*)result = *(int*)vector;
		return result;
	}

	internal unsafe static DoubleConstIterator* End(DoubleVector* vector, DoubleConstIterator* result)
	{
		int last = *(int*)((byte*)vector + 8);
		*(int*)((byte*)result + 4) = 0;
		*(int*)((byte*)result + 8) = last;
		*(int*)result = *(int*)vector;
		return result;
	}

	internal unsafe static uint Size(DoubleVector* vector)
	{
		return (uint)(*(int*)((byte*)vector + 8) - *(int*)((byte*)vector + 4) >> 3);
	}

	/// <summary>
	/// Same as the string Tidy but without per-element destruction, since each element is an 8-byte
	/// double.
	/// </summary>
	internal unsafe static void Tidy(DoubleVector* vector)
	{
		if (*(int*)((byte*)vector + 4) != 0)
		{
			OrphanAll((ContainerBase*)vector);
			FreeMemory((void*)*(int*)((byte*)vector + 4));
		}
		*(int*)((byte*)vector + 4) = 0;
		*(int*)((byte*)vector + 8) = 0;
		*(int*)((byte*)vector + 12) = 0;
	}

	internal unsafe static DoubleMatrixConstIterator* Begin(DoubleMatrix* matrix, DoubleMatrixConstIterator* result)
	{
		int first = *(int*)((byte*)matrix + 4);
		*(int*)((byte*)result + 4) = 0;
		*(int*)((byte*)result + 8) = first;
		*(int*)result = *(int*)matrix;
		return result;
	}

	internal unsafe static DoubleMatrixConstIterator* End(DoubleMatrix* matrix, DoubleMatrixConstIterator* result)
	{
		int last = *(int*)((byte*)matrix + 8);
		*(int*)((byte*)result + 4) = 0;
		*(int*)((byte*)result + 8) = last;
		*(int*)result = *(int*)matrix;
		return result;
	}

	/// <summary>
	/// Every 20-byte row is tidied first so each row's own block is freed before the outer array
	/// goes.
	/// </summary>
	internal unsafe static void Tidy(DoubleMatrix* matrix)
	{
		if (*(int*)((byte*)matrix + 4) != 0)
		{
			OrphanAll((ContainerBase*)matrix);
			DoubleVector* last = (DoubleVector*)*(int*)((byte*)matrix + 8);
			DoubleVector* row = (DoubleVector*)*(int*)((byte*)matrix + 4);
			while (row != last)
			{
				Tidy(row);
				row = (DoubleVector*)((byte*)row + 20);
			}
			FreeMemory((void*)*(int*)((byte*)matrix + 4));
		}
		*(int*)((byte*)matrix + 4) = 0;
		*(int*)((byte*)matrix + 8) = 0;
		*(int*)((byte*)matrix + 12) = 0;
	}

	/// <summary>
	/// Same move steps as the double version, for 4-byte ints.
	/// </summary>
	internal unsafe static void MoveFrom(IntVector* target, IntVector* source)
	{
		if (target != source)
		{
			if (*(int*)((byte*)target + 4) != 0)
			{
				OrphanAll((ContainerBase*)target);
				FreeMemory((void*)*(int*)((byte*)target + 4));
			}
			*(int*)((byte*)target + 4) = 0;
			*(int*)((byte*)target + 8) = 0;
			*(int*)((byte*)target + 12) = 0;
			SwapContainerProxy((ContainerBase*)target, (ContainerBase*)source);
			*(int*)((byte*)target + 4) = *(int*)((byte*)source + 4);
			*(int*)((byte*)target + 8) = *(int*)((byte*)source + 8);
			*(int*)((byte*)target + 12) = *(int*)((byte*)source + 12);
			*(int*)((byte*)source + 4) = 0;
			*(int*)((byte*)source + 8) = 0;
			*(int*)((byte*)source + 12) = 0;
		}
	}

	internal unsafe static IntIterator* Begin(IntVector* vector, IntIterator* result)
	{
		int first = *(int*)((byte*)vector + 4);
		*(int*)((byte*)result + 4) = 0;
		*(int*)((byte*)result + 8) = first;
		*(int*)result = *(int*)vector;
		return result;
	}

	internal unsafe static IntIterator* End(IntVector* vector, IntIterator* result)
	{
		int last = *(int*)((byte*)vector + 8);
		*(int*)((byte*)result + 4) = 0;
		*(int*)((byte*)result + 8) = last;
		*(int*)result = *(int*)vector;
		return result;
	}

	internal unsafe static void Tidy(IntVector* vector)
	{
		if (*(int*)((byte*)vector + 4) != 0)
		{
			OrphanAll((ContainerBase*)vector);
			FreeMemory((void*)*(int*)((byte*)vector + 4));
		}
		*(int*)((byte*)vector + 4) = 0;
		*(int*)((byte*)vector + 8) = 0;
		*(int*)((byte*)vector + 12) = 0;
	}

	internal unsafe static ByteIterator* Begin(ByteVector* vector, ByteIterator* result)
	{
		int first = *(int*)((byte*)vector + 4);
		*(int*)((byte*)result + 4) = 0;
		*(int*)((byte*)result + 8) = first;
		*(int*)result = *(int*)vector;
		return result;
	}

	internal unsafe static ByteIterator* End(ByteVector* vector, ByteIterator* result)
	{
		int last = *(int*)((byte*)vector + 8);
		*(int*)((byte*)result + 4) = 0;
		*(int*)((byte*)result + 8) = last;
		*(int*)result = *(int*)vector;
		return result;
	}

	/// <summary>
	/// The head node sits at offset 8, and its right slot (node offset 8) is used as the rightmost
	/// link.
	/// </summary>
	internal unsafe static StringSetBase.Node** Rightmost(StringSet* set)
	{
		return (StringSetBase.Node**)(*(int*)((byte*)set + 8) + 8);
	}

	/// <summary>
	/// The head node's parent slot (node offset 4) is used as the root link.
	/// </summary>
	internal unsafe static StringSetBase.Node** Root(StringSet* set)
	{
		return (StringSetBase.Node**)(*(int*)((byte*)set + 8) + 4);
	}

	/// <summary>
	/// In set nodes the nil flag sits at byte 21, while the value sits at offset 12.
	/// </summary>
	internal unsafe static sbyte* IsNil(StringSetBase.Node* node)
	{
		return (sbyte*)((byte*)node + 21);
	}

	internal unsafe static NativeString* Value(StringSetBase.Node* node)
	{
		return (NativeString*)((byte*)node + 12);
	}

	/// <summary>
	/// True when left compares below the character buffer of right, giving a strict less-than
	/// ordering.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool Less(StringLess* comparer, NativeString* left, NativeString* right)
	{
		return Compare(left, GetBuffer(right)) < 0;
	}

	/// <summary>
	/// The node pointer is the iterator's position word at offset 8.
	/// </summary>
	internal unsafe static StringSetBase.Node* GetNode(StringSetConstIterator* iterator)
	{
		return (StringSetBase.Node*)*(int*)((byte*)iterator + 8);
	}

	internal unsafe static ByteVectorListIterator* End(ByteVectorList* list, ByteVectorListIterator* result)
	{
		int last = *(int*)((byte*)list + 8);
		*(int*)((byte*)result + 4) = 0;
		*(int*)((byte*)result + 8) = last;
		*(int*)result = *(int*)list;
		return result;
	}

	/// <summary>
	/// Entries own trees, so DestroyRange destroys each one using the allocator at offset 16 before
	/// the block is freed.
	/// </summary>
	internal unsafe static void Tidy(StringSetEntryVector* vector)
	{
		if (*(int*)((byte*)vector + 4) != 0)
		{
			OrphanAll((ContainerBase*)vector);
			IteratorTag tag = default(IteratorTag);
			DestroyRange((StringSetEntry*)*(int*)((byte*)vector + 4), (StringSetEntry*)*(int*)((byte*)vector + 8), (StringSetEntryAllocator*)((byte*)vector + 16), tag);
			FreeMemory((void*)*(int*)((byte*)vector + 4));
		}
		*(int*)((byte*)vector + 4) = 0;
		*(int*)((byte*)vector + 8) = 0;
		*(int*)((byte*)vector + 12) = 0;
	}

	internal unsafe static void DestroyIterator(StringTreeIterator* iterator)
	{
	}

	/// <summary>
	/// Current capacity is (end - first) / 4, and the result grows it by half. If capacity plus
	/// half would pass 1073741823, the most 4-byte elements 32 bits can address, grown becomes 0
	/// and requested wins. For example, capacity 10 gives 15, but a request for 20 gives 20. An
	/// empty vector always gets exactly the requested count.
	/// </summary>
	internal unsafe static uint CalculateGrowth(StringVector* vector, uint requested)
	{
		uint capacity = (uint)(*(int*)((byte*)vector + 12) - *(int*)((byte*)vector + 4) >> 2);
		uint half = capacity >> 1;
		uint grown = (1073741823u - half < capacity) ? 0u : half + capacity;
		return (grown < requested) ? requested : grown;
	}

	/// <summary>
	/// The allocator and count are ignored, and the block is just passed to FreeMemory. The other
	/// Deallocate overloads do the same.
	/// </summary>
	internal unsafe static void Deallocate(StringAllocator* allocator, NativeString* memory, uint count)
	{
		FreeMemory(memory);
	}

	/// <summary>
	/// Same 1.5x rule for 16-byte complex elements, capped at 268435455 elements.
	/// </summary>
	internal unsafe static uint CalculateGrowth(ComplexVector* vector, uint requested)
	{
		uint capacity = (uint)(*(int*)((byte*)vector + 12) - *(int*)((byte*)vector + 4) >> 4);
		uint half = capacity >> 1;
		uint grown = (268435455u - half < capacity) ? 0u : half + capacity;
		return (grown < requested) ? requested : grown;
	}

	internal unsafe static void Deallocate(DoubleAllocator* allocator, double* memory, uint count)
	{
		FreeMemory(memory);
	}

	internal unsafe static void Deallocate(DoubleVectorAllocator* allocator, DoubleVector* memory, uint count)
	{
		FreeMemory(memory);
	}

	internal unsafe static void Deallocate(IntAllocator* allocator, int* memory, uint count)
	{
		FreeMemory(memory);
	}

	/// <summary>
	/// Set node links: left at 0, parent at 4, right at 8.
	/// </summary>
	internal unsafe static StringSetBase.Node** Left(StringSetBase.Node* node)
	{
		return (StringSetBase.Node**)node;
	}

	internal unsafe static StringSetBase.Node** Parent(StringSetBase.Node* node)
	{
		return (StringSetBase.Node**)((byte*)node + 4);
	}

	internal unsafe static StringSetBase.Node** Right(StringSetBase.Node* node)
	{
		return (StringSetBase.Node**)((byte*)node + 8);
	}

	internal unsafe static void Deallocate(StringSetNodeAllocator* allocator, StringSetBase.Node* memory, uint count)
	{
		FreeMemory(memory);
	}

	/// <summary>
	/// Same growth rule for 20-byte elements, capped at 214748364, which is 4294967295 / 20 rounded
	/// down.
	/// </summary>
	internal unsafe static uint CalculateGrowth(ByteVectorList* list, uint requested)
	{
		uint capacity = (uint)((*(int*)((byte*)list + 12) - *(int*)((byte*)list + 4)) / 20);
		uint half = capacity >> 1;
		uint grown = (214748364u - half < capacity) ? 0u : half + capacity;
		return (grown < requested) ? requested : grown;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool NotEqual(CheckedListIterator* left, CheckedListIterator* right)
	{
		return !Equal(left, right);
	}

	internal unsafe static uint CalculateGrowth(StringSetEntryVector* vector, uint requested)
	{
		uint capacity = (uint)((*(int*)((byte*)vector + 12) - *(int*)((byte*)vector + 4)) / 20);
		uint half = capacity >> 1;
		uint grown = (214748364u - half < capacity) ? 0u : half + capacity;
		return (grown < requested) ? requested : grown;
	}

	internal unsafe static void Deallocate(StringSetEntryAllocator* allocator, StringSetEntry* memory, uint count)
	{
		FreeMemory(memory);
	}

	/// <summary>
	/// As with the set, the tree's end position is its head node at offset 8.
	/// </summary>
	internal unsafe static StringTreeIterator* End(StringTree* tree, StringTreeIterator* result)
	{
		int head = *(int*)((byte*)tree + 8);
		*(int*)((byte*)result + 4) = 0;
		*(int*)((byte*)result + 8) = head;
		*(int*)result = *(int*)tree;
		return result;
	}

	internal unsafe static void Deallocate(StringTreeNodeAllocator* allocator, StringTreeBase.Node* memory, uint count)
	{
		FreeMemory(memory);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool NotEqual(DoubleConstIterator* left, DoubleConstIterator* right)
	{
		return !Equal(left, right);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool NotEqual(AuxIterator* left, AuxIterator* right)
	{
		return !Equal(left, right);
	}

	/// <summary>
	/// Forwards to the ContainerBase destroy, since the holder begins with that base.
	/// </summary>
	internal unsafe static void Destroy(ContainerHolder* holder)
	{
		Destroy((ContainerBase*)holder);
	}

	internal unsafe static void Deallocate(ComplexAllocator* allocator, NativeComplex* memory, uint count)
	{
		FreeMemory(memory);
	}

	internal unsafe static void Deallocate(ByteAllocator* allocator, byte* memory, uint count)
	{
		FreeMemory(memory);
	}

	internal unsafe static void Deallocate(ByteVectorAllocator* allocator, ByteVector* memory, uint count)
	{
		FreeMemory(memory);
	}

	internal unsafe static StringTreeBase.Node** Root(StringTree* tree)
	{
		return (StringTreeBase.Node**)(*(int*)((byte*)tree + 8) + 4);
	}

	/// <summary>
	/// In tree nodes the color byte sits at offset 16 and the nil flag at 17.
	/// </summary>
	internal unsafe static sbyte* Color(StringTreeBase.Node* node)
	{
		return (sbyte*)((byte*)node + 16);
	}

	internal unsafe static sbyte* IsNil(StringTreeBase.Node* node)
	{
		return (sbyte*)((byte*)node + 17);
	}

	internal unsafe static StringTreeBase.Node** Left(StringTreeBase.Node* node)
	{
		return (StringTreeBase.Node**)node;
	}

	internal unsafe static StringTreeBase.Node** Parent(StringTreeBase.Node* node)
	{
		return (StringTreeBase.Node**)((byte*)node + 4);
	}

	internal unsafe static StringTreeBase.Node** Right(StringTreeBase.Node* node)
	{
		return (StringTreeBase.Node**)((byte*)node + 8);
	}

	/// <summary>
	/// 1.5x growth for 8-byte doubles, capped at 536870911 elements.
	/// </summary>
	internal unsafe static uint CalculateGrowth(DoubleVector* vector, uint requested)
	{
		uint capacity = (uint)(*(int*)((byte*)vector + 12) - *(int*)((byte*)vector + 4) >> 3);
		uint half = capacity >> 1;
		uint grown = (536870911u - half < capacity) ? 0u : half + capacity;
		return (grown < requested) ? requested : grown;
	}

	/// <summary>
	/// Matrix rows are 20 bytes, so the cap is 214748364, as for the other 20-byte containers.
	/// </summary>
	internal unsafe static uint CalculateGrowth(DoubleMatrix* matrix, uint requested)
	{
		uint capacity = (uint)((*(int*)((byte*)matrix + 12) - *(int*)((byte*)matrix + 4)) / 20);
		uint half = capacity >> 1;
		uint grown = (214748364u - half < capacity) ? 0u : half + capacity;
		return (grown < requested) ? requested : grown;
	}

	internal unsafe static uint CalculateGrowth(IntVector* vector, uint requested)
	{
		uint capacity = (uint)(*(int*)((byte*)vector + 12) - *(int*)((byte*)vector + 4) >> 2);
		uint half = capacity >> 1;
		uint grown = (1073741823u - half < capacity) ? 0u : half + capacity;
		return (grown < requested) ? requested : grown;
	}

	/// <summary>
	/// Frees every node under node. Right subtrees are handled by recursion, while the left spine
	/// is walked in a loop, so recursion depth follows right links only. Each pass saves the left
	/// child, destroys the string at offset 12, frees the node and moves left, stopping at a node
	/// whose nil flag (byte 17) is set.
	/// </summary>
	internal unsafe static void EraseSubtree(StringTree* tree, StringTreeBase.Node* node)
	{
		StringTreeBase.Node* next = node;
		while (*(sbyte*)((byte*)node + 17) == 0)
		{
			EraseSubtree(tree, (StringTreeBase.Node*)*(int*)((byte*)next + 8));
			next = (StringTreeBase.Node*)*(int*)next;
			Destroy((NativeString*)((byte*)node + 12));
			FreeMemory(node);
			node = next;
		}
	}

	internal unsafe static NativeString* Value(StringTreeBase.Node* node)
	{
		return (NativeString*)((byte*)node + 12);
	}

	/// <summary>
	/// Builds a managed array with one string per 4-byte element, made from each element's buffer.
	/// An empty vector yields an empty array. The first pointer and count are re-read after each
	/// element.
	/// </summary>
	internal unsafe static string[] ToManagedArray(StringVector* vector)
	{
		int first = *(int*)((byte*)vector + 4);
		int count = *(int*)((byte*)vector + 8) - first >> 2;
		string[] result = new string[count];
		uint index = 0u;
		while (index < (uint)count)
		{
			NativeString* element = (NativeString*)((int)(index * 4u) + first);
			result[(int)index] = new string(GetBuffer(element));
			index++;
			first = *(int*)((byte*)vector + 4);
			count = *(int*)((byte*)vector + 8) - first >> 2;
		}
		return result;
	}

	internal unsafe static NativeString* AddressOf(NativeString* value)
	{
		return value;
	}

	/// <summary>
	/// Placement copy into target when it is non-null. If the copy throws, FreePlacement runs for
	/// that slot.
	/// </summary>
	internal unsafe static void Construct(StringAllocator* allocator, NativeString* target, NativeString* source)
	{
		NativeString* memory = target;
		bool success = false;
		try
		{
			if (target != null)
			{
				CopyConstruct(target, source);
			}
			success = true;
		}
		finally
		{
			if (!success)
			{
				FreePlacement(memory, target);
			}
		}
	}

	/// <summary>
	/// Copy-constructs each string in the range from first up to last into consecutive 4-byte slots
	/// at destination, and returns one past the last slot written. An empty range returns
	/// destination unchanged.
	/// </summary>
	internal unsafe static NativeString* CopyRange(NativeString* first, NativeString* last, NativeString* destination)
	{
		NativeString* target = destination;
		NativeString* current = first;
		while (current != last)
		{
			CopyConstruct(target, current);
			target = (NativeString*)((byte*)target + 4);
			current = (NativeString*)((byte*)current + 4);
		}
		return target;
	}

	/// <summary>
	/// The storage starts with the string, so the pointer is only reinterpreted.
	/// </summary>
	internal unsafe static NativeString* AsString(StringStorage* storage)
	{
		return (NativeString*)storage;
	}

	/// <summary>
	/// Passes the vector's allocator, stored at offset 16, to the general uninitialized copy.
	/// </summary>
	internal unsafe static NativeString* UninitializedCopy(StringVector* vector, NativeString* first, NativeString* last, NativeString* destination)
	{
		IteratorTag tag = default(IteratorTag);
		return UninitializedCopy(first, last, destination, (StringAllocator*)((byte*)vector + 16), 0, tag);
	}
}
