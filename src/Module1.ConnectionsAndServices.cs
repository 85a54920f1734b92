/*
 * Bridges containers with a fixed native layout and managed calibration objects through raw
 * pointer arithmetic on 32-bit addresses. The vectors here are read with one layout: a proxy word
 * at +0, begin at +4, end at +8, capacity end at +12 and an allocator at +16. Sizes are therefore
 * byte spans divided by the element width: 8 for doubles and string pairs, 4 for ints and strings,
 * and 20 for nested vector headers. The copy, move, push and tidy helpers keep those three
 * pointers consistent, and the move helpers zero a source after handing its buffer over. Managed
 * objects are reached through GCHandle values stored in 4-byte slots and read back with GetTarget.
 * Service singletons are created lazily and cached in static slots, and the manager wrappers turn
 * exceptions into a false result, adding unexpected ones to the manager's error list.
 */
using ConnectionList = Agilent.CTD.Calibration.ConnectionList;
using CalStandard = Agilent.CTD.Calibration.CalStandard;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Agilent.CTD.Calibration;

internal partial class Module1
{
    /// <summary>
    /// Hands the range to the generic UninitializedCopy along with the allocator that lives 16
    /// bytes into the vector. The result points just past the last element written at destination.
    /// </summary>
    internal unsafe static NativeComplex* UninitializedCopy(ComplexVector* vector, NativeComplex* first, NativeComplex* last, NativeComplex* destination) {
        IteratorTag tag = new IteratorTag();
        return UninitializedCopy(first, last, destination, (ComplexAllocator*) ((byte*) vector + 16), 0, tag);
    }

    /// <summary>
    /// Elements are single bytes, so the pointer difference is already the byte count. Copying from
    /// p to p+5 moves 5 bytes and returns MoveMemory's result plus 5, the end of the written block.
    /// </summary>
    internal unsafe static byte* UninitializedCopy(ByteVector* vector, byte* first, byte* last, byte* destination) {
        uint count = (uint) (int) (last - first);
        return (byte*) MoveMemory(destination, first, count) + (int) count;
    }

    /// <summary>
    /// Same forwarding as the complex overload, using the ByteVector allocator found at offset 16
    /// of the list.
    /// </summary>
    internal unsafe static ByteVector* UninitializedCopy(ByteVectorList* vector, ByteVector* first, ByteVector* last, ByteVector* destination) {
        IteratorTag tag = new IteratorTag();
        return UninitializedCopy(first, last, destination, (ByteVectorAllocator*) ((byte*) vector + 16), 0, tag);
    }

    /// <summary>
    /// Same forwarding, using the StringSetEntry allocator at offset 16 of the vector.
    /// </summary>
    internal unsafe static StringSetEntry* UninitializedCopy(StringSetEntryVector* vector, StringSetEntry* first, StringSetEntry* last, StringSetEntry* destination) {
        IteratorTag tag = new IteratorTag();
        return UninitializedCopy(first, last, destination, (StringSetEntryAllocator*) ((byte*) vector + 16), 0, tag);
    }

    /// <summary>
    /// Exchanges the two sbyte values through a temporary; passing the same pointer twice leaves
    /// the value unchanged.
    /// </summary>
    internal unsafe static void Swap(sbyte* left, sbyte* right) {
        sbyte num = *left;
        *left = *right;
        *right = num;
    }

    /// <summary>
    /// The allocator is not consulted; destruction goes straight to Destroy on the string.
    /// </summary>
    internal unsafe static void Destroy(StringAllocator* allocator, NativeString* value) {
        Destroy(value);
    }

    /// <summary>
    /// Converts the element count to bytes before the block move. Three doubles give 24 bytes, and
    /// the result is MoveMemory's return advanced by those 24 bytes, one past the third copied
    /// double.
    /// </summary>
    internal unsafe static double* UninitializedCopy(DoubleVector* vector, double* first, double* last, double* destination) {
        uint count = (uint) (int) ((last - first) * 8);
        return (double*) ((byte*) MoveMemory(destination, first, count) + (int) count);
    }

    /// <summary>
    /// Same forwarding, using the DoubleVector allocator at offset 16 of the matrix.
    /// </summary>
    internal unsafe static DoubleVector* UninitializedCopy(DoubleMatrix* vector, DoubleVector* first, DoubleVector* last, DoubleVector* destination) {
        IteratorTag tag = new IteratorTag();
        return UninitializedCopy(first, last, destination, (DoubleVectorAllocator*) ((byte*) vector + 16), 0, tag);
    }

    /// <summary>
    /// Ints are 4 bytes, so five elements become a 20-byte move, and the returned pointer is
    /// advanced by those 20 bytes.
    /// </summary>
    internal unsafe static int* UninitializedCopy(IntVector* vector, int* first, int* last, int* destination) {
        uint count = (uint) (int) ((last - first) * 4);
        return (int*) ((byte*) MoveMemory(destination, first, count) + (int) count);
    }

    /// <summary>
    /// Bounds-checked element access: begin is read from +4, and the size is (end - begin) &gt;&gt;
    /// 3 because each double takes 8 bytes.
    /// </summary>
    internal unsafe static double* At(DoubleVector* vector, uint index) {
        int begin = *((int*) ((byte*) vector + 4));
        // Indexes at or past the element count go to HandleInvalidIndex() before any address is formed.
        if (index >= (uint) ((*((int*) ((byte*) vector + 8)) - begin) >> 3)) {
            HandleInvalidIndex();
        }
        // Example: begin 4096 and end 4120 give 3 elements, so index 2 passes the check and yields
        // 4112. The address is formed in 32-bit int arithmetic.
        return (double*) ((int) (index * 8u) + begin);
    }

    /// <summary>
    /// Builds an end iterator: the container's proxy word at +0, zero at +4, and the tree's +8 pointer as
    /// the position.
    /// </summary>
    internal unsafe static StringTreeIterator* ConstEnd(StringTree* source, StringTreeIterator* iterator) {
        int last = *((int*) ((byte*) source + 8));
        *((int*) ((byte*) iterator + 4)) = 0;
        *((int*) ((byte*) iterator + 8)) = last;
        *((int*) iterator) = *((int*) source);
        return iterator;
    }

    internal unsafe static a4* CopyConstruct(a4* target, a4* source) {
        *((int*) target) = 0;
        *((int*) ((byte*) target + 4)) = 0;
        // The target's first two words are zeroed first so that AdoptIterator starts from an empty
        // target; the word at +8 is then copied unchanged from source.
        AdoptIterator((IteratorBase*) target, (IteratorBase*) source);
        *((int*) ((byte*) target + 8)) = *((int*) ((byte*) source + 8));
        return target;
    }

    /// <summary>
    /// Returns the address of the byte at offset 20 in the node, so callers can read or write it in
    /// place.
    /// </summary>
    internal unsafe static sbyte* Color(StringSetBase.Node* node) {
        return (sbyte*) ((byte*) node + 20);
    }

    /// <summary>
    /// Appends the managed strings after any existing elements, and a null array leaves the vector
    /// untouched. Capacity is reserved for the current count, (end - begin) &gt;&gt; 2 at four
    /// bytes per entry, plus values.Length. For example, 3 existing strings and 2 new ones reserve
    /// 5.
    /// </summary>
    internal unsafe static void ToNativeVector(string[] values, StringVector* vector) {
        if (values != null) {
            Reserve(vector, (uint) (values.Length + ((*((int*) ((byte*) vector + 8)) - *((int*) ((byte*) vector + 4))) >> 2)));
            AppendRange(values, vector);
        }
    }

    /// <summary>
    /// Grows the outer vector by one row per array and fills only the new rows, leaving existing
    /// rows intact; a null array does nothing.
    /// </summary>
    internal unsafe static void ToNativeVector(double[][] rows, DoubleMatrix* vector) {
        if (rows == null) {
            return;
        }
        uint rowCount = (uint) rows.Length;
        // Rows are 20-byte vector headers, so the current row count is the byte span divided by
        // 20.
        uint oldCount = (uint) ((*((int*) ((byte*) vector + 8)) - *((int*) ((byte*) vector + 4))) / 20);
        Resize(vector, oldCount + rowCount);
        // Byte offset of the first new row. With 2 existing rows and 3 arrays, Resize makes 5
        // rows, and filling starts at offset 40, then 60 and 80.
        int offset = (int) oldCount * 20;
        for (uint index = 0; index < rowCount; index++, offset += 20) {
            // Begin is re-read on every pass instead of being held from before the loop. The
            // bounds check ends the whole copy at the first out-of-range row, after
            // HandleInvalidIndex.
            int begin = *((int*) ((byte*) vector + 4));
            if (index + oldCount >= (uint) ((*((int*) ((byte*) vector + 8)) - begin) / 20)) {
                HandleInvalidIndex();
                return;
            }
            DoubleVector* row = (DoubleVector*) (offset + begin);
            double[] values = rows[(int) index];
            // A null row array leaves that row empty. Otherwise the row reserves its current size
            // plus the new length, then appends.
            if (values != null) {
                Reserve(row, (uint) (values.Length + ((*((int*) ((byte*) row + 8)) - *((int*) ((byte*) row + 4))) >> 3)));
                AppendRange(values, row);
            }
        }
    }

    /// <summary>
    /// Moves each 20-byte vector header in [first, last) onto destination and returns the position
    /// just past the last header written.
    /// </summary>
    internal unsafe static ByteVector* MoveRange(ByteVector* first, ByteVector* last, ByteVector* destination, IteratorTag tag) {
        ByteVector* current = first;
        while (current != last) {
            // A header moved onto itself is skipped, since releasing it first would free the very
            // data being moved.
            if (destination != current) {
                // Any old buffer in destination has its iterators orphaned and is freed before the
                // three pointers are cleared.
                if (*((int*) ((byte*) destination + 4)) != 0) {
                    OrphanAll((ContainerBase*) destination);
                    FreeMemory((void*) *((int*) ((byte*) destination + 4)));
                }
                *((int*) ((byte*) destination + 4)) = 0;
                *((int*) ((byte*) destination + 8)) = 0;
                *((int*) ((byte*) destination + 12)) = 0;
                // After the proxies are swapped, destination takes source's begin, end and
                // capacity, and source is zeroed so that the buffer has a single owner.
                SwapContainerProxy((ContainerBase*) destination, (ContainerBase*) current);
                *((int*) ((byte*) destination + 4)) = *((int*) ((byte*) current + 4));
                *((int*) ((byte*) destination + 8)) = *((int*) ((byte*) current + 8));
                *((int*) ((byte*) destination + 12)) = *((int*) ((byte*) current + 12));
                *((int*) ((byte*) current + 4)) = 0;
                *((int*) ((byte*) current + 8)) = 0;
                *((int*) ((byte*) current + 12)) = 0;
            }
            destination = (ByteVector*) ((byte*) destination + 20);
            current = (ByteVector*) ((byte*) current + 20);
        }
        return destination;
    }

    /// <summary>
    /// The same move rule as for ByteVector: release, adopt, and zero the source.
    /// </summary>
    internal unsafe static DoubleVector* MoveRange(DoubleVector* first, DoubleVector* last, DoubleVector* destination, IteratorTag tag) {
        DoubleVector* current = first;
        while (current != last) {
            if (destination != current) {
                if (*((int*) ((byte*) destination + 4)) != 0) {
                    OrphanAll((ContainerBase*) destination);
                    FreeMemory((void*) *((int*) ((byte*) destination + 4)));
                }
                *((int*) ((byte*) destination + 4)) = 0;
                *((int*) ((byte*) destination + 8)) = 0;
                *((int*) ((byte*) destination + 12)) = 0;
                SwapContainerProxy((ContainerBase*) destination, (ContainerBase*) current);
                *((int*) ((byte*) destination + 4)) = *((int*) ((byte*) current + 4));
                *((int*) ((byte*) destination + 8)) = *((int*) ((byte*) current + 8));
                *((int*) ((byte*) destination + 12)) = *((int*) ((byte*) current + 12));
                *((int*) ((byte*) current + 4)) = 0;
                *((int*) ((byte*) current + 8)) = 0;
                *((int*) ((byte*) current + 12)) = 0;
            }
            // Both cursors step 20 bytes, one DoubleVector header; the element type inside does
            // not change the header size.
            destination = (DoubleVector*) ((byte*) destination + 20);
            current = (DoubleVector*) ((byte*) current + 20);
        }
        return destination;
    }

    /// <summary>
    /// Copies source into target only when target is non-null. The flag keeps FreePlacement off the
    /// normal path, so it runs only if CopyConstruct throws.
    /// </summary>
    internal unsafe static void ConstructValue(StringAllocator* allocator, NativeString* target, NativeString* source) {
        bool constructed = false;
        try {
            if (target != null) {
                CopyConstruct(target, source);
            }
            constructed = true;
        }
        finally {
            if (!constructed) {
                FreePlacement(target, target);
            }
        }
    }

    /// <summary>
    /// Same bounds check as At, but for 20-byte rows. Index 1 of a 3-row matrix starting at 4096
    /// yields 4116.
    /// </summary>
    internal unsafe static DoubleVector* ConstAt(DoubleMatrix* vector, uint index) {
        int begin = *((int*) ((byte*) vector + 4));
        if (index >= (uint) ((*((int*) ((byte*) vector + 8)) - begin) / 20)) {
            HandleInvalidIndex();
        }
        return (DoubleVector*) ((int) (index * 20u) + begin);
    }

    /// <summary>
    /// Move assignment for a byte vector: target releases its own buffer, swaps container proxies
    /// with source, takes source's three pointers and leaves source empty. A self-move does
    /// nothing.
    /// </summary>
    internal unsafe static void MoveFrom(ByteVector* target, ByteVector* source) {
        if (target != source) {
            if (*((int*) ((byte*) target + 4)) != 0) {
                OrphanAll((ContainerBase*) target);
                FreeMemory((void*) *((int*) ((byte*) target + 4)));
            }
            *((int*) ((byte*) target + 4)) = 0;
            *((int*) ((byte*) target + 8)) = 0;
            *((int*) ((byte*) target + 12)) = 0;
            SwapContainerProxy((ContainerBase*) target, (ContainerBase*) source);
            *((int*) ((byte*) target + 4)) = *((int*) ((byte*) source + 4));
            *((int*) ((byte*) target + 8)) = *((int*) ((byte*) source + 8));
            *((int*) ((byte*) target + 12)) = *((int*) ((byte*) source + 12));
            *((int*) ((byte*) source + 4)) = 0;
            *((int*) ((byte*) source + 8)) = 0;
            *((int*) ((byte*) source + 12)) = 0;
        }
    }

    /// <summary>
    /// Looks up key with FindNode and wraps the resulting node in result through MakeIterator with
    /// flag false; the caller supplies the storage for result.
    /// </summary>
    internal unsafe static StringTreeConstIterator* Find(StringTree* tree, StringTreeConstIterator* result, NativeString* key) {
        MakeIterator(tree, result, FindNode((StringTreeBase*) tree, key), false);
        return result;
    }

    /// <summary>
    /// A set entry is destroyed by treating its storage as a StringTree and passing it to
    /// DestroyTree.
    /// </summary>
    internal unsafe static void Destroy(StringSetEntryAllocator* allocator, StringSetEntry* value) {
        DestroyTree((StringTree*) value);
    }

    /// <summary>
    /// Appends a copy of *value, first growing capacity by one slot when end has reached capacity
    /// end.
    /// </summary>
    internal unsafe static void PushBack(DoubleVector* vector, double* value) {
        uint last = (uint) *((int*) ((byte*) vector + 8));
        // Checks whether value points into this vector's own storage (begin <= value < end),
        // because growing may move that storage.
        bool inside = (uint) value < last && (uint) *((int*) ((byte*) vector + 4)) <= (uint) value;
        if (inside) {
            // Keeps the element's index instead of its address. With begin 4096 and value 4112 the
            // index is 2, so after ReserveAdditional the element is found again at the new begin
            // plus 16.
            int index = ((int) value - *((int*) ((byte*) vector + 4))) >> 3;
            if ((int) last == *((int*) ((byte*) vector + 12))) {
                ReserveAdditional(vector, 1u);
            }
            double* element = (double*) (index * 8 + *((int*) ((byte*) vector + 4)));
            // The copy is written at the current end, and end then advances by one 8-byte element.
            double* slot = (double*) *((int*) ((byte*) vector + 8));
            bool constructed = false;
            try {
                if (slot != null) {
                    *slot = *element;
                }
                constructed = true;
            }
            finally {
                if (!constructed) {
                    FreePlacement(slot, slot);
                }
            }
            *((int*) ((byte*) vector + 8)) = *((int*) ((byte*) vector + 8)) + 8;
        }
        else {
            if ((int) last == *((int*) ((byte*) vector + 12))) {
                ReserveAdditional(vector, 1u);
            }
            double* slot = (double*) *((int*) ((byte*) vector + 8));
            bool constructed = false;
            try {
                if (slot != null) {
                    *slot = *value;
                }
                constructed = true;
            }
            finally {
                if (!constructed) {
                    FreePlacement(slot, slot);
                }
            }
            *((int*) ((byte*) vector + 8)) = *((int*) ((byte*) vector + 8)) + 8;
        }
    }

    /// <summary>
    /// Integer counterpart of the double PushBack, with the same aliasing check and 4-byte
    /// elements, so a value at begin + 12 is index 3.
    /// </summary>
    internal unsafe static void PushBack(IntVector* vector, int* value) {
        uint last = (uint) *((int*) ((byte*) vector + 8));
        bool inside = (uint) value < last && (uint) *((int*) ((byte*) vector + 4)) <= (uint) value;
        if (inside) {
            int index = ((int) value - *((int*) ((byte*) vector + 4))) >> 2;
            if ((int) last == *((int*) ((byte*) vector + 12))) {
                ReserveAdditional(vector, 1u);
            }
            int* element = (int*) (index * 4 + *((int*) ((byte*) vector + 4)));
            int* slot = (int*) *((int*) ((byte*) vector + 8));
            bool constructed = false;
            try {
                if (slot != null) {
                    *slot = *element;
                }
                constructed = true;
            }
            finally {
                if (!constructed) {
                    FreePlacement(slot, slot);
                }
            }
            *((int*) ((byte*) vector + 8)) = *((int*) ((byte*) vector + 8)) + 4;
        }
        else {
            if ((int) last == *((int*) ((byte*) vector + 12))) {
                ReserveAdditional(vector, 1u);
            }
            int* slot = (int*) *((int*) ((byte*) vector + 8));
            bool constructed = false;
            try {
                if (slot != null) {
                    *slot = *value;
                }
                constructed = true;
            }
            finally {
                if (!constructed) {
                    FreePlacement(slot, slot);
                }
            }
            *((int*) ((byte*) vector + 8)) = *((int*) ((byte*) vector + 8)) + 4;
        }
    }

    /// <summary>
    /// Plain assignment into target when it is non-null; FreePlacement runs only if the assignment
    /// does not complete.
    /// </summary>
    internal unsafe static void Construct(DoubleAllocator* allocator, double* target, double* source) {
        bool constructed = false;
        try {
            if (target != null) {
                *target = *source;
            }
            constructed = true;
        }
        finally {
            if (!constructed) {
                FreePlacement(target, target);
            }
        }
    }

    /// <summary>
    /// Same guarded assignment, for ints.
    /// </summary>
    internal unsafe static void Construct(IntAllocator* allocator, int* target, int* source) {
        bool constructed = false;
        try {
            if (target != null) {
                *target = *source;
            }
            constructed = true;
        }
        finally {
            if (!constructed) {
                FreePlacement(target, target);
            }
        }
    }

    /// <summary>
    /// Same body as the int Construct above.
    /// </summary>
    internal unsafe static void ConstructValue(IntAllocator* allocator, int* target, int* source) {
        bool constructed = false;
        try {
            if (target != null) {
                *target = *source;
            }
            constructed = true;
        }
        finally {
            if (!constructed) {
                FreePlacement(target, target);
            }
        }
    }

    /// <summary>
    /// Has no body, so the cleanup branches that call it release nothing.
    /// </summary>
    internal unsafe static void FreePlacement(void* memory, void* place) {
    }

    /// <summary>
    /// Ignores both arguments.
    /// </summary>
    internal unsafe static void b(CallbackHolderBase* instance, int value) {
    }

    /// <summary>
    /// Ignores both arguments.
    /// </summary>
    internal unsafe static void a(CallbackHolderBase* instance, int value) {
    }

    /// <summary>
    /// Returns false without reading names or values.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool a(CallbackHolderBase* instance, StringVector* names, ComplexMatrix* values) {
        return false;
    }

    /// <summary>
    /// Only destroys the string that was passed in.
    /// </summary>
    internal unsafe static void c(CallbackHolderBase* instance, NativeString* value) {
        Destroy(value);
    }

    /// <summary>
    /// Only destroys the string that was passed in.
    /// </summary>
    internal unsafe static void b(CallbackHolderBase* instance, NativeString* value) {
        Destroy(value);
    }

    /// <summary>
    /// Releases the reference by treating it as an ObjectRef.
    /// </summary>
    internal unsafe static void Destroy(FrequencySegmentListRef* instance) {
        Destroy((ObjectRef*) instance);
    }

    /// <summary>
    /// Self-assignment returns at once. Otherwise the ObjectRef held 4 bytes into source is
    /// assigned into target's field at the same offset, and a null source passes null to the
    /// ObjectRef Assign.
    /// </summary>
    internal unsafe static CallbackHolderBase* Assign(CallbackHolderBase* target, CallbackHolderBase* source) {
        if (source == target) {
            return target;
        }
        CallbackHolderBase* handle;
        if (source != null) {
            handle = (CallbackHolderBase*) ((byte*) source + 4);
        }
        else {
            handle = null;
        }
        Assign((ObjectRef*) ((byte*) target + 4), (ObjectRef*) handle);
        return target;
    }

    /// <summary>
    /// Same release, swap, adopt and zero sequence as the ByteVector MoveFrom, applied to a complex
    /// vector.
    /// </summary>
    internal unsafe static void MoveFrom(ComplexVector* target, ComplexVector* source) {
        if (target != source) {
            if (*((int*) ((byte*) target + 4)) != 0) {
                OrphanAll((ContainerBase*) target);
                FreeMemory((void*) *((int*) ((byte*) target + 4)));
            }
            *((int*) ((byte*) target + 4)) = 0;
            *((int*) ((byte*) target + 8)) = 0;
            *((int*) ((byte*) target + 12)) = 0;
            SwapContainerProxy((ContainerBase*) target, (ContainerBase*) source);
            *((int*) ((byte*) target + 4)) = *((int*) ((byte*) source + 4));
            *((int*) ((byte*) target + 8)) = *((int*) ((byte*) source + 8));
            *((int*) ((byte*) target + 12)) = *((int*) ((byte*) source + 12));
            *((int*) ((byte*) source + 4)) = 0;
            *((int*) ((byte*) source + 8)) = 0;
            *((int*) ((byte*) source + 12)) = 0;
        }
    }

    /// <summary>
    /// Frees the buffer after orphaning its iterators, then zeroes begin, end and capacity end, so
    /// a second Tidy finds begin 0 and frees nothing.
    /// </summary>
    internal unsafe static void Tidy(ComplexVector* vector) {
        if (*((int*) ((byte*) vector + 4)) != 0) {
            OrphanAll((ContainerBase*) vector);
            FreeMemory((void*) *((int*) ((byte*) vector + 4)));
        }
        *((int*) ((byte*) vector + 4)) = 0;
        *((int*) ((byte*) vector + 8)) = 0;
        *((int*) ((byte*) vector + 12)) = 0;
    }

    /// <summary>
    /// Destroys the message string and reports false; count, names and values are not read.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool a(TestsetCallbackInterface* instance, StringVector* names, ComplexMatrixVector* values, int count, NativeString* message) {
        Destroy(message);
        return false;
    }

    /// <summary>
    /// Returns false and leaves *result unwritten.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool c(TestsetCallbackInterface* instance, int index, bool* result) {
        return false;
    }

    /// <summary>
    /// Returns false and leaves *result unwritten.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool b(TestsetCallbackInterface* instance, int index, bool* result) {
        return false;
    }

    /// <summary>
    /// Returns false without writing *result.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool a(TestsetCallbackInterface* instance, int first, int second, int third, double* result) {
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool a(TestsetCallbackInterface* instance, int index, bool* result) {
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool a(TestsetCallbackInterface* instance, int first, int second, double* result) {
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool a(TestsetCallbackInterface* instance, int index, int* result) {
        return false;
    }

    /// <summary>
    /// The holder's reference is the ObjectRef at offset 4, the same field Assign writes.
    /// </summary>
    internal unsafe static void Destroy(CallbackHolderBase* instance) {
        Destroy((ObjectRef*) ((byte*) instance + 4));
    }

    /// <summary>
    /// After its own self-check, delegates to the CallbackHolderBase Assign, which works on the
    /// field at +4.
    /// </summary>
    internal unsafe static TestsetCallbackInterface* Assign(TestsetCallbackInterface* target, TestsetCallbackInterface* source) {
        if (source == target) {
            return target;
        }
        Assign((CallbackHolderBase*) target, (CallbackHolderBase*) source);
        return target;
    }

    /// <summary>
    /// Bounds-checked access to 20-byte matrix headers, following the pattern of ConstAt for
    /// DoubleMatrix.
    /// </summary>
    internal unsafe static ComplexMatrix* ConstAt(ComplexMatrixVector* vector, uint index) {
        int begin = *((int*) ((byte*) vector + 4));
        if (index >= (uint) ((*((int*) ((byte*) vector + 8)) - begin) / 20)) {
            HandleInvalidIndex();
        }
        return (ComplexMatrix*) ((int) (index * 20u) + begin);
    }

    /// <summary>
    /// Row count is the byte span over 20-byte row headers: 60 bytes give 3. No bounds are checked
    /// here.
    /// </summary>
    internal unsafe static uint Size(ComplexMatrix* vector) {
        return (uint) ((*((int*) ((byte*) vector + 8)) - *((int*) ((byte*) vector + 4))) / 20);
    }

    internal unsafe static ComplexVector* ConstAt(ComplexMatrix* vector, uint index) {
        int begin = *((int*) ((byte*) vector + 4));
        if (index >= (uint) ((*((int*) ((byte*) vector + 8)) - begin) / 20)) {
            HandleInvalidIndex();
        }
        return (ComplexVector*) ((int) (index * 20u) + begin);
    }

    /// <summary>
    /// Unlike the vector Tidy, this runs element cleanup over [begin, end) through DestroyRange
    /// with the allocator at +16 before the buffer is freed.
    /// </summary>
    internal unsafe static void Tidy(ComplexMatrixVector* vector) {
        if (*((int*) ((byte*) vector + 4)) != 0) {
            OrphanAll((ContainerBase*) vector);
            IteratorTag tag = new IteratorTag();
            DestroyRange((ComplexMatrix*) *((int*) ((byte*) vector + 4)), (ComplexMatrix*) *((int*) ((byte*) vector + 8)), (ComplexMatrixAllocator*) ((byte*) vector + 16), tag);
            FreeMemory((void*) *((int*) ((byte*) vector + 4)));
        }
        *((int*) ((byte*) vector + 4)) = 0;
        *((int*) ((byte*) vector + 8)) = 0;
        *((int*) ((byte*) vector + 12)) = 0;
    }

    /// <summary>
    /// Ignores allocator and count; the whole block goes to FreeMemory.
    /// </summary>
    internal unsafe static void Deallocate(ComplexMatrixAllocator* allocator, ComplexMatrix* memory, uint count) {
        FreeMemory(memory);
    }

    /// <summary>
    /// Tidies each 20-byte inner vector so that their buffers are freed before the outer buffer,
    /// then zeroes the pointers as the other Tidy overloads do.
    /// </summary>
    internal unsafe static void Tidy(ComplexMatrix* vector) {
        if (*((int*) ((byte*) vector + 4)) != 0) {
            OrphanAll((ContainerBase*) vector);
            ComplexVector* last = (ComplexVector*) *((int*) ((byte*) vector + 8));
            ComplexVector* current = (ComplexVector*) *((int*) ((byte*) vector + 4));
            while (current != last) {
                Tidy(current);
                current = (ComplexVector*) ((byte*) current + 20);
            }
            FreeMemory((void*) *((int*) ((byte*) vector + 4)));
        }
        *((int*) ((byte*) vector + 4)) = 0;
        *((int*) ((byte*) vector + 8)) = 0;
        *((int*) ((byte*) vector + 12)) = 0;
    }

    internal unsafe static void Deallocate(ComplexVectorAllocator* allocator, ComplexVector* memory, uint count) {
        FreeMemory(memory);
    }

    /// <summary>
    /// Lazily creates a 4-byte native slot holding a GCHandle to the NameListService instance and
    /// caches it in NameListServiceSlot. Later calls return that same pointer.
    /// </summary>
    internal unsafe static NameListServiceRef* GetNameListServiceInstance() {
        if (NameListServiceSlot == null) {
            NameListServiceRef* memory = (NameListServiceRef*) AllocateMemory(4u);
            bool constructed = false;
            NameListServiceRef* instance;
            try {
                if (memory != null) {
                    // The handle keeps the managed instance reachable, and the native slot stores
                    // the handle as a 32-bit int.
                    IntPtr handle = (IntPtr) GCHandle.Alloc(NameListService.GetInstance());
                    *((int*) memory) = (int) handle.ToPointer();
                    instance = memory;
                }
                else {
                    instance = null;
                }
                constructed = true;
            }
            finally {
                // If allocating the handle throws, the native block is freed before the exception
                // propagates.
                if (!constructed) {
                    FreeMemory(memory);
                }
            }
            // When AllocateMemory returns null, null is cached, so the next call tries the
            // allocation again.
            NameListServiceSlot = instance;
        }
        return NameListServiceSlot;
    }

    internal unsafe static void DestroyIterator(StringMatrixIterator* iterator) {
    }

    /// <summary>
    /// Converts the native names to a managed array and forwards them to the service object behind
    /// the handle.
    /// </summary>
    internal unsafe static void SetNamesA(NameListServiceRef* instance, StringVector* names) {
        ((NameListService) GetTarget((GcHandleSlot*) instance)).SetNamesA(ToManagedArray(names));
    }

    /// <summary>
    /// Same conversion, forwarded to SetNamesE.
    /// </summary>
    internal unsafe static void SetNamesE(NameListServiceRef* instance, StringVector* names) {
        ((NameListService) GetTarget((GcHandleSlot*) instance)).SetNamesE(ToManagedArray(names));
    }

    /// <summary>
    /// Same conversion, forwarded to SetNamesF.
    /// </summary>
    internal unsafe static void SetNamesF(NameListServiceRef* instance, StringVector* names) {
        ((NameListService) GetTarget((GcHandleSlot*) instance)).SetNamesF(ToManagedArray(names));
    }

    /// <summary>
    /// Begin iterator: the container's proxy word at +0, zero at +4, and the first-element pointer at +8.
    /// The end variants store +8 instead.
    /// </summary>
    internal unsafe static NamedDoublesVectorIterator* Begin(NamedDoublesVector* vector, NamedDoublesVectorIterator* iterator) {
        int first = *((int*) ((byte*) vector + 4));
        *((int*) ((byte*) iterator + 4)) = 0;
        *((int*) ((byte*) iterator + 8)) = first;
        *((int*) iterator) = *((int*) vector);
        return iterator;
    }

    /// <summary>
    /// End iterator with the same layout as Begin, but with the end pointer from +8 as its
    /// position.
    /// </summary>
    internal unsafe static NamedDoublesVectorIterator* End(NamedDoublesVector* vector, NamedDoublesVectorIterator* iterator) {
        int last = *((int*) ((byte*) vector + 8));
        *((int*) ((byte*) iterator + 4)) = 0;
        *((int*) ((byte*) iterator + 8)) = last;
        *((int*) iterator) = *((int*) vector);
        return iterator;
    }

    /// <summary>
    /// Same iterator layout as the NamedDoublesVector Begin.
    /// </summary>
    internal unsafe static StringMatrixIterator* Begin(StringMatrix* vector, StringMatrixIterator* iterator) {
        int first = *((int*) ((byte*) vector + 4));
        *((int*) ((byte*) iterator + 4)) = 0;
        *((int*) ((byte*) iterator + 8)) = first;
        *((int*) iterator) = *((int*) vector);
        return iterator;
    }

    internal unsafe static StringMatrixIterator* End(StringMatrix* vector, StringMatrixIterator* iterator) {
        int last = *((int*) ((byte*) vector + 8));
        *((int*) ((byte*) iterator + 4)) = 0;
        *((int*) ((byte*) iterator + 8)) = last;
        *((int*) iterator) = *((int*) vector);
        return iterator;
    }

    /// <summary>
    /// Same layout again, positioned at begin; ConstEnd below uses end.
    /// </summary>
    internal unsafe static StringVectorIterator* ConstBegin(StringVector* vector, StringVectorIterator* iterator) {
        int first = *((int*) ((byte*) vector + 4));
        *((int*) ((byte*) iterator + 4)) = 0;
        *((int*) ((byte*) iterator + 8)) = first;
        *((int*) iterator) = *((int*) vector);
        return iterator;
    }

    internal unsafe static StringVectorIterator* ConstEnd(StringVector* vector, StringVectorIterator* iterator) {
        int last = *((int*) ((byte*) vector + 8));
        *((int*) ((byte*) iterator + 4)) = 0;
        *((int*) ((byte*) iterator + 8)) = last;
        *((int*) iterator) = *((int*) vector);
        return iterator;
    }

    internal unsafe static IntIterator* ConstBegin(IntVector* vector, IntIterator* iterator) {
        int first = *((int*) ((byte*) vector + 4));
        *((int*) ((byte*) iterator + 4)) = 0;
        *((int*) ((byte*) iterator + 8)) = first;
        *((int*) iterator) = *((int*) vector);
        return iterator;
    }

    internal unsafe static IntIterator* ConstEnd(IntVector* vector, IntIterator* iterator) {
        int last = *((int*) ((byte*) vector + 8));
        *((int*) ((byte*) iterator + 4)) = 0;
        *((int*) ((byte*) iterator + 8)) = last;
        *((int*) iterator) = *((int*) vector);
        return iterator;
    }

    /// <summary>
    /// Identical in effect to ConstructValue for strings.
    /// </summary>
    internal unsafe static void ConstructElement(StringAllocator* allocator, NativeString* target, NativeString* source) {
        bool constructed = false;
        try {
            if (target != null) {
                CopyConstruct(target, source);
            }
            constructed = true;
        }
        finally {
            if (!constructed) {
                FreePlacement(target, target);
            }
        }
    }

    /// <summary>
    /// Casts the object behind the handle to a Connection; if the handle holds another type, the
    /// cast throws.
    /// </summary>
    internal unsafe static ConnectionList.Connection GetConnection(ConnectionRef* instance) {
        return (ConnectionList.Connection) GetTarget((GcHandleSlot*) instance);
    }

    /// <summary>
    /// Self-assignment returns at once; otherwise the slot is assigned as an ObjectRef.
    /// </summary>
    internal unsafe static ConnectionRef* Assign(ConnectionRef* target, ConnectionRef* source) {
        if (source == target) {
            return target;
        }
        Assign((ObjectRef*) target, (ObjectRef*) source);
        return target;
    }

    /// <summary>
    /// Allocates a new Connection and stores its GCHandle as a 32-bit int in the slot.
    /// </summary>
    internal unsafe static ConnectionRef* Construct(ConnectionRef* instance) {
        IntPtr handle = (IntPtr) GCHandle.Alloc(new ConnectionList.Connection());
        *((int*) instance) = (int) handle.ToPointer();
        return instance;
    }

    /// <summary>
    /// Reads the handle's target as a CompositeDevice and passes it the converted names through
    /// SetConnectors.
    /// </summary>
    internal unsafe static void SetConnectors(ConnectionRef* instance, StringVector* names) {
        ((CalStandard.CompositeDevice) GetTarget((GcHandleSlot*) instance)).SetConnectors(ToManagedArray(names));
    }

    /// <summary>
    /// Returns false when either index yields no connector, leaving *result unwritten. Otherwise it
    /// writes whether the first connector mates with the second and returns true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool ConnectorsMate(ConnectionRef* instance, int firstIndex, int secondIndex, bool* result) {
        CalStandard.Connector firstConnector = ((CalStandard.CompositeDevice) GetTarget((GcHandleSlot*) instance)).GetConnector(firstIndex);
        if (firstConnector == null) {
            return false;
        }
        CalStandard.Connector secondConnector = ((CalStandard.CompositeDevice) GetTarget((GcHandleSlot*) instance)).GetConnector(secondIndex);
        if (secondConnector == null) {
            return false;
        }
        *result = firstConnector.MatesWith(secondConnector);
        return true;
    }

    /// <summary>
    /// Same lazy singleton pattern as GetNameListServiceInstance, cached in
    /// SecondRefreshServiceSlot.
    /// </summary>
    internal unsafe static SecondRefreshServiceRef* GetSecondRefreshServiceInstance() {
        if (SecondRefreshServiceSlot == null) {
            SecondRefreshServiceRef* memory = (SecondRefreshServiceRef*) AllocateMemory(4u);
            bool constructed = false;
            SecondRefreshServiceRef* instance;
            try {
                if (memory != null) {
                    IntPtr handle = (IntPtr) GCHandle.Alloc(SecondRefreshService.GetInstance());
                    *((int*) memory) = (int) handle.ToPointer();
                    instance = memory;
                }
                else {
                    instance = null;
                }
                constructed = true;
            }
            finally {
                if (!constructed) {
                    FreeMemory(memory);
                }
            }
            SecondRefreshServiceSlot = instance;
        }
        return SecondRefreshServiceSlot;
    }

    /// <summary>
    /// Any exception from Refresh is caught and discarded, so the caller gets no signal either way.
    /// </summary>
    internal unsafe static void Refresh(SecondRefreshServiceRef* instance) {
        try {
            ((SecondRefreshService) GetTarget((GcHandleSlot*) instance)).Refresh();
        }
        catch (Exception) {
        }
    }

    internal unsafe static void Destroy(df* instance) {
        Destroy((ObjectRef*) instance);
    }

    /// <summary>
    /// String-pair counterpart of PushBack: pairs are 8 bytes, and a value that lies inside the
    /// vector is located again by index after growth.
    /// </summary>
    internal unsafe static void PushBack(StringPairVector* vector, StringPair* value) {
        uint last = (uint) *((int*) ((byte*) vector + 8));
        bool inside = (uint) value < last && (uint) *((int*) ((byte*) vector + 4)) <= (uint) value;
        if (inside) {
            uint index = (uint) (((int) value - *((int*) ((byte*) vector + 4))) >> 3);
            if ((int) last == *((int*) ((byte*) vector + 12))) {
                ReserveAdditional(vector, 1u);
            }
            // Constructs at the end slot with the allocator at +16, taking the source as begin +
            // index * 8 after any reallocation.
            Construct((StringPairAllocator*) ((byte*) vector + 16), (StringPair*) *((int*) ((byte*) vector + 8)), (StringPair*) ((int) (index * 8u) + *((int*) ((byte*) vector + 4))));
            *((int*) ((byte*) vector + 8)) = *((int*) ((byte*) vector + 8)) + 8;
        }
        else {
            if ((int) last == *((int*) ((byte*) vector + 12))) {
                ReserveAdditional(vector, 1u);
            }
            Construct((StringPairAllocator*) ((byte*) vector + 16), (StringPair*) *((int*) ((byte*) vector + 8)), value);
            *((int*) ((byte*) vector + 8)) = *((int*) ((byte*) vector + 8)) + 8;
        }
    }

    internal unsafe static void DestroyIterator(dh* iterator) {
    }

    internal unsafe static StringPairVectorIterator* Begin(StringPairVector* vector, StringPairVectorIterator* iterator) {
        int first = *((int*) ((byte*) vector + 4));
        *((int*) ((byte*) iterator + 4)) = 0;
        *((int*) ((byte*) iterator + 8)) = first;
        *((int*) iterator) = *((int*) vector);
        return iterator;
    }

    internal unsafe static StringPairVectorIterator* End(StringPairVector* vector, StringPairVectorIterator* iterator) {
        int last = *((int*) ((byte*) vector + 8));
        *((int*) ((byte*) iterator + 4)) = 0;
        *((int*) ((byte*) iterator + 8)) = last;
        *((int*) iterator) = *((int*) vector);
        return iterator;
    }

    /// <summary>
    /// New capacity is the current capacity plus half of it, or requested if that is larger:
    /// capacity 10 gives 15, and a request of 20 wins. If capacity plus half would exceed
    /// 536870911, grown becomes 0 and requested is returned.
    /// </summary>
    internal unsafe static uint CalculateGrowth(StringPairVector* vector, uint requested) {
        uint capacity = (uint) ((*((int*) ((byte*) vector + 12)) - *((int*) ((byte*) vector + 4))) >> 3);
        uint half = capacity >> 1;
        uint grown;
        if (536870911u - half < capacity) {
            grown = 0u;
        }
        else {
            grown = half + capacity;
        }
        uint result = grown;
        if (grown < requested) {
            result = requested;
        }
        return result;
    }

    /// <summary>
    /// Ignores allocator and count; the whole block goes to FreeMemory.
    /// </summary>
    internal unsafe static void Deallocate(StringPairAllocator* allocator, StringPair* memory, uint count) {
        FreeMemory(memory);
    }

    /// <summary>
    /// Assigns both strings of each pair from [first, last) onto destination and returns the end of
    /// the written range.
    /// </summary>
    internal unsafe static StringPair* AssignRange(StringPair* first, StringPair* last, StringPair* destination) {
        StringPair* target = destination;
        StringPair* current = first;
        if (first != last) {
            // distance maps target back to current, since target + distance equals current. The
            // second Assign therefore reads current's second string at +4. For example, first 4200
            // and destination 4100 give a distance of 100.
            int distance = (int) ((byte*) first - (byte*) destination);
            do {
                Assign((NativeString*) target, (NativeString*) current);
                Assign((NativeString*) ((byte*) target + 4), (NativeString*) ((byte*) target + distance + 4));
                target = (StringPair*) ((byte*) target + 8);
                current = (StringPair*) ((byte*) current + 8);
            } while (current != last);
        }
        return target;
    }

    /// <summary>
    /// Same forwarding, using the StringPair allocator at offset 16.
    /// </summary>
    internal unsafe static StringPair* UninitializedCopy(StringPairVector* vector, StringPair* first, StringPair* last, StringPair* destination) {
        IteratorTag tag = new IteratorTag();
        return UninitializedCopy(first, last, destination, (StringPairAllocator*) ((byte*) vector + 16), 0, tag);
    }

    /// <summary>
    /// Self-assignment returns at once; otherwise the ref is assigned as an ObjectRefHolder.
    /// </summary>
    internal unsafe static ErrorConditionRef* Assign(ErrorConditionRef* target, ErrorConditionRef* source) {
        if (source == target) {
            return target;
        }
        Assign((ObjectRefHolder*) target, (ObjectRefHolder*) source);
        return target;
    }

    /// <summary>
    /// The handle sits 4 bytes into the ref, so the ErrorCondition is read from there.
    /// </summary>
    internal unsafe static ErrorConditionRef.EMErrorEnumeration GetEnumeration(ErrorConditionRef* instance) {
        return ((ErrorCondition) GetTarget((GcHandleSlot*) ((byte*) instance + 4))).GetEnumeration();
    }

    internal unsafe static void SetEnumeration(ErrorConditionRef* instance, ErrorConditionRef.EMErrorEnumeration value) {
        ((ErrorCondition) GetTarget((GcHandleSlot*) ((byte*) instance + 4))).SetEnumeration(value);
    }

    /// <summary>
    /// Reads the handle at offset 0, unlike ErrorConditionRef, which keeps its handle at +4.
    /// </summary>
    internal unsafe static ErrorCorrectionManager Dereference(ErrorCorrectionManagerRef* instance) {
        return (ErrorCorrectionManager) GetTarget((GcHandleSlot*) instance);
    }

    /// <summary>
    /// Same lookup as Dereference.
    /// </summary>
    internal unsafe static ErrorCorrectionManager GetManager(ErrorCorrectionManagerRef* self) {
        return (ErrorCorrectionManager) GetTarget((GcHandleSlot*) self);
    }

    /// <summary>
    /// Wraps the connection it is given instead of creating a new one.
    /// </summary>
    internal unsafe static ConnectionRef* Construct(ConnectionRef* instance, ConnectionList.Connection connection) {
        IntPtr handle = (IntPtr) GCHandle.Alloc(connection);
        *((int*) instance) = (int) handle.ToPointer();
        return instance;
    }

    internal unsafe static ErrorCorrectionManagerRef* Assign(ErrorCorrectionManagerRef* target, ErrorCorrectionManagerRef* source) {
        if (source == target) {
            return target;
        }
        Assign((ObjectRef*) target, (ObjectRef*) source);
        return target;
    }

    /// <summary>
    /// Allocates a new manager and stores its GCHandle as a 32-bit int in the slot.
    /// </summary>
    internal unsafe static ErrorCorrectionManagerRef* Construct(ErrorCorrectionManagerRef* instance) {
        IntPtr handle = (IntPtr) GCHandle.Alloc(new ErrorCorrectionManager());
        *((int*) instance) = (int) handle.ToPointer();
        return instance;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool AreMeasurementsComplete(ErrorCorrectionManagerRef* manager) {
        try {
            return ((ErrorCorrectionManager) GetTarget((GcHandleSlot*) manager)).AreMeasurementsComplete();
        }
        catch (Exception exception) {
            // An ErrorCondition is treated as already reported and is not logged again. Other
            // exceptions are wrapped as a RuntimeError and logged before returning false.
            if (!typeof(ErrorCondition).IsAssignableFrom(exception.GetType())) {
                ((ErrorCorrectionManager) GetTarget((GcHandleSlot*) manager)).ErrorReporter.Errors.AddError(new ErrorCondition("Unexpected error: " + exception.Message, ErrorEnumeration.RuntimeError, "ErrorCorrectionManager.AreMeasurementsComplete"));
            }
            return false;
        }
    }

    /// <summary>
    /// Same exception handling as the parameterless overload, with index forwarded; the logged
    /// source name is unchanged.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool AreMeasurementsComplete(ErrorCorrectionManagerRef* manager, int index) {
        try {
            return ((ErrorCorrectionManager) GetTarget((GcHandleSlot*) manager)).AreMeasurementsComplete(index);
        }
        catch (Exception exception) {
            if (!typeof(ErrorCondition).IsAssignableFrom(exception.GetType())) {
                ((ErrorCorrectionManager) GetTarget((GcHandleSlot*) manager)).ErrorReporter.Errors.AddError(new ErrorCondition("Unexpected error: " + exception.Message, ErrorEnumeration.RuntimeError, "ErrorCorrectionManager.AreMeasurementsComplete"));
            }
            return false;
        }
    }

    /// <summary>
    /// Same exception handling, logged with the ClearConnList source name. An ErrorCondition
    /// returns false without adding a new entry.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool ClearConnList(ErrorCorrectionManagerRef* manager) {
        try {
            return ((ErrorCorrectionManager) GetTarget((GcHandleSlot*) manager)).ClearConnList();
        }
        catch (Exception exception) {
            if (!typeof(ErrorCondition).IsAssignableFrom(exception.GetType())) {
                ((ErrorCorrectionManager) GetTarget((GcHandleSlot*) manager)).ErrorReporter.Errors.AddError(new ErrorCondition("Unexpected error: " + exception.Message, ErrorEnumeration.RuntimeError, "ErrorCorrectionManager.ClearConnList"));
            }
            return false;
        }
    }
}
