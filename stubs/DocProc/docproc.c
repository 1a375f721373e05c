/*
 * Stand-in for the native DocProc library (DocProc.dll) that drives the SmartSource cheque scanner.
 * This is a stand-in, not the maker's library: it holds only the entry points that CaptureNET's
 * BurroughsAPI (type 6) and SmartSourceAPI (type 21) bind, written from those callers.
 *
 * One device, one open handle. A worker thread fires the registered callbacks in the order the pages
 * expect: power-up (connected, poweredUp), ready (readyToProcess), feed (per check docReadComplete,
 * docImageComplete, docComplete; then hopperEmpty and flowStopped), idle and power-down. Each call
 * with the handle leaves the device's current state in the handle's DeviceState.
 * The checks come from the folder WEBSCAN_STUB_ITEMS (unset: stubs/items beside the bin folder this
 * library is in), read when a flow starts: N.micr, N.front.png, N.back.png in name order.
 * Image plane 1 is a bilevel TIFF and plane 2 a grayscale JPEG of each side. The pages read the
 * handle and image addresses as 32-bit ints, so both live below 2 GB.
 * Built by DocProc.csproj with gcc as libDocProc.so; links libgdiplus (decodes the pictures) and libjpeg.
 */
#define _GNU_SOURCE
#include <dirent.h>
#include <dlfcn.h>
#include <iconv.h>
#include <limits.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/mman.h>
#include <jpeglib.h>

#define DPDEVICETYPEID_SMARTSOURCE 7
#define DPERROR_BAD_HANDLE (-1024)
#define DPERROR_OTHER (-1023)
#define DPERROR_INVALID_DEVICE (-1017)
#define DPERROR_OBJECT_VERSION_MISMATCH (-1016)
#define DPERROR_ALREADY_RUNNING (-1011)
#define DP_EXCEPTION_GENERAL 5      /* reported when a check of the folder cannot be read */
#define SCAN_DPI 200

typedef struct
{
    int32_t Size;
    void *UserHandle;
    char *DeviceName;
    int32_t DeviceTypeId;
    int32_t DeviceState;
    int32_t OpenFlags;
    void *Reserved1;
} DocProcHandle;

typedef void (*DPcb)(void);
typedef struct
{
    int32_t size;
    DPcb connected, disconnected, docComplete, docImageComplete, docImageSnippetComplete, docReadComplete,
        exceptionComplete, exceptionInProgress, flowStopped, hopperEmpty, idle, machineDead, poweredDown,
        poweredUp, poweringUp, readying, readyToProcess, stateException, warning;
} DPcbs;

/* libgdiplus flat API (the part used here) */
typedef struct { uint32_t GdiplusVersion; void *DebugEventCallback; int32_t SuppressBackgroundThread, SuppressExternalCodecs; } GdiplusStartupInput;
typedef struct { void *NotificationHook, *NotificationUnhook; } GdiplusStartupOutput;
extern int GdiplusStartup(uintptr_t *token, const GdiplusStartupInput *input, GdiplusStartupOutput *output);
extern int GdipCreateBitmapFromFile(const uint16_t *filename, void **bitmap);
extern int GdipGetImageWidth(void *image, uint32_t *width);
extern int GdipGetImageHeight(void *image, uint32_t *height);
extern int GdipBitmapGetPixel(void *bitmap, int32_t x, int32_t y, uint32_t *argb);
extern int GdipDisposeImage(void *image);

enum { EV_POWER_UP, EV_READY, EV_FLOW, EV_STOPPED, EV_IDLE, EV_POWER_DOWN, EV_QUIT };
/* Device states (the stand-in's own numbers) that every call leaves in the caller's handle. */
enum { STATE_POWERED_DOWN, STATE_POWERED_UP, STATE_READY_TO_PROCESS, STATE_PROCESSING, STATE_IDLE };
enum { IMG_BW_FRONT, IMG_BW_REAR, IMG_GRAY_FRONT, IMG_GRAY_REAR };
#define QUEUE_LEN 16

typedef struct
{
    uint8_t *data;
    size_t cap;
    int32_t len;
} LowBuffer;

static struct
{
    DocProcHandle *handle;
    DPcbs cbs;
    pthread_t worker;
    int queue[QUEUE_LEN], qhead, qlen;
    int flowing, stopRequested;
    int32_t rdrDocId, imgDocId, exceptionType;
    char codeLine[256];
    LowBuffer img[4];
} dp;

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static pthread_cond_t posted = PTHREAD_COND_INITIALIZER;
static pthread_once_t gdiplusOnce = PTHREAD_ONCE_INIT;

/* ---- Memory below 2 GB ---- */
static void *low_alloc(size_t size)
{
    for (uintptr_t at = 0x10000000; at + size < 0x80000000u; at += 0x1000000)
    {
        void *p = mmap((void *)at, size, PROT_READ | PROT_WRITE, MAP_PRIVATE | MAP_ANONYMOUS | MAP_FIXED_NOREPLACE, -1, 0);
        if (p == (void *)at)
            return p;
        if (p != MAP_FAILED)
            munmap(p, size);
    }
    return NULL;
}

static int set_image(int plane, const uint8_t *data, size_t len)
{
    LowBuffer *b = &dp.img[plane];
    if (len > b->cap)
    {
        if (b->data)
            munmap(b->data, b->cap);
        b->cap = (len + 0xFFFFF) & ~(size_t)0xFFFFF;
        b->data = low_alloc(b->cap);
        if (!b->data)
        {
            b->cap = 0;
            b->len = 0;
            return -1;
        }
    }
    memcpy(b->data, data, len);
    b->len = (int32_t)len;
    return 0;
}

/* ---- Worker and callbacks ---- */
static void post(int ev)
{
    pthread_mutex_lock(&lock);
    if (dp.qlen < QUEUE_LEN)
        dp.queue[(dp.qhead + dp.qlen++) % QUEUE_LEN] = ev;
    pthread_cond_signal(&posted);
    pthread_mutex_unlock(&lock);
}

static int take(void)
{
    pthread_mutex_lock(&lock);
    while (dp.qlen == 0)
        pthread_cond_wait(&posted, &lock);
    int ev = dp.queue[dp.qhead];
    dp.qhead = (dp.qhead + 1) % QUEUE_LEN;
    dp.qlen--;
    pthread_mutex_unlock(&lock);
    return ev;
}

/* Callbacks run with no lock held: the pages call back into the library from inside them. */
static void fire(DPcb cb)
{
    if (cb)
        cb();
}

static void set_state(int32_t state)
{
    pthread_mutex_lock(&lock);
    dp.handle->DeviceState = state;
    pthread_mutex_unlock(&lock);
}

static int stop_requested(void)
{
    pthread_mutex_lock(&lock);
    int stop = dp.stopRequested;
    pthread_mutex_unlock(&lock);
    return stop;
}

static void feed(void);

static void *worker(void *unused)
{
    (void)unused;
    for (;;)
    {
        switch (take())
        {
        case EV_POWER_UP:
            fire(dp.cbs.poweringUp);
            set_state(STATE_POWERED_UP);
            fire(dp.cbs.connected);
            fire(dp.cbs.poweredUp);
            break;
        case EV_READY:
            fire(dp.cbs.readying);
            set_state(STATE_READY_TO_PROCESS);
            fire(dp.cbs.readyToProcess);
            break;
        case EV_FLOW:
            set_state(STATE_PROCESSING);
            feed();
            break;
        case EV_STOPPED:
            fire(dp.cbs.flowStopped);
            break;
        case EV_IDLE:
            set_state(STATE_IDLE);
            fire(dp.cbs.idle);
            break;
        case EV_POWER_DOWN:
            set_state(STATE_POWERED_DOWN);
            fire(dp.cbs.poweredDown);
            break;
        case EV_QUIT:
            return NULL;
        }
    }
}

/* ---- Checks of the input folder ---- */
static void items_folder(char *dir, size_t size)
{
    const char *env = getenv("WEBSCAN_STUB_ITEMS");
    Dl_info self;
    if (env && *env)
    {
        snprintf(dir, size, "%s", env);
    }
    else if (dladdr((void *)items_folder, &self) && self.dli_fname && strrchr(self.dli_fname, '/'))
    {
        int len = (int)(strrchr(self.dli_fname, '/') - self.dli_fname);
        snprintf(dir, size, "%.*s/../stubs/items", len, self.dli_fname);
    }
    else
    {
        snprintf(dir, size, "stubs/items");
    }
}

static int by_name(const void *a, const void *b)
{
    return strcmp(*(char *const *)a, *(char *const *)b);
}

/* The stems N of the N.micr files, in name order. */
static int list_checks(const char *dir, char ***stems)
{
    DIR *d = opendir(dir);
    int n = 0, cap = 0;
    struct dirent *e;
    *stems = NULL;
    if (!d)
        return 0;   /* a missing folder is an empty feeder */
    while ((e = readdir(d)) != NULL)
    {
        size_t len = strlen(e->d_name);
        if (len <= 5 || strcmp(e->d_name + len - 5, ".micr") != 0)
            continue;
        if (n == cap)
            *stems = realloc(*stems, (cap = cap ? cap * 2 : 16) * sizeof(char *));
        (*stems)[n++] = strndup(e->d_name, len - 5);
    }
    closedir(d);
    qsort(*stems, n, sizeof(char *), by_name);
    return n;
}

/* The host's letters back to the characters the pages map to them (d, b, c, -), in UTF-8 as Mono marshals. */
static int read_code_line(const char *file)
{
    char line[256];
    FILE *f = fopen(file, "r");
    if (!f)
        return -1;
    if (!fgets(line, sizeof line, f))
        line[0] = 0;
    fclose(f);
    char *out = dp.codeLine, *end = dp.codeLine + sizeof dp.codeLine - 1;
    for (const char *c = line; *c && *c != '\r' && *c != '\n'; c++)
    {
        char plain[2] = { *c, 0 };
        const char *sym = *c == 'd' ? "\xE2\x80\x94" : *c == 'b' ? "\xE2\x80\x93" : *c == 'c' ? "\xCB\x9C" : *c == '-' ? "\xE2\x84\xA2" : plain;
        size_t len = strlen(sym);
        if (out + len > end)
            break;
        memcpy(out, sym, len);
        out += len;
    }
    *out = 0;
    return 0;
}

static void start_gdiplus(void)
{
    uintptr_t token;
    GdiplusStartupInput in = { 1, NULL, 0, 0 };
    GdiplusStartupOutput out;
    GdiplusStartup(&token, &in, &out);
}

/* The picture in any format GDI+ opens, as 8-bit gray over white paper. */
static uint8_t *read_gray(const char *file, uint32_t *w, uint32_t *h)
{
    uint16_t wide[PATH_MAX + 1];
    char *in = (char *)file, *out = (char *)wide;
    size_t inLeft = strlen(file), outLeft = sizeof wide - 2;
    iconv_t cd = iconv_open("UTF-16LE", "UTF-8");
    size_t rc = iconv(cd, &in, &inLeft, &out, &outLeft);
    iconv_close(cd);
    if (rc == (size_t)-1)
        return NULL;
    *(uint16_t *)out = 0;

    void *bmp = NULL;
    uint8_t *gray = NULL;
    pthread_once(&gdiplusOnce, start_gdiplus);
    if (GdipCreateBitmapFromFile(wide, &bmp) != 0)
        return NULL;
    if (GdipGetImageWidth(bmp, w) == 0 && GdipGetImageHeight(bmp, h) == 0 && (gray = malloc((size_t)*w * *h)) != NULL)
    {
        for (uint32_t y = 0; y < *h; y++)
            for (uint32_t x = 0; x < *w; x++)
            {
                uint32_t argb = 0xFFFFFFFF, a, l;
                GdipBitmapGetPixel(bmp, (int32_t)x, (int32_t)y, &argb);
                a = argb >> 24;
                l = (299 * ((argb >> 16) & 0xFF) + 587 * ((argb >> 8) & 0xFF) + 114 * (argb & 0xFF)) / 1000;
                gray[(size_t)y * *w + x] = (uint8_t)((l * a + 255 * (255 - a)) / 255);
            }
    }
    GdipDisposeImage(bmp);
    return gray;
}

static void put16(uint8_t *p, uint32_t v) { p[0] = v & 0xFF; p[1] = (v >> 8) & 0xFF; }
static void put32(uint8_t *p, uint32_t v) { put16(p, v & 0xFFFF); put16(p + 2, v >> 16); }

static uint8_t *tiff_entry(uint8_t *e, uint16_t tag, uint16_t type, uint32_t value)
{
    put16(e, tag);
    put16(e + 2, type);
    put32(e + 4, 1);
    put32(e + 8, value);    /* SHORT values sit left-justified, as little-endian puts them */
    return e + 12;
}

/* Bilevel, uncompressed, little-endian TIFF: gray below 128 is black. */
static uint8_t *bilevel_tiff(const uint8_t *gray, uint32_t w, uint32_t h, size_t *size)
{
    enum { TAGS = 12 };
    uint32_t row = (w + 7) / 8, res = 8 + 2 + TAGS * 12 + 4, pixels = res + 16;
    *size = pixels + (size_t)row * h;
    uint8_t *t = calloc(1, *size), *e;
    if (!t)
        return NULL;
    memcpy(t, "II*\0", 4);
    put32(t + 4, 8);
    put16(t + 8, TAGS);
    e = tiff_entry(t + 10, 256, 4, w);
    e = tiff_entry(e, 257, 4, h);
    e = tiff_entry(e, 258, 3, 1);           /* BitsPerSample */
    e = tiff_entry(e, 259, 3, 1);           /* no compression */
    e = tiff_entry(e, 262, 3, 0);           /* WhiteIsZero */
    e = tiff_entry(e, 273, 4, pixels);
    e = tiff_entry(e, 277, 3, 1);           /* SamplesPerPixel, which GDI+ needs */
    e = tiff_entry(e, 278, 4, h);
    e = tiff_entry(e, 279, 4, row * h);
    e = tiff_entry(e, 282, 5, res);
    e = tiff_entry(e, 283, 5, res + 8);
    e = tiff_entry(e, 296, 3, 2);           /* inches */
    put32(e, 0);
    put32(t + res, SCAN_DPI);
    put32(t + res + 4, 1);
    put32(t + res + 8, SCAN_DPI);
    put32(t + res + 12, 1);
    for (uint32_t y = 0; y < h; y++)
        for (uint32_t x = 0; x < w; x++)
            if (gray[(size_t)y * w + x] < 128)
                t[pixels + (size_t)y * row + x / 8] |= (uint8_t)(0x80 >> (x % 8));
    return t;
}

static uint8_t *gray_jpeg(const uint8_t *gray, uint32_t w, uint32_t h, unsigned long *size)
{
    struct jpeg_compress_struct c;
    struct jpeg_error_mgr err;
    uint8_t *out = NULL;
    *size = 0;
    c.err = jpeg_std_error(&err);
    jpeg_create_compress(&c);
    jpeg_mem_dest(&c, &out, size);
    c.image_width = w;
    c.image_height = h;
    c.input_components = 1;
    c.in_color_space = JCS_GRAYSCALE;
    jpeg_set_defaults(&c);
    jpeg_set_quality(&c, 90, TRUE);
    c.density_unit = 1;
    c.X_density = c.Y_density = SCAN_DPI;
    jpeg_start_compress(&c, TRUE);
    while (c.next_scanline < h)
    {
        JSAMPROW r = (JSAMPROW)(gray + (size_t)c.next_scanline * w);
        jpeg_write_scanlines(&c, &r, 1);
    }
    jpeg_finish_compress(&c);
    jpeg_destroy_compress(&c);
    return out;
}

/* One side of the check into its bilevel plane and its gray plane. */
static int capture_side(const char *file, int bwPlane, int grayPlane)
{
    uint32_t w, h;
    size_t tiffSize;
    unsigned long jpegSize;
    int rc = -1;
    uint8_t *gray = read_gray(file, &w, &h);
    if (!gray)
        return -1;
    uint8_t *tiff = bilevel_tiff(gray, w, h, &tiffSize);
    uint8_t *jpeg = gray_jpeg(gray, w, h, &jpegSize);
    if (tiff && jpeg && set_image(bwPlane, tiff, tiffSize) == 0 && set_image(grayPlane, jpeg, jpegSize) == 0)
        rc = 0;
    free(tiff);
    free(jpeg);
    free(gray);
    return rc;
}

static int capture_check(const char *dir, const char *stem)
{
    char file[PATH_MAX + NAME_MAX + 16];
    snprintf(file, sizeof file, "%s/%s.micr", dir, stem);
    if (read_code_line(file) != 0)
        return -1;
    snprintf(file, sizeof file, "%s/%s.front.png", dir, stem);
    if (capture_side(file, IMG_BW_FRONT, IMG_GRAY_FRONT) != 0)
        return -1;
    snprintf(file, sizeof file, "%s/%s.back.png", dir, stem);
    return capture_side(file, IMG_BW_REAR, IMG_GRAY_REAR);
}

/* Document ids count from 1 in each flow. The flow ends at an empty hopper, a stop or an unreadable check. */
static void feed(void)
{
    char dir[PATH_MAX];
    char **stems;
    int i = 0, n, failed = 0;
    items_folder(dir, sizeof dir);
    n = list_checks(dir, &stems);
    for (; i < n && !failed && !stop_requested(); i++)
    {
        if (capture_check(dir, stems[i]) != 0)
        {
            fprintf(stderr, "DocProc stand-in: cannot read check %s in %s\n", stems[i], dir);
            dp.exceptionType = DP_EXCEPTION_GENERAL;
            fire(dp.cbs.exceptionInProgress);
            fire(dp.cbs.exceptionComplete);
            failed = 1;
            continue;
        }
        dp.rdrDocId = i + 1;
        fire(dp.cbs.docReadComplete);
        dp.imgDocId = i + 1;
        fire(dp.cbs.docImageComplete);
        fire(dp.cbs.docComplete);
    }
    if (i == n && !failed)
        fire(dp.cbs.hopperEmpty);
    for (int k = 0; k < n; k++)
        free(stems[k]);
    free(stems);
    pthread_mutex_lock(&lock);
    dp.flowing = 0;
    dp.stopRequested = 0;
    dp.handle->DeviceState = STATE_READY_TO_PROCESS;
    pthread_mutex_unlock(&lock);
    fire(dp.cbs.flowStopped);
}

/* ---- Entry points ---- */
/* A call with the open handle also leaves the device's state in it, as the driver does. */
static int valid(DocProcHandle *h)
{
    if (!h || !dp.handle || h->UserHandle != dp.handle->UserHandle)
        return 0;
    pthread_mutex_lock(&lock);
    h->DeviceState = dp.handle->DeviceState;
    pthread_mutex_unlock(&lock);
    return 1;
}

#define CHECKED(h) if (!valid(h)) return DPERROR_BAD_HANDLE
#define ACCEPTS(name, ...) int32_t name(DocProcHandle *h, __VA_ARGS__) { CHECKED(h); return 0; }

void *DPOpenHandleEx(int32_t deviceTypeId, const char *trkBaseWrite, const char *trkBaseConfig, int32_t openFlags)
{
    (void)trkBaseWrite;
    (void)trkBaseConfig;
    if (deviceTypeId != DPDEVICETYPEID_SMARTSOURCE)
        return (void *)(intptr_t)DPERROR_INVALID_DEVICE;
    if (dp.handle)
        return (void *)(intptr_t)DPERROR_ALREADY_RUNNING;
    DocProcHandle *h = low_alloc(sizeof *h);
    if (!h)
        return (void *)(intptr_t)DPERROR_OTHER;
    h->Size = sizeof *h;
    h->UserHandle = h;
    h->DeviceName = NULL;
    h->DeviceTypeId = deviceTypeId;
    h->DeviceState = STATE_POWERED_DOWN;
    h->OpenFlags = openFlags;
    h->Reserved1 = NULL;
    memset(&dp.cbs, 0, sizeof dp.cbs);
    dp.qhead = dp.qlen = dp.flowing = dp.stopRequested = 0;
    dp.rdrDocId = dp.imgDocId = dp.exceptionType = 0;
    dp.codeLine[0] = 0;
    if (pthread_create(&dp.worker, NULL, worker, NULL) != 0)
    {
        munmap(h, sizeof *h);
        return (void *)(intptr_t)DPERROR_OTHER;
    }
    dp.handle = h;
    return h;
}

int32_t DPCloseHandle(DocProcHandle *h)
{
    CHECKED(h);
    pthread_mutex_lock(&lock);
    dp.stopRequested = 1;
    pthread_mutex_unlock(&lock);
    post(EV_QUIT);
    pthread_join(dp.worker, NULL);
    for (int k = 0; k < 4; k++)
    {
        if (dp.img[k].data)
            munmap(dp.img[k].data, dp.img[k].cap);
        memset(&dp.img[k], 0, sizeof dp.img[k]);
    }
    munmap(dp.handle, sizeof *dp.handle);
    dp.handle = NULL;
    return 0;
}

int32_t DPSetCallBacks(DocProcHandle *h, const DPcbs *cbs)
{
    CHECKED(h);
    if (!cbs || cbs->size != (int32_t)sizeof(DPcbs))
        return DPERROR_OBJECT_VERSION_MISMATCH;
    memcpy(&dp.cbs, cbs, sizeof dp.cbs);
    return 0;
}

int32_t DPPowerUp(DocProcHandle *h) { CHECKED(h); post(EV_POWER_UP); return 0; }
int32_t DPGoReadyToProcess(DocProcHandle *h) { CHECKED(h); post(EV_READY); return 0; }
int32_t DPGoIdle(DocProcHandle *h) { CHECKED(h); post(EV_IDLE); return 0; }
int32_t DPPowerDown(DocProcHandle *h) { CHECKED(h); post(EV_POWER_DOWN); return 0; }

int32_t DPFlowStart(DocProcHandle *h, int32_t value)
{
    (void)value;
    CHECKED(h);
    pthread_mutex_lock(&lock);
    int busy = dp.flowing;
    dp.flowing = 1;
    pthread_mutex_unlock(&lock);
    if (busy)
        return DPERROR_ALREADY_RUNNING;
    post(EV_FLOW);
    return 0;
}

/* The flow stops after the document in the track; flowStopped follows, also when the flow had already stopped. */
int32_t DPFlowStop(DocProcHandle *h)
{
    CHECKED(h);
    pthread_mutex_lock(&lock);
    int flowing = dp.flowing;
    if (flowing)
        dp.stopRequested = 1;
    pthread_mutex_unlock(&lock);
    if (!flowing)
        post(EV_STOPPED);
    return 0;
}

int32_t getDPtSerialNumber0(DocProcHandle *h, char *str, int32_t size)
{
    CHECKED(h);
    if (str && size > 0)
        snprintf(str, (size_t)size, "%s", "DP-0000001");
    return 0;
}

int32_t getDPrRdr1CodeLine(DocProcHandle *h, char *str, int32_t size)
{
    CHECKED(h);
    if (str && size > 0)
        snprintf(str, (size_t)size, "%s", dp.codeLine);
    return 0;
}

int32_t getDPrRdrDocId(DocProcHandle *h) { CHECKED(h); return dp.rdrDocId; }
int32_t getDPimgDocId(DocProcHandle *h) { CHECKED(h); return dp.imgDocId; }
int32_t getDPepExceptionType(DocProcHandle *h) { CHECKED(h); return dp.exceptionType; }

/* Image addresses and sizes: 0 for a bad handle, so a caller never copies from an error code. */
#define IMAGE(ptrName, sizeName, plane) \
    int32_t ptrName(DocProcHandle *h) { return valid(h) ? (int32_t)(intptr_t)dp.img[plane].data : 0; } \
    int32_t sizeName(DocProcHandle *h) { return valid(h) ? dp.img[plane].len : 0; }
IMAGE(getDPimg1FrontPtr, getDPimg1FrontSize, IMG_BW_FRONT)
IMAGE(getDPimg1RearPtr, getDPimg1RearSize, IMG_BW_REAR)
IMAGE(getDPimg2FrontPtr, getDPimg2FrontSize, IMG_GRAY_FRONT)
IMAGE(getDPimg2RearPtr, getDPimg2RearSize, IMG_GRAY_REAR)

/* Settings the stand-in accepts: ini paths, options, endorsement lines, pocket and document replies. */
ACCEPTS(setDPiRdrFontLoadPath, const char *path)
ACCEPTS(setDPiEndFontSetup, const char *path)
ACCEPTS(setDPiImgCarSetupFilePath, const char *path)
ACCEPTS(setDPiOptions, int32_t options)
ACCEPTS(setDPnextEndRearLine4, const char *text)
ACCEPTS(setDPnextEndRearOptions, int32_t options)
ACCEPTS(setDPpEndRearLine4, const char *text)
ACCEPTS(setDPpEndRearLogoNumber, int32_t number)
ACCEPTS(setDPpEndRearOptions, int32_t options)
ACCEPTS(setDPpEndRearPosition, int32_t position)
ACCEPTS(setDPpStkPocket, int32_t pocket)
int32_t DPDocAccept(DocProcHandle *h) { CHECKED(h); return 0; }
int32_t DPDocProcess(DocProcHandle *h) { CHECKED(h); return 0; }
int32_t DPClearTrack(DocProcHandle *h) { CHECKED(h); return 0; }
