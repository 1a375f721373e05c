/*
 * Stand-in for Panini's native VisionAPI.dll (the scanner library the Panini sorter page calls).
 * It is not the real library: it drives one simulated VisionX desk scanner that feeds the checks
 * of the folder WEBSCAN_STUB_ITEMS (unset: stubs/items beside bin/), in name order. A check N is
 * N.micr (the MICR line), N.front.png and N.back.png.
 *
 * Only the entry points the page calls are here, under plain names; CaptureNET.dll.config maps
 * the decorated Windows names onto them. Like the real library, it notifies the page with window
 * messages to the handle given to StartUp: it posts them through Mono's own XplatUI.PostMessage,
 * reached through the embedding API (DISCONNECTED is sent at once, inside ShutDown). The image
 * structures live where a 64-bit library's memory does, above 4 GB.
 */
#define _GNU_SOURCE
#include <dirent.h>
#include <dlfcn.h>
#include <libgen.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/mman.h>

/* The numbers of CaptureNET's VisionAPI enums and VapiInterfaceH that cross this boundary. */
enum { WMPAR_SORTER_CONNECTED, WMPAR_SORTER_DISCONNECTED, WMPAR_SORTER_NEW_DOCUMENT, WMPAR_SORTER_MICR_AVAILABLE,
       WMPAR_SET_DOWNSTREAM_OPTIONS, WMPAR_SORTER_SET_ITEM_OUTPUT, WMPAR_IMAGES_READY, WMPAR_DOC_COMPLETED,
       WMPAR_SORTER_EXCEPTION };
enum { DEVSTATE_BUSY, DEVSTATE_READY };
#define DEVICE_VISIONX 1
#define DEVICE_FEATURE_PRINTER_TYPE 13
#define DEVICE_PRINTER_SINGLE_LINE 1
#define MICR_FONT_E13B_OCR 3 /* and the OCR fonts above it */
#define API_ERR_OCR_NOT_ENABLED 6
#define API_ERR_INVALID_DEV_ID 10
#define API_ERR_INVALID_STATE 13

/* The device's identity: a VisionX with a single-line ink-jet printer and no OCR engine. */
#define SERIAL "VX0000001"
#define FW_VERSION "1.0 (stand-in)"
#define DRIVER_RELEASE "1.0 (stand-in)"

typedef struct { void *Buffer; int32_t Length; } CompressedImage;
typedef struct { uint32_t DocNumber; CompressedImage *Images; int32_t SnippetFront; } ImagesStruct;
typedef struct { int32_t DeviceType; char DeviceSerialNumber[10]; int32_t DeviceID, InternalDeviceID, Connected; } DeviceListStruct;
typedef struct { uint32_t Format, Paging, Resolution, ColorDepth, Threshold; } ImageProperties;
typedef struct { int32_t Enable, Front; uint32_t X, Y, Width, Height, Orientation, Color, Compression; int32_t Millimeters; } SnippetProperties;
typedef struct {
    int32_t bMICREnable; uint32_t nMICRFont; int32_t bMICRSaveSamples; uint32_t nMICRSpaces; char nRejectSymbol;
    uint32_t nReserved; int32_t bReserved; ImageProperties Front1, Front2, Rear1, Rear2; SnippetProperties Snippets[10];
    int32_t bPrintEnable, bOneDoc; uint32_t nFeedingMode;
} DeviceParameters;
typedef struct { int32_t height, width, escapement, orientation, weight; uint8_t flags[8]; char faceName[32]; } LOGFONTA;

/* One document on its way to the page: the structure IMAGES_READY points at, and its MICR line. */
typedef struct { ImagesStruct is; CompressedImage img[5]; int used, micrRead; char micr[256]; } Slot;
#define NSLOTS 8

static struct {
    void *(*domain)(void); void *(*attach)(void *); void (*detach)(void *); void *(*image)(const char *);
    void *(*cls)(void *, const char *, const char *); void *(*method)(void *, const char *, int);
    void *(*invoke)(void *, void *, void **, void **); void *post, *send;
} mono;

static pthread_mutex_t mu = PTHREAD_MUTEX_INITIALIZER;
static pthread_cond_t freed = PTHREAD_COND_INITIALIZER; /* a slot freed, a pocket set or a stop */
static Slot *slots;
static struct {
    uint32_t id, lastId, doc, pocketed, apiErr;
    intptr_t hwnd; int32_t msg;
    int online, feeding, stop, worker;
    char reject, last[256];
    pthread_t thread;
} dev;

static int mono_ready(void)
{
    if (mono.post) return 1;
    mono.domain = dlsym(RTLD_DEFAULT, "mono_domain_get");
    mono.attach = dlsym(RTLD_DEFAULT, "mono_thread_attach");
    mono.detach = dlsym(RTLD_DEFAULT, "mono_thread_detach");
    mono.image = dlsym(RTLD_DEFAULT, "mono_image_loaded");
    mono.cls = dlsym(RTLD_DEFAULT, "mono_class_from_name");
    mono.method = dlsym(RTLD_DEFAULT, "mono_class_get_method_from_name");
    mono.invoke = dlsym(RTLD_DEFAULT, "mono_runtime_invoke");
    if (!mono.domain || !mono.attach || !mono.detach || !mono.image || !mono.cls || !mono.method || !mono.invoke) return 0;
    void *img = mono.image("System.Windows.Forms");
    void *xplat = img ? mono.cls(img, "System.Windows.Forms", "XplatUI") : NULL;
    if (!xplat) return 0;
    mono.send = mono.method(xplat, "SendMessage", 4);
    mono.post = mono.method(xplat, "PostMessage", 4);
    return mono.post && mono.send;
}

/* XplatUI.PostMessage/SendMessage(IntPtr hwnd, Msg msg, IntPtr wParam, IntPtr lParam) */
static void deliver(void *how, intptr_t wParam, intptr_t lParam)
{
    intptr_t hwnd = dev.hwnd;
    int32_t msg = dev.msg;
    void *args[4] = { &hwnd, &msg, &wParam, &lParam }, *exc = NULL;
    mono.invoke(how, NULL, args, &exc);
}

static Slot *high_slots(void)
{
    void *p = mmap(NULL, sizeof(Slot) * NSLOTS, PROT_READ | PROT_WRITE, MAP_PRIVATE | MAP_ANONYMOUS, -1, 0);
    return p == MAP_FAILED ? NULL : p;
}

static void release(Slot *s)
{
    free(s->img[0].Buffer);
    free(s->img[2].Buffer);
    memset(s, 0, sizeof *s);
}

static void *slurp(const char *dir, const char *stem, const char *ext, int32_t *len)
{
    char path[4096];
    snprintf(path, sizeof path, "%s/%s%s", dir, stem, ext);
    FILE *f = fopen(path, "rb");
    if (!f) return NULL;
    fseek(f, 0, SEEK_END);
    long n = ftell(f);
    rewind(f);
    void *buf = n > 0 ? malloc(n) : NULL;
    if (buf && fread(buf, 1, n, f) != (size_t)n) { free(buf); buf = NULL; }
    fclose(f);
    *len = (int32_t)n;
    return buf;
}

static void items_dir(char *out, size_t max)
{
    const char *env = getenv("WEBSCAN_STUB_ITEMS");
    if (env && *env) { snprintf(out, max, "%s", env); return; }
    Dl_info info;
    char lib[4096] = ".";
    if (dladdr((void *)items_dir, &info) && info.dli_fname) snprintf(lib, sizeof lib, "%s", info.dli_fname);
    snprintf(out, max, "%s/../stubs/items", dirname(lib));
}

/* What a feed works on; domain is the application domain of the page (a host may have several). */
typedef struct { char dir[4096]; int n; char (*names)[256]; void *domain; } Feed;

static int by_name(const void *a, const void *b) { return strcmp(a, b); }

/* The checks of the folder not fed yet in this session, in name order. */
static Feed *load_feeder(void)
{
    Feed *f = calloc(1, sizeof *f);
    items_dir(f->dir, sizeof f->dir);
    DIR *d = opendir(f->dir);
    struct dirent *e;
    int cap = 0;
    while (d && (e = readdir(d))) {
        size_t l = strlen(e->d_name);
        if (l <= 5 || l - 5 >= 256 || strcmp(e->d_name + l - 5, ".micr")) continue;
        if (f->n == cap) f->names = realloc(f->names, sizeof *f->names * (cap = cap ? cap * 2 : 16));
        snprintf(f->names[f->n], 256, "%.*s", (int)(l - 5), e->d_name);
        if (strcmp(f->names[f->n], dev.last) > 0) f->n++;
    }
    if (d) closedir(d);
    qsort(f->names, f->n, sizeof *f->names, by_name);
    return f;
}

/* The MICR line in the device's symbols, from the letters the host reports. */
static void to_device_symbols(char *s)
{
    for (; *s; s++) {
        switch (*s) {
        case 'd': *s = ':'; break;
        case 'c': *s = '<'; break;
        case 'b': *s = ';'; break;
        case '-': *s = '='; break;
        case '!': *s = dev.reject; break;
        }
    }
}

static void *feed(void *arg)
{
    Feed *f = arg;
    void *thread = mono.attach(f->domain);
    for (int i = 0; i < f->n; i++) {
        char micr[256] = "";
        int32_t flen = 0, blen = 0;
        int32_t len = 0;
        char *line = slurp(f->dir, f->names[i], ".micr", &len);
        if (line) { snprintf(micr, sizeof micr, "%.*s", (int)len, line); free(line); }
        micr[strcspn(micr, "\r\n")] = 0;
        void *front = slurp(f->dir, f->names[i], ".front.png", &flen);
        void *back = slurp(f->dir, f->names[i], ".back.png", &blen);

        pthread_mutex_lock(&mu);
        Slot *s = NULL;
        while (!dev.stop) {
            for (int k = 0; k < NSLOTS && !s; k++) if (!slots[k].used) s = &slots[k];
            if (s) break;
            pthread_cond_wait(&freed, &mu);
        }
        if (!s) { pthread_mutex_unlock(&mu); free(front); free(back); break; }
        snprintf(dev.last, sizeof dev.last, "%s", f->names[i]);
        uint32_t doc = ++dev.doc;
        s->used = 1;
        snprintf(s->micr, sizeof s->micr, "%s", micr);
        to_device_symbols(s->micr);
        s->img[0] = s->img[1] = (CompressedImage){ front, front ? flen : 0 };
        s->img[2] = s->img[3] = (CompressedImage){ back, back ? blen : 0 };
        s->is = (ImagesStruct){ doc, s->img, 0 };
        pthread_mutex_unlock(&mu);

        deliver(mono.post, WMPAR_SORTER_NEW_DOCUMENT, doc);
        deliver(mono.post, WMPAR_SORTER_MICR_AVAILABLE, doc);
        deliver(mono.post, WMPAR_SET_DOWNSTREAM_OPTIONS, doc);
        deliver(mono.post, WMPAR_SORTER_SET_ITEM_OUTPUT, doc);
        /* The document waits in the track for the page's pocket decision (SetPocket). This also
         * keeps few messages queued at a time: Mono's queue can reorder them when it grows. */
        pthread_mutex_lock(&mu);
        while (!dev.stop && dev.pocketed != doc) pthread_cond_wait(&freed, &mu);
        if (dev.stop) { release(s); pthread_mutex_unlock(&mu); break; }
        pthread_mutex_unlock(&mu);
        deliver(mono.post, WMPAR_IMAGES_READY, (intptr_t)&s->is);
        deliver(mono.post, WMPAR_DOC_COMPLETED, doc);
    }
    /* The feeder is empty: the device keeps feeding mode, waiting for documents, until StopFeeding. */
    mono.detach(thread);
    free(f->names);
    free(f);
    return NULL;
}

static void stop_feed(void)
{
    pthread_mutex_lock(&mu);
    dev.stop = 1;
    pthread_cond_broadcast(&freed);
    pthread_mutex_unlock(&mu);
    if (dev.worker) pthread_join(dev.thread, NULL);
    dev.worker = 0;
    dev.feeding = 0;
}

static void put(char *buf, long max, const char *s)
{
    if (buf && max > 0) snprintf(buf, max, "%s", s);
}

static const char *error_text(uint32_t err)
{
    if (!err) return "No error.";
    if (err == API_ERR_OCR_NOT_ENABLED) return "OCR engine not enabled.";
    if (err == API_ERR_INVALID_DEV_ID) return "Invalid device ID.";
    if (err == API_ERR_INVALID_STATE) return "Invalid device state.";
    return "Error.";
}

#define CHECK_ID(id, fail) do { dev.apiErr = 0; if ((id) == 0 || (id) != dev.id) { dev.apiErr = API_ERR_INVALID_DEV_ID; return fail; } } while (0)

/* The list has room for 8 devices (the second argument is a device class, not a length). */
int32_t VApiGetDeviceList(DeviceListStruct *list, uint32_t deviceClass, uint32_t *detected)
{
    memset(list, 0, 8 * sizeof *list);
    list->DeviceType = DEVICE_VISIONX;
    snprintf(list->DeviceSerialNumber, sizeof list->DeviceSerialNumber, "%s", SERIAL);
    list->DeviceID = 1;
    list->Connected = 1;
    *detected = 1;
    return 0;
}

int32_t VApiSelectDevice(const char *serial, uint32_t type)
{
    return memcmp(serial, SERIAL, strlen(SERIAL)) == 0 && type == DEVICE_VISIONX ? 0 : 3;
}

uint32_t StartUp(void *hwnd, int32_t msg)
{
    stop_feed();
    dev.apiErr = 0;
    if (!slots) slots = high_slots();
    if (!slots || !mono_ready()) { dev.apiErr = API_ERR_INVALID_STATE; return 0; }
    pthread_mutex_lock(&mu);
    for (int k = 0; k < NSLOTS; k++) release(&slots[k]);
    dev.id = ++dev.lastId;
    dev.hwnd = (intptr_t)hwnd;
    dev.msg = msg;
    dev.online = 0;
    dev.doc = dev.pocketed = 0;
    dev.last[0] = 0;
    dev.reject = '!';
    pthread_mutex_unlock(&mu);
    deliver(mono.post, WMPAR_SORTER_CONNECTED, 0);
    return dev.id;
}

int ShutDown(uint32_t id)
{
    CHECK_ID(id, 0);
    stop_feed();
    dev.id = 0;
    dev.online = 0;
    deliver(mono.send, WMPAR_SORTER_DISCONNECTED, 0);
    return 1;
}

int GetDeviceFeature(uint32_t id, uint32_t feature, void *ret, uint32_t size)
{
    CHECK_ID(id, 0);
    int32_t v = feature == DEVICE_FEATURE_PRINTER_TYPE ? DEVICE_PRINTER_SINGLE_LINE : 0;
    memcpy(ret, &v, size < sizeof v ? size : sizeof v);
    return 1;
}

int GetSerialNumber(uint32_t id, char *buf, int16_t max) { CHECK_ID(id, 0); put(buf, max, SERIAL); return 1; }
int GetFwVersion(uint32_t id, char *buf, int32_t max) { CHECK_ID(id, 0); put(buf, max, FW_VERSION); return 1; }
int GetDriverRelease(char *buf, int32_t max) { dev.apiErr = 0; put(buf, max, DRIVER_RELEASE); return 1; }
int SetSorterParameter(uint32_t id, uint32_t param, uint32_t value) { CHECK_ID(id, 0); return 1; }

int SetDeviceParameters(uint32_t id, DeviceParameters p)
{
    CHECK_ID(id, 0);
    if (p.nMICRFont >= MICR_FONT_E13B_OCR) { dev.apiErr = API_ERR_OCR_NOT_ENABLED; return 0; }
    dev.reject = p.nRejectSymbol ? p.nRejectSymbol : '!';
    return 1;
}

int OnLine(uint32_t id) { CHECK_ID(id, 0); dev.online = 1; return 1; }

int SendPrinterData(uint32_t id, uint32_t head, LOGFONTA font, char *text, uint32_t textPos, void *imgPath, uint32_t imgPos, uint32_t srcType)
{
    CHECK_ID(id, 0);
    return 1;
}

int StartFeeding(uint32_t id)
{
    CHECK_ID(id, 0);
    if (!dev.online || dev.feeding) { dev.apiErr = API_ERR_INVALID_STATE; return 0; }
    stop_feed();
    Feed *f = load_feeder();
    f->domain = mono.domain();
    dev.stop = 0;
    dev.feeding = 1;
    dev.worker = pthread_create(&dev.thread, NULL, feed, f) == 0;
    if (!dev.worker) { dev.feeding = 0; free(f->names); free(f); dev.apiErr = API_ERR_INVALID_STATE; return 0; }
    return 1;
}

int StopFeeding(uint32_t id) { CHECK_ID(id, 0); stop_feed(); return 1; }

int GetDeviceState(uint32_t id, uint32_t *state)
{
    CHECK_ID(id, 0);
    *state = dev.feeding ? DEVSTATE_BUSY : DEVSTATE_READY;
    return 1;
}

int GetMicrCodeline(uint32_t id, char *buf, uint32_t max)
{
    CHECK_ID(id, 0);
    Slot *next = NULL;
    pthread_mutex_lock(&mu);
    for (int k = 0; k < NSLOTS; k++)
        if (slots[k].used && !slots[k].micrRead && (!next || slots[k].is.DocNumber < next->is.DocNumber)) next = &slots[k];
    if (next) { put(buf, max, next->micr); next->micrRead = 1; }
    else dev.apiErr = API_ERR_INVALID_STATE;
    pthread_mutex_unlock(&mu);
    return next != NULL;
}

int SetPocket(uint32_t id, uint32_t doc, uint8_t pocket)
{
    CHECK_ID(id, 0);
    pthread_mutex_lock(&mu);
    dev.pocketed = doc;
    pthread_cond_broadcast(&freed);
    pthread_mutex_unlock(&mu);
    return 1;
}
int EnableFranking(uint32_t id, uint32_t trail, uint32_t start) { CHECK_ID(id, 0); return 1; }

/* The page hands back its own copy of the structure: the slot is found by its image array. */
int FreeImagesBuffer(ImagesStruct *copy)
{
    int found = 0;
    pthread_mutex_lock(&mu);
    for (int k = 0; slots && k < NSLOTS && !found; k++)
        if (slots[k].used && slots[k].is.Images == copy->Images) { release(&slots[k]); found = 1; }
    pthread_cond_broadcast(&freed);
    pthread_mutex_unlock(&mu);
    return found;
}

/* Returns 0 (RET_OK) once the track is free. */
int FreeTrack(uint32_t id, uint8_t pocket) { CHECK_ID(id, API_ERR_INVALID_DEV_ID); return 0; }

int GetApiError(uint32_t *err) { *err = dev.apiErr; return 1; }
int GetApiErrorString(char *buf, int32_t max) { put(buf, max, error_text(dev.apiErr)); return 1; }
int GetDeviceError(uint32_t id, uint32_t *err) { *err = 0; return 1; }
int GetDeviceErrorString(uint32_t id, char *buf, int32_t max) { put(buf, max, error_text(0)); return 1; }
int GetUsbError(uint32_t id, uint32_t *err) { *err = 0; return 1; }
int GetUsbErrorString(uint32_t id, char *buf, int32_t max) { put(buf, max, error_text(0)); return 1; }
