/*
 * vnanative.c - a small stand-in for the C/C++ runtime and string-class code
 * that the original mixed native/managed bridge linked in: the allocator
 * (operator new/delete), memmove, the invalid-index handler, a UTF-16 string
 * class, and the checked-container proxy helpers.
 *
 * The managed side keeps pointers in 32-bit words, so every block handed out
 * here comes from one arena mapped below 2 GB.  Text is UTF-16 (uint16_t).
 *
 * Build: gcc -shared -fPIC -O2 -o libvnanative.so vnanative.c -lpthread
 */
#include <stdint.h>
#include <string.h>
#include <pthread.h>
#include <sys/mman.h>

#define VN_EXPORT __attribute__((visibility("default")))
#define W(p) ((uint32_t)(uintptr_t)(p))          /* pointer -> 32-bit word */
#define P(w) ((void *)(uintptr_t)(uint32_t)(w))  /* 32-bit word -> pointer */

/* ---------------------------------------------------------------- allocator */

#define ARENA_SIZE  (256u << 20)
#define ARENA_LIMIT 0x80000000u
#define HDR         8u   /* block header: uint32 capacity, uint32 next-free */

static pthread_mutex_t g_lock = PTHREAD_MUTEX_INITIALIZER;
static uint8_t *g_base, *g_top, *g_end;   /* arena, bump pointer, end */
static uint32_t g_free;                   /* header address of first free block */
static int g_tried;

static void arena_init(void)
{
    static const uintptr_t hints[] = {
        0x10000000, 0x20000000, 0x30000000, 0x40000000, 0x50000000, 0x08000000, 0x60000000
    };
    g_tried = 1;
    for (unsigned k = 0; k < sizeof hints / sizeof hints[0]; k++) {
        void *m = mmap((void *)hints[k], ARENA_SIZE, PROT_READ | PROT_WRITE,
                       MAP_PRIVATE | MAP_ANONYMOUS | MAP_NORESERVE, -1, 0);
        if (m == MAP_FAILED)
            continue;
        if ((uintptr_t)m + ARENA_SIZE <= ARENA_LIMIT) {
            g_base = g_top = m;
            g_end = g_base + ARENA_SIZE;
            return;
        }
        munmap(m, ARENA_SIZE);
    }
}

VN_EXPORT void *vn_mem_alloc(uint32_t size)
{
    uint32_t *h = NULL;
    if (size > ARENA_SIZE)
        return NULL;
    uint32_t cap = size ? (size + 7u) & ~7u : 8u;   /* size 0: still a unique block */

    pthread_mutex_lock(&g_lock);
    if (!g_tried)
        arena_init();
    /* first fit in the free list, splitting off the rest when it is worth it */
    for (uint32_t *prev = &g_free; *prev; prev = &((uint32_t *)P(*prev))[1]) {
        uint32_t *b = P(*prev);
        if (b[0] < cap)
            continue;
        if (b[0] - cap >= HDR + 8u) {
            uint32_t *rest = (uint32_t *)((uint8_t *)b + HDR + cap);
            rest[0] = b[0] - cap - HDR;
            rest[1] = b[1];
            b[0] = cap;
            *prev = W(rest);
        } else {
            *prev = b[1];
        }
        h = b;
        break;
    }
    if (!h && g_base && (uint64_t)(g_end - g_top) >= (uint64_t)HDR + cap) {
        h = (uint32_t *)g_top;
        h[0] = cap;
        g_top += HDR + cap;
    }
    pthread_mutex_unlock(&g_lock);

    if (!h)
        return NULL;
    h[1] = 0;
    memset(h + 2, 0, h[0]);
    return h + 2;
}

VN_EXPORT void vn_mem_free(void *p)
{
    uint8_t *q = p;
    if (!q)
        return;
    pthread_mutex_lock(&g_lock);
    if (g_base && q >= g_base + HDR && q < g_top) {   /* not ours: ignore */
        uint32_t *h = (uint32_t *)(q - HDR);
        memset(q, 0xDD, h[0]);                        /* like a debug heap: freed bytes read as 0xDD */
        h[1] = g_free;
        g_free = W(h);
    }
    pthread_mutex_unlock(&g_lock);
}

VN_EXPORT void *vn_mem_move(void *dst, const void *src, uint32_t n)
{
    return memmove(dst, src, n);
}

/* ---------------------------------------------------- invalid-index handler */

static int g_invalid_index;

/* Like an installed invalid-parameter handler that returns: count and go on. */
VN_EXPORT void vn_invalid_index(void)
{
    __atomic_add_fetch(&g_invalid_index, 1, __ATOMIC_SEQ_CST);
}

VN_EXPORT int vn_invalid_index_count(void)
{
    return __atomic_load_n(&g_invalid_index, __ATOMIC_SEQ_CST);
}

/* ------------------------------------------------- string class (one word) */

static uint32_t str_dup(const uint16_t *text)
{
    uint32_t n = 0;
    if (text)
        while (text[n])
            n++;
    uint16_t *buf = vn_mem_alloc((n + 1) * 2u);   /* zero-filled: NUL included */
    if (buf && n)
        memcpy(buf, text, n * 2u);
    return W(buf);
}

static const uint16_t g_empty[1];

static const uint16_t *str_text(const void *s)
{
    uint32_t w = *(const uint32_t *)s;
    return w ? P(w) : g_empty;
}

static void *str_set(void *s, uint32_t buf)
{
    uint32_t *w = s;
    uint32_t old = *w;
    *w = buf;
    if (old)
        vn_mem_free(P(old));
    return s;
}

VN_EXPORT void *vn_str_construct(void *s)
{
    *(uint32_t *)s = str_dup(NULL);
    return s;
}

VN_EXPORT void *vn_str_construct_chars(void *s, const uint16_t *text)
{
    *(uint32_t *)s = str_dup(text);
    return s;
}

VN_EXPORT void *vn_str_assign_chars(void *s, const uint16_t *text)
{
    return str_set(s, str_dup(text));   /* copy first: text may be s's own buffer */
}

VN_EXPORT void *vn_str_copy_construct(void *s, const void *other)
{
    *(uint32_t *)s = str_dup(str_text(other));
    return s;
}

VN_EXPORT void *vn_str_assign(void *s, const void *other)
{
    if (s == other)
        return s;
    return str_set(s, str_dup(str_text(other)));
}

VN_EXPORT int vn_str_compare(const void *s, const uint16_t *text)
{
    const uint16_t *a = str_text(s), *b = text ? text : g_empty;
    for (;; a++, b++) {
        if (*a != *b)
            return *a < *b ? -1 : 1;
        if (!*a)
            return 0;
    }
}

VN_EXPORT void vn_str_destroy(void *s)
{
    str_set(s, 0);
}

/* ------------------------------------- checked-container proxy (ContainerBase) */
/* container: +0 proxy address.  proxy: +0 owner, +4 first iterator.
   iterator: +0 proxy address, +4 next iterator. */

VN_EXPORT void vn_proxy_orphan_all(void *c)
{
    uint32_t *proxy = P(*(uint32_t *)c);
    if (!proxy)
        return;
    uint32_t it = proxy[1];
    while (it) {
        uint32_t *iw = P(it);
        it = iw[1];
        iw[0] = 0;
        iw[1] = 0;
    }
    proxy[1] = 0;
}

VN_EXPORT void *vn_proxy_construct(void *c)
{
    uint32_t *proxy = vn_mem_alloc(8);
    if (proxy)
        proxy[0] = W(c);
    *(uint32_t *)c = W(proxy);
    return c;
}

VN_EXPORT void vn_proxy_destroy(void *c)
{
    uint32_t *w = c;
    if (!*w)
        return;
    vn_proxy_orphan_all(c);
    vn_mem_free(P(*w));
    *w = 0;
}

VN_EXPORT void vn_proxy_swap(void *a, void *b)
{
    uint32_t *wa = a, *wb = b;
    uint32_t t = *wa;
    *wa = *wb;
    *wb = t;
    if (*wa)
        ((uint32_t *)P(*wa))[0] = W(a);
    if (*wb)
        ((uint32_t *)P(*wb))[0] = W(b);
}
