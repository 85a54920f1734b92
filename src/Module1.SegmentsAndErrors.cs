/*
 * Converts managed jagged arrays to and from native vector and matrix layouts, and supplies the
 * move, placement-construct and cleanup steps those layouts need. The containers are read through
 * raw offsets: word 0 holds the iterator proxy, +4, +8 and +12 hold the first, last and
 * capacity-end pointers, and +16 holds the allocator. Element sizes come from the stride each
 * method divides by: 20 for nested containers, 8 for error references and 4 for ints. Frequency
 * segments, segment lists, error reports and the refresh service live as managed objects behind a
 * GCHandle stored in the native struct, and each wrapper fetches the target with GetTarget, casts
 * it and forwards the call. Before a container is overwritten or released it is tidied: iterators
 * are orphaned, elements destroyed, the buffer freed and the three pointers zeroed.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Agilent.CTD.Calibration;
using Agilent.CTD.Utility;

internal partial class Module1
{
    /// <summary>
    /// Appends one StringVector per row after the matrix's existing elements, so earlier contents
    /// are kept. A null rows array leaves the matrix untouched.
    /// </summary>
    internal unsafe static void ToNativeVector(string[][] rows, StringMatrix* target)
    {
        if (rows != null)
        {
            uint index;
            int offset;
            uint startCount;
            uint length = (uint)rows.Length;
            // Existing element count is the byte span between last (+8) and first (+4) divided by
            // the 20-byte element size; e.g. a span of 40 bytes gives 2.
            startCount = (uint)((*(int*)((nint)target + 8) - *(int*)((nint)target + 4)) / 20);
            // Growing first creates every new slot up front, so the loop only fills slots. With 2
            // existing elements and 3 rows the matrix becomes 5 long, and slots 2..4 receive the
            // rows.
            Resize(target, startCount + length);
            index = 0u;
            // For an empty rows array the resize above leaves the size unchanged and nothing is
            // copied.
            if (0u >= length)
            {
                return;
            }
            // Byte offset of the first new slot; for startCount 2 this is 40, then 60 and 80 for
            // the next rows.
            offset = (int)startCount * 20;
            while (true)
            {
                // First is re-read on every pass, because the slot address is formed as offset
                // plus the current buffer start.
                int first = *(int*)((nint)target + 4);
                // Bounds check against the live size. If it fails, HandleInvalidIndex() is called and the copy
                // stops.
                if (index + startCount >= (uint)((*(int*)((nint)target + 8) - first) / 20))
                {
                    HandleInvalidIndex();
                    return;
                }
                // Each new slot takes its row's strings; a null row leaves it as created by the
                // resize.
                ToNativeVector(rows[(int)index], (StringVector*)(offset + first));
                index++;
                offset += 20;
                if (index >= length)
                {
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Appends one IntVector per row after the matrix's existing elements. A null row still gets
    /// its slot from the resize, but that slot is left as the resize created it.
    /// </summary>
    internal unsafe static void ToNativeVector(int[][] rows, IntMatrix* target)
    {
        if (rows != null)
        {
            uint index;
            IntVector* ptr;
            int[] array;
            int offset;
            uint startCount;
            uint length = (uint)rows.Length;
            startCount = (uint)((*(int*)((nint)target + 8) - *(int*)((nint)target + 4)) / 20);
            Resize(target, startCount + length);
            index = 0u;
            if (0u >= length)
            {
                return;
            }
            offset = (int)startCount * 20;
            while (true)
            {
                int first = *(int*)((nint)target + 4);
                if (index + startCount >= (uint)((*(int*)((nint)target + 8) - first) / 20))
                {
                    HandleInvalidIndex();
                    return;
                }
                ptr = (IntVector*)(offset + first);
                array = rows[(int)index];
                if (array != null)
                {
                    // Reserves room for the vector's current int count (byte span shifted right by
                    // 2) plus the row's length, so AppendRange does not reallocate per element;
                    // e.g. 3 existing ints and a row of 5 reserve 8.
                    Reserve(ptr, (uint)(array.Length + (*(int*)((nint)ptr + 8) - *(int*)((nint)ptr + 4) >> 2)));
                    AppendRange(array, ptr);
                }
                index++;
                offset += 20;
                if (index >= length)
                {
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Moves each 20-byte container in [first, last) into dest by taking over its buffer pointers,
    /// and returns dest advanced past the last moved element. The tag argument is not read.
    /// </summary>
    internal unsafe static DoubleMatrix* MoveRange(DoubleMatrix* first, DoubleMatrix* last, DoubleMatrix* dest, IteratorTag tag)
    {
        if (first != last)
        {
            // ptr runs 8 bytes ahead of the current source element, so ptr - 8 is the element, ptr
            // - 4 its first pointer, ptr its last pointer and ptr + 4 its capacity end.
            DoubleMatrix* ptr = (DoubleMatrix*)((nint)first + 8);
            do
            {
                // A source and destination at the same address are skipped; tidying dest would
                // otherwise free the very buffer being moved.
                if ((nint)dest != (nint)ptr - 8)
                {
                    // Dest's own elements and buffer are released before it takes over the
                    // source's pointers, so nothing it held is leaked.
                    Tidy(dest);
                    // After the proxies are swapped the three pointers are copied, and the
                    // source's are zeroed so that destroying the source later frees nothing the
                    // destination now owns.
                    SwapContainerProxy((ContainerBase*)dest, (ContainerBase*)((nint)ptr - 8));
                    *(int*)((nint)dest + 4) = *(int*)((nint)ptr - 4);
                    *(int*)((nint)dest + 8) = *(int*)ptr;
                    *(int*)((nint)dest + 12) = *(int*)((nint)ptr + 4);
                    *(int*)((nint)ptr - 4) = 0;
                    *(int*)ptr = 0;
                    *(int*)((nint)ptr + 4) = 0;
                }
                // Both cursors advance by the 20-byte element size; the loop ends when the source
                // cursor reaches last.
                dest = (DoubleMatrix*)((nint)dest + 20);
                ptr = (DoubleMatrix*)((nint)ptr + 20);
            }
            while ((nint)ptr - 8 != (nint)last);
        }
        return dest;
    }

    /// <summary>
    /// Same move as the DoubleMatrix overload, except that dest is cleared inline: iterators are
    /// orphaned and the buffer freed without destroying elements one by one.
    /// </summary>
    internal unsafe static ComplexVector* MoveRange(ComplexVector* first, ComplexVector* last, ComplexVector* dest, IteratorTag tag)
    {
        if (first != last)
        {
            ComplexVector* ptr = (ComplexVector*)((nint)first + 8);
            do
            {
                if ((nint)dest != (nint)ptr - 8)
                {
                    if (*(int*)((nint)dest + 4) != 0)
                    {
                        OrphanAll((ContainerBase*)dest);
                        FreeMemory((void*)*(int*)((nint)dest + 4));
                    }
                    *(int*)((nint)dest + 4) = 0;
                    *(int*)((nint)dest + 8) = 0;
                    *(int*)((nint)dest + 12) = 0;
                    SwapContainerProxy((ContainerBase*)dest, (ContainerBase*)((nint)ptr - 8));
                    *(int*)((nint)dest + 4) = *(int*)((nint)ptr - 4);
                    *(int*)((nint)dest + 8) = *(int*)ptr;
                    *(int*)((nint)dest + 12) = *(int*)((nint)ptr + 4);
                    *(int*)((nint)ptr - 4) = 0;
                    *(int*)ptr = 0;
                    *(int*)((nint)ptr + 4) = 0;
                }
                dest = (ComplexVector*)((nint)dest + 20);
                ptr = (ComplexVector*)((nint)ptr + 20);
            }
            while ((nint)ptr - 8 != (nint)last);
        }
        return dest;
    }

    /// <summary>
    /// Same buffer-stealing move as the DoubleMatrix overload, for ComplexMatrix elements.
    /// </summary>
    internal unsafe static ComplexMatrix* MoveRange(ComplexMatrix* first, ComplexMatrix* last, ComplexMatrix* dest, IteratorTag tag)
    {
        if (first != last)
        {
            ComplexMatrix* ptr = (ComplexMatrix*)((nint)first + 8);
            do
            {
                if ((nint)dest != (nint)ptr - 8)
                {
                    Tidy(dest);
                    SwapContainerProxy((ContainerBase*)dest, (ContainerBase*)((nint)ptr - 8));
                    *(int*)((nint)dest + 4) = *(int*)((nint)ptr - 4);
                    *(int*)((nint)dest + 8) = *(int*)ptr;
                    *(int*)((nint)dest + 12) = *(int*)((nint)ptr + 4);
                    *(int*)((nint)ptr - 4) = 0;
                    *(int*)ptr = 0;
                    *(int*)((nint)ptr + 4) = 0;
                }
                dest = (ComplexMatrix*)((nint)dest + 20);
                ptr = (ComplexMatrix*)((nint)ptr + 20);
            }
            while ((nint)ptr - 8 != (nint)last);
        }
        return dest;
    }

    /// <summary>
    /// Copy-constructs an iterator-like record: the proxy words are zeroed, the iterator
    /// registration is adopted from other, and the words at +8 and +12 are copied as they are.
    /// </summary>
    internal unsafe static eo* CopyConstruct(eo* self, eo* other)
    {
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        // Words 0 and 4 must be zero before AdoptIterator so the new record does not look already
        // registered with a container.
        AdoptIterator((IteratorBase*)self, (IteratorBase*)other);
        *(int*)((nint)self + 8) = *(int*)((nint)other + 8);
        *(int*)((nint)self + 12) = *(int*)((nint)other + 12);
        return self;
    }

    /// <summary>
    /// Same buffer-stealing move as the DoubleMatrix overload, for NamedDoublesMatrix elements.
    /// </summary>
    internal unsafe static NamedDoublesMatrix* MoveRange(NamedDoublesMatrix* first, NamedDoublesMatrix* last, NamedDoublesMatrix* dest, IteratorTag tag)
    {
        if (first != last)
        {
            NamedDoublesMatrix* ptr = (NamedDoublesMatrix*)((nint)first + 8);
            do
            {
                if ((nint)dest != (nint)ptr - 8)
                {
                    Tidy(dest);
                    SwapContainerProxy((ContainerBase*)dest, (ContainerBase*)((nint)ptr - 8));
                    *(int*)((nint)dest + 4) = *(int*)((nint)ptr - 4);
                    *(int*)((nint)dest + 8) = *(int*)ptr;
                    *(int*)((nint)dest + 12) = *(int*)((nint)ptr + 4);
                    *(int*)((nint)ptr - 4) = 0;
                    *(int*)ptr = 0;
                    *(int*)((nint)ptr + 4) = 0;
                }
                dest = (NamedDoublesMatrix*)((nint)dest + 20);
                ptr = (NamedDoublesMatrix*)((nint)ptr + 20);
            }
            while ((nint)ptr - 8 != (nint)last);
        }
        return dest;
    }

    /// <summary>
    /// Same buffer-stealing move as the DoubleMatrix overload, for StringVector elements.
    /// </summary>
    internal unsafe static StringVector* MoveRange(StringVector* first, StringVector* last, StringVector* dest, IteratorTag tag)
    {
        if (first != last)
        {
            StringVector* ptr = (StringVector*)((nint)first + 8);
            do
            {
                if ((nint)dest != (nint)ptr - 8)
                {
                    Tidy(dest);
                    SwapContainerProxy((ContainerBase*)dest, (ContainerBase*)((nint)ptr - 8));
                    *(int*)((nint)dest + 4) = *(int*)((nint)ptr - 4);
                    *(int*)((nint)dest + 8) = *(int*)ptr;
                    *(int*)((nint)dest + 12) = *(int*)((nint)ptr + 4);
                    *(int*)((nint)ptr - 4) = 0;
                    *(int*)ptr = 0;
                    *(int*)((nint)ptr + 4) = 0;
                }
                dest = (StringVector*)((nint)dest + 20);
                ptr = (StringVector*)((nint)ptr + 20);
            }
            while ((nint)ptr - 8 != (nint)last);
        }
        return dest;
    }

    /// <summary>
    /// Placement copy-construction into caller-provided storage. A null place constructs nothing;
    /// if CopyConstruct throws, flag stays false and the finally block calls FreePlacement on the
    /// storage.
    /// </summary>
    internal unsafe static void Construct(fe* allocator, fq* place, fq* value)
    {
        bool flag = false;
        try
        {
            if (place == null)
            {
                flag = true;
                return;
            }
            CopyConstruct(place, value);
            flag = true;
            return;
        }
        finally
        {
            if (!flag)
            {
                FreePlacement(place, place);
            }
        }
    }

    /// <summary>
    /// Same inline-clearing move as the ComplexVector overload, for IntVector elements.
    /// </summary>
    internal unsafe static IntVector* MoveRange(IntVector* first, IntVector* last, IntVector* dest, IteratorTag tag)
    {
        if (first != last)
        {
            IntVector* ptr = (IntVector*)((nint)first + 8);
            do
            {
                if ((nint)dest != (nint)ptr - 8)
                {
                    if (*(int*)((nint)dest + 4) != 0)
                    {
                        OrphanAll((ContainerBase*)dest);
                        FreeMemory((void*)*(int*)((nint)dest + 4));
                    }
                    *(int*)((nint)dest + 4) = 0;
                    *(int*)((nint)dest + 8) = 0;
                    *(int*)((nint)dest + 12) = 0;
                    SwapContainerProxy((ContainerBase*)dest, (ContainerBase*)((nint)ptr - 8));
                    *(int*)((nint)dest + 4) = *(int*)((nint)ptr - 4);
                    *(int*)((nint)dest + 8) = *(int*)ptr;
                    *(int*)((nint)dest + 12) = *(int*)((nint)ptr + 4);
                    *(int*)((nint)ptr - 4) = 0;
                    *(int*)ptr = 0;
                    *(int*)((nint)ptr + 4) = 0;
                }
                dest = (IntVector*)((nint)dest + 20);
                ptr = (IntVector*)((nint)ptr + 20);
            }
            while ((nint)ptr - 8 != (nint)last);
        }
        return dest;
    }

    /// <summary>
    /// Builds a result record: the iterator registration is adopted from source, source's +8 word
    /// (its node pointer) is copied, and the flag byte is stored at +12.
    /// </summary>
    internal unsafe static gg* Construct(gg* self, e0* source, bool* flagValue)
    {
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        AdoptIterator((IteratorBase*)self, (IteratorBase*)source);
        *(int*)((nint)self + 8) = *(int*)((nint)source + 8);
        *(byte*)((nint)self + 12) = *(byte*)flagValue;
        return self;
    }

    /// <summary>
    /// Forwards to the general UninitializedCopy, using the allocator that sits at +16 inside
    /// owner.
    /// </summary>
    internal unsafe static NamedDoublesVector* UninitializedCopy(NamedDoublesMatrix* owner, NamedDoublesVector* first, NamedDoublesVector* last, NamedDoublesVector* dest)
    {
        IteratorTag tag = default(IteratorTag);
        return UninitializedCopy(first, last, dest, (NamedDoublesVectorAllocator*)((nint)owner + 16), 0, tag);
    }

    /// <summary>
    /// Placement copy-construct of a NamedDoublesVector with the same null-skip and
    /// cleanup-on-throw rule as the Construct above.
    /// </summary>
    internal unsafe static void Construct(NamedDoublesVectorAllocator* allocator, NamedDoublesVector* place, NamedDoublesVector* value)
    {
        bool flag = false;
        try
        {
            if (place == null)
            {
                flag = true;
                return;
            }
            CopyConstruct(place, value);
            flag = true;
            return;
        }
        finally
        {
            if (!flag)
            {
                FreePlacement(place, place);
            }
        }
    }

    /// <summary>
    /// Releases a NamedDoublesVector's storage and leaves it empty. Running it on an already-empty
    /// vector only re-zeroes the pointers.
    /// </summary>
    internal unsafe static void Tidy(NamedDoublesVector* self)
    {
        if (*(int*)((nint)self + 4) != 0)
        {
            // Iterators are orphaned before elements are destroyed and the buffer freed, so no
            // iterator keeps pointing into freed memory.
            OrphanAll((ContainerBase*)self);
            IteratorTag tag = default(IteratorTag);
            DestroyRange((NamedDoubles*)*(int*)((nint)self + 4), (NamedDoubles*)*(int*)((nint)self + 8), (NamedDoublesAllocator*)((nint)self + 16), tag);
            FreeMemory((void*)*(int*)((nint)self + 4));
        }
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        *(int*)((nint)self + 12) = 0;
    }

    /// <summary>
    /// Pushes each value onto target in enumeration order. A null sequence adds nothing, and the
    /// enumerator is disposed even if PushBack throws.
    /// </summary>
    internal unsafe static void AppendRange(IEnumerable<bool> values, BoolVector* target)
    {
        if (values == null)
        {
            return;
        }
        IEnumerator<bool> enumerator = values.GetEnumerator();
        try
        {
            while (enumerator.MoveNext())
            {
                bool current = enumerator.Current;
                PushBack(target, current);
            }
        }
        finally
        {
            if (enumerator != null)
            {
                enumerator.Dispose();
            }
        }
    }

    /// <summary>
    /// Looks up key through FindNode and writes an iterator-and-flag pair into result with the flag
    /// set to false, returning the same result pointer.
    /// </summary>
    internal unsafe static IntSetFindResult* Find(IntTree* tree, IntSetFindResult* result, int* key)
    {
        MakeIteratorPair(tree, result, FindNode((IntTreeBase*)tree, key), false);
        return result;
    }

    /// <summary>
    /// Placement copy-construct of a DoubleMatrix; null place skips, and a throw frees the
    /// placement.
    /// </summary>
    internal unsafe static void Construct(DoubleMatrixAllocator* allocator, DoubleMatrix* place, DoubleMatrix* value)
    {
        bool flag = false;
        try
        {
            if (place == null)
            {
                flag = true;
                return;
            }
            CopyConstruct(place, value);
            flag = true;
            return;
        }
        finally
        {
            if (!flag)
            {
                FreePlacement(place, place);
            }
        }
    }

    /// <summary>
    /// Placement copy-construct of a ComplexMatrix with the same null-skip and cleanup-on-throw
    /// rule.
    /// </summary>
    internal unsafe static void Construct(ComplexMatrixAllocator* allocator, ComplexMatrix* place, ComplexMatrix* value)
    {
        bool flag = false;
        try
        {
            if (place == null)
            {
                flag = true;
                return;
            }
            CopyConstruct(place, value);
            flag = true;
            return;
        }
        finally
        {
            if (!flag)
            {
                FreePlacement(place, place);
            }
        }
    }

    internal unsafe static void Construct(ga* allocator, fp* place, er* value)
    {
        bool flag = false;
        try
        {
            if (place == null)
            {
                flag = true;
                return;
            }
            CopyConstruct(place, value);
            flag = true;
            return;
        }
        finally
        {
            if (!flag)
            {
                FreePlacement(place, place);
            }
        }
    }

    internal unsafe static void Construct(fe* allocator, fq* place, eu* value)
    {
        bool flag = false;
        try
        {
            if (place == null)
            {
                flag = true;
                return;
            }
            CopyConstruct(place, value);
            flag = true;
            return;
        }
        finally
        {
            if (!flag)
            {
                FreePlacement(place, place);
            }
        }
    }

    /// <summary>
    /// Copies the key word at 0 from value, then deep-copies the tree stored at +4, freeing the
    /// placement if the tree copy throws.
    /// </summary>
    internal unsafe static void Construct(KeyedIntSetAllocator* allocator, KeyedIntSetStorage* place, KeyedIntSet* value)
    {
        bool flag = false;
        try
        {
            if (place == null)
            {
                flag = true;
                return;
            }
            *(int*)place = *(int*)value;
            // The set's tree starts 4 bytes in, right after the copied key word.
            IntSet* ptr2 = (IntSet*)((nint)place + 4);
            CopyTree((IntTree*)ptr2, (IntTree*)((nint)value + 4));
            flag = true;
        }
        finally
        {
            if (!flag)
            {
                FreePlacement(place, place);
            }
        }
    }

    /// <summary>
    /// Same buffer-stealing move as the DoubleMatrix overload, for NamedDoublesVector elements.
    /// </summary>
    internal unsafe static NamedDoublesVector* MoveRange(NamedDoublesVector* first, NamedDoublesVector* last, NamedDoublesVector* dest, IteratorTag tag)
    {
        if (first != last)
        {
            NamedDoublesVector* ptr = (NamedDoublesVector*)((nint)first + 8);
            do
            {
                if ((nint)dest != (nint)ptr - 8)
                {
                    Tidy(dest);
                    SwapContainerProxy((ContainerBase*)dest, (ContainerBase*)((nint)ptr - 8));
                    *(int*)((nint)dest + 4) = *(int*)((nint)ptr - 4);
                    *(int*)((nint)dest + 8) = *(int*)ptr;
                    *(int*)((nint)dest + 12) = *(int*)((nint)ptr + 4);
                    *(int*)((nint)ptr - 4) = 0;
                    *(int*)ptr = 0;
                    *(int*)((nint)ptr + 4) = 0;
                }
                dest = (NamedDoublesVector*)((nint)dest + 20);
                ptr = (NamedDoublesVector*)((nint)ptr + 20);
            }
            while ((nint)ptr - 8 != (nint)last);
        }
        return dest;
    }

    /// <summary>
    /// Unlike Construct, this keeps the address it started with in original and passes that to the cleanup
    /// step.
    /// </summary>
    internal unsafe static void ConstructValue(RecordAllocator* allocator, ErrorCorrectionManagerRef.Record* place, ErrorCorrectionManagerRef.Record* value)
    {
        ErrorCorrectionManagerRef.Record* ptr = place;
        void* original = place;
        bool flag = false;
        try
        {
            if (place == null)
            {
                flag = true;
                return;
            }
            CopyConstruct(place, value);
            flag = true;
            return;
        }
        finally
        {
            if (!flag)
            {
                FreePlacement(ptr, original);
            }
        }
    }

    internal unsafe static void Construct(RecordAllocator* allocator, ErrorCorrectionManagerRef.Record* place, ErrorCorrectionManagerRef.Record* value)
    {
        bool flag = false;
        try
        {
            if (place == null)
            {
                flag = true;
                return;
            }
            CopyConstruct(place, value);
            flag = true;
            return;
        }
        finally
        {
            if (!flag)
            {
                FreePlacement(place, place);
            }
        }
    }

    /// <summary>
    /// Builds a find result: the iterator registration is adopted from source, its node pointer at
    /// +8 is copied, and the found flag byte goes at +12.
    /// </summary>
    internal unsafe static IntSetFindResult* Construct(IntSetFindResult* self, IntSetIterator* source, bool* flagValue)
    {
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        AdoptIterator((IteratorBase*)self, (IteratorBase*)source);
        *(int*)((nint)self + 8) = *(int*)((nint)source + 8);
        *(byte*)((nint)self + 12) = *(byte*)flagValue;
        return self;
    }

    /// <summary>
    /// Moves the uints in [first, last) so they end exactly at destEnd, and returns the new start.
    /// E.g. 3 elements give 12 bytes, written from destEnd - 12.
    /// </summary>
    internal unsafe static uint* CopyBackward(uint* first, uint* last, uint* destEnd)
    {
        uint* ptr;
        uint byteCount = (uint)(int)(((nint)last - (nint)first >> 2) * 4);
        ptr = (uint*)((nint)destEnd - (int)byteCount);
        MoveMemory(ptr, first, byteCount);
        return ptr;
    }

    /// <summary>
    /// Same as the Record overload of ConstructValue, for DoubleMatrix values.
    /// </summary>
    internal unsafe static void ConstructValue(DoubleMatrixAllocator* allocator, DoubleMatrix* place, DoubleMatrix* value)
    {
        DoubleMatrix* ptr = place;
        void* original = place;
        bool flag = false;
        try
        {
            if (place == null)
            {
                flag = true;
                return;
            }
            CopyConstruct(place, value);
            flag = true;
            return;
        }
        finally
        {
            if (!flag)
            {
                FreePlacement(ptr, original);
            }
        }
    }

    /// <summary>
    /// Copy-constructs result from self, viewed as the source record type, and returns result.
    /// </summary>
    internal unsafe static gl* a(eo* self, gl* result)
    {
        CopyConstruct(result, (e4*)self);
        return result;
    }

    /// <summary>
    /// Releases a StringPairVector: iterators are orphaned, pairs destroyed and the buffer freed,
    /// then all three pointers are zeroed.
    /// </summary>
    internal unsafe static void Tidy(StringPairVector* self)
    {
        if (*(int*)((nint)self + 4) != 0)
        {
            OrphanAll((ContainerBase*)self);
            IteratorTag tag = default(IteratorTag);
            DestroyRange((StringPair*)*(int*)((nint)self + 4), (StringPair*)*(int*)((nint)self + 8), (StringPairAllocator*)((nint)self + 16), tag);
            FreeMemory((void*)*(int*)((nint)self + 4));
        }
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        *(int*)((nint)self + 12) = 0;
    }

    /// <summary>
    /// A map's teardown consists only of destroying its tree.
    /// </summary>
    internal unsafe static void Destroy(StringVectorMap* self)
    {
        DestroyTree((StringVectorMapTree*)self);
    }

    internal unsafe static void Destroy(gp* self)
    {
    }

    /// <summary>
    /// Builds an iterator-like result holding the container's proxy word at word 0 and, at +8, the node pointer
    /// read from the container's +8.
    /// </summary>
    internal unsafe static StringVectorMapIterator* End(StringVectorMapTree* self, StringVectorMapIterator* result)
    {
        StringVectorMapNodeBase.Node* ptr = (StringVectorMapNodeBase.Node*)(*(int*)((nint)self + 8));
        *(int*)((nint)result + 4) = 0;
        *(int*)((nint)result + 8) = (int)ptr;
        *(int*)result = *(int*)self;
        return result;
    }

    /// <summary>
    /// Red-black node layout used by these accessors: left at 0, parent at +4, right at +8, stored
    /// value at +12, color byte at +36, nil marker byte at +37.
    /// </summary>
    internal unsafe static sbyte* IsNil(StringVectorMapNodeBase.Node* node)
    {
        return (sbyte*)((nint)node + 37);
    }

    internal unsafe static StringVectorMapValue* Value(StringVectorMapNodeBase.Node* node)
    {
        return (StringVectorMapValue*)((nint)node + 12);
    }

    internal unsafe static StringVectorMapNodeBase.Node** Left(StringVectorMapNodeBase.Node* node)
    {
        return (StringVectorMapNodeBase.Node**)node;
    }

    internal unsafe static StringVectorMapNodeBase.Node** Parent(StringVectorMapNodeBase.Node* node)
    {
        return (StringVectorMapNodeBase.Node**)((nint)node + 4);
    }

    internal unsafe static StringVectorMapNodeBase.Node** Right(StringVectorMapNodeBase.Node* node)
    {
        return (StringVectorMapNodeBase.Node**)((nint)node + 8);
    }

    /// <summary>
    /// The count is ignored; the whole node block is freed at once.
    /// </summary>
    internal unsafe static void Deallocate(StringVectorMapNodeAllocator* allocator, StringVectorMapNodeBase.Node* node, uint count)
    {
        FreeMemory(node);
    }

    internal unsafe static void DestroyProxy(ContainerHolder* self)
    {
        Destroy((ContainerBase*)self);
    }

    internal unsafe static sbyte* Color(StringVectorMapNodeBase.Node* node)
    {
        return (sbyte*)((nint)node + 36);
    }

    /// <summary>
    /// The tree's +8 word points to the head node, and the root is kept in the head's parent link
    /// at +4.
    /// </summary>
    internal unsafe static StringVectorMapNodeBase.Node** Root(StringVectorMapTree* self)
    {
        return (StringVectorMapNodeBase.Node**)(*(int*)((nint)self + 8) + 4);
    }

    /// <summary>
    /// Converts each StringVector of the matrix into a managed string array. An empty matrix gives
    /// a zero-length outer array.
    /// </summary>
    internal unsafe static string[][] ToManagedArray(StringMatrix* source)
    {
        uint index;
        int count;
        int first = *(int*)((nint)source + 4);
        count = (*(int*)((nint)source + 8) - first) / 20;
        int offset;
        string[][] array = new string[count][];
        index = 0u;
        if (0u >= (uint)count)
        {
            return array;
        }
        offset = 0;
        while (true)
        {
            if (index >= (uint)count)
            {
                HandleInvalidIndex();
                break;
            }
            StringVector* ptr = (StringVector*)(offset + first);
            array[(int)index] = ToManagedArray(ptr);
            index++;
            offset += 20;
            // The live first pointer and count are re-read after each element before the loop
            // test.
            first = *(int*)((nint)source + 4);
            count = (*(int*)((nint)source + 8) - first) / 20;
            if (index >= (uint)count)
            {
                break;
            }
        }
        return array;
    }

    internal unsafe static StringVectorMapValue* AddressOf(StringVectorMapValue* self)
    {
        return self;
    }

    internal unsafe static void Destroy(StringVectorMapValueAllocator* allocator, StringVectorMapValue* value)
    {
        Destroy(value);
    }

    /// <summary>
    /// Returns the managed RefreshService behind the handle stored in the wrapper.
    /// </summary>
    internal unsafe static RefreshService GetRefreshService(RefreshServiceRef* self)
    {
        return (RefreshService)GetTarget((GcHandleSlot*)self);
    }

    /// <summary>
    /// Lazily creates one shared wrapper in RefreshServiceSlot on first call. It holds a GCHandle to RefreshService.GetInstance(), and
    /// the same pointer is returned on every later call.
    /// </summary>
    internal unsafe static RefreshServiceRef* GetRefreshServiceInstance()
    {
        if (RefreshServiceSlot == null)
        {
            // The wrapper is one 4-byte word that holds the GCHandle value.
            RefreshServiceRef* ptr = (RefreshServiceRef*)AllocateMemory(4u);
            bool flag = false;
            RefreshServiceRef* value;
            try
            {
                // If the 4-byte allocation returned null, RefreshServiceSlot is set to null, so the next call
                // tries again.
                if (ptr != null)
                {
                    IntPtr handle = (nint)GCHandle.Alloc(RefreshService.GetInstance());
                    *(int*)ptr = (int)handle.ToPointer();
                    value = ptr;
                }
                else
                {
                    value = null;
                }
                flag = true;
            }
            finally
            {
                // If GetInstance or GCHandle.Alloc throws, the raw block is freed and the
                // exception leaves before RefreshServiceSlot is set, so it stays null.
                if (!flag)
                {
                    FreeMemory(ptr);
                }
            }
            RefreshServiceSlot = value;
        }
        return RefreshServiceSlot;
    }

    /// <summary>
    /// Any exception thrown by Refresh() is caught and discarded here, so it never reaches native code.
    /// </summary>
    internal unsafe static void Refresh(RefreshServiceRef* self)
    {
        try
        {
            ((RefreshService)GetTarget((GcHandleSlot*)self)).Refresh();
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Self-assignment returns at once; otherwise the generic object-reference assignment replaces
    /// self's target.
    /// </summary>
    internal unsafe static ReportErrorRef* Assign(ReportErrorRef* self, ReportErrorRef* other)
    {
        if (other == self)
        {
            return self;
        }
        Assign((ObjectRef*)self, (ObjectRef*)other);
        return self;
    }

    /// <summary>
    /// Stores a GCHandle to a new ReportError in word 0 of self.
    /// </summary>
    internal unsafe static ReportErrorRef* Construct(ReportErrorRef* self)
    {
        IntPtr value = (nint)GCHandle.Alloc(new ReportError());
        *(int*)self = (int)value.ToPointer();
        return self;
    }

    internal unsafe static void AddError(ReportErrorRef* self, ErrorConditionRef* error)
    {
        // An ErrorConditionRef keeps its handle at +4, not at word 0.
        ErrorCondition value = (ErrorCondition)GetTarget((GcHandleSlot*)((nint)error + 4));
        ((ReportError)GetTarget((GcHandleSlot*)self)).Errors.AddError(value);
    }

    /// <summary>
    /// Replaces the report's error queue with the vector's errors in order. The queue limit is
    /// raised to the vector's length if it is smaller, and never lowered.
    /// </summary>
    internal unsafe static void SetErrors(ReportErrorRef* self, ErrorConditionRefVector* errors)
    {
        uint index;
        int count;
        int first;
        LimitedQueue<ErrorCondition> limitedQueue = ((ReportError)GetTarget((GcHandleSlot*)self)).Errors;
        limitedQueue.Clear();
        ErrorConditionRef* entry;
        // Entries are 8 bytes, so the span is shifted right by 3; e.g. a 24-byte span holds 3
        // errors, and a limit of 2 would be raised to 3.
        uint requested = (uint)(*(int*)((nint)errors + 8) - *(int*)((nint)errors + 4) >> 3);
        if (limitedQueue.GetLimit() < (int)requested)
        {
            limitedQueue.SetLimit(*(int*)((nint)errors + 8) - *(int*)((nint)errors + 4) >> 3);
        }
        index = 0u;
        first = *(int*)((nint)errors + 4);
        count = *(int*)((nint)errors + 8) - first >> 3;
        if (0u >= (uint)count)
        {
            return;
        }
        while (true)
        {
            if (index >= (uint)count)
            {
                HandleInvalidIndex();
                break;
            }
            // The entry address is index * 8 past first; its handle sits at +4.
            entry = (ErrorConditionRef*)((int)(index * 8u) + first);
            limitedQueue.AddError((ErrorCondition)GetTarget((GcHandleSlot*)((nint)entry + 4)));
            index++;
            first = *(int*)((nint)errors + 4);
            count = *(int*)((nint)errors + 8) - first >> 3;
            if (index >= (uint)count)
            {
                break;
            }
        }
    }

    /// <summary>
    /// Destroys each entry's handle at +4, stepping 8 bytes at a time, then frees the buffer and
    /// zeroes the pointers.
    /// </summary>
    internal unsafe static void Tidy(ErrorConditionRefVector* self)
    {
        if (*(int*)((nint)self + 4) != 0)
        {
            OrphanAll((ContainerBase*)self);
            ErrorConditionRef* current;
            ErrorConditionRef* end = (ErrorConditionRef*)(*(int*)((nint)self + 8));
            current = (ErrorConditionRef*)(*(int*)((nint)self + 4));
            if (current != end)
            {
                do
                {
                    Destroy((ObjectRef*)((nint)current + 4));
                    current = (ErrorConditionRef*)((nint)current + 8);
                }
                while (current != end);
            }
            FreeMemory((void*)*(int*)((nint)self + 4));
        }
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        *(int*)((nint)self + 12) = 0;
    }

    /// <summary>
    /// Destroys the handles in [first, last) without freeing any memory or changing the vector's
    /// pointers.
    /// </summary>
    internal unsafe static void DestroyRange(ErrorConditionRefVector* self, ErrorConditionRef* first, ErrorConditionRef* last)
    {
        if (first != last)
        {
            do
            {
                Destroy((ObjectRef*)((nint)first + 4));
                first = (ErrorConditionRef*)((nint)first + 8);
            }
            while (first != last);
        }
    }

    /// <summary>
    /// The count is ignored; the block is freed whole.
    /// </summary>
    internal unsafe static void Deallocate(ErrorConditionRefAllocator* allocator, ErrorConditionRef* item, uint count)
    {
        FreeMemory(item);
    }

    /// <summary>
    /// Appends a copy of item. It also handles an item that already lives inside this vector, where
    /// growth could move the buffer.
    /// </summary>
    internal unsafe static void PushBack(ErrorConditionRefVector* self, ErrorConditionRef* item)
    {
        ErrorConditionRef* slot;
        uint end = (uint)(*(int*)((nint)self + 8));
        int inside;
        // inside is 1 only when item lies in [first, last) of this vector's current buffer.
        if (!((nuint)(nint)item >= end) && !((uint)(*(int*)((nint)self + 4)) > (nuint)(nint)item))
        {
            inside = 1;
        }
        else
        {
            inside = 0;
        }
        ErrorConditionRef* slotCopy;
        if ((byte)inside != 0)
        {
            // The element index is kept rather than the address, because ReserveAdditional may
            // reallocate. E.g. item at first + 16 gives index 2, and the copy source is rebuilt as
            // newFirst + 16.
            nint index = (nint)item - *(int*)((nint)self + 4) >> 3;
            if ((int)end == *(int*)((nint)self + 12))
            {
                // Grows by one slot only when last has reached the capacity end.
                ReserveAdditional(self, 1u);
            }
            ErrorConditionRef* source = (ErrorConditionRef*)(index * 8 + *(int*)((nint)self + 4));
            slot = (ErrorConditionRef*)(*(int*)((nint)self + 8));
            slotCopy = slot;
            bool flag = false;
            try
            {
                if (slot != null)
                {
                    CopyConstruct(slot, source);
                }
                flag = true;
            }
            finally
            {
                if (!flag)
                {
                    FreePlacement(slotCopy, slot);
                }
            }
            *(int*)((nint)self + 8) = *(int*)((nint)self + 8) + 8;
        }
        else
        {
            // An item from outside can be copied directly after any growth, because its address
            // does not move with this buffer.
            if ((int)end == *(int*)((nint)self + 12))
            {
                ReserveAdditional(self, 1u);
            }
            slot = (ErrorConditionRef*)(*(int*)((nint)self + 8));
            slotCopy = slot;
            bool flag2 = false;
            try
            {
                if (slot != null)
                {
                    CopyConstruct(slot, item);
                }
                flag2 = true;
            }
            finally
            {
                if (!flag2)
                {
                    FreePlacement(slotCopy, slot);
                }
            }
            *(int*)((nint)self + 8) = *(int*)((nint)self + 8) + 8;
        }
    }

    /// <summary>
    /// Proposes a new capacity of 1.5 times the current one, but never less than requested. E.g.
    /// capacity 10 gives 15: requested 11 yields 15, requested 20 yields 20. Capacity 0 yields
    /// requested.
    /// </summary>
    internal unsafe static uint CalculateGrowth(ErrorConditionRefVector* self, uint requested)
    {
        uint result;
        uint capacity = (uint)(*(int*)((nint)self + 12) - *(int*)((nint)self + 4) >> 3);
        uint half = capacity >> 1;
        // When adding half would pass 536870911 elements the proposal becomes 0, so requested is
        // returned as it is.
        if (536870911u - half < capacity)
        {
            result = 0u;
        }
        else
        {
            result = half + capacity;
        }
        uint result2 = result;
        if (result < requested)
        {
            result2 = requested;
        }
        return result2;
    }

    /// <summary>
    /// Placement copy-construct of an ErrorConditionRef; null place skips, and a throw frees the
    /// placement.
    /// </summary>
    internal unsafe static void Construct(ErrorConditionRefAllocator* allocator, ErrorConditionRef* place, ErrorConditionRef* value)
    {
        bool flag = false;
        try
        {
            if (place == null)
            {
                flag = true;
                return;
            }
            CopyConstruct(place, value);
            flag = true;
            return;
        }
        finally
        {
            if (!flag)
            {
                FreePlacement(place, place);
            }
        }
    }

    /// <summary>
    /// Forwards to the general UninitializedCopy with the vector's allocator at +16.
    /// </summary>
    internal unsafe static ErrorConditionRef* UninitializedCopy(ErrorConditionRefVector* self, ErrorConditionRef* first, ErrorConditionRef* last, ErrorConditionRef* dest)
    {
        IteratorTag tag = default(IteratorTag);
        return UninitializedCopy(first, last, dest, (ErrorConditionRefAllocator*)((nint)self + 16), 0, tag);
    }

    /// <summary>
    /// Releases only the handle at +4 of the entry; the 8-byte slot itself is not freed.
    /// </summary>
    internal unsafe static void Destroy(ErrorConditionRef* self)
    {
        Destroy((ObjectRef*)((nint)self + 4));
    }

    internal unsafe static void Destroy(ErrorConditionRefAllocator* allocator, ErrorConditionRef* item)
    {
        Destroy((ObjectRef*)((nint)item + 4));
    }

    /// <summary>
    /// Allocates a GCHandle to a new segment built from start, stop and point count, and stores it
    /// in word 0.
    /// </summary>
    internal unsafe static FrequencySegmentRef* Construct(FrequencySegmentRef* self, double start, double stop, int points)
    {
        IntPtr value = (nint)GCHandle.Alloc(new FrequencySegment(start, stop, points));
        *(int*)self = (int)value.ToPointer();
        return self;
    }

    internal unsafe static FrequencySegmentRef* Construct(FrequencySegmentRef* self, double start, double stop, int points, FrequencySegmentRef.EMSegmentType segmentType)
    {
        IntPtr value = (nint)GCHandle.Alloc(new FrequencySegment(start, stop, points, segmentType));
        *(int*)self = (int)value.ToPointer();
        return self;
    }

    /// <summary>
    /// The native double vector is first converted to a managed array, and that array is passed to
    /// the segment constructor.
    /// </summary>
    internal unsafe static FrequencySegmentRef* Construct(FrequencySegmentRef* self, DoubleVector* source)
    {
        IntPtr value = (nint)GCHandle.Alloc(new FrequencySegment(ToManagedArray(source)));
        *(int*)self = (int)value.ToPointer();
        return self;
    }

    /// <summary>
    /// Copy-constructs self. A null source gives a null self; otherwise self receives the Clone()
    /// result of the other segment, not the same object.
    /// </summary>
    internal unsafe static void CopyFrom(FrequencySegmentRef* self, FrequencySegmentRef* other)
    {
        if (GetTarget((GcHandleSlot*)other) == null)
        {
            SetTarget((GcHandleSlot*)self, null);
            return;
        }
        FrequencySegment segment = (FrequencySegment)GetTarget((GcHandleSlot*)other);
        SetTarget((GcHandleSlot*)self, segment.Clone());
    }

    /// <summary>
    /// Same null-or-Clone rule as CopyFrom, plus an early return for self-assignment so self's
    /// target is not replaced by a copy of itself.
    /// </summary>
    internal unsafe static FrequencySegmentRef* Assign(FrequencySegmentRef* self, FrequencySegmentRef* other)
    {
        if (other == self)
        {
            return self;
        }
        if (GetTarget((GcHandleSlot*)other) == null)
        {
            SetTarget((GcHandleSlot*)self, null);
            return self;
        }
        FrequencySegment segment = (FrequencySegment)GetTarget((GcHandleSlot*)other);
        SetTarget((GcHandleSlot*)self, segment.Clone());
        return self;
    }

    internal unsafe static FrequencySegmentRef.EMSegmentType GetSegmentType(FrequencySegmentRef* self)
    {
        return ((FrequencySegment)GetTarget((GcHandleSlot*)self)).GetSegmentType();
    }

    internal unsafe static int GetNumberOfPoints(FrequencySegmentRef* self)
    {
        return ((FrequencySegment)GetTarget((GcHandleSlot*)self)).GetNumberOfPoints();
    }

    internal unsafe static double GetStartFrequency(FrequencySegmentRef* self)
    {
        return ((FrequencySegment)GetTarget((GcHandleSlot*)self)).GetStartFrequency();
    }

    internal unsafe static double GetStopFrequency(FrequencySegmentRef* self)
    {
        return ((FrequencySegment)GetTarget((GcHandleSlot*)self)).GetStopFrequency();
    }

    /// <summary>
    /// Managed locals receive the two range values, which are then written through the native out
    /// pointers.
    /// </summary>
    internal unsafe static void GetFrequencyRange(FrequencySegmentRef* self, double* firstOut, double* secondOut)
    {
        double secondValue = default(double);
        double firstValue = default(double);
        ((FrequencySegment)GetTarget((GcHandleSlot*)self)).GetFrequencyRange(ref firstValue, ref secondValue);
        *firstOut = firstValue;
        *secondOut = secondValue;
    }

    internal unsafe static double GetFrequency(FrequencySegmentRef* self, int index)
    {
        return ((FrequencySegment)GetTarget((GcHandleSlot*)self)).GetFrequency(index);
    }

    /// <summary>
    /// The result is marshaled as one byte for the native caller.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsEqual(FrequencySegmentRef* self, FrequencySegmentRef* other)
    {
        FrequencySegment segment = (FrequencySegment)GetTarget((GcHandleSlot*)other);
        return ((FrequencySegment)GetTarget((GcHandleSlot*)self)).IsEqual(segment);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsEqual(FrequencySegmentRef* self, FrequencySegmentRef* other, double tolerance)
    {
        FrequencySegment segment = (FrequencySegment)GetTarget((GcHandleSlot*)other);
        return ((FrequencySegment)GetTarget((GcHandleSlot*)self)).IsEqual(segment, tolerance);
    }

    /// <summary>
    /// Releases the handle in word 0 through the generic object-reference destroy.
    /// </summary>
    internal unsafe static void Destroy(FrequencySegmentRef* self)
    {
        Destroy((ObjectRef*)self);
    }

    internal unsafe static FrequencySegmentListRef* Construct(FrequencySegmentListRef* self)
    {
        IntPtr value = (nint)GCHandle.Alloc(new FrequencySegmentList());
        *(int*)self = (int)value.ToPointer();
        return self;
    }

    /// <summary>
    /// The new list is built around the segment object itself, taken from the given handle.
    /// </summary>
    internal unsafe static FrequencySegmentListRef* Construct(FrequencySegmentListRef* self, FrequencySegmentRef* segment)
    {
        IntPtr value = (nint)GCHandle.Alloc(new FrequencySegmentList((FrequencySegment)GetTarget((GcHandleSlot*)segment)));
        *(int*)self = (int)value.ToPointer();
        return self;
    }

    /// <summary>
    /// A null source gives a null self; otherwise self receives a Clone() of the other list.
    /// </summary>
    internal unsafe static void CopyFrom(FrequencySegmentListRef* self, FrequencySegmentListRef* other)
    {
        if (GetTarget((GcHandleSlot*)other) == null)
        {
            SetTarget((GcHandleSlot*)self, null);
            return;
        }
        FrequencySegmentList segmentList = (FrequencySegmentList)GetTarget((GcHandleSlot*)other);
        SetTarget((GcHandleSlot*)self, segmentList.Clone());
    }

    /// <summary>
    /// Self-assignment returns at once; otherwise the same null-or-Clone rule as CopyFrom.
    /// </summary>
    internal unsafe static FrequencySegmentListRef* Assign(FrequencySegmentListRef* self, FrequencySegmentListRef* other)
    {
        if (other == self)
        {
            return self;
        }
        if (GetTarget((GcHandleSlot*)other) == null)
        {
            SetTarget((GcHandleSlot*)self, null);
            return self;
        }
        FrequencySegmentList segmentList = (FrequencySegmentList)GetTarget((GcHandleSlot*)other);
        SetTarget((GcHandleSlot*)self, segmentList.Clone());
        return self;
    }

    internal unsafe static int GetNumberOfSegments(FrequencySegmentListRef* self)
    {
        return ((FrequencySegmentList)GetTarget((GcHandleSlot*)self)).GetNumberOfSegments();
    }

    internal unsafe static int GetNumberOfPoints(FrequencySegmentListRef* self)
    {
        return ((FrequencySegmentList)GetTarget((GcHandleSlot*)self)).GetNumberOfPoints();
    }

    /// <summary>
    /// The segment object itself is passed to Add, not a Clone as in CopyFrom.
    /// </summary>
    internal unsafe static void AddSegment(FrequencySegmentListRef* self, FrequencySegmentRef* segment)
    {
        FrequencySegment value = (FrequencySegment)GetTarget((GcHandleSlot*)segment);
        ((FrequencySegmentList)GetTarget((GcHandleSlot*)self)).Add(value);
    }

    internal unsafe static void RemoveSegment(FrequencySegmentListRef* self, int index)
    {
        ((FrequencySegmentList)GetTarget((GcHandleSlot*)self)).RemoveAt(index);
    }

    internal unsafe static void InsertSegment(FrequencySegmentListRef* self, int index, FrequencySegmentRef* segment)
    {
        FrequencySegment value = (FrequencySegment)GetTarget((GcHandleSlot*)segment);
        ((FrequencySegmentList)GetTarget((GcHandleSlot*)self)).Insert(index, value);
    }

    internal unsafe static void GetFrequencyRange(FrequencySegmentListRef* self, double* firstOut, double* secondOut)
    {
        double secondValue = default(double);
        double firstValue = default(double);
        ((FrequencySegmentList)GetTarget((GcHandleSlot*)self)).GetFrequencyRange(ref firstValue, ref secondValue);
        *firstOut = firstValue;
        *secondOut = secondValue;
    }

    /// <summary>
    /// The extra bool from the managed comparison is copied out through flagOut after the call.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsEqual(FrequencySegmentListRef* self, FrequencySegmentListRef* other, double tolerance, bool* flagOut)
    {
        bool result;
        bool flag = false;
        FrequencySegmentList segmentList = (FrequencySegmentList)GetTarget((GcHandleSlot*)other);
        result = ((FrequencySegmentList)GetTarget((GcHandleSlot*)self)).IsEqual(segmentList, tolerance, ref flag);
        *flagOut = flag;
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsEqual(FrequencySegmentListRef* self, FrequencySegmentListRef* other)
    {
        FrequencySegmentList segmentList = (FrequencySegmentList)GetTarget((GcHandleSlot*)other);
        return ((FrequencySegmentList)GetTarget((GcHandleSlot*)self)).IsEqual(segmentList);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsEqual(FrequencySegmentListRef* self, FrequencySegmentListRef* other, double tolerance)
    {
        FrequencySegmentList segmentList = (FrequencySegmentList)GetTarget((GcHandleSlot*)other);
        return ((FrequencySegmentList)GetTarget((GcHandleSlot*)self)).IsEqual(segmentList, tolerance);
    }

    internal unsafe static double GetFrequency(FrequencySegmentListRef* self, int index)
    {
        return ((FrequencySegmentList)GetTarget((GcHandleSlot*)self)).GetFrequency(index);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsEmpty(FrequencySegmentListRef* self)
    {
        return ((FrequencySegmentList)GetTarget((GcHandleSlot*)self)).IsEmpty();
    }

    /// <summary>
    /// Builds an iterator from the word at +4 of self, and the next method builds one from the word
    /// at +8. Both copy self's proxy word into word 0.
    /// </summary>
    internal unsafe static FrequencySegmentRefVectorIterator* Begin(FrequencySegmentRefVector* self, FrequencySegmentRefVectorIterator* result)
    {
        FrequencySegmentRef* ptr = (FrequencySegmentRef*)(*(int*)((nint)self + 4));
        *(int*)((nint)result + 4) = 0;
        *(int*)((nint)result + 8) = (int)ptr;
        *(int*)result = *(int*)self;
        return result;
    }

    internal unsafe static FrequencySegmentRefVectorIterator* End(FrequencySegmentRefVector* self, FrequencySegmentRefVectorIterator* result)
    {
        FrequencySegmentRef* ptr = (FrequencySegmentRef*)(*(int*)((nint)self + 8));
        *(int*)((nint)result + 4) = 0;
        *(int*)((nint)result + 8) = (int)ptr;
        *(int*)result = *(int*)self;
        return result;
    }

    /// <summary>
    /// Stores f()'s result at word 0 and e()'s pointer at +4, and calls b with 1 on that pointer
    /// only when word 0 is nonzero.
    /// </summary>
    internal unsafe static ie* Construct(ie* self)
    {
        *(int*)self = 0;
        *(int*)self = f();
        cr* value;
        value = e();
        *(int*)((nint)self + 4) = (int)value;
        if (*(int*)self != 0)
        {
            b(value, 1u, null);
        }
        return self;
    }

    /// <summary>
    /// Calls b with 0 on the stored +4 pointer under the same nonzero-word-0 condition the
    /// constructor used.
    /// </summary>
    internal unsafe static void Destroy(ie* self)
    {
        if (*(int*)self != 0)
        {
            b((cr*)*(int*)((nint)self + 4), 0u, null);
        }
    }
}
