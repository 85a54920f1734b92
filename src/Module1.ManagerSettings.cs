/*
 * Connects native callers to a managed ErrorCorrectionManager and provides the native-layout
 * container helpers those calls use. Each manager wrapper gets the managed object from the handle
 * slot behind self with GetTarget, forwards its arguments and catches every exception; exceptions
 * that are not ErrorCondition are logged on the manager's ErrorReporter with a member tag, and
 * getters then return null or false. The container helpers read 32-bit layouts directly: a proxy
 * word at offset 0, then first, last and capacity-end pointers at 4, 8 and 12, with the element
 * size (4, 16, 20, 24, 80 or 360 bytes) as the stride.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using System.Reflection;
using Agilent.CTD.Calibration;
internal partial class Module1 {
	/// <summary>
	/// Native entry point that forwards index unchanged to the managed manager. Nothing is
	/// returned, so a caller can learn of a failure only from the manager's error list.
	/// </summary>
	unsafe internal static void RemoveCalStandardSelections(ErrorCorrectionManagerRef* self, int index) {
		try {
			((ErrorCorrectionManager) GetTarget((GcHandleSlot*)self)).RemoveCalStandardSelections(index);
		}
		catch (System.Exception ex) {
			{
				// Exceptions that are already ErrorCondition are swallowed here without being logged. Any other
				// exception is logged as RuntimeError and tagged with the member name, and is not rethrown to the
				// native caller.
				if (!(typeof(ErrorCondition)).IsAssignableFrom(ex.GetType())) {
					((ErrorCorrectionManager) GetTarget((GcHandleSlot*)self)).ErrorReporter.Errors.AddError(new ErrorCondition(("Unexpected error: " + ex.Message), ErrorEnumeration.RuntimeError, "ErrorCorrectionManager.RemoveCalStandardSelections"));
				}
			}
		}
	}
	/// <summary>
	/// Copies an 80-byte Record field by field in layout order: strings at 0 and 4, an int at 8, a
	/// byte at 12, an int vector at 16, a string vector at 36, an int at 56 and a record vector at
	/// 60. It returns self so that calls can chain.
	/// </summary>
	unsafe internal static ErrorCorrectionManagerRef.Record* Assign(ErrorCorrectionManagerRef.Record* self, ErrorCorrectionManagerRef.Record* other) {
		Assign((NativeString*)self, (NativeString*)other);
		// Each string takes 4 bytes here, the same stride the StringVector helpers use, so the
		// second string starts at offset 4.
		Assign((NativeString*)((IntPtr)self + 4), (NativeString*)((IntPtr)other + 4));
		*(int*)((IntPtr)self + 8) = *(int*)((IntPtr)other + 8);
		*(byte*)((IntPtr)self + 12) = *(byte*)((IntPtr)other + 12);
		// Offsets 16, 36 and 60 are 20 bytes apart, which is the size of one vector header in
		// these layouts (first, last and end after the proxy word, plus further fields).
		Assign((IntVector*)((IntPtr)self + 16), (IntVector*)((IntPtr)other + 16));
		// The string vector goes through CopyAssign below, which reuses self's existing storage
		// when it is large enough instead of always reallocating.
		CopyAssign((StringVector*)((IntPtr)self + 36), (StringVector*)((IntPtr)other + 36));
		*(int*)((IntPtr)self + 56) = *(int*)((IntPtr)other + 56);
		// The nested record vector is copied with the RecordVector CopyAssign further down, which
		// copies each 80-byte element in turn.
		CopyAssign((RecordVector*)((IntPtr)self + 60), (RecordVector*)((IntPtr)other + 60));
		// Returning self lets a caller chain assignments the same way it would with a native
		// assignment operator.
		return self;
	}
	/// <summary>
	/// Returns the manager's stored COM object as a raw IUnknown pointer, or null when no object is
	/// stored or when an exception was caught.
	/// </summary>
	unsafe internal static IUnknown* GetMMS4LibObject(ErrorCorrectionManagerRef* self) {
		try {
			// The managed getter is called twice, once for this null check and once more for the
			// conversion below.
			if (((ErrorCorrectionManager) GetTarget((GcHandleSlot*)self)).GetMMS4LibObject() == null) {
				return null;
			}
			// GetIUnknownForObject hands back a pointer whose reference count has already been
			// incremented, so the native caller owns that reference and must release it.
			IntPtr unknown = Marshal.GetIUnknownForObject(((ErrorCorrectionManager) GetTarget((GcHandleSlot*)self)).GetMMS4LibObject());
			return (IUnknown*)unknown.ToPointer();
		}
		catch (System.Exception ex) {
			{
				if (!(typeof(ErrorCondition)).IsAssignableFrom(ex.GetType())) {
					((ErrorCorrectionManager) GetTarget((GcHandleSlot*)self)).ErrorReporter.Errors.AddError(new ErrorCondition(("Unexpected error: " + ex.Message), ErrorEnumeration.RuntimeError, "ErrorCorrectionManager.MMS4LibObject.get"));
				}
			}
		}
		// Reached only after an exception was caught above; the caller gets null, the same value
		// it gets when no object is stored.
		return null;
	}
	/// <summary>
	/// Replaces the stored COM object. A null value only clears it; a non-null value is wrapped
	/// with GetObjectForIUnknown and stored.
	/// </summary>
	unsafe internal static void SetMMS4LibObject(ErrorCorrectionManagerRef* self, IUnknown* value) {
		try {
			((ErrorCorrectionManager) GetTarget((GcHandleSlot*)self)).SetMMS4LibObject(null);
			if (value != null) {
				((ErrorCorrectionManager) GetTarget((GcHandleSlot*)self)).SetMMS4LibObject(Marshal.GetObjectForIUnknown((IntPtr)value));
			}
		}
		catch (System.Exception ex) {
			{
				if (!(typeof(ErrorCondition)).IsAssignableFrom(ex.GetType())) {
					((ErrorCorrectionManager) GetTarget((GcHandleSlot*)self)).ErrorReporter.Errors.AddError(new ErrorCondition(("Unexpected error: " + ex.Message), ErrorEnumeration.RuntimeError, "ErrorCorrectionManager.MMS4LibObject.set"));
				}
			}
		}
	}
	/// <summary>
	/// The bool crosses the boundary as a single byte (U1), matching a one-byte native bool rather
	/// than the default four-byte Win32 BOOL.
	/// </summary>
	unsafe internal static void SetUsingUncertainties(ErrorCorrectionManagerRef* self, [MarshalAs(UnmanagedType.U1)] bool value) {
		try {
			((ErrorCorrectionManager) GetTarget((GcHandleSlot*)self)).SetUsingUncertainties(value);
		}
		catch (System.Exception ex) {
			{
				if (!(typeof(ErrorCondition)).IsAssignableFrom(ex.GetType())) {
					((ErrorCorrectionManager) GetTarget((GcHandleSlot*)self)).ErrorReporter.Errors.AddError(new ErrorCondition(("Unexpected error: " + ex.Message), ErrorEnumeration.RuntimeError, "ErrorCorrectionManager.UsingUncertainties.set"));
				}
			}
		}
	}
	/// <summary>
	/// The return value is marshalled as one byte. It is also false after any caught exception, so
	/// a false result on its own does not distinguish "off" from "failed".
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	unsafe internal static bool GetUsingUncertainties(ErrorCorrectionManagerRef* self) {
		try {
			return ((ErrorCorrectionManager) GetTarget((GcHandleSlot*)self)).GetUsingUncertainties();
		}
		catch (System.Exception ex) {
			{
				if (!(typeof(ErrorCondition)).IsAssignableFrom(ex.GetType())) {
					((ErrorCorrectionManager) GetTarget((GcHandleSlot*)self)).ErrorReporter.Errors.AddError(new ErrorCondition(("Unexpected error: " + ex.Message), ErrorEnumeration.RuntimeError, "ErrorCorrectionManager.UsingUncertainties.get"));
				}
			}
		}
		// Default when the getter threw.
		return false;
	}
	/// <summary>
	/// Forwards the flag to the managed setter. An exception leaves whatever state the setter had
	/// reached at that point.
	/// </summary>
	unsafe internal static void SetIncludeSingleEndedMeas(ErrorCorrectionManagerRef* self, [MarshalAs(UnmanagedType.U1)] bool value) {
		try {
			((ErrorCorrectionManager) GetTarget((GcHandleSlot*)self)).SetIncludeSingleEndedMeas(value);
		}
		catch (System.Exception ex) {
			{
				if (!(typeof(ErrorCondition)).IsAssignableFrom(ex.GetType())) {
					((ErrorCorrectionManager) GetTarget((GcHandleSlot*)self)).ErrorReporter.Errors.AddError(new ErrorCondition(("Unexpected error: " + ex.Message), ErrorEnumeration.RuntimeError, "ErrorCorrectionManager.IncludeSingleEndedMeas.set"));
				}
			}
		}
	}
	[return: MarshalAs(UnmanagedType.U1)]
	unsafe internal static bool GetIncludeSingleEndedMeas(ErrorCorrectionManagerRef* self) {
		try {
			return ((ErrorCorrectionManager) GetTarget((GcHandleSlot*)self)).GetIncludeSingleEndedMeas();
		}
		catch (System.Exception ex) {
			{
				if (!(typeof(ErrorCondition)).IsAssignableFrom(ex.GetType())) {
					((ErrorCorrectionManager) GetTarget((GcHandleSlot*)self)).ErrorReporter.Errors.AddError(new ErrorCondition(("Unexpected error: " + ex.Message), ErrorEnumeration.RuntimeError, "ErrorCorrectionManager.GetIncludeSingleEndedMeas.get"));
				}
			}
		}
		// Default when the getter threw.
		return false;
	}
	/// <summary>
	/// Same one-byte bool setter pattern as SetUsingUncertainties.
	/// </summary>
	unsafe internal static void SetReleaseMMS4LibCalibratorAfterCal(ErrorCorrectionManagerRef* self, [MarshalAs(UnmanagedType.U1)] bool value) {
		try {
			((ErrorCorrectionManager) GetTarget((GcHandleSlot*)self)).SetReleaseMMS4LibCalibratorAfterCal(value);
		}
		catch (System.Exception ex) {
			{
				if (!(typeof(ErrorCondition)).IsAssignableFrom(ex.GetType())) {
					((ErrorCorrectionManager) GetTarget((GcHandleSlot*)self)).ErrorReporter.Errors.AddError(new ErrorCondition(("Unexpected error: " + ex.Message), ErrorEnumeration.RuntimeError, "ErrorCorrectionManager.ReleaseMMS4LibCalibratorAfterCal.set"));
				}
			}
		}
	}
	[return: MarshalAs(UnmanagedType.U1)]
	unsafe internal static bool GetReleaseMMS4LibCalibratorAfterCal(ErrorCorrectionManagerRef* self) {
		try {
			return ((ErrorCorrectionManager) GetTarget((GcHandleSlot*)self)).GetReleaseMMS4LibCalibratorAfterCal();
		}
		catch (System.Exception ex) {
			{
				if (!(typeof(ErrorCondition)).IsAssignableFrom(ex.GetType())) {
					((ErrorCorrectionManager) GetTarget((GcHandleSlot*)self)).ErrorReporter.Errors.AddError(new ErrorCondition(("Unexpected error: " + ex.Message), ErrorEnumeration.RuntimeError, "ErrorCorrectionManager.ReleaseMMS4LibCalibratorAfterCal.get"));
				}
			}
		}
		// Default when the getter threw.
		return false;
	}
	/// <summary>
	/// Returns the managed call's result. The same false is returned when the call throws, so
	/// callers should check the error list to tell the two apart.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	unsafe internal static bool UpdateConnectionListStandardsFromCalKits(ErrorCorrectionManagerRef* self) {
		try {
			return ((ErrorCorrectionManager) GetTarget((GcHandleSlot*)self)).UpdateConnectionListStandardsFromCalKits();
		}
		catch (System.Exception ex) {
			{
				if (!(typeof(ErrorCondition)).IsAssignableFrom(ex.GetType())) {
					((ErrorCorrectionManager) GetTarget((GcHandleSlot*)self)).ErrorReporter.Errors.AddError(new ErrorCondition(("Unexpected error: " + ex.Message), ErrorEnumeration.RuntimeError, "ErrorCorrectionManager.UpdateConnectionListStandardsFromCalKits"));
				}
			}
		}
		// Default when the update threw.
		return false;
	}
	[return: MarshalAs(UnmanagedType.U1)]
	unsafe internal static bool GetPortZ0(ErrorCorrectionManagerRef* self, int first, int second, double* result) {
		try {
			// z0 is passed by ref, so it is initialised first. If GetPortZ0 throws, *result is never written and the
			// method returns false.
			double z0 = 0;
			bool found = ((ErrorCorrectionManager) GetTarget((GcHandleSlot*)self)).GetPortZ0(first, second, ref z0);
			*result = z0;
			return found;
		}
		catch (System.Exception ex) {
			{
				if (!(typeof(ErrorCondition)).IsAssignableFrom(ex.GetType())) {
					((ErrorCorrectionManager) GetTarget((GcHandleSlot*)self)).ErrorReporter.Errors.AddError(new ErrorCondition(("Unexpected error: " + ex.Message), ErrorEnumeration.RuntimeError, "ErrorCorrectionManager.GetPortZ0"));
				}
			}
		}
		return false;
	}
	/// <summary>
	/// Copies other's strings into self. Self's first, last and end pointers are at offsets 4, 8
	/// and 12, and the elements are 4 bytes wide. It chooses one of three strategies: overwrite in
	/// place, overwrite then extend within capacity, or reallocate.
	/// </summary>
	unsafe internal static StringVector* CopyAssign(StringVector* self, StringVector* other) {
		if (self != other) {
			// Invalidates any iterators registered on self before its contents change.
			OrphanAll((ContainerBase*)self);
			NativeString* otherLast = ((NativeString*)*(int*)((IntPtr)other + 8));
			NativeString* otherFirst = ((NativeString*)*(int*)((IntPtr)other + 4));
			// Byte span divided by 4 gives the element count. For example, first 0x1000 and last
			// 0x100C give 12 bytes, which is 3 strings.
			int newSize = ((int)otherLast - (int)otherFirst) >> 2;
			// An empty source goes through Clear instead of the copy paths, so no range copy runs
			// with zero elements.
			if (newSize == 0) {
				Clear(self);
			}
			else {
				NativeString* last = ((NativeString*)*(int*)((IntPtr)self + 8));
				NativeString* first = ((NativeString*)*(int*)((IntPtr)self + 4));
				int oldSize = ((int)last - (int)first) >> 2;
				// Case one, new size not above old size. The first newSize slots are assigned
				// over, the leftover tail is destroyed, and last becomes first + newSize*4. With
				// old 5 and new 3, slots 0 to 2 are assigned, slots 3 and 4 are destroyed, and
				// last = first + 12.
				if ((uint)newSize <= (uint)oldSize) {
					NativeString* newLast = AssignRange(otherFirst, otherLast, first);
					NativeString* end = ((NativeString*)*(int*)((IntPtr)self + 8));
					// newLast is the slot just past the last assigned one, and end is self's old
					// last. Destroying that range leaves exactly newSize live strings.
					for (NativeString* item = newLast; item != end; item = (NativeString*)((IntPtr)item + 4)) {
						Destroy(item);
					}
					*(int*)((IntPtr)self + 8) = ((*(int*)((IntPtr)other + 8) - *(int*)((IntPtr)other + 4)) >> 2) * 4 + *(int*)((IntPtr)self + 4);
				}
				else if ((uint)newSize <= (uint)((*(int*)((IntPtr)self + 12) - (int)first) >> 2)) {
					// Case two: more elements than self holds, but they fit in capacity, which is
					// (end - first) >> 2. The first oldSize elements are assigned over the live
					// ones, and the rest are copy-constructed into raw memory starting at self's
					// current last.
					NativeString* otherBegin = ((NativeString*)*(int*)((IntPtr)other + 4));
					// middle marks how far into other the live slots reach. With oldSize 2 it is
					// otherBegin + 8, so two strings are assigned and the remainder are
					// constructed.
					NativeString* middle = (NativeString*)(oldSize * 4 + (int)otherBegin);
					AssignRange(otherBegin, middle, first);
					*(int*)((IntPtr)self + 8) = (int)(UninitializedCopy(self, middle, ((NativeString*)*(int*)((IntPtr)other + 8)), ((NativeString*)*(int*)((IntPtr)self + 8))));
				}
				else {
					// Case three: capacity is too small, so every live string is destroyed and the
					// block is freed. A null first means there is no block yet, and both steps are
					// skipped.
					if (first != null) {
						for (NativeString* item = first; item != last; item = (NativeString*)((IntPtr)item + 4)) {
							Destroy(item);
						}
						FreeMemory(((void*)*(int*)((IntPtr)self + 4)));
					}
					// Recomputed from other's pointers; this is the same value as newSize, passed
					// to Buy as the exact capacity to allocate.
					uint count = (uint)((*(int*)((IntPtr)other + 8) - *(int*)((IntPtr)other + 4)) >> 2);
					// Elements are copied only when Buy reports that the new storage was obtained.
					if (Buy(self, count)) {
						*(int*)((IntPtr)self + 8) = (int)(UninitializedCopy(self, ((NativeString*)*(int*)((IntPtr)other + 4)), ((NativeString*)*(int*)((IntPtr)other + 8)), ((NativeString*)*(int*)((IntPtr)self + 4))));
					}
				}
			}
		}
		return self;
	}
	/// <summary>
	/// Checked element access. index is unsigned, so a negative value converted to uint also fails the
	/// check. Out-of-range indexes call HandleInvalidIndex.
	/// </summary>
	unsafe internal static NativeString* At(StringVector* self, uint index) {
		// first comes from offset 4. The size check uses (last - first) >> 2, the live element
		// count, not the capacity.
		int first = *(int*)((IntPtr)self + 4);
		if (index >= (uint)((*(int*)((IntPtr)self + 8) - first) >> 2)) {
			HandleInvalidIndex();
		}
		// The index is scaled by the 4-byte stride. For example, index 2 returns first + 8.
		return (NativeString*)((int)(index * 4u) + first);
	}
	/// <summary>
	/// Appends a copy of value. value may point into self's own storage, and ReserveAdditional can
	/// move the elements, so for that case the element's index is taken before growth and the
	/// source pointer is rebuilt from the new first afterwards.
	/// </summary>
	unsafe internal static void PushBack(RecordVector* self, ErrorCorrectionManagerRef.Record* value) {
		uint last = (uint)(*(int*)((IntPtr)self + 8));
		// Unsigned comparisons test first <= value < last, meaning value refers to one of self's
		// live elements.
		bool inside = !((uint)value >= last) && !((uint)(*(int*)((IntPtr)self + 4)) > (uint)value);
		if (inside) {
			// Example: first 0x2000 and value 0x20A0 give 160 / 80, so the index is 2.
			int index = ((int)value - *(int*)((IntPtr)self + 4)) / 80;
			// last equal to the capacity end at offset 12 means there is no free slot, so room for
			// one more element is reserved first.
			if ((int)last == *(int*)((IntPtr)self + 12)) {
				ReserveAdditional(self, 1u);
			}
			// Rebuilt after the possible growth so that the copy reads from the block self holds
			// now.
			ErrorCorrectionManagerRef.Record* source = (ErrorCorrectionManagerRef.Record*)(index * 80 + *(int*)((IntPtr)self + 4));
			// The new element is constructed in the raw slot at last, and last is then moved on by
			// one 80-byte stride.
			ErrorCorrectionManagerRef.Record* slot = ((ErrorCorrectionManagerRef.Record*)*(int*)((IntPtr)self + 8));
			bool constructed = false;
			try {
				if (slot == null) {
					constructed = true;
				}
				else {
					CopyConstruct(slot, source);
					constructed = true;
				}
			}
			finally {
				// If the copy throws, FreePlacement is called on the slot before the exception leaves. last is not advanced in
				// that case.
				if (!constructed) {
					FreePlacement(slot, slot);
				}
			}
			*(int*)((IntPtr)self + 8) = *(int*)((IntPtr)self + 8) + 80;
		}
		else {
			// value lies outside self's storage, so growing self cannot move it and it is copied
			// from directly.
			if ((int)last == *(int*)((IntPtr)self + 12)) {
				ReserveAdditional(self, 1u);
			}
			ErrorCorrectionManagerRef.Record* slot = ((ErrorCorrectionManagerRef.Record*)*(int*)((IntPtr)self + 8));
			bool constructed = false;
			try {
				if (slot == null) {
					constructed = true;
				}
				else {
					CopyConstruct(slot, value);
					constructed = true;
				}
			}
			finally {
				if (!constructed) {
					FreePlacement(slot, slot);
				}
			}
			*(int*)((IntPtr)self + 8) = *(int*)((IntPtr)self + 8) + 80;
		}
	}
	unsafe internal static RecordVector* CopyAssign(RecordVector* self, RecordVector* other) {
		if (self != other) {
			OrphanAll((ContainerBase*)self);
			ErrorCorrectionManagerRef.Record* otherLast = ((ErrorCorrectionManagerRef.Record*)*(int*)((IntPtr)other + 8));
			ErrorCorrectionManagerRef.Record* otherFirst = ((ErrorCorrectionManagerRef.Record*)*(int*)((IntPtr)other + 4));
			// Same algorithm as the 4-byte vector, but RecordVector holds 80-byte Record elements. A span of 240 bytes is
			// 3 elements.
			int newSize = ((int)otherLast - (int)otherFirst) / 80;
			// As in the string version, an empty source clears self and skips all range work.
			if (newSize == 0) {
				Clear(self);
			}
			else {
				ErrorCorrectionManagerRef.Record* last = ((ErrorCorrectionManagerRef.Record*)*(int*)((IntPtr)self + 8));
				ErrorCorrectionManagerRef.Record* first = ((ErrorCorrectionManagerRef.Record*)*(int*)((IntPtr)self + 4));
				int oldSize = ((int)last - (int)first) / 80;
				if ((uint)newSize <= (uint)oldSize) {
					// With old 4 and new 2, records 0 and 1 are assigned, records 2 and 3 are
					// destroyed, and last becomes first + 160.
					ErrorCorrectionManagerRef.Record* newLast = AssignRange(otherFirst, otherLast, first);
					ErrorCorrectionManagerRef.Record* end = ((ErrorCorrectionManagerRef.Record*)*(int*)((IntPtr)self + 8));
					for (ErrorCorrectionManagerRef.Record* item = newLast; item != end; item = (ErrorCorrectionManagerRef.Record*)((IntPtr)item + 80)) {
						Destroy(item);
					}
					*(int*)((IntPtr)self + 8) = (*(int*)((IntPtr)other + 8) - *(int*)((IntPtr)other + 4)) / 80 * 80 + *(int*)((IntPtr)self + 4);
				}
				else if ((uint)newSize <= (uint)((*(int*)((IntPtr)self + 12) - (int)first) / 80)) {
					// Example with oldSize 2, newSize 5 and capacity 6: middle is otherBegin +
					// 160, two records are assigned in place, and three are copy-constructed after
					// self's last.
					ErrorCorrectionManagerRef.Record* otherBegin = ((ErrorCorrectionManagerRef.Record*)*(int*)((IntPtr)other + 4));
					ErrorCorrectionManagerRef.Record* middle = (ErrorCorrectionManagerRef.Record*)(oldSize * 80 + (int)otherBegin);
					AssignRange(otherBegin, middle, first);
					*(int*)((IntPtr)self + 8) = (int)(UninitializedCopy(self, middle, ((ErrorCorrectionManagerRef.Record*)*(int*)((IntPtr)other + 8)), ((ErrorCorrectionManagerRef.Record*)*(int*)((IntPtr)self + 8))));
				}
				else {
					// The reallocation path destroys each live record at the 80-byte stride before
					// freeing, then uses Buy for exactly count records.
					if (first != null) {
						for (ErrorCorrectionManagerRef.Record* item = first; item != last; item = (ErrorCorrectionManagerRef.Record*)((IntPtr)item + 80)) {
							Destroy(item);
						}
						FreeMemory(((void*)*(int*)((IntPtr)self + 4)));
					}
					uint count = (uint)((*(int*)((IntPtr)other + 8) - *(int*)((IntPtr)other + 4)) / 80);
					if (Buy(self, count)) {
						*(int*)((IntPtr)self + 8) = (int)(UninitializedCopy(self, ((ErrorCorrectionManagerRef.Record*)*(int*)((IntPtr)other + 4)), ((ErrorCorrectionManagerRef.Record*)*(int*)((IntPtr)other + 8)), ((ErrorCorrectionManagerRef.Record*)*(int*)((IntPtr)self + 4))));
					}
				}
			}
		}
		return self;
	}
	/// <summary>
	/// ComplexVector elements are 16 bytes, so the count is the byte span &gt;&gt; 4. For example,
	/// index 3 returns first + 48.
	/// </summary>
	unsafe internal static NativeComplex* At(ComplexVector* self, uint index) {
		int first = *(int*)((IntPtr)self + 4);
		if (index >= (uint)((*(int*)((IntPtr)self + 8) - first) >> 4)) {
			HandleInvalidIndex();
		}
		return (NativeComplex*)((int)(index * 16u) + first);
	}
	/// <summary>
	/// Same checked lookup as At, returning the same address; only the name marks it as the
	/// read-only form.
	/// </summary>
	unsafe internal static NativeComplex* ConstAt(ComplexVector* self, uint index) {
		int first = *(int*)((IntPtr)self + 4);
		if (index >= (uint)((*(int*)((IntPtr)self + 8) - first) >> 4)) {
			HandleInvalidIndex();
		}
		return (NativeComplex*)((int)(index * 16u) + first);
	}
	/// <summary>
	/// DoubleMatrix elements are 20 bytes. A 100-byte span holds 5 of them, so index 5 or higher
	/// calls HandleInvalidIndex.
	/// </summary>
	unsafe internal static DoubleMatrix* At(DoubleMatrixVector* self, uint index) {
		int first = *(int*)((IntPtr)self + 4);
		if (index >= (uint)((*(int*)((IntPtr)self + 8) - first) / 20)) {
			HandleInvalidIndex();
		}
		return (DoubleMatrix*)((int)(index * 20u) + first);
	}
	/// <summary>
	/// The rows of a DoubleMatrix are 20-byte DoubleVector headers, located by the same first/last
	/// arithmetic.
	/// </summary>
	unsafe internal static DoubleVector* At(DoubleMatrix* self, uint index) {
		int first = *(int*)((IntPtr)self + 4);
		if (index >= (uint)((*(int*)((IntPtr)self + 8) - first) / 20)) {
			HandleInvalidIndex();
		}
		return (DoubleVector*)((int)(index * 20u) + first);
	}
	unsafe internal static void PushBack(DoubleMatrix* self, DoubleVector* value) {
		uint last = (uint)(*(int*)((IntPtr)self + 8));
		bool inside = !((uint)value >= last) && !((uint)(*(int*)((IntPtr)self + 4)) > (uint)value);
		if (inside) {
			// Same self-aliasing push-back as above, with 20-byte elements. Growth goes through ReserveAdditional(self, 1).
			int index = ((int)value - *(int*)((IntPtr)self + 4)) / 20;
			if ((int)last == *(int*)((IntPtr)self + 12)) {
				ReserveAdditional(self, 1u);
			}
			// Rebuilt from the index after the possible growth, as in the RecordVector version.
			DoubleVector* source = (DoubleVector*)(index * 20 + *(int*)((IntPtr)self + 4));
			DoubleVector* slot = ((DoubleVector*)*(int*)((IntPtr)self + 8));
			bool constructed = false;
			try {
				if (slot == null) {
					constructed = true;
				}
				else {
					CopyConstruct(slot, source);
					constructed = true;
				}
			}
			finally {
				if (!constructed) {
					FreePlacement(slot, slot);
				}
			}
			*(int*)((IntPtr)self + 8) = *(int*)((IntPtr)self + 8) + 20;
		}
		else {
			if ((int)last == *(int*)((IntPtr)self + 12)) {
				ReserveAdditional(self, 1u);
			}
			// value is not inside self's storage, so it stays valid across growth and is copied
			// directly.
			DoubleVector* slot = ((DoubleVector*)*(int*)((IntPtr)self + 8));
			bool constructed = false;
			try {
				if (slot == null) {
					constructed = true;
				}
				else {
					CopyConstruct(slot, value);
					constructed = true;
				}
			}
			finally {
				if (!constructed) {
					FreePlacement(slot, slot);
				}
			}
			*(int*)((IntPtr)self + 8) = *(int*)((IntPtr)self + 8) + 20;
		}
	}
	/// <summary>
	/// Checked row access on a StringMatrix, with 20-byte StringVector rows.
	/// </summary>
	unsafe internal static StringVector* At(StringMatrix* self, uint index) {
		int first = *(int*)((IntPtr)self + 4);
		if (index >= (uint)((*(int*)((IntPtr)self + 8) - first) / 20)) {
			HandleInvalidIndex();
		}
		return (StringVector*)((int)(index * 20u) + first);
	}
	/// <summary>
	/// Checked row access on a ComplexMatrix, with 20-byte ComplexVector rows.
	/// </summary>
	unsafe internal static ComplexVector* At(ComplexMatrix* self, uint index) {
		int first = *(int*)((IntPtr)self + 4);
		if (index >= (uint)((*(int*)((IntPtr)self + 8) - first) / 20)) {
			HandleInvalidIndex();
		}
		return (ComplexVector*)((int)(index * 20u) + first);
	}
	unsafe internal static void PushBack(ComplexMatrix* self, ComplexVector* value) {
		uint last = (uint)(*(int*)((IntPtr)self + 8));
		bool inside = !((uint)value >= last) && !((uint)(*(int*)((IntPtr)self + 4)) > (uint)value);
		if (inside) {
			// Same self-aliasing push-back with 20-byte ComplexVector elements. Growth goes through ReserveAdditional(self, 1).
			int index = ((int)value - *(int*)((IntPtr)self + 4)) / 20;
			if ((int)last == *(int*)((IntPtr)self + 12)) {
				ReserveAdditional(self, 1u);
			}
			// Taken from the index after growth, so a row of self being pushed back onto self is
			// read from its current location.
			ComplexVector* source = (ComplexVector*)(index * 20 + *(int*)((IntPtr)self + 4));
			ComplexVector* slot = ((ComplexVector*)*(int*)((IntPtr)self + 8));
			bool constructed = false;
			try {
				if (slot == null) {
					constructed = true;
				}
				else {
					CopyConstruct(slot, source);
					constructed = true;
				}
			}
			finally {
				if (!constructed) {
					FreePlacement(slot, slot);
				}
			}
			*(int*)((IntPtr)self + 8) = *(int*)((IntPtr)self + 8) + 20;
		}
		else {
			if ((int)last == *(int*)((IntPtr)self + 12)) {
				ReserveAdditional(self, 1u);
			}
			ComplexVector* slot = ((ComplexVector*)*(int*)((IntPtr)self + 8));
			bool constructed = false;
			try {
				if (slot == null) {
					constructed = true;
				}
				else {
					CopyConstruct(slot, value);
					constructed = true;
				}
			}
			finally {
				if (!constructed) {
					FreePlacement(slot, slot);
				}
			}
			*(int*)((IntPtr)self + 8) = *(int*)((IntPtr)self + 8) + 20;
		}
	}
	/// <summary>
	/// Checked access into a vector of 20-byte ComplexMatrix entries.
	/// </summary>
	unsafe internal static ComplexMatrix* At(ComplexMatrixVector* self, uint index) {
		int first = *(int*)((IntPtr)self + 4);
		if (index >= (uint)((*(int*)((IntPtr)self + 8) - first) / 20)) {
			HandleInvalidIndex();
		}
		return (ComplexMatrix*)((int)(index * 20u) + first);
	}
	/// <summary>
	/// Moves rather than copies: self's storage is released by Tidy, the container proxies are
	/// swapped, and the int at offset 24 is moved across and zeroed in other. The word vector at
	/// offset 4 then goes through its own Assign.
	/// </summary>
	unsafe internal static BoolVector* Assign(BoolVector* self, BoolVector* other) {
		// Skipping self-assignment matters here, because Tidy would otherwise release the very
		// storage that is about to be moved in.
		if (self != other) {
			Tidy(self);
			SwapContainerProxy((ContainerBase*)self, (ContainerBase*)other);
			*(int*)((IntPtr)self + 24) = *(int*)((IntPtr)other + 24);
			*(int*)((IntPtr)other + 24) = 0;
			Assign((BoolWordVector*)((IntPtr)self + 4), (BoolWordVector*)((IntPtr)other + 4));
		}
		return self;
	}
	/// <summary>
	/// Copies the int key at offset 0, then assigns the string at offset 4.
	/// </summary>
	unsafe internal static KeyedString* Assign(KeyedString* self, KeyedString* other) {
		*(int*)self = *(int*)other;
		Assign((NativeString*)((IntPtr)self + 4), (NativeString*)((IntPtr)other + 4));
		return self;
	}
	/// <summary>
	/// Moves other into self: after Tidy releases self's block, self takes other's first, last and
	/// end pointers, and other's are zeroed. Afterwards only self refers to the block.
	/// </summary>
	unsafe internal static IntMatrix* Assign(IntMatrix* self, IntMatrix* other) {
		if (self != other) {
			Tidy(self);
			SwapContainerProxy((ContainerBase*)self, (ContainerBase*)other);
			*(int*)((IntPtr)self + 4) = *(int*)((IntPtr)other + 4);
			*(int*)((IntPtr)self + 8) = *(int*)((IntPtr)other + 8);
			*(int*)((IntPtr)self + 12) = *(int*)((IntPtr)other + 12);
			*(int*)((IntPtr)other + 4) = 0;
			*(int*)((IntPtr)other + 8) = 0;
			*(int*)((IntPtr)other + 12) = 0;
		}
		return self;
	}
	/// <summary>
	/// Builds an iterator whose offset 0 copies self's first word, whose offset 4 is zero and whose
	/// offset 8 holds the first element pointer. End builds the same iterator at last.
	/// </summary>
	unsafe internal static IntMatrixIterator* Begin(IntMatrix* self, IntMatrixIterator* result) {
		IntVector* first = ((IntVector*)*(int*)((IntPtr)self + 4));
		*(int*)((IntPtr)result + 4) = 0;
		*(int*)((IntPtr)result + 8) = (int)first;
		*(int*)result = *(int*)self;
		return result;
	}
	/// <summary>
	/// Builds the iterator at last with the same layout as Begin, so a loop runs until NotEqual
	/// reports that the Begin-derived iterator has reached this one.
	/// </summary>
	unsafe internal static IntMatrixIterator* End(IntMatrix* self, IntMatrixIterator* result) {
		IntVector* last = ((IntVector*)*(int*)((IntPtr)self + 8));
		*(int*)((IntPtr)result + 4) = 0;
		*(int*)((IntPtr)result + 8) = (int)last;
		*(int*)result = *(int*)self;
		return result;
	}
	[return: MarshalAs(UnmanagedType.U1)]
	unsafe internal static bool NotEqual(IntMatrixIterator* self, IntMatrixIterator* other) {
		// Inequality is defined as the negation of AreEqual, so the two stay consistent.
		return !AreEqual(self, other);
	}
	/// <summary>
	/// Checked access into a vector of 20-byte NamedDoublesMatrix entries.
	/// </summary>
	unsafe internal static NamedDoublesMatrix* At(NamedDoublesMatrixVector* self, uint index) {
		int first = *(int*)((IntPtr)self + 4);
		if (index >= (uint)((*(int*)((IntPtr)self + 8) - first) / 20)) {
			HandleInvalidIndex();
		}
		return (NamedDoublesMatrix*)((int)(index * 20u) + first);
	}
	/// <summary>
	/// Checked row access, with 20-byte NamedDoublesVector rows.
	/// </summary>
	unsafe internal static NamedDoublesVector* At(NamedDoublesMatrix* self, uint index) {
		int first = *(int*)((IntPtr)self + 4);
		if (index >= (uint)((*(int*)((IntPtr)self + 8) - first) / 20)) {
			HandleInvalidIndex();
		}
		return (NamedDoublesVector*)((int)(index * 20u) + first);
	}
	/// <summary>
	/// Same self-aliasing append as above with 24-byte NamedDoubles elements. For example, first
	/// 0x3000 and value 0x3030 give 48 / 24, so the index is 2.
	/// </summary>
	unsafe internal static void PushBack(NamedDoublesVector* self, NamedDoubles* value) {
		uint last = (uint)(*(int*)((IntPtr)self + 8));
		bool inside = !((uint)value >= last) && !((uint)(*(int*)((IntPtr)self + 4)) > (uint)value);
		if (inside) {
			int index = ((int)value - *(int*)((IntPtr)self + 4)) / 24;
			if ((int)last == *(int*)((IntPtr)self + 12)) {
				ReserveAdditional(self, 1u);
			}
			// Rebuilt after ReserveAdditional so that the copy reads from the current block.
			NamedDoubles* source = (NamedDoubles*)(index * 24 + *(int*)((IntPtr)self + 4));
			NamedDoubles* slot = ((NamedDoubles*)*(int*)((IntPtr)self + 8));
			bool constructed = false;
			try {
				if (slot == null) {
					constructed = true;
				}
				else {
					CopyConstruct(slot, source);
					constructed = true;
				}
			}
			finally {
				if (!constructed) {
					FreePlacement(slot, slot);
				}
			}
			*(int*)((IntPtr)self + 8) = *(int*)((IntPtr)self + 8) + 24;
		}
		else {
			if ((int)last == *(int*)((IntPtr)self + 12)) {
				ReserveAdditional(self, 1u);
			}
			NamedDoubles* slot = ((NamedDoubles*)*(int*)((IntPtr)self + 8));
			bool constructed = false;
			try {
				if (slot == null) {
					constructed = true;
				}
				else {
					CopyConstruct(slot, value);
					constructed = true;
				}
			}
			finally {
				if (!constructed) {
					FreePlacement(slot, slot);
				}
			}
			*(int*)((IntPtr)self + 8) = *(int*)((IntPtr)self + 8) + 24;
		}
	}
	/// <summary>
	/// The end position for a set iterator is the node pointer stored at offset 8 of the set. The
	/// first word of the set is copied into the iterator's first word, and the word at 4 is zeroed,
	/// as in the vector Begin and End helpers.
	/// </summary>
	unsafe internal static StringSetIterator* ConstEnd(StringSet* self, StringSetIterator* result) {
		StringSetBase.Node* last = ((StringSetBase.Node*)*(int*)((IntPtr)self + 8));
		*(int*)((IntPtr)result + 4) = 0;
		*(int*)((IntPtr)result + 8) = (int)last;
		*(int*)result = *(int*)self;
		return result;
	}
	/// <summary>
	/// Uses the same iterator layout as the other Begin helpers, with the element pointer taken
	/// from offset 4 of self.
	/// </summary>
	unsafe internal static dz* Begin(dy* self, dz* result) {
		d0* first = ((d0*)*(int*)((IntPtr)self + 4));
		*(int*)((IntPtr)result + 4) = 0;
		*(int*)((IntPtr)result + 8) = (int)first;
		*(int*)result = *(int*)self;
		return result;
	}
	/// <summary>
	/// End counterpart, taking the pointer at offset 8.
	/// </summary>
	unsafe internal static dz* End(dy* self, dz* result) {
		d0* last = ((d0*)*(int*)((IntPtr)self + 8));
		*(int*)((IntPtr)result + 4) = 0;
		*(int*)((IntPtr)result + 8) = (int)last;
		*(int*)result = *(int*)self;
		return result;
	}
	[return: MarshalAs(UnmanagedType.U1)]
	unsafe internal static bool NotEqual(dz* self, dz* other) {
		return !AreEqual(self, other);
	}
	/// <summary>
	/// Same Begin layout, with the first pointer at offset 4 of self.
	/// </summary>
	unsafe internal static d2* Begin(d1* self, d2* result) {
		ErrorCorrectionManagerRef.a* first = ((ErrorCorrectionManagerRef.a*)*(int*)((IntPtr)self + 4));
		*(int*)((IntPtr)result + 4) = 0;
		*(int*)((IntPtr)result + 8) = (int)first;
		*(int*)result = *(int*)self;
		return result;
	}
	/// <summary>
	/// End counterpart, taking the pointer at offset 8.
	/// </summary>
	unsafe internal static d2* End(d1* self, d2* result) {
		ErrorCorrectionManagerRef.a* last = ((ErrorCorrectionManagerRef.a*)*(int*)((IntPtr)self + 8));
		*(int*)((IntPtr)result + 4) = 0;
		*(int*)((IntPtr)result + 8) = (int)last;
		*(int*)result = *(int*)self;
		return result;
	}
	[return: MarshalAs(UnmanagedType.U1)]
	unsafe internal static bool NotEqual(d2* self, d2* other) {
		return !AreEqual(self, other);
	}
	/// <summary>
	/// Clears self, then swaps the members at 8 and 12 with other instead of copying: what other held
	/// moves to self, and other is left empty.
	/// </summary>
	unsafe internal static IntSet* Assign(IntSet* self, IntSet* other) {
		if (self != other) {
			Clear((IntTree*)self);
			SwapContainerProxy((ContainerBase*)self, (ContainerBase*)other);
			uint count;
			// The head pointers are swapped rather than the nodes copied, so the whole tree
			// changes hands in constant time and other receives self's head node instead of a null
			// pointer.
			IntTreeNodeBase.Node* head = ((IntTreeNodeBase.Node*)*(int*)((IntPtr)self + 8));
			*(int*)((IntPtr)self + 8) = *(int*)((IntPtr)other + 8);
			*(int*)((IntPtr)other + 8) = (int)head;
			// The count at offset 12 is swapped in the same way, so each container's count stays
			// paired with the head it now holds.
			count = (uint)(*(int*)((IntPtr)self + 12));
			*(int*)((IntPtr)self + 12) = *(int*)((IntPtr)other + 12);
			*(int*)((IntPtr)other + 12) = (int)count;
		}
		return self;
	}
	/// <summary>
	/// Same self-aliasing append with 360-byte elements. For example, a value 720 bytes past first
	/// is index 2, and that element is re-read from first + 720 after any growth.
	/// </summary>
	unsafe internal static void PushBack(d6* self, ErrorCorrectionManagerRef.c* value) {
		uint last = (uint)(*(int*)((IntPtr)self + 8));
		bool inside = !((uint)value >= last) && !((uint)(*(int*)((IntPtr)self + 4)) > (uint)value);
		if (inside) {
			int index = ((int)value - *(int*)((IntPtr)self + 4)) / 360;
			if ((int)last == *(int*)((IntPtr)self + 12)) {
				ReserveAdditional(self, 1u);
			}
			// Rebuilt after growth so that the source refers to the current block.
			ErrorCorrectionManagerRef.c* source = (ErrorCorrectionManagerRef.c*)(index * 360 + *(int*)((IntPtr)self + 4));
			ErrorCorrectionManagerRef.c* slot = ((ErrorCorrectionManagerRef.c*)*(int*)((IntPtr)self + 8));
			bool constructed = false;
			try {
				if (slot == null) {
					constructed = true;
				}
				else {
					CopyConstruct(slot, source);
					constructed = true;
				}
			}
			finally {
				if (!constructed) {
					FreePlacement(slot, slot);
				}
			}
			*(int*)((IntPtr)self + 8) = *(int*)((IntPtr)self + 8) + 360;
		}
		else {
			if ((int)last == *(int*)((IntPtr)self + 12)) {
				ReserveAdditional(self, 1u);
			}
			ErrorCorrectionManagerRef.c* slot = ((ErrorCorrectionManagerRef.c*)*(int*)((IntPtr)self + 8));
			bool constructed = false;
			try {
				if (slot == null) {
					constructed = true;
				}
				else {
					CopyConstruct(slot, value);
					constructed = true;
				}
			}
			finally {
				if (!constructed) {
					FreePlacement(slot, slot);
				}
			}
			*(int*)((IntPtr)self + 8) = *(int*)((IntPtr)self + 8) + 360;
		}
	}
	/// <summary>
	/// The body is empty: destroying this iterator releases nothing of its own.
	/// </summary>
	unsafe internal static void DestroyIterator(RecordVectorIterator* self) {
	}
	/// <summary>
	/// Empty body; there is nothing to release for this type.
	/// </summary>
	unsafe internal static void Destroy(ei* self) {
	}
	unsafe internal static void Destroy(el* self) {
	}
	unsafe internal static void Destroy(en* self) {
	}
	unsafe internal static void DestroyIterator(eo* self) {
	}
	unsafe internal static void Destroy(ep* self) {
	}
	unsafe internal static void DestroyIterator(es* self) {
	}
	unsafe internal static void DestroyIterator(ev* self) {
	}
	unsafe internal static void Destroy(ey* self) {
	}
	/// <summary>
	/// Destroying a KeyedIntSet only tears down its tree; the int before it needs no cleanup.
	/// </summary>
	unsafe internal static void Destroy(KeyedIntSet* self) {
		// The IntSet embedded at offset 4 is passed on.
		IntSet* inner = (IntSet*)((IntPtr)self + 4);
		DestroyTree((IntTree*)inner);
	}
	unsafe internal static void DestroyIterator(e2* self) {
	}
	/// <summary>
	/// Copies the IteratorBase base part, then the int at offset 8.
	/// </summary>
	unsafe internal static es* Assign(es* self, es* other) {
		// AdoptIterator handles the shared iterator base part, including its link to a container
		// proxy, before the position word is copied.
		AdoptIterator((IteratorBase*)self, (IteratorBase*)other);
		*(int*)((IntPtr)self + 8) = *(int*)((IntPtr)other + 8);
		return self;
	}
	/// <summary>
	/// Same two-step copy as the es Assign above: base part first, then the int at offset 8.
	/// </summary>
	unsafe internal static ev* Assign(ev* self, ev* other) {
		AdoptIterator((IteratorBase*)self, (IteratorBase*)other);
		*(int*)((IntPtr)self + 8) = *(int*)((IntPtr)other + 8);
		return self;
	}
	/// <summary>
	/// Same two-step copy: base part first, then the int at offset 8.
	/// </summary>
	unsafe internal static e2* Assign(e2* self, e2* other) {
		AdoptIterator((IteratorBase*)self, (IteratorBase*)other);
		*(int*)((IntPtr)self + 8) = *(int*)((IntPtr)other + 8);
		return self;
	}
	/// <summary>
	/// Builds an iterator at the first 80-byte record, with the same layout as the other Begin
	/// helpers.
	/// </summary>
	unsafe internal static RecordVectorIterator* Begin(RecordVector* self, RecordVectorIterator* result) {
		ErrorCorrectionManagerRef.Record* first = ((ErrorCorrectionManagerRef.Record*)*(int*)((IntPtr)self + 4));
		*(int*)((IntPtr)result + 4) = 0;
		*(int*)((IntPtr)result + 8) = (int)first;
		*(int*)result = *(int*)self;
		return result;
	}
	/// <summary>
	/// End counterpart, placing the iterator at last.
	/// </summary>
	unsafe internal static RecordVectorIterator* End(RecordVector* self, RecordVectorIterator* result) {
		ErrorCorrectionManagerRef.Record* last = ((ErrorCorrectionManagerRef.Record*)*(int*)((IntPtr)self + 8));
		*(int*)((IntPtr)result + 4) = 0;
		*(int*)((IntPtr)result + 8) = (int)last;
		*(int*)result = *(int*)self;
		return result;
	}
	/// <summary>
	/// Tears down a RecordVector. Each 80-byte element is destroyed, then the block is freed. An empty
	/// vector (first 0) skips both steps. All three pointers are zeroed either way, so a second call
	/// does nothing.
	/// </summary>
	unsafe internal static void Tidy(RecordVector* self) {
		if (*(int*)((IntPtr)self + 4) != 0) {
			// Iterators are invalidated before the elements they might point to are destroyed.
			OrphanAll((ContainerBase*)self);
			ErrorCorrectionManagerRef.Record* last = ((ErrorCorrectionManagerRef.Record*)*(int*)((IntPtr)self + 8));
			// Steps at the 80-byte record stride from first to last, so only live records are
			// destroyed and spare capacity is left alone.
			for (ErrorCorrectionManagerRef.Record* item = ((ErrorCorrectionManagerRef.Record*)*(int*)((IntPtr)self + 4)); item != last; item = (ErrorCorrectionManagerRef.Record*)((IntPtr)item + 80)) {
				Destroy(item);
			}
			FreeMemory(((void*)*(int*)((IntPtr)self + 4)));
		}
		*(int*)((IntPtr)self + 4) = 0;
		*(int*)((IntPtr)self + 8) = 0;
		*(int*)((IntPtr)self + 12) = 0;
	}
	/// <summary>
	/// count is not used; the block is freed through FreeMemory alone.
	/// </summary>
	unsafe internal static void Deallocate(RecordAllocator* self, ErrorCorrectionManagerRef.Record* block, uint count) {
		// The block goes back through FreeMemory, the same routine that Tidy and CopyAssign use.
		FreeMemory(block);
	}
	/// <summary>
	/// Iterator at the first 20-byte DoubleMatrix element.
	/// </summary>
	unsafe internal static DoubleMatrixVectorIterator* Begin(DoubleMatrixVector* self, DoubleMatrixVectorIterator* result) {
		DoubleMatrix* first = ((DoubleMatrix*)*(int*)((IntPtr)self + 4));
		*(int*)((IntPtr)result + 4) = 0;
		*(int*)((IntPtr)result + 8) = (int)first;
		*(int*)result = *(int*)self;
		return result;
	}
	/// <summary>
	/// Iterator at last, the one-past-end position.
	/// </summary>
	unsafe internal static DoubleMatrixVectorIterator* End(DoubleMatrixVector* self, DoubleMatrixVectorIterator* result) {
		DoubleMatrix* last = ((DoubleMatrix*)*(int*)((IntPtr)self + 8));
		*(int*)((IntPtr)result + 4) = 0;
		*(int*)((IntPtr)result + 8) = (int)last;
		*(int*)result = *(int*)self;
		return result;
	}
	/// <summary>
	/// Tears down a DoubleMatrixVector the same way RecordVector's Tidy does, except that the
	/// elements are destroyed as a single range. Offsets 4, 8 and 12 are zeroed even when first was
	/// already 0, so calling it again does nothing further.
	/// </summary>
	unsafe internal static void Tidy(DoubleMatrixVector* self) {
		if (*(int*)((IntPtr)self + 4) != 0) {
			OrphanAll((ContainerBase*)self);
			IteratorTag tag = new IteratorTag();
			// Elements are destroyed as one range, using the allocator at offset 16 and an IteratorTag, before the
			// block is freed.
			DestroyRange(((DoubleMatrix*)*(int*)((IntPtr)self + 4)), ((DoubleMatrix*)*(int*)((IntPtr)self + 8)), (DoubleMatrixAllocator*)((IntPtr)self + 16), tag);
			FreeMemory(((void*)*(int*)((IntPtr)self + 4)));
		}
		*(int*)((IntPtr)self + 4) = 0;
		*(int*)((IntPtr)self + 8) = 0;
		*(int*)((IntPtr)self + 12) = 0;
	}
}
