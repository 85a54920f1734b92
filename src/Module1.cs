/*
 * Bridges native code and managed objects by keeping GCHandle values as 32-bit integers inside
 * native structures, and declares the native imports this code calls. An ObjectRef slot gets a
 * handle with a null target from Construct. It is then read and written through GetTarget,
 * SetTarget and CopyTarget, and is released by Destroy, which frees the handle and zeroes the
 * slot. Assign and CopyFrom give value-like copies: a public constructor taking the source's own
 * runtime type is tried first, then ICloneable.Clone, and both slots share one object only when
 * the source is not ICloneable. CalKitManagerRef and ReportErrorRef slots are created already
 * holding their object, and the CalKitManager accessors built on them turn caught exceptions into
 * a false result, adding unexpected ones to the manager's error list.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using Agilent.CTD.Calibration;

internal partial class Module1
{
	[FixedAddressValueType]
	internal static int c4;

	[FixedAddressValueType]
	internal static ik.State c7;

	[FixedAddressValueType]
	internal static bool c9;

	[FixedAddressValueType]
	internal static ik.State dc;

	[FixedAddressValueType]
	internal static int de;

	[FixedAddressValueType]
	internal static ik.State dh;

	[FixedAddressValueType]
	internal static ik.State dl;

	[FixedAddressValueType]
	internal static uint dy;

	[FixedAddressValueType]
	internal static unsafe delegate*<void>* dz;

	[FixedAddressValueType]
	internal static unsafe delegate*<void>* d1;

	[FixedAddressValueType]
	internal static unsafe void* d4;

	[FixedAddressValueType]
	internal static int d5;

	/// <summary>
	/// Windows pointer decoding from kernel32; it reverses EncodePointer, declared below, for
	/// values encoded in the same process.
	/// </summary>
	[DllImport("KERNEL32.dll", EntryPoint = "DecodePointer")]
	[SuppressUnmanagedCodeSecurity]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SecurityCritical]
	public static extern unsafe void* DecodePointer(void* pointer);

	[DllImport("MSVCR100.dll", EntryPoint = "_encoded_null", CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SecurityCritical]
	public static extern unsafe void* _encoded_null();

	/// <summary>
	/// Windows pointer encoding from kernel32; a value must go through DecodePointer before it can
	/// be used as a pointer again.
	/// </summary>
	[DllImport("KERNEL32.dll", EntryPoint = "EncodePointer")]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SecurityCritical]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* EncodePointer(void* pointer);

	/// <summary>
	/// Like every ThisCall import below, this passes its first pointer parameter as the native
	/// instance pointer, so it must point at a constructed object of that native type.
	/// </summary>
	[DllImport("vnanative", EntryPoint = "vn_str_assign_chars", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe NativeString* Assign(NativeString* self, char* text);

	[DllImport("vnanative", EntryPoint = "vn_crt_i", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe aa* i();

	[DllImport("vnanative", EntryPoint = "vn_crt_z_init", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe z* a(z* self, aa* p1);

	[DllImport("vnanative", EntryPoint = "vn_crt_z_buffer", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe char* b(z* self);

	[DllImport("vnanative", EntryPoint = "vn_crt_z_rd", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void rd(z* self);

	[DllImport("vnanative", EntryPoint = "vn_str_destroy", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void Destroy(NativeString* self);

	[DllImport("vnanative", EntryPoint = "vn_crt_ae_copy", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ae* CopyConstruct(ae* self, ae* other);

	[DllImport("vnanative", EntryPoint = "vn_mem_alloc", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void* AllocateMemory(uint size);

	[DllImport("vnanative", EntryPoint = "vn_crt_d", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void* d(void* p0);

	[DllImport("vnanative", EntryPoint = "vn_crt_ai", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe sbyte* a(ai* p0, ah* p1);

	[DllImport("vnanative", EntryPoint = "vn_mem_free", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void FreeMemory(void* memory);

	[DllImport("vnanative", EntryPoint = "vn_crt_z_test", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static extern unsafe bool a(z* self);

	[DllImport("vnanative", EntryPoint = "vn_mem_move", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void* MoveMemory(void* destination, void* source, uint byteCount);

	[DllImport("vnanative", EntryPoint = "vn_crt_b_sbyte", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void b(sbyte* p0);

	[DllImport("vnanative", EntryPoint = "vn_crt_a_sbyte", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void a(sbyte* p0);

	[DllImport("vnanative", EntryPoint = "vn_str_compare", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int Compare(NativeString* self, char* text);

	[DllImport("vnanative", EntryPoint = "vn_crt_ae_init", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ae* Construct(ae* self, sbyte** message);

	[DllImport("vnanative", EntryPoint = "vn_proxy_destroy", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void Destroy(ContainerBase* container);

	[DllImport("vnanative", EntryPoint = "vn_proxy_construct", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ContainerBase* Construct(ContainerBase* container);

	[DllImport("vnanative", EntryPoint = "vn_proxy_orphan_all", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void OrphanAll(ContainerBase* container);

	[DllImport("vnanative", EntryPoint = "vn_proxy_swap", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void SwapContainerProxy(ContainerBase* container, ContainerBase* other);

	[DllImport("vnanative", EntryPoint = "vn_crt_cp", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void a(void* p0, cp* p1);

	[DllImport("vnanative", EntryPoint = "vn_invalid_index", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void HandleInvalidIndex();

	[DllImport("vnanative", EntryPoint = "vn_str_construct", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe NativeString* Construct(NativeString* self);

	[DllImport("vnanative", EntryPoint = "vn_crt_cq_init", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe cq* Construct(cq* self, int kind);

	[DllImport("vnanative", EntryPoint = "vn_crt_cq_destroy", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void Destroy(cq* self);

	[DllImport("vnanative", EntryPoint = "vn_str_copy_construct", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe NativeString* CopyConstruct(NativeString* self, NativeString* other);

	[DllImport("vnanative", EntryPoint = "vn_str_assign", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe NativeString* Assign(NativeString* self, NativeString* other);

	[DllImport("vnanative", EntryPoint = "vn_crt_a_ptr_int", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void a(void* p0, int p1);

	[DllImport("vnanative", EntryPoint = "vn_crt_g", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int g();

	[DllImport("vnanative", EntryPoint = "vn_crt_b_ptr", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int b(void* p0);

	[DllImport("vnanative", EntryPoint = "vn_crt_a_ptr_ptr", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int a(void* p0, void* p1);

	[DllImport("vnanative", EntryPoint = "vn_crt_a_ptr4", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int a(void* p0, void* p1, int p2, void* p3);

	[DllImport("vnanative", EntryPoint = "vn_crt_a_ptr", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void a(void* p0);

	[DllImport("vnanative", EntryPoint = "vn_crt_ae_destroy", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void Destroy(ae* self);

	[DllImport("vnanative", EntryPoint = "vn_crt_z_rf", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void rf(z* self);

	[DllImport("vnanative", EntryPoint = "vn_str_construct_chars", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe NativeString* Construct(NativeString* self, char* text);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int b(cr* p0, uint p1, void* p2);

	[DllImport("vnanative", EntryPoint = "vn_crt_f", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int f();

	[DllImport("vnanative", EntryPoint = "vn_crt_e", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe cr* e();

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int a(cr* p0, uint p1, void* p2);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void* d();

	[DllImport("vnanative", EntryPoint = "vn_crt_a_int", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void a(int p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void c();

	[DllImport("vnanative", EntryPoint = "vn_crt_re", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void re(uint p0);

	[DllImport("vnanative", EntryPoint = "vn_crt_b", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void b();

	[DllImport("vnanative", EntryPoint = "vn_crt_a_iq", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int a(iq* p0);

	[DllImport("vnanative", EntryPoint = "vn_crt_a", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void a();

	/// <summary>
	/// The handle of an ObjectRefHolder sits 4 bytes in, after a 4-byte leading field; Destroy(ObjectRefHolder*) and Assign(ObjectRefHolder*,
	/// ObjectRefHolder*) rely on that same offset.
	/// </summary>
	internal static unsafe void Destroy(ObjectRefHolder* holder)
	{
		ObjectRef* ptr = (ObjectRef*)((nint)holder + 4);
		// FreeHandle also writes 0 into the slot, so the holder has no live handle afterwards and
		// must be constructed again before any read or write.
		FreeHandle((GcHandleSlot*)ptr);
	}

	internal static unsafe ObjectRef* Construct(ObjectRef* self)
	{
		// The new handle targets null, so IsNull reports true and GetTarget returns null until
		// SetTarget or an Assign fills it. Every later slot operation depends on this call having
		// run first.
		AllocHandle((GcHandleSlot*)self);
		return self;
	}

	internal static unsafe void Destroy(ObjectRef* self)
	{
		FreeHandle((GcHandleSlot*)self);
	}

	internal static unsafe void CopyFrom(ObjectRef* target, ObjectRef* source)
	{
		// Declared outside the try so the argument array lives across the constructor lookup and
		// the invoke.
		object[] arguments = default(object[]);
		try
		{
			// A null source target makes GetType throw a NullReferenceException, which the empty
			// catch swallows; control then falls through to the clone path with the null value.
			Type type = GetTarget((GcHandleSlot*)source).GetType();
			Type[] array = new Type[1] { type };
			// GetConstructor asks only for public instance constructors, so a copy constructor
			// that is not public is ignored here.
			System.Reflection.ConstructorInfo constructor = type.GetConstructor(array);
			// Without a matching constructor, control leaves this try and falls through to the
			// ICloneable path below. Any exception thrown by the constructor itself is swallowed
			// the same way.
			if (constructor != null)
			{
				arguments = new object[1] { GetTarget((GcHandleSlot*)source) };
				SetTarget((GcHandleSlot*)target, constructor.Invoke(arguments));
				return;
			}
		}
		catch (Exception)
		{
		}
		try
		{
			// Only InvalidCastException leads to sharing; an exception thrown inside Clone reaches
			// the caller. An empty source leaves the copy empty.
			ICloneable cloneable = (ICloneable)GetTarget((GcHandleSlot*)source);
			SetTarget((GcHandleSlot*)target, cloneable?.Clone());
		}
		catch (InvalidCastException)
		{
			// The target handle now points at the same object as the source, so changes made
			// through either slot are visible through the other.
			CopyTarget((GcHandleSlot*)target, (GcHandleSlot*)source);
		}
	}

	internal static unsafe ObjectRef* Assign(ObjectRef* target, ObjectRef* source)
	{
		// Self-assignment returns at once, which avoids building a needless copy of the object
		// over itself.
		if (source == target)
		{
			return target;
		}
		CopyFrom(target, source);
		return target;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool AreEqual(ObjectRef* self, ObjectRef* other)
	{
		// object.Equals returns true when both targets are null or are the same reference, and
		// otherwise calls the first target's own Equals override.
		object otherTarget = GetTarget((GcHandleSlot*)other);
		return object.Equals(GetTarget((GcHandleSlot*)self), otherTarget);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsNull(ObjectRef* self)
	{
		// True both for a freshly constructed slot and for one that was given a null target.
		return GetTarget((GcHandleSlot*)self) == null;
	}

	/// <summary>
	/// Works like Assign(ObjectRef*, ObjectRef*), but on the handle 4 bytes into each ObjectRefHolder. A null source gives a null
	/// handle pointer, which CopyFrom then reads.
	/// </summary>
	internal static unsafe ObjectRefHolder* Assign(ObjectRefHolder* target, ObjectRefHolder* source)
	{
		if (source == target)
		{
			return target;
		}
		// For example, an ObjectRefHolder at 0x1000 has its handle slot at 0x1004.
		ObjectRefHolder* ptr = ((source != null) ? ((ObjectRefHolder*)((nint)source + 4)) : null);
		// The target is never checked for null, so the caller must pass a valid holder.
		ObjectRef* ptr2 = (ObjectRef*)((nint)target + 4);
		// Distinct holders have distinct slots, so this check only skips the copy when both
		// addresses resolve to the same slot.
		if (ptr != ptr2)
		{
			CopyFrom(ptr2, (ObjectRef*)ptr);
		}
		return target;
	}

	/// <summary>
	/// Same layout and rules as the ObjectRefHolder overload: the handle sits at offset 4.
	/// </summary>
	internal static unsafe h* Assign(h* target, h* source)
	{
		if (source == target)
		{
			return target;
		}
		// The source slot is found by adding 4 to its address, as in the ObjectRefHolder overload,
		// and a null source stays null.
		h* ptr = ((source != null) ? ((h*)((nint)source + 4)) : null);
		ObjectRef* ptr2 = (ObjectRef*)((nint)target + 4);
		if (ptr != ptr2)
		{
			CopyFrom(ptr2, (ObjectRef*)ptr);
		}
		return target;
	}

	/// <summary>
	/// Forces a full collection of all generations. The GC helpers below also pass their arguments
	/// straight to the runtime.
	/// </summary>
	internal static void Collect()
	{
		GC.Collect();
	}

	internal static void Collect(int generation)
	{
		// The runtime throws ArgumentOutOfRangeException for a negative generation.
		GC.Collect(generation);
	}

	internal static void WaitForPendingFinalizers()
	{
		// Blocks until the finalizer thread has run every finalizer queued so far. A full release
		// usually pairs Collect, this call, then Collect again.
		GC.WaitForPendingFinalizers();
	}

	/// <summary>
	/// The handle is a Normal handle with a null target, and its value is narrowed to a 32-bit int
	/// so that it fits the four-byte slot. The slot pointer is returned so the call can be chained
	/// like a native constructor.
	/// </summary>
	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal static unsafe GcHandleSlot* AllocHandle(GcHandleSlot* slot)
	{
		*(int*)slot = (int)((IntPtr)GCHandle.Alloc(null)).ToPointer();
		return slot;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeHandle(GcHandleSlot* slot)
	{
		// The 32-bit value stored by AllocHandle is widened back to an IntPtr and converted to the
		// GCHandle it came from.
		IntPtr intPtr = new IntPtr(*(int*)slot);
		GCHandle gCHandle = (GCHandle)intPtr;
		// Releasing the handle lets the collector reclaim the target once nothing else refers to
		// it.
		gCHandle.Free();
		*(int*)slot = 0;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe GcHandleSlot* SetTarget(GcHandleSlot* slot, object value)
	{
		// Only the handle's target changes; the integer stored in the slot stays the same, so
		// other code that holds this slot sees the new object.
		IntPtr intPtr = new IntPtr(*(int*)slot);
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Target = value;
		return slot;
	}

	internal static unsafe GcHandleSlot* CopyTarget(GcHandleSlot* slot, GcHandleSlot* source)
	{
		// The source target is read before the target handle is touched, so this also works when
		// both pointers name the same slot.
		object target = GetTarget(source);
		IntPtr intPtr = new IntPtr(*(int*)slot);
		GCHandle gCHandle = (GCHandle)intPtr;
		// The reference is shared, not copied; CopyFrom uses this only as its last resort.
		gCHandle.Target = target;
		return slot;
	}

	[SecuritySafeCritical]
	internal static unsafe object GetTarget(GcHandleSlot* slot)
	{
		// Every reader and writer decodes the slot the same way, from the first four bytes taken
		// as an int.
		IntPtr intPtr = new IntPtr(*(int*)slot);
		GCHandle gCHandle = (GCHandle)intPtr;
		return gCHandle.Target;
	}

	/// <summary>
	/// Writes the first value at offset 0 and the second at offset 8. With first = 1.5 and second =
	/// -2.0, bytes 0 to 7 hold 1.5 and bytes 8 to 15 hold -2.0.
	/// </summary>
	internal static unsafe NativeComplex* Construct(NativeComplex* self, double* first, double* second)
	{
		*(double*)self = *first;
		*(double*)((nint)self + 8) = *second;
		return self;
	}

	/// <summary>
	/// Unlike AllocHandle, this creates the handle already pointing at the manager. The handle
	/// keeps the manager reachable for as long as it is not freed.
	/// </summary>
	internal static unsafe CalKitManagerRef* Construct(CalKitManagerRef* self, CalKitManager manager)
	{
		*(int*)self = (int)((IntPtr)GCHandle.Alloc(manager)).ToPointer();
		return self;
	}

	internal static unsafe CalKitManager GetManager(CalKitManagerRef* self)
	{
		// The cast throws InvalidCastException if the slot holds some other object type, and it
		// gives null for a null target.
		return (CalKitManager)GetTarget((GcHandleSlot*)self);
	}

	/// <summary>
	/// Same layout as CalKitManagerRef: a Normal handle to the reporter sits in the slot's first
	/// four bytes.
	/// </summary>
	internal static unsafe ReportErrorRef* Construct(ReportErrorRef* self, ReportError reporter)
	{
		*(int*)self = (int)((IntPtr)GCHandle.Alloc(reporter)).ToPointer();
		return self;
	}

	internal static unsafe ReportError GetReporter(ReportErrorRef* self)
	{
		return (ReportError)GetTarget((GcHandleSlot*)self);
	}

	internal static unsafe void Destroy(aw* self)
	{
	}

	internal static unsafe void Destroy(ay* self)
	{
	}

	internal static unsafe void Destroy(a0* self)
	{
		DestroyIterator((a1*)self);
	}

	/// <summary>
	/// ReportErrorRef holds its handle at offset 0, so the ObjectRef handle release applies directly.
	/// </summary>
	internal static unsafe void Destroy(ReportErrorRef* self)
	{
		Destroy((ObjectRef*)self);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SetErrorReporter(CalKitManagerRef* manager, ReportErrorRef* reporter)
	{
		// The reporter is read from its own slot before the manager is touched. A slot whose
		// target is not a ReportError fails the cast and takes the catch path.
		try
		{
			ReportError reportError = (ReportError)GetTarget((GcHandleSlot*)reporter);
			((CalKitManager)GetTarget((GcHandleSlot*)manager)).ErrorReporter = reportError;
			return true;
		}
		catch (Exception ex2)
		{
			// An ErrorCondition is not reported again here. Any other exception is reported
			// through the manager as RuntimeError, with a source naming the property and
			// accessor.
			if (!typeof(ErrorCondition).IsAssignableFrom(ex2.GetType()))
			{
				((CalKitManager)GetTarget((GcHandleSlot*)manager)).ErrorReporter.Errors
					.AddError(new ErrorCondition("Unexpected error: " + ex2.Message, ErrorEnumeration.RuntimeError, "CalKitManager.ErrorReporter.set"));
			}
			// False tells the native caller that the reporter was not set; the details sit in the
			// manager's error list, not in an exception.
			return false;
		}
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool GetErrorsReportShorthandConnectorGenders(CalKitManagerRef* manager)
	{
		// False here can mean either that the property is false or that the call failed. Only the
		// manager's error list tells the two apart.
		try
		{
			return ((CalKitManager)GetTarget((GcHandleSlot*)manager)).GetErrorsReportShorthandConnectorGenders();
		}
		catch (Exception ex2)
		{
			// This follows the same reporting rule as SetErrorReporter, except that the source
			// string names the getter.
			if (!typeof(ErrorCondition).IsAssignableFrom(ex2.GetType()))
			{
				((CalKitManager)GetTarget((GcHandleSlot*)manager)).ErrorReporter.Errors
					.AddError(new ErrorCondition("Unexpected error: " + ex2.Message, ErrorEnumeration.RuntimeError, "CalKitManager.ErrorsReportShorthandConnectorGenders.get"));
			}
			return false;
		}
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SetErrorsReportShorthandConnectorGenders(CalKitManagerRef* manager, [MarshalAs(UnmanagedType.U1)] bool value)
	{
		// A thrown exception leaves the setting as the manager left it, and the method returns
		// false.
		try
		{
			((CalKitManager)GetTarget((GcHandleSlot*)manager)).SetErrorsReportShorthandConnectorGenders(value);
			return true;
		}
		catch (Exception ex2)
		{
			// Reported with a source that names the setter, so entries from this property's getter
			// and setter can be told apart in the error list.
			if (!typeof(ErrorCondition).IsAssignableFrom(ex2.GetType()))
			{
				((CalKitManager)GetTarget((GcHandleSlot*)manager)).ErrorReporter.Errors
					.AddError(new ErrorCondition("Unexpected error: " + ex2.Message, ErrorEnumeration.RuntimeError, "CalKitManager.ErrorsReportShorthandConnectorGenders.set"));
			}
			return false;
		}
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool GetAllowXMLSaveOfECalKits(CalKitManagerRef* manager)
	{
		// Reads the property straight through the handle. As with the other getters, a false
		// result does not tell a false value apart from a failure.
		try
		{
			return ((CalKitManager)GetTarget((GcHandleSlot*)manager)).AllowXMLSaveOfECalKits;
		}
		catch (Exception ex2)
		{
			// An ErrorCondition has already been reported by the manager, so only other exceptions
			// are wrapped as RuntimeError here.
			if (!typeof(ErrorCondition).IsAssignableFrom(ex2.GetType()))
			{
				((CalKitManager)GetTarget((GcHandleSlot*)manager)).ErrorReporter.Errors
					.AddError(new ErrorCondition("Unexpected error: " + ex2.Message, ErrorEnumeration.RuntimeError, "CalKitManager.AllowXMLSaveOfECalKits.get"));
			}
			// The failure result matches the property's false value, so callers that need to know
			// must check the error list.
			return false;
		}
	}
}
