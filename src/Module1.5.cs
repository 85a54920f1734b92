using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Agilent.CTD.Calibration;
using Agilent.CTD.Utility;

internal partial class Module1
{
    internal unsafe static void a(string[][] rows, db* target)
    {
        if (rows != null)
        {
            uint index;
            int offset;
            uint startCount;
            uint length = (uint)rows.Length;
            // Elements are 20 bytes, with begin at +4 and end at +8, so the existing count is (end
            // - begin) / 20. For example, a span of 60 bytes holds 3 elements.
            startCount = (uint)((*(int*)((nint)target + 8) - *(int*)((nint)target + 4)) / 20);
            // The container is resized to hold the old elements plus one new slot per row, so new
            // rows start at index startCount.
            qe(target, startCount + length);
            index = 0u;
            // An empty input array leaves the container grown by zero and returns.
            if (0u >= length)
            {
                return;
            }
            // Byte offset of the first new slot. For example, startCount 3 gives offset 60.
            offset = (int)startCount * 20;
            while (true)
            {
                // Begin is reloaded on every pass rather than cached, so each slot address uses
                // the current storage.
                int first = *(int*)((nint)target + 4);
                // Bounds check against the live size. If it fails, h() is called and the copy
                // stops.
                if (index + startCount >= (uint)((*(int*)((nint)target + 8) - first) / 20))
                {
                    h();
                    return;
                }
                // Each new slot takes its row's strings; a null row leaves it as created by the
                // resize.
                a(rows[(int)index], (at*)(offset + first));
                index++;
                offset += 20;
                if (index >= length)
                {
                    break;
                }
            }
        }
    }

    internal unsafe static void a(int[][] rows, du* target)
    {
        if (rows != null)
        {
            uint index;
            az* ptr;
            int[] array;
            int offset;
            uint startCount;
            uint length = (uint)rows.Length;
            // Same 20-byte element layout as the string-row overload.
            startCount = (uint)((*(int*)((nint)target + 8) - *(int*)((nint)target + 4)) / 20);
            // Grows the outer container by one slot per input row before any slot is filled.
            qf(target, startCount + length);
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
                    h();
                    return;
                }
                ptr = (az*)(offset + first);
                array = rows[(int)index];
                // A null row leaves its slot as created by the resize.
                if (array != null)
                {
                    // Reserves room for the slot's existing int count, (end - begin) >> 2 because
                    // ints are 4 bytes, plus the row length, so the append below does not
                    // reallocate midway.
                    b(ptr, (uint)(array.Length + (*(int*)((nint)ptr + 8) - *(int*)((nint)ptr + 4) >> 2)));
                    a((IEnumerable<int>)array, ptr);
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

    internal unsafe static ax* a(ax* first, ax* last, ax* dest, am tag)
    {
        if ((nint)first != (nint)last)
        {
            // ptr points 8 bytes into the current source element, so ptr - 8 is the element start
            // and ptr - 4, ptr and ptr + 4 are its begin, end and capacity words.
            ax* ptr = (ax*)((nint)first + 8);
            do
            {
                // Moving an element onto itself is skipped. Otherwise the destroy step below would
                // free the storage that is about to be taken over.
                if ((nint)dest != (nint)ptr - 8)
                {
                    // The destination's old storage is released before its three pointers are
                    // overwritten, so it is not leaked.
                    Tidy(dest);
                    a((bw*)dest, (bw*)((nint)ptr - 8));
                    *(int*)((nint)dest + 4) = *(int*)((nint)ptr - 4);
                    *(int*)((nint)dest + 8) = *(int*)ptr;
                    *(int*)((nint)dest + 12) = *(int*)((nint)ptr + 4);
                    *(int*)((nint)ptr - 4) = 0;
                    *(int*)ptr = 0;
                    *(int*)((nint)ptr + 4) = 0;
                }
                // Source and destination advance together by one 20-byte element. The returned
                // pointer is one past the last element written.
                dest = (ax*)((nint)dest + 20);
                ptr = (ax*)((nint)ptr + 20);
            }
            while ((nint)ptr - 8 != (nint)last);
        }
        return dest;
    }

    internal unsafe static av* a(av* first, av* last, av* dest, am tag)
    {
        if ((nint)first != (nint)last)
        {
            av* ptr = (av*)((nint)first + 8);
            do
            {
                if ((nint)dest != (nint)ptr - 8)
                {
                    // Storage is freed only when begin is non-null. The three words are then
                    // zeroed either way, so the destination is empty before it takes over the
                    // source's storage.
                    if (*(int*)((nint)dest + 4) != 0)
                    {
                        a((bw*)dest);
                        c((void*)*(int*)((nint)dest + 4));
                    }
                    *(int*)((nint)dest + 4) = 0;
                    *(int*)((nint)dest + 8) = 0;
                    *(int*)((nint)dest + 12) = 0;
                    // After the destination takes the source's begin, end and capacity, the source
                    // words are zeroed so two containers never own the same block.
                    a((bw*)dest, (bw*)((nint)ptr - 8));
                    *(int*)((nint)dest + 4) = *(int*)((nint)ptr - 4);
                    *(int*)((nint)dest + 8) = *(int*)ptr;
                    *(int*)((nint)dest + 12) = *(int*)((nint)ptr + 4);
                    *(int*)((nint)ptr - 4) = 0;
                    *(int*)ptr = 0;
                    *(int*)((nint)ptr + 4) = 0;
                }
                dest = (av*)((nint)dest + 20);
                ptr = (av*)((nint)ptr + 20);
            }
            while ((nint)ptr - 8 != (nint)last);
        }
        return dest;
    }

    internal unsafe static cx* a(cx* first, cx* last, cx* dest, am tag)
    {
        if ((nint)first != (nint)last)
        {
            cx* ptr = (cx*)((nint)first + 8);
            do
            {
                if ((nint)dest != (nint)ptr - 8)
                {
                    c(dest);
                    a((bw*)dest, (bw*)((nint)ptr - 8));
                    *(int*)((nint)dest + 4) = *(int*)((nint)ptr - 4);
                    *(int*)((nint)dest + 8) = *(int*)ptr;
                    *(int*)((nint)dest + 12) = *(int*)((nint)ptr + 4);
                    *(int*)((nint)ptr - 4) = 0;
                    *(int*)ptr = 0;
                    *(int*)((nint)ptr + 4) = 0;
                }
                dest = (cx*)((nint)dest + 20);
                ptr = (cx*)((nint)ptr + 20);
            }
            while ((nint)ptr - 8 != (nint)last);
        }
        return dest;
    }

    /// <summary>
    /// Copy-constructs self from other. The first two words are zeroed before the shared copy
    /// helper runs, so that helper sees an empty object.
    /// </summary>
    internal unsafe static eo* a(eo* self, eo* other)
    {
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        a((ck*)self, (ck*)other);
        *(int*)((nint)self + 8) = *(int*)((nint)other + 8);
        *(int*)((nint)self + 12) = *(int*)((nint)other + 12);
        return self;
    }

    internal unsafe static eb* a(eb* first, eb* last, eb* dest, am tag)
    {
        if ((nint)first != (nint)last)
        {
            eb* ptr = (eb*)((nint)first + 8);
            do
            {
                if ((nint)dest != (nint)ptr - 8)
                {
                    c(dest);
                    a((bw*)dest, (bw*)((nint)ptr - 8));
                    *(int*)((nint)dest + 4) = *(int*)((nint)ptr - 4);
                    *(int*)((nint)dest + 8) = *(int*)ptr;
                    *(int*)((nint)dest + 12) = *(int*)((nint)ptr + 4);
                    *(int*)((nint)ptr - 4) = 0;
                    *(int*)ptr = 0;
                    *(int*)((nint)ptr + 4) = 0;
                }
                dest = (eb*)((nint)dest + 20);
                ptr = (eb*)((nint)ptr + 20);
            }
            while ((nint)ptr - 8 != (nint)last);
        }
        return dest;
    }

    internal unsafe static at* a(at* first, at* last, at* dest, am tag)
    {
        if ((nint)first != (nint)last)
        {
            at* ptr = (at*)((nint)first + 8);
            do
            {
                if ((nint)dest != (nint)ptr - 8)
                {
                    Tidy(dest);
                    a((bw*)dest, (bw*)((nint)ptr - 8));
                    *(int*)((nint)dest + 4) = *(int*)((nint)ptr - 4);
                    *(int*)((nint)dest + 8) = *(int*)ptr;
                    *(int*)((nint)dest + 12) = *(int*)((nint)ptr + 4);
                    *(int*)((nint)ptr - 4) = 0;
                    *(int*)ptr = 0;
                    *(int*)((nint)ptr + 4) = 0;
                }
                dest = (at*)((nint)dest + 20);
                ptr = (at*)((nint)ptr + 20);
            }
            while ((nint)ptr - 8 != (nint)last);
        }
        return dest;
    }

    /// <summary>
    /// Placement-constructs value at place. A null place is a no-op. If construction throws, flag
    /// stays false and the finally block releases place.
    /// </summary>
    internal unsafe static void a(fe* allocator, fq* place, fq* value)
    {
        fq* ptr = place;
        bool flag = false;
        try
        {
            // Setting flag on the early return stops the finally block from treating a null place
            // as a failed construction.
            if (place == null)
            {
                flag = true;
                return;
            }
            a(place, value);
            flag = true;
            return;
        }
        finally
        {
            if (!flag)
            {
                b((void*)ptr, (void*)place);
            }
        }
    }

    internal unsafe static az* a(az* first, az* last, az* dest, am tag)
    {
        if ((nint)first != (nint)last)
        {
            az* ptr = (az*)((nint)first + 8);
            do
            {
                if ((nint)dest != (nint)ptr - 8)
                {
                    if (*(int*)((nint)dest + 4) != 0)
                    {
                        a((bw*)dest);
                        c((void*)*(int*)((nint)dest + 4));
                    }
                    *(int*)((nint)dest + 4) = 0;
                    *(int*)((nint)dest + 8) = 0;
                    *(int*)((nint)dest + 12) = 0;
                    a((bw*)dest, (bw*)((nint)ptr - 8));
                    *(int*)((nint)dest + 4) = *(int*)((nint)ptr - 4);
                    *(int*)((nint)dest + 8) = *(int*)ptr;
                    *(int*)((nint)dest + 12) = *(int*)((nint)ptr + 4);
                    *(int*)((nint)ptr - 4) = 0;
                    *(int*)ptr = 0;
                    *(int*)((nint)ptr + 4) = 0;
                }
                dest = (az*)((nint)dest + 20);
                ptr = (az*)((nint)ptr + 20);
            }
            while ((nint)ptr - 8 != (nint)last);
        }
        return dest;
    }

    /// <summary>
    /// Builds a pair-like result: the copied part from source, the word at +8, and a one-byte flag
    /// at +12.
    /// </summary>
    internal unsafe static gg* a(gg* self, e0* source, bool* flagValue)
    {
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        a((ck*)self, (ck*)source);
        *(int*)((nint)self + 8) = *(int*)((nint)source + 8);
        *(byte*)((nint)self + 12) = *(byte*)flagValue;
        return self;
    }

    /// <summary>
    /// Moves the range using the allocator stored at offset 16 of the owning container.
    /// </summary>
    internal unsafe static c8* a(eb* owner, c8* first, c8* last, c8* dest)
    {
        am tag;
        tag = default(am);
        return a(first, last, dest, (gh*)((nint)owner + 16), 0, tag);
    }

    internal unsafe static void a(gh* allocator, c8* place, c8* value)
    {
        c8* ptr = place;
        bool flag = false;
        try
        {
            if (place == null)
            {
                flag = true;
                return;
            }
            a(place, value);
            flag = true;
            return;
        }
        finally
        {
            if (!flag)
            {
                b((void*)ptr, (void*)place);
            }
        }
    }

    /// <summary>
    /// Destroys the elements, frees the block through the allocator at +16, and then clears begin,
    /// end and capacity. An already-empty object only gets its words zeroed.
    /// </summary>
    internal unsafe static void c(c8* self)
    {
        if (*(int*)((nint)self + 4) != 0)
        {
            a((bw*)self);
            am tag;
            tag = default(am);
            a((da*)*(int*)((nint)self + 4), (da*)*(int*)((nint)self + 8), (fj*)((nint)self + 16), tag);
            c((void*)*(int*)((nint)self + 4));
        }
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        *(int*)((nint)self + 12) = 0;
    }

    /// <summary>
    /// A null sequence adds nothing. Otherwise each bool is appended in enumeration order, and the
    /// enumerator is disposed even if an append throws.
    /// </summary>
    internal unsafe static void a(IEnumerable<bool> values, dq* target)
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
                a(target, current);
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
    /// Looks up key in the tree, then builds result from the found position with the flag set to
    /// false.
    /// </summary>
    internal unsafe static gj* a(ed* tree, gj* result, int* key)
    {
        a(tree, result, a((fn*)tree, key), false);
        return result;
    }

    internal unsafe static void a(eg* allocator, ax* place, ax* value)
    {
        ax* ptr = place;
        bool flag = false;
        try
        {
            if (place == null)
            {
                flag = true;
                return;
            }
            nx(place, value);
            flag = true;
            return;
        }
        finally
        {
            if (!flag)
            {
                b((void*)ptr, (void*)place);
            }
        }
    }

    internal unsafe static void a(c3* allocator, cx* place, cx* value)
    {
        cx* ptr = place;
        bool flag = false;
        try
        {
            if (place == null)
            {
                flag = true;
                return;
            }
            a(place, value);
            flag = true;
            return;
        }
        finally
        {
            if (!flag)
            {
                b((void*)ptr, (void*)place);
            }
        }
    }

    internal unsafe static void a(ga* allocator, fp* place, er* value)
    {
        fp* ptr = place;
        bool flag = false;
        try
        {
            if (place == null)
            {
                flag = true;
                return;
            }
            a(place, value);
            flag = true;
            return;
        }
        finally
        {
            if (!flag)
            {
                b((void*)ptr, (void*)place);
            }
        }
    }

    internal unsafe static void a(fe* allocator, fq* place, eu* value)
    {
        fq* ptr = place;
        bool flag = false;
        try
        {
            if (place == null)
            {
                flag = true;
                return;
            }
            a(place, value);
            flag = true;
            return;
        }
        finally
        {
            if (!flag)
            {
                b((void*)ptr, (void*)place);
            }
        }
    }

    /// <summary>
    /// Copies the leading int first and then the tree at +4. A throw while copying the tree lets
    /// the finally block release place.
    /// </summary>
    internal unsafe static void a(gb* allocator, fr* place, e1* value)
    {
        fr* ptr = place;
        bool flag = false;
        try
        {
            if (place == null)
            {
                flag = true;
                return;
            }
            *(int*)place = *(int*)value;
            d4* ptr2 = (d4*)((nint)place + 4);
            a((ed*)ptr2, (ed*)((nint)value + 4));
            flag = true;
        }
        finally
        {
            if (!flag)
            {
                b((void*)ptr, (void*)place);
            }
        }
    }

    internal unsafe static c8* a(c8* first, c8* last, c8* dest, am tag)
    {
        if ((nint)first != (nint)last)
        {
            c8* ptr = (c8*)((nint)first + 8);
            do
            {
                if ((nint)dest != (nint)ptr - 8)
                {
                    c(dest);
                    a((bw*)dest, (bw*)((nint)ptr - 8));
                    *(int*)((nint)dest + 4) = *(int*)((nint)ptr - 4);
                    *(int*)((nint)dest + 8) = *(int*)ptr;
                    *(int*)((nint)dest + 12) = *(int*)((nint)ptr + 4);
                    *(int*)((nint)ptr - 4) = 0;
                    *(int*)ptr = 0;
                    *(int*)((nint)ptr + 4) = 0;
                }
                dest = (c8*)((nint)dest + 20);
                ptr = (c8*)((nint)ptr + 20);
            }
            while ((nint)ptr - 8 != (nint)last);
        }
        return dest;
    }

    /// <summary>
    /// Unlike qj, this keeps the address it started with in original and passes that to the cleanup
    /// step.
    /// </summary>
    internal unsafe static void qi(ee* allocator, @do.b* place, @do.b* value)
    {
        @do.b* ptr = place;
        void* original = place;
        bool flag = false;
        try
        {
            if (place == null)
            {
                flag = true;
                return;
            }
            b(place, value);
            flag = true;
            return;
        }
        finally
        {
            if (!flag)
            {
                b((void*)ptr, original);
            }
        }
    }

    internal unsafe static void qj(ee* allocator, @do.b* place, @do.b* value)
    {
        @do.b* ptr = place;
        bool flag = false;
        try
        {
            if (place == null)
            {
                flag = true;
                return;
            }
            b(place, value);
            flag = true;
            return;
        }
        finally
        {
            if (!flag)
            {
                b((void*)ptr, (void*)place);
            }
        }
    }

    internal unsafe static gj* a(gj* self, fv* source, bool* flagValue)
    {
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        a((ck*)self, (ck*)source);
        *(int*)((nint)self + 8) = *(int*)((nint)source + 8);
        *(byte*)((nint)self + 12) = *(byte*)flagValue;
        return self;
    }

    /// <summary>
    /// Copies the block [first, last) so that it ends exactly at destEnd, and returns the new
    /// start. For example, 3 elements give 12 bytes, so the copy starts at destEnd - 12.
    /// </summary>
    internal unsafe static uint* a(uint* first, uint* last, uint* destEnd)
    {
        uint* ptr;
        uint byteCount = (uint)(int)(((nint)last - (nint)first >> 2) * 4);
        ptr = (uint*)((nint)destEnd - (int)byteCount);
        a((void*)ptr, (void*)first, byteCount);
        return ptr;
    }

    internal unsafe static void qm(eg* allocator, ax* place, ax* value)
    {
        ax* ptr = place;
        void* original = place;
        bool flag = false;
        try
        {
            if (place == null)
            {
                flag = true;
                return;
            }
            nx(place, value);
            flag = true;
            return;
        }
        finally
        {
            if (!flag)
            {
                b((void*)ptr, original);
            }
        }
    }

    internal unsafe static gl* a(eo* self, gl* result)
    {
        a(result, (e4*)self);
        return result;
    }

    internal unsafe static void a(ct* self)
    {
        if (*(int*)((nint)self + 4) != 0)
        {
            a((bw*)self);
            am tag;
            tag = default(am);
            a((a6*)*(int*)((nint)self + 4), (a6*)*(int*)((nint)self + 8), (di*)((nint)self + 16), tag);
            c((void*)*(int*)((nint)self + 4));
        }
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        *(int*)((nint)self + 12) = 0;
    }

    internal unsafe static void a(gm* self)
    {
        b((gs*)self);
    }

    internal unsafe static void b(gp* self)
    {
    }

    /// <summary>
    /// Builds an iterator-like result holding the container at word 0 and, at +8, the node pointer
    /// read from the container's +8.
    /// </summary>
    internal unsafe static go* a(gs* self, go* result)
    {
        gv.a* ptr = (gv.a*)(*(int*)((nint)self + 8));
        *(int*)((nint)result + 4) = 0;
        *(int*)((nint)result + 8) = (int)ptr;
        *(int*)result = *(int*)self;
        return result;
    }

    /// <summary>
    /// Node layout: the three link pointers sit at offsets 0, 4 and 8, the value at 12, and
    /// single-byte fields at 36 and 37.
    /// </summary>
    internal unsafe static sbyte* h(gv.a* node)
    {
        return (sbyte*)((nint)node + 37);
    }

    internal unsafe static gt* g(gv.a* node)
    {
        return (gt*)((nint)node + 12);
    }

    internal unsafe static gv.a** f(gv.a* node)
    {
        return (gv.a**)node;
    }

    internal unsafe static gv.a** e(gv.a* node)
    {
        return (gv.a**)((nint)node + 4);
    }

    internal unsafe static gv.a** d(gv.a* node)
    {
        return (gv.a**)((nint)node + 8);
    }

    internal unsafe static void a(gx* allocator, gv.a* node, uint count)
    {
        c((void*)node);
    }

    internal unsafe static void a(gy* self)
    {
        c((bw*)self);
    }

    internal unsafe static sbyte* b(gv.a* node)
    {
        return (sbyte*)((nint)node + 36);
    }

    /// <summary>
    /// Returns the address of the second link word of the node stored at +8 of the container.
    /// </summary>
    internal unsafe static gv.a** qp(gs* self)
    {
        return (gv.a**)(*(int*)((nint)self + 8) + 4);
    }

    /// <summary>
    /// Converts each 20-byte element to a managed string array. The result length is fixed from the
    /// size at entry.
    /// </summary>
    internal unsafe static string[][] pr(db* source)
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
                h();
                break;
            }
            at* ptr = (at*)(offset + first);
            array[(int)index] = ToManagedArray(ptr);
            index++;
            offset += 20;
            // Size is re-read after each conversion, and the loop stops at whichever limit is
            // reached first.
            first = *(int*)((nint)source + 4);
            count = (*(int*)((nint)source + 8) - first) / 20;
            if (index >= (uint)count)
            {
                break;
            }
        }
        return array;
    }

    internal unsafe static gt* a(gt* self)
    {
        return self;
    }

    internal unsafe static void a(gu* allocator, gt* value)
    {
        qq(value);
    }

    internal unsafe static x4 a(gz* self)
    {
        return (x4)GetTarget((j*)self);
    }

    /// <summary>
    /// Lazily creates one shared wrapper in a8 on first call. It holds a GCHandle to x4.a(), and
    /// the same pointer is returned on every later call.
    /// </summary>
    internal unsafe static gz* au()
    {
        if (a8 == null)
        {
            gz* ptr = (gz*)a(4u);
            bool flag = false;
            gz* value;
            try
            {
                // If the 4-byte allocation returned null, a8 is set to null, so the next call
                // tries again.
                if (ptr != null)
                {
                    IntPtr handle = (nint)GCHandle.Alloc(x4.a());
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
                // If allocating the handle throws, the raw block is freed before the exception
                // leaves this method.
                if (!flag)
                {
                    c((void*)ptr);
                }
            }
            a8 = value;
        }
        return a8;
    }

    /// <summary>
    /// Any exception thrown by b() is caught and discarded here, so it never reaches native code.
    /// </summary>
    internal unsafe static void qr(gz* self)
    {
        try
        {
            ((x4)GetTarget((j*)self)).b();
        }
        catch (Exception)
        {
        }
    }

    internal unsafe static aq* a(aq* self, aq* other)
    {
        if ((nint)other == (nint)self)
        {
            return self;
        }
        Assign((f*)self, (f*)other);
        return self;
    }

    /// <summary>
    /// Constructs the wrapper by storing a GCHandle to a new ReportError in the first word.
    /// </summary>
    internal unsafe static aq* lg(aq* self)
    {
        IntPtr value = (nint)GCHandle.Alloc(new ReportError());
        *(int*)self = (int)value.ToPointer();
        return self;
    }

    internal unsafe static void a(aq* self, ao* error)
    {
        ErrorCondition value = (ErrorCondition)GetTarget((j*)((nint)error + 4));
        ((ReportError)GetTarget((j*)self)).Errors.AddError(value);
    }

    /// <summary>
    /// Replaces the queue contents with the native error list. Entries are 8 bytes, with the
    /// managed handle at +4.
    /// </summary>
    internal unsafe static void qs(aq* self, g0* errors)
    {
        uint index;
        int count;
        int first;
        LimitedQueue<ErrorCondition> limitedQueue = ((ReportError)GetTarget((j*)self)).Errors;
        ((Queue<ErrorCondition>)limitedQueue).Clear();
        ao* entry;
        uint requested = (uint)(*(int*)((nint)errors + 8) - *(int*)((nint)errors + 4) >> 3);
        // The queue limit is raised only when it is smaller than the incoming count, so existing
        // larger limits are kept.
        if (limitedQueue.a() < (int)requested)
        {
            limitedQueue.a(*(int*)((nint)errors + 8) - *(int*)((nint)errors + 4) >> 3);
        }
        index = 0u;
        first = *(int*)((nint)errors + 4);
        count = *(int*)((nint)errors + 8) - first >> 3;
        // An empty native list leaves the queue cleared.
        if (0u >= (uint)count)
        {
            return;
        }
        while (true)
        {
            if (index >= (uint)count)
            {
                h();
                break;
            }
            entry = (ao*)((int)(index * 8u) + first);
            limitedQueue.AddError((ErrorCondition)GetTarget((j*)((nint)entry + 4)));
            index++;
            // Begin and end are re-read each pass, so a change in size during enqueue ends the
            // loop.
            first = *(int*)((nint)errors + 4);
            count = *(int*)((nint)errors + 8) - first >> 3;
            if (index >= (uint)count)
            {
                break;
            }
        }
    }

    /// <summary>
    /// Releases each entry's handle at +4, frees the block, and zeroes begin, end and capacity. An
    /// empty vector only gets zeroed.
    /// </summary>
    internal unsafe static void a(g0* self)
    {
        if (*(int*)((nint)self + 4) != 0)
        {
            a((bw*)self);
            ao* current;
            ao* end = (ao*)(*(int*)((nint)self + 8));
            current = (ao*)(*(int*)((nint)self + 4));
            if (current != end)
            {
                do
                {
                    Destroy((f*)((nint)current + 4));
                    current = (ao*)((nint)current + 8);
                }
                while (current != end);
            }
            c((void*)*(int*)((nint)self + 4));
        }
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        *(int*)((nint)self + 12) = 0;
    }

    internal unsafe static void a(g0* self, ao* first, ao* last)
    {
        if (first != last)
        {
            do
            {
                Destroy((f*)((nint)first + 4));
                first = (ao*)((nint)first + 8);
            }
            while (first != last);
        }
    }

    internal unsafe static void a(g2* allocator, ao* item, uint count)
    {
        c((void*)item);
    }

    /// <summary>
    /// Appends a copy of item. When item points inside this vector's own storage, its index is
    /// taken first, because growing may move the storage and leave item pointing at freed memory.
    /// </summary>
    internal unsafe static void a(g0* self, ao* item)
    {
        ao* slot;
        uint end = (uint)(*(int*)((nint)self + 8));
        int inside;
        // The item counts as inside when begin <= item < end.
        if (!((nuint)(nint)item >= end) && !((uint)(*(int*)((nint)self + 4)) > (nuint)(nint)item))
        {
            inside = 1;
        }
        else
        {
            inside = 0;
        }
        ao* slotCopy;
        if ((byte)inside != 0)
        {
            nint index = (nint)item - *(int*)((nint)self + 4) >> 3;
            // Storage is grown by one only when end equals capacity, meaning it is full.
            if ((int)end == *(int*)((nint)self + 12))
            {
                b(self, 1u);
            }
            // The source is recomputed from the possibly new begin, using the index saved before
            // growth.
            ao* source = (ao*)(index * 8 + *(int*)((nint)self + 4));
            slot = (ao*)(*(int*)((nint)self + 8));
            slotCopy = slot;
            bool flag = false;
            try
            {
                if (slot != null)
                {
                    b(slot, source);
                }
                flag = true;
            }
            finally
            {
                if (!flag)
                {
                    b((void*)slotCopy, (void*)slot);
                }
            }
            *(int*)((nint)self + 8) = *(int*)((nint)self + 8) + 8;
        }
        else
        {
            if ((int)end == *(int*)((nint)self + 12))
            {
                b(self, 1u);
            }
            slot = (ao*)(*(int*)((nint)self + 8));
            slotCopy = slot;
            bool flag2 = false;
            try
            {
                if (slot != null)
                {
                    b(slot, item);
                }
                flag2 = true;
            }
            finally
            {
                if (!flag2)
                {
                    b((void*)slotCopy, (void*)slot);
                }
            }
            *(int*)((nint)self + 8) = *(int*)((nint)self + 8) + 8;
        }
    }

    /// <summary>
    /// Computes a new capacity: grow by half, but never below requested. For example, capacity 10
    /// gives 15; with requested 20 the result is 20.
    /// </summary>
    internal unsafe static uint qt(g0* self, uint requested)
    {
        uint result;
        uint capacity = (uint)(*(int*)((nint)self + 12) - *(int*)((nint)self + 4) >> 3);
        uint half = capacity >> 1;
        // If capacity + half would pass the fixed limit, result becomes 0 so that requested is
        // used instead.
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

    internal unsafe static void a(g2* allocator, ao* place, ao* value)
    {
        ao* ptr = place;
        bool flag = false;
        try
        {
            if (place == null)
            {
                flag = true;
                return;
            }
            b(place, value);
            flag = true;
            return;
        }
        finally
        {
            if (!flag)
            {
                b((void*)ptr, (void*)place);
            }
        }
    }

    internal unsafe static ao* a(g0* self, ao* first, ao* last, ao* dest)
    {
        am tag;
        tag = default(am);
        // Moves the range using the allocator at offset 16 of self.
        return a(first, last, dest, (g2*)((nint)self + 16), 0, tag);
    }

    internal unsafe static void om(ao* self)
    {
        Destroy((f*)((nint)self + 4));
    }

    internal unsafe static void a(g2* allocator, ao* item)
    {
        Destroy((f*)((nint)item + 4));
    }

    /// <summary>
    /// Each constructor stores a GCHandle to a new managed segment in the first word, and that
    /// handle is the only link to the managed object.
    /// </summary>
    internal unsafe static ar* a(ar* self, double start, double stop, int points)
    {
        IntPtr value = (nint)GCHandle.Alloc(new zf(start, stop, points));
        *(int*)self = (int)value.ToPointer();
        return self;
    }

    internal unsafe static ar* a(ar* self, double start, double stop, int points, ar.EMSegmentType segmentType)
    {
        IntPtr value = (nint)GCHandle.Alloc(new zf(start, stop, points, segmentType));
        *(int*)self = (int)value.ToPointer();
        return self;
    }

    internal unsafe static ar* a(ar* self, au* source)
    {
        IntPtr value = (nint)GCHandle.Alloc(new zf(mu(source)));
        *(int*)self = (int)value.ToPointer();
        return self;
    }

    /// <summary>
    /// Copy-constructs self. A null source gives a null self; otherwise self receives the j()
    /// result of the other segment, not the same object.
    /// </summary>
    internal unsafe static void b(ar* self, ar* other)
    {
        if (GetTarget((j*)other) == null)
        {
            SetTarget((j*)self, (object)null);
            return;
        }
        zf segment = (zf)GetTarget((j*)other);
        SetTarget((j*)self, (object)segment.j());
    }

    internal unsafe static ar* a(ar* self, ar* other)
    {
        // Self-assignment returns early and leaves the stored object as it is.
        if ((nint)other == (nint)self)
        {
            return self;
        }
        if (GetTarget((j*)other) == null)
        {
            SetTarget((j*)self, (object)null);
            return self;
        }
        zf segment = (zf)GetTarget((j*)other);
        SetTarget((j*)self, (object)segment.j());
        return self;
    }

    internal unsafe static ar.EMSegmentType d(ar* self)
    {
        return ((zf)GetTarget((j*)self)).e();
    }

    internal unsafe static int c(ar* self)
    {
        return ((zf)GetTarget((j*)self)).f();
    }

    internal unsafe static double b(ar* self)
    {
        return ((zf)GetTarget((j*)self)).g();
    }

    internal unsafe static double a(ar* self)
    {
        return ((zf)GetTarget((j*)self)).h();
    }

    /// <summary>
    /// Both values come from one managed call and are then written through the two output pointers.
    /// </summary>
    internal unsafe static void a(ar* self, double* firstOut, double* secondOut)
    {
        double secondValue = default(double);
        double firstValue = default(double);
        ((zf)GetTarget((j*)self)).e(ref firstValue, ref secondValue);
        *firstOut = firstValue;
        *secondOut = secondValue;
    }

    internal unsafe static double a(ar* self, int index)
    {
        return ((zf)GetTarget((j*)self)).e(index);
    }

    /// <summary>
    /// U1 marshals the bool as a single byte for native callers.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool qv(ar* self, ar* other)
    {
        zf segment = (zf)GetTarget((j*)other);
        return ((zf)GetTarget((j*)self)).f(segment);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool a(ar* self, ar* other, double tolerance)
    {
        zf segment = (zf)GetTarget((j*)other);
        return ((zf)GetTarget((j*)self)).e(segment, tolerance);
    }

    internal unsafe static void qx(ar* self)
    {
        Destroy((f*)self);
    }

    internal unsafe static @as* a(@as* self)
    {
        IntPtr value = (nint)GCHandle.Alloc(new zg());
        *(int*)self = (int)value.ToPointer();
        return self;
    }

    internal unsafe static @as* b(@as* self, ar* segment)
    {
        IntPtr value = (nint)GCHandle.Alloc(new zg((zf)GetTarget((j*)segment)));
        *(int*)self = (int)value.ToPointer();
        return self;
    }

    /// <summary>
    /// Copy-constructs from another list with the same null rule as the segment copy: a null source
    /// gives a null self.
    /// </summary>
    internal unsafe static void b(@as* self, @as* other)
    {
        if (GetTarget((j*)other) == null)
        {
            SetTarget((j*)self, (object)null);
            return;
        }
        zg segmentList = (zg)GetTarget((j*)other);
        SetTarget((j*)self, (object)segmentList.k());
    }

    internal unsafe static @as* a(@as* self, @as* other)
    {
        if ((nint)other == (nint)self)
        {
            return self;
        }
        if (GetTarget((j*)other) == null)
        {
            SetTarget((j*)self, (object)null);
            return self;
        }
        zg segmentList = (zg)GetTarget((j*)other);
        SetTarget((j*)self, (object)segmentList.k());
        return self;
    }

    internal unsafe static int c(@as* self)
    {
        return ((zg)GetTarget((j*)self)).i();
    }

    internal unsafe static int nz(@as* self)
    {
        return ((zg)GetTarget((j*)self)).j();
    }

    internal unsafe static void a(@as* self, ar* segment)
    {
        zf value = (zf)GetTarget((j*)segment);
        ((zg)GetTarget((j*)self)).g(value);
    }

    internal unsafe static void a(@as* self, int index)
    {
        ((zg)GetTarget((j*)self)).h(index);
    }

    internal unsafe static void a(@as* self, int index, ar* segment)
    {
        zf value = (zf)GetTarget((j*)segment);
        ((zg)GetTarget((j*)self)).h(index, value);
    }

    internal unsafe static void a(@as* self, double* firstOut, double* secondOut)
    {
        double secondValue = default(double);
        double firstValue = default(double);
        ((zg)GetTarget((j*)self)).g(ref firstValue, ref secondValue);
        *firstOut = firstValue;
        *secondOut = secondValue;
    }

    /// <summary>
    /// The managed by-ref flag is copied out through flagOut after the call returns.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool a(@as* self, @as* other, double tolerance, bool* flagOut)
    {
        bool result;
        bool flag = false;
        zg segmentList = (zg)GetTarget((j*)other);
        result = ((zg)GetTarget((j*)self)).g(segmentList, tolerance, ref flag);
        *flagOut = flag;
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool ra(@as* self, @as* other)
    {
        zg segmentList = (zg)GetTarget((j*)other);
        return ((zg)GetTarget((j*)self)).h(segmentList);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool a(@as* self, @as* other, double tolerance)
    {
        zg segmentList = (zg)GetTarget((j*)other);
        return ((zg)GetTarget((j*)self)).g(segmentList, tolerance);
    }

    internal unsafe static double rb(@as* self, int index)
    {
        return ((zg)GetTarget((j*)self)).j(index);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool qy(@as* self)
    {
        return ((zg)GetTarget((j*)self)).o();
    }

    /// <summary>
    /// Builds an iterator from the word at +4 of self, and the next method builds one from the word
    /// at +8. Both keep self in word 0.
    /// </summary>
    internal unsafe static g4* b(g3* self, g4* result)
    {
        ar* ptr = (ar*)(*(int*)((nint)self + 4));
        *(int*)((nint)result + 4) = 0;
        *(int*)((nint)result + 8) = (int)ptr;
        *(int*)result = *(int*)self;
        return result;
    }

    internal unsafe static g4* a(g3* self, g4* result)
    {
        ar* ptr = (ar*)(*(int*)((nint)self + 8));
        *(int*)((nint)result + 4) = 0;
        *(int*)((nint)result + 8) = (int)ptr;
        *(int*)result = *(int*)self;
        return result;
    }

    /// <summary>
    /// Word 0 is zeroed before f() is stored. The call b(value, 1, 0) runs only when that word is
    /// non-zero.
    /// </summary>
    internal unsafe static ie* b(ie* self)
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
    /// Calls b(..., 0, 0) only when word 0 is set, matching the condition used when the object was
    /// built.
    /// </summary>
    internal unsafe static void a(ie* self)
    {
        if (*(int*)self != 0)
        {
            b((cr*)*(int*)((nint)self + 4), 0u, null);
        }
    }
}
