using xb = Agilent.CTD.Calibration.ErrorCorrectionManager;
using ConnectionList = Agilent.CTD.Calibration.ConnectionList;
using CalStandard = Agilent.CTD.Calibration.CalStandard;
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using Agilent.CTD.Calibration;

    internal partial class Module1
    {
        // Methods
        internal unsafe static an* a(av* vector, an* first, an* last, an* destination) {
            // Element moves use the vector's allocator, which sits at offset 16 of the vector
            // object. The same layout holds for every overload below that takes a vector first.
            am tag = new am();
            return a(first, last, destination, (cc*) ((byte*) vector + 16), 0, tag);
        }

        internal unsafe static byte* a(a2* vector, byte* first, byte* last, byte* destination) {
            // These are byte elements, so the pointer difference is already the byte count. An
            // empty range copies nothing and returns the destination unchanged.
            uint count = (uint) (int) (last - first);
            return (byte*) a((void*) destination, (void*) first, count) + (int) count;
        }

        internal unsafe static a2* a(a8* vector, a2* first, a2* last, a2* destination) {
            am tag = new am();
            return a(first, last, destination, (ce*) ((byte*) vector + 16), 0, tag);
        }

        internal unsafe static be* a(bd* vector, be* first, be* last, be* destination) {
            am tag = new am();
            return a(first, last, destination, (bu*) ((byte*) vector + 16), 0, tag);
        }

        internal unsafe static void a(sbyte* left, sbyte* right) {
            sbyte num = *left;
            *left = *right;
            *right = num;
        }

        internal unsafe static void a(bk* allocator, i* value) {
            ok(value);
        }

        internal unsafe static double* a(au* vector, double* first, double* last, double* destination) {
            // Doubles are 8 bytes each, so 3 elements give a 24-byte block copy. The result is the
            // address just past the last copied element.
            uint count = (uint) (int) ((last - first) * 8);
            return (double*) ((byte*) a((void*) destination, (void*) first, count) + (int) count);
        }

        internal unsafe static au* a(ax* vector, au* first, au* last, au* destination) {
            am tag = new am();
            return a(first, last, destination, (b6*) ((byte*) vector + 16), 0, tag);
        }

        internal unsafe static int* b(az* vector, int* first, int* last, int* destination) {
            // Ints are 4 bytes each, so 5 elements copy 20 bytes.
            uint count = (uint) (int) ((last - first) * 4);
            return (int*) ((byte*) a((void*) destination, (void*) first, count) + (int) count);
        }

        internal unsafe static double* nk(au* vector, uint index) {
            // Vector layout used throughout: begin pointer at +4, end pointer at +8, capacity end
            // at +12. Size is (end - begin) divided by the element size.
            int begin = *((int*) ((byte*) vector + 4));
            // Indexes at or past the element count go to h() before any address is formed.
            if (index >= (uint) ((*((int*) ((byte*) vector + 8)) - begin) >> 3)) {
                h();
            }
            // Element address is begin + index * 8. For example, index 2 with begin 0x1000 gives
            // 0x1010.
            return (double*) ((int) (index * 8u) + begin);
        }

        /// <summary>
        /// Builds an end iterator: the container at +0, zero at +4, and the tree's +8 pointer as
        /// the position.
        /// </summary>
        internal unsafe static b4* ne(bj* source, b4* iterator) {
            int last = *((int*) ((byte*) source + 8));
            *((int*) ((byte*) iterator + 4)) = 0;
            *((int*) ((byte*) iterator + 8)) = last;
            *((int*) iterator) = *((int*) source);
            return iterator;
        }

        /// <summary>
        /// The target's pointers are zeroed before the copy, so a failure part way through cannot
        /// leave them holding stale addresses.
        /// </summary>
        internal unsafe static a4* a(a4* target, a4* source) {
            *((int*) target) = 0;
            *((int*) ((byte*) target + 4)) = 0;
            a((ck*) target, (ck*) source);
            *((int*) ((byte*) target + 8)) = *((int*) ((byte*) source + 8));
            return target;
        }

        internal unsafe static sbyte* a(b0.a* value) {
            return (sbyte*) ((byte*) value + 20);
        }

        internal unsafe static void a(string[] values, at* vector) {
            if (values != null) {
                // Reserves room for the existing strings plus the new ones in one step, so
                // appending does not reallocate per item. A null array leaves the vector
                // untouched.
                d(vector, (uint) (values.Length + ((*((int*) ((byte*) vector + 8)) - *((int*) ((byte*) vector + 4))) >> 2)));
                a((IEnumerable<string>) values, vector);
            }
        }

        internal unsafe static void a(double[][] rows, ax* vector) {
            if (rows == null) {
                return;
            }
            uint rowCount = (uint) rows.Length;
            // Row vectors are 20 bytes each. With 3 existing rows and 2 new arrays, the vector is
            // grown to 5 and filling starts at byte offset 60.
            uint oldCount = (uint) ((*((int*) ((byte*) vector + 8)) - *((int*) ((byte*) vector + 4))) / 20);
            c(vector, oldCount + rowCount);
            int offset = (int) oldCount * 20;
            for (uint index = 0; index < rowCount; index++, offset += 20) {
                int begin = *((int*) ((byte*) vector + 4));
                // Begin is reread on every pass because the row vectors live in the outer buffer.
                // A failed index check ends the fill instead of writing out of range.
                if (index + oldCount >= (uint) ((*((int*) ((byte*) vector + 8)) - begin) / 20)) {
                    h();
                    return;
                }
                au* row = (au*) (offset + begin);
                double[] values = rows[(int) index];
                // A null inner array leaves its row empty but still keeps its slot, so row
                // positions match the array indexes.
                if (values != null) {
                    // Reserves for the row's current length plus the new values before appending
                    // them.
                    a(row, (uint) (values.Length + ((*((int*) ((byte*) row + 8)) - *((int*) ((byte*) row + 4))) >> 3)));
                    a((IEnumerable<double>) values, row);
                }
            }
        }

        /// <summary>
        /// Moves each 20-byte element forward. The destination's old buffer is released first, then
        /// it takes over the source's three pointers. The source is left zeroed so that destroying
        /// it later frees nothing twice.
        /// </summary>
        internal unsafe static a2* a(a2* first, a2* last, a2* destination, am tag) {
            a2* current = first;
            while (current != last) {
                // Self-moves are skipped; otherwise the buffer would be freed and then adopted.
                if (destination != current) {
                    if (*((int*) ((byte*) destination + 4)) != 0) {
                        a((bw*) destination);
                        c((void*) *((int*) ((byte*) destination + 4)));
                    }
                    *((int*) ((byte*) destination + 4)) = 0;
                    *((int*) ((byte*) destination + 8)) = 0;
                    *((int*) ((byte*) destination + 12)) = 0;
                    a((bw*) destination, (bw*) current);
                    *((int*) ((byte*) destination + 4)) = *((int*) ((byte*) current + 4));
                    *((int*) ((byte*) destination + 8)) = *((int*) ((byte*) current + 8));
                    *((int*) ((byte*) destination + 12)) = *((int*) ((byte*) current + 12));
                    *((int*) ((byte*) current + 4)) = 0;
                    *((int*) ((byte*) current + 8)) = 0;
                    *((int*) ((byte*) current + 12)) = 0;
                }
                destination = (a2*) ((byte*) destination + 20);
                current = (a2*) ((byte*) current + 20);
            }
            // Returns the position just past the last moved element. The caller treats everything
            // after it as vacated.
            return destination;
        }

        /// <summary>
        /// The same move rule as for a2: release, adopt, and zero the source.
        /// </summary>
        internal unsafe static au* a(au* first, au* last, au* destination, am tag) {
            au* current = first;
            while (current != last) {
                if (destination != current) {
                    if (*((int*) ((byte*) destination + 4)) != 0) {
                        a((bw*) destination);
                        c((void*) *((int*) ((byte*) destination + 4)));
                    }
                    *((int*) ((byte*) destination + 4)) = 0;
                    *((int*) ((byte*) destination + 8)) = 0;
                    *((int*) ((byte*) destination + 12)) = 0;
                    a((bw*) destination, (bw*) current);
                    *((int*) ((byte*) destination + 4)) = *((int*) ((byte*) current + 4));
                    *((int*) ((byte*) destination + 8)) = *((int*) ((byte*) current + 8));
                    *((int*) ((byte*) destination + 12)) = *((int*) ((byte*) current + 12));
                    *((int*) ((byte*) current + 4)) = 0;
                    *((int*) ((byte*) current + 8)) = 0;
                    *((int*) ((byte*) current + 12)) = 0;
                }
                destination = (au*) ((byte*) destination + 20);
                current = (au*) ((byte*) current + 20);
            }
            return destination;
        }

        /// <summary>
        /// Copy-constructs in place. If the copy throws, the finally block calls the matching
        /// placement cleanup on the same address.
        /// </summary>
        internal unsafe static void nr(bk* allocator, i* target, i* source) {
            bool constructed = false;
            try {
                if (target != null) {
                    b(target, source);
                }
                constructed = true;
            }
            finally {
                if (!constructed) {
                    b((void*) target, (void*) target);
                }
            }
        }

        internal unsafe static au* nl(ax* vector, uint index) {
            int begin = *((int*) ((byte*) vector + 4));
            if (index >= (uint) ((*((int*) ((byte*) vector + 8)) - begin) / 20)) {
                h();
            }
            return (au*) ((int) (index * 20u) + begin);
        }

        /// <summary>
        /// Move-assignment for a single element. Ownership of the buffer passes to the target, and
        /// the source ends up as an empty vector.
        /// </summary>
        internal unsafe static void a(a2* target, a2* source) {
            if (target != source) {
                if (*((int*) ((byte*) target + 4)) != 0) {
                    a((bw*) target);
                    c((void*) *((int*) ((byte*) target + 4)));
                }
                *((int*) ((byte*) target + 4)) = 0;
                *((int*) ((byte*) target + 8)) = 0;
                *((int*) ((byte*) target + 12)) = 0;
                a((bw*) target, (bw*) source);
                *((int*) ((byte*) target + 4)) = *((int*) ((byte*) source + 4));
                *((int*) ((byte*) target + 8)) = *((int*) ((byte*) source + 8));
                *((int*) ((byte*) target + 12)) = *((int*) ((byte*) source + 12));
                *((int*) ((byte*) source + 4)) = 0;
                *((int*) ((byte*) source + 8)) = 0;
                *((int*) ((byte*) source + 12)) = 0;
            }
        }

        internal unsafe static ch* a(bj* tree, ch* result, i* key) {
            a(tree, result, nv((b3*) tree, key), false);
            return result;
        }

        internal unsafe static void a(bu* allocator, be* value) {
            DestroyTree((bj*) value);
        }

        /// <summary>
        /// Appends a double. When the value points into this vector's own storage, its index is
        /// saved before any growth. Growth can move the buffer, so the element is re-addressed from
        /// the new begin afterwards.
        /// </summary>
        internal unsafe static void a(au* vector, double* value) {
            uint last = (uint) *((int*) ((byte*) vector + 8));
            bool inside = (uint) value < last && (uint) *((int*) ((byte*) vector + 4)) <= (uint) value;
            if (inside) {
                int index = ((int) value - *((int*) ((byte*) vector + 4))) >> 3;
                // Growth happens only when the end pointer has reached the capacity end.
                if ((int) last == *((int*) ((byte*) vector + 12))) {
                    b(vector, 1u);
                }
                // Reread after the possible reallocation. The old pointer would refer to freed
                // memory.
                double* element = (double*) (index * 8 + *((int*) ((byte*) vector + 4)));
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
                        b((void*) slot, (void*) slot);
                    }
                }
                *((int*) ((byte*) vector + 8)) = *((int*) ((byte*) vector + 8)) + 8;
            }
            else {
                if ((int) last == *((int*) ((byte*) vector + 12))) {
                    b(vector, 1u);
                }
                // The value lies outside the vector, so it stays valid even if the vector grows.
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
                        b((void*) slot, (void*) slot);
                    }
                }
                *((int*) ((byte*) vector + 8)) = *((int*) ((byte*) vector + 8)) + 8;
            }
        }

        /// <summary>
        /// The int version of the same aliasing-safe append, with a 4-byte stride.
        /// </summary>
        internal unsafe static void a(az* vector, int* value) {
            uint last = (uint) *((int*) ((byte*) vector + 8));
            bool inside = (uint) value < last && (uint) *((int*) ((byte*) vector + 4)) <= (uint) value;
            if (inside) {
                int index = ((int) value - *((int*) ((byte*) vector + 4))) >> 2;
                if ((int) last == *((int*) ((byte*) vector + 12))) {
                    c(vector, 1u);
                }
                // Computed from the possibly new begin, for the same reason as in the double
                // version.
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
                        b((void*) slot, (void*) slot);
                    }
                }
                *((int*) ((byte*) vector + 8)) = *((int*) ((byte*) vector + 8)) + 4;
            }
            else {
                if ((int) last == *((int*) ((byte*) vector + 12))) {
                    c(vector, 1u);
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
                        b((void*) slot, (void*) slot);
                    }
                }
                *((int*) ((byte*) vector + 8)) = *((int*) ((byte*) vector + 8)) + 4;
            }
        }

        internal unsafe static void a(bm* allocator, double* target, double* source) {
            bool constructed = false;
            try {
                if (target != null) {
                    *target = *source;
                }
                constructed = true;
            }
            finally {
                if (!constructed) {
                    b((void*) target, (void*) target);
                }
            }
        }

        internal unsafe static void a(b7* allocator, int* target, int* source) {
            bool constructed = false;
            try {
                if (target != null) {
                    *target = *source;
                }
                constructed = true;
            }
            finally {
                if (!constructed) {
                    b((void*) target, (void*) target);
                }
            }
        }

        internal unsafe static void ny(b7* allocator, int* target, int* source) {
            bool constructed = false;
            try {
                if (target != null) {
                    *target = *source;
                }
                constructed = true;
            }
            finally {
                if (!constructed) {
                    b((void*) target, (void*) target);
                }
            }
        }

        internal unsafe static void b(void* memory, void* place) {
        }

        internal unsafe static void b(cv* instance, int value) {
        }

        internal unsafe static void a(cv* instance, int value) {
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal unsafe static bool a(cv* instance, at* names, cx* values) {
            return false;
        }

        internal unsafe static void c(cv* instance, i* value) {
            ok(value);
        }

        internal unsafe static void b(cv* instance, i* value) {
            ok(value);
        }

        internal unsafe static void b(@as* instance) {
            Destroy((f*) instance);
        }

        /// <summary>
        /// Assigning to itself does nothing. A null source passes a null handle, so the target's
        /// wrapped handle at +4 is reset from nothing.
        /// </summary>
        internal unsafe static cv* a(cv* target, cv* source) {
            if (source == target) {
                return target;
            }
            cv* handle;
            if (source != null) {
                handle = (cv*) ((byte*) source + 4);
            }
            else {
                handle = null;
            }
            Assign((f*) ((byte*) target + 4), (f*) handle);
            return target;
        }

        /// <summary>
        /// Move-assignment: the target's old buffer is freed, it then takes the source's pointers,
        /// and the source is zeroed.
        /// </summary>
        internal unsafe static void oa(av* target, av* source) {
            if (target != source) {
                if (*((int*) ((byte*) target + 4)) != 0) {
                    a((bw*) target);
                    c((void*) *((int*) ((byte*) target + 4)));
                }
                *((int*) ((byte*) target + 4)) = 0;
                *((int*) ((byte*) target + 8)) = 0;
                *((int*) ((byte*) target + 12)) = 0;
                a((bw*) target, (bw*) source);
                *((int*) ((byte*) target + 4)) = *((int*) ((byte*) source + 4));
                *((int*) ((byte*) target + 8)) = *((int*) ((byte*) source + 8));
                *((int*) ((byte*) target + 12)) = *((int*) ((byte*) source + 12));
                *((int*) ((byte*) source + 4)) = 0;
                *((int*) ((byte*) source + 8)) = 0;
                *((int*) ((byte*) source + 12)) = 0;
            }
        }

        /// <summary>
        /// Frees the buffer only if one exists. It then zeroes all three pointers, so the vector
        /// reads as empty and calling this again does nothing.
        /// </summary>
        internal unsafe static void mh(av* vector) {
            if (*((int*) ((byte*) vector + 4)) != 0) {
                a((bw*) vector);
                c((void*) *((int*) ((byte*) vector + 4)));
            }
            *((int*) ((byte*) vector + 4)) = 0;
            *((int*) ((byte*) vector + 8)) = 0;
            *((int*) ((byte*) vector + 12)) = 0;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal unsafe static bool a(cz* instance, at* names, c2* values, int count, i* message) {
            ok(message);
            return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal unsafe static bool c(cz* instance, int index, bool* result) {
            return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal unsafe static bool b(cz* instance, int index, bool* result) {
            return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal unsafe static bool a(cz* instance, int first, int second, int third, double* result) {
            return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal unsafe static bool a(cz* instance, int index, bool* result) {
            return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal unsafe static bool a(cz* instance, int first, int second, double* result) {
            return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal unsafe static bool a(cz* instance, int index, int* result) {
            return false;
        }

        internal unsafe static void a(cv* instance) {
            Destroy((f*) ((byte*) instance + 4));
        }

        internal unsafe static cz* a(cz* target, cz* source) {
            if (source == target) {
                return target;
            }
            a((cv*) target, (cv*) source);
            return target;
        }

        internal unsafe static cx* d(c2* vector, uint index) {
            int begin = *((int*) ((byte*) vector + 4));
            if (index >= (uint) ((*((int*) ((byte*) vector + 8)) - begin) / 20)) {
                h();
            }
            return (cx*) ((int) (index * 20u) + begin);
        }

        internal unsafe static uint a(cx* vector) {
            return (uint) ((*((int*) ((byte*) vector + 8)) - *((int*) ((byte*) vector + 4))) / 20);
        }

        internal unsafe static av* d(cx* vector, uint index) {
            int begin = *((int*) ((byte*) vector + 4));
            if (index >= (uint) ((*((int*) ((byte*) vector + 8)) - begin) / 20)) {
                h();
            }
            return (av*) ((int) (index * 20u) + begin);
        }

        /// <summary>
        /// Outer vector of 20-byte inner vectors. Each inner element is destroyed before the outer
        /// buffer is freed, so no inner buffer is lost.
        /// </summary>
        internal unsafe static void a(c2* vector) {
            if (*((int*) ((byte*) vector + 4)) != 0) {
                a((bw*) vector);
                am tag = new am();
                a((cx*) *((int*) ((byte*) vector + 4)), (cx*) *((int*) ((byte*) vector + 8)), (c3*) ((byte*) vector + 16), tag);
                c((void*) *((int*) ((byte*) vector + 4)));
            }
            *((int*) ((byte*) vector + 4)) = 0;
            *((int*) ((byte*) vector + 8)) = 0;
            *((int*) ((byte*) vector + 12)) = 0;
        }

        internal unsafe static void a(c3* allocator, cx* memory, uint count) {
            c((void*) memory);
        }

        /// <summary>
        /// Destroys each 20-byte element in turn, then frees the buffer and resets it to empty.
        /// </summary>
        internal unsafe static void c(cx* vector) {
            if (*((int*) ((byte*) vector + 4)) != 0) {
                a((bw*) vector);
                av* last = (av*) *((int*) ((byte*) vector + 8));
                av* current = (av*) *((int*) ((byte*) vector + 4));
                while (current != last) {
                    mh(current);
                    current = (av*) ((byte*) current + 20);
                }
                c((void*) *((int*) ((byte*) vector + 4)));
            }
            *((int*) ((byte*) vector + 4)) = 0;
            *((int*) ((byte*) vector + 8)) = 0;
            *((int*) ((byte*) vector + 12)) = 0;
        }

        internal unsafe static void a(c6* allocator, av* memory, uint count) {
            c((void*) memory);
        }

        /// <summary>
        /// Created once, on first use. It is a 4-byte block holding a GCHandle to the shared
        /// object, and the same pointer is returned on every later call.
        /// </summary>
        internal unsafe static c7* aw() {
            if (a3 == null) {
                c7* memory = (c7*) a(4u);
                bool constructed = false;
                c7* instance;
                try {
                    if (memory != null) {
                        IntPtr handle = (IntPtr) GCHandle.Alloc(wh.ay());
                        *((int*) memory) = (int) handle.ToPointer();
                        instance = memory;
                    }
                    else {
                        instance = null;
                    }
                    constructed = true;
                }
                finally {
                    // If storing the handle throws, the raw block is freed and the cached pointer
                    // is never set.
                    if (!constructed) {
                        c((void*) memory);
                    }
                }
                a3 = instance;
            }
            return a3;
        }

        internal unsafe static void b(dc* iterator) {
        }

        internal unsafe static void oe(c7* instance, at* names) {
            ((wh) GetTarget((j*) instance)).a(ToManagedArray(names));
        }

        internal unsafe static void og(c7* instance, at* names) {
            ((wh) GetTarget((j*) instance)).e(ToManagedArray(names));
        }

        internal unsafe static void oi(c7* instance, at* names) {
            ((wh) GetTarget((j*) instance)).f(ToManagedArray(names));
        }

        /// <summary>
        /// Begin iterator: the container at +0, zero at +4, and the first-element pointer at +8.
        /// The end variants store +8 instead.
        /// </summary>
        internal unsafe static c9* b(c8* vector, c9* iterator) {
            int first = *((int*) ((byte*) vector + 4));
            *((int*) ((byte*) iterator + 4)) = 0;
            *((int*) ((byte*) iterator + 8)) = first;
            *((int*) iterator) = *((int*) vector);
            return iterator;
        }

        internal unsafe static c9* a(c8* vector, c9* iterator) {
            int last = *((int*) ((byte*) vector + 8));
            *((int*) ((byte*) iterator + 4)) = 0;
            *((int*) ((byte*) iterator + 8)) = last;
            *((int*) iterator) = *((int*) vector);
            return iterator;
        }

        internal unsafe static dc* b(db* vector, dc* iterator) {
            int first = *((int*) ((byte*) vector + 4));
            *((int*) ((byte*) iterator + 4)) = 0;
            *((int*) ((byte*) iterator + 8)) = first;
            *((int*) iterator) = *((int*) vector);
            return iterator;
        }

        internal unsafe static dc* a(db* vector, dc* iterator) {
            int last = *((int*) ((byte*) vector + 8));
            *((int*) ((byte*) iterator + 4)) = 0;
            *((int*) ((byte*) iterator + 8)) = last;
            *((int*) iterator) = *((int*) vector);
            return iterator;
        }

        internal unsafe static bc* b(at* vector, bc* iterator) {
            int first = *((int*) ((byte*) vector + 4));
            *((int*) ((byte*) iterator + 4)) = 0;
            *((int*) ((byte*) iterator + 8)) = first;
            *((int*) iterator) = *((int*) vector);
            return iterator;
        }

        internal unsafe static bc* a(at* vector, bc* iterator) {
            int last = *((int*) ((byte*) vector + 8));
            *((int*) ((byte*) iterator + 4)) = 0;
            *((int*) ((byte*) iterator + 8)) = last;
            *((int*) iterator) = *((int*) vector);
            return iterator;
        }

        internal unsafe static br* b(az* vector, br* iterator) {
            int first = *((int*) ((byte*) vector + 4));
            *((int*) ((byte*) iterator + 4)) = 0;
            *((int*) ((byte*) iterator + 8)) = first;
            *((int*) iterator) = *((int*) vector);
            return iterator;
        }

        internal unsafe static br* a(az* vector, br* iterator) {
            int last = *((int*) ((byte*) vector + 8));
            *((int*) ((byte*) iterator + 4)) = 0;
            *((int*) ((byte*) iterator + 8)) = last;
            *((int*) iterator) = *((int*) vector);
            return iterator;
        }

        internal unsafe static void ns(bk* allocator, i* target, i* source) {
            bool constructed = false;
            try {
                if (target != null) {
                    b(target, source);
                }
                constructed = true;
            }
            finally {
                if (!constructed) {
                    b((void*) target, (void*) target);
                }
            }
        }

        /// <summary>
        /// Gets the managed Connection back from the GCHandle stored in the first word.
        /// </summary>
        internal unsafe static ConnectionList.Connection a(dd* instance) {
            return (ConnectionList.Connection) GetTarget((j*) instance);
        }

        /// <summary>
        /// Handle copy. Assigning to itself returns without touching the handle.
        /// </summary>
        internal unsafe static dd* a(dd* target, dd* source) {
            if (source == target) {
                return target;
            }
            Assign((f*) target, (f*) source);
            return target;
        }

        /// <summary>
        /// Stores a handle to a new, empty Connection into caller-provided storage and returns that
        /// storage.
        /// </summary>
        internal unsafe static dd* b(dd* instance) {
            IntPtr handle = (IntPtr) GCHandle.Alloc(new ConnectionList.Connection());
            *((int*) instance) = (int) handle.ToPointer();
            return instance;
        }

        internal unsafe static void a(dd* instance, at* names) {
            ((CalStandard.CompositeDevice) GetTarget((j*) instance)).o(ToManagedArray(names));
        }

        /// <summary>
        /// Returns false, leaving result unset, when either connector index yields no connector.
        /// True means result holds whether the first connector mates with the second.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal unsafe static bool a(dd* instance, int firstIndex, int secondIndex, bool* result) {
            CalStandard.Connector target = ((CalStandard.CompositeDevice) GetTarget((j*) instance)).o(firstIndex);
            if (target == null) {
                return false;
            }
            CalStandard.Connector connector2 = ((CalStandard.CompositeDevice) GetTarget((j*) instance)).o(secondIndex);
            if (connector2 == null) {
                return false;
            }
            *result = target.m(connector2);
            return true;
        }

        /// <summary>
        /// Lazy single instance, built the same way as the other cached handle above.
        /// </summary>
        internal unsafe static de* av() {
            if (a4 == null) {
                de* memory = (de*) a(4u);
                bool constructed = false;
                de* instance;
                try {
                    if (memory != null) {
                        IntPtr handle = (IntPtr) GCHandle.Alloc(w5.a());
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
                        c((void*) memory);
                    }
                }
                a4 = instance;
            }
            return a4;
        }

        /// <summary>
        /// Any exception from this call is swallowed, so callers cannot tell whether it succeeded.
        /// </summary>
        internal unsafe static void a(de* instance) {
            try {
                ((w5) GetTarget((j*) instance)).c();
            }
            catch (Exception) {
            }
        }

        internal unsafe static void a(df* instance) {
            Destroy((f*) instance);
        }

        /// <summary>
        /// Appends an 8-byte element, using the same rule as the double append when the value
        /// aliases the vector. Only the index is kept across growth.
        /// </summary>
        internal unsafe static void a(ct* vector, a6* value) {
            uint last = (uint) *((int*) ((byte*) vector + 8));
            bool inside = (uint) value < last && (uint) *((int*) ((byte*) vector + 4)) <= (uint) value;
            if (inside) {
                uint index = (uint) (((int) value - *((int*) ((byte*) vector + 4))) >> 3);
                if ((int) last == *((int*) ((byte*) vector + 12))) {
                    b(vector, 1u);
                }
                a((di*) ((byte*) vector + 16), (a6*) *((int*) ((byte*) vector + 8)), (a6*) ((int) (index * 8u) + *((int*) ((byte*) vector + 4))));
                *((int*) ((byte*) vector + 8)) = *((int*) ((byte*) vector + 8)) + 8;
            }
            else {
                if ((int) last == *((int*) ((byte*) vector + 12))) {
                    b(vector, 1u);
                }
                a((di*) ((byte*) vector + 16), (a6*) *((int*) ((byte*) vector + 8)), value);
                *((int*) ((byte*) vector + 8)) = *((int*) ((byte*) vector + 8)) + 8;
            }
        }

        internal unsafe static void a(dh* iterator) {
        }

        internal unsafe static dg* b(ct* vector, dg* iterator) {
            int first = *((int*) ((byte*) vector + 4));
            *((int*) ((byte*) iterator + 4)) = 0;
            *((int*) ((byte*) iterator + 8)) = first;
            *((int*) iterator) = *((int*) vector);
            return iterator;
        }

        internal unsafe static dg* a(ct* vector, dg* iterator) {
            int last = *((int*) ((byte*) vector + 8));
            *((int*) ((byte*) iterator + 4)) = 0;
            *((int*) ((byte*) iterator + 8)) = last;
            *((int*) iterator) = *((int*) vector);
            return iterator;
        }

        /// <summary>
        /// New capacity is 1.5 times the current one, or the requested count if that is larger. For
        /// example, capacity 10 grows to 15, and a request of 20 gives 20. If adding half would
        /// pass 536870911 elements, the grown value is 0, so the request is used.
        /// </summary>
        internal unsafe static uint ol(ct* vector, uint requested) {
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

        internal unsafe static void a(di* allocator, a6* memory, uint count) {
            c((void*) memory);
        }

        /// <summary>
        /// Copies 8-byte elements as two 4-byte handle fields. The second field is reached through
        /// the fixed distance between source and destination, which equals current + 4.
        /// </summary>
        internal unsafe static a6* a(a6* first, a6* last, a6* destination) {
            a6* target = destination;
            a6* current = first;
            if (first != last) {
                int distance = (int) ((byte*) first - (byte*) destination);
                do {
                    a((i*) target, (i*) current);
                    a((i*) ((byte*) target + 4), (i*) ((byte*) target + distance + 4));
                    target = (a6*) ((byte*) target + 8);
                    current = (a6*) ((byte*) current + 8);
                } while (current != last);
            }
            return target;
        }

        internal unsafe static a6* a(ct* vector, a6* first, a6* last, a6* destination) {
            am tag = new am();
            return a(first, last, destination, (di*) ((byte*) vector + 16), 0, tag);
        }

        internal unsafe static ao* a(ao* target, ao* source) {
            if (source == target) {
                return target;
            }
            Assign((g*) target, (g*) source);
            return target;
        }

        internal unsafe static ao.EMErrorEnumeration a(ao* instance) {
            return ((ErrorCondition) GetTarget((j*) ((byte*) instance + 4))).a();
        }

        internal unsafe static void a(ao* instance, ao.EMErrorEnumeration value) {
            ((ErrorCondition) GetTarget((j*) ((byte*) instance + 4))).a(value);
        }

        internal unsafe static xb d(@do* instance) {
            return (xb) GetTarget((j*) instance);
        }

        internal unsafe static xb c(@do* instance) {
            return (xb) GetTarget((j*) instance);
        }

        /// <summary>
        /// Wraps an existing Connection in a new GCHandle. Each call allocates its own handle.
        /// </summary>
        internal unsafe static dd* a(dd* instance, ConnectionList.Connection connection) {
            IntPtr handle = (IntPtr) GCHandle.Alloc(connection);
            *((int*) instance) = (int) handle.ToPointer();
            return instance;
        }

        internal unsafe static @do* a(@do* target, @do* source) {
            if (source == target) {
                return target;
            }
            Assign((f*) target, (f*) source);
            return target;
        }

        internal unsafe static @do* j(@do* instance) {
            IntPtr handle = (IntPtr) GCHandle.Alloc(new xb());
            *((int*) instance) = (int) handle.ToPointer();
            return instance;
        }

        /// <summary>
        /// Asks the manager whether measurements are complete. Any failure returns false.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal unsafe static bool i(@do* manager) {
            try {
                return ((xb) GetTarget((j*) manager)).q();
            }
            catch (Exception exception) {
                // An ErrorCondition is treated as already reported and is not logged again. Other
                // exceptions are wrapped as an Error and logged before returning false.
                if (!typeof(ErrorCondition).IsAssignableFrom(exception.GetType())) {
                    ((xb) GetTarget((j*) manager)).ErrorReporter.Errors.AddError(new ErrorCondition("Unexpected error: " + exception.Message, ErrorEnumeration.RuntimeError, "ErrorCorrectionManager.AreMeasurementsComplete"));
                }
                return false;
            }
        }

        /// <summary>
        /// The same rule as above, for one measurement index.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal unsafe static bool m(@do* manager, int index) {
            try {
                return ((xb) GetTarget((j*) manager)).q(index);
            }
            catch (Exception exception) {
                if (!typeof(ErrorCondition).IsAssignableFrom(exception.GetType())) {
                    ((xb) GetTarget((j*) manager)).ErrorReporter.Errors.AddError(new ErrorCondition("Unexpected error: " + exception.Message, ErrorEnumeration.RuntimeError, "ErrorCorrectionManager.AreMeasurementsComplete"));
                }
                return false;
            }
        }

        /// <summary>
        /// The same catch rule, logged under the ClearConnList label. False covers both a false
        /// result and a failure.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal unsafe static bool h(@do* manager) {
            try {
                return ((xb) GetTarget((j*) manager)).r();
            }
            catch (Exception exception) {
                if (!typeof(ErrorCondition).IsAssignableFrom(exception.GetType())) {
                    ((xb) GetTarget((j*) manager)).ErrorReporter.Errors.AddError(new ErrorCondition("Unexpected error: " + exception.Message, ErrorEnumeration.RuntimeError, "ErrorCorrectionManager.ClearConnList"));
                }
                return false;
            }
        }
    }
