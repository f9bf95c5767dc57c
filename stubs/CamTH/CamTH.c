/*
 * Stand-in for CamTH.dll, the Zenlano camera's native SDK: no SDK and no camera on these machines.
 * It simulates cameras and keeps each setting as the camera would, refusing values out of range.
 *   CAMTH_DEVICES=1A2B:USB3,FF00:USB2  the cameras, serial in hex and driver type (read by ZenlanoCam_DriverInit)
 *   CAMTH_UNPLUG_AFTER=N               the opened camera goes away after N frames (read by ZenlanoCam_OpenDriver)
 * Each pixel of a frame holds the sensor row it comes from (12-bit). A C# bool is a 4-byte int here.
 * Only the entry points that ZenlanoCameraCmdExtern calls, and ZenlanoCam_RegisterDisconnectCallback.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

#define MAX_DEVICES 16
#define IMG_WIDTH 1440
#define IMG_HEIGHT 1152
#define ROI_COUNT 8
#define BIT_LIST 12
#define BINNING_LIST 0x111 /* 1x2, 2x1 and 2x2: binning 1 or 2 on each axis */
#define POLARITY_LIST 0x11 /* rising and falling edge */
#define MIN_FPS 1.0f
#define MAX_FPS 200.0f
#define MIN_EXPOSURE 10.0f
#define MIN_GAIN 1u
#define MAX_GAIN 16u

typedef int BOOL;

static struct { unsigned sn; char type[16]; } devices[MAX_DEVICES];
static int device_count, opened = -1, started, frames, unplug_after, unplugged;
static void (*disconnect_callback)(void);
static uint16_t frame[ROI_COUNT * IMG_HEIGHT * IMG_WIDTH];

static struct {
    float fps, exposure;
    unsigned gain, hbin, vbin, polarity, left, width;
    BOOL binning_avg, agc, hflip, vflip, free_running;
    struct { BOOL enable; unsigned top, height; } roi[ROI_COUNT];
} cam;

static int ready(void) { return opened >= 0 && !unplugged; }
static BOOL copy_bool(BOOL *dst, BOOL v) { if (!ready()) return 0; *dst = v != 0; return 1; }
static BOOL copy_uint(unsigned *dst, unsigned v) { if (!ready()) return 0; *dst = v; return 1; }
static BOOL copy_float(float *dst, float v) { if (!ready()) return 0; *dst = v; return 1; }
static int fits(unsigned start, unsigned size, unsigned max) { return size >= 4 && size <= max && start <= max - size; }
static BOOL binning_ok(unsigned b) { return ready() && (b == 1 || b == 2); }

static unsigned frame_height(void)
{
    unsigned h = 0;
    for (int i = 0; i < ROI_COUNT; i++)
        if (cam.roi[i].enable) h += cam.roi[i].height;
    return h;
}

BOOL ZenlanoCam_SetCommandExeCheck(BOOL enable) { (void)enable; return 1; }

BOOL ZenlanoCam_DriverInit(void)
{
    const char *env = getenv("CAMTH_DEVICES");
    char list[1024], *save = NULL;
    snprintf(list, sizeof list, "%s", env ? env : "");
    device_count = 0;
    for (char *item = strtok_r(list, ",", &save); item && device_count < MAX_DEVICES; item = strtok_r(NULL, ",", &save)) {
        const char *colon = strchr(item, ':');
        devices[device_count].sn = (unsigned)strtoul(item, NULL, 16);
        snprintf(devices[device_count].type, sizeof devices[0].type, "%s", colon ? colon + 1 : "");
        device_count++;
    }
    return 1;
}

int ZenlanoCam_EnumDrivers(char *p)
{
    for (int i = 0; i < device_count; i++, p += 3 * 256) {
        snprintf(p, 256, "ZenlanoCam %d", i);
        snprintf(p + 256, 256, "%d", i);
        snprintf(p + 512, 256, "%s", devices[i].type);
    }
    return device_count;
}

void ZenlanoCam_OpenDriver(int index)
{
    const char *unplug = getenv("CAMTH_UNPLUG_AFTER");
    opened = index >= 0 && index < device_count ? index : -1;
    started = frames = unplugged = 0;
    unplug_after = unplug ? atoi(unplug) : 0;
    memset(&cam, 0, sizeof cam);
    cam.fps = 100;
    cam.exposure = 5000;
    cam.gain = MIN_GAIN;
    cam.hbin = cam.vbin = cam.polarity = 1;
    cam.width = IMG_WIDTH;
    cam.free_running = 1;
    cam.roi[0].enable = 1;
    cam.roi[0].height = IMG_HEIGHT;
}

int ZenlanoCam_CloseDriver(void)
{
    int was = opened;
    opened = -1;
    started = 0;
    return was >= 0 ? 0 : -1;
}

BOOL ZenlanoCam_DriverUninit(void)
{
    ZenlanoCam_CloseDriver();
    device_count = 0;
    disconnect_callback = NULL;
    return 1;
}

int ZenlanoCam_RegisterDisconnectCallback(void (*callback)(void))
{
    disconnect_callback = callback;
    return 0;
}

int ZenlanoCam_DriverStart(void) { if (!ready()) return -1; started = 1; return 0; }
int ZenlanoCam_DriverStop(void) { started = 0; return ready() ? 0 : -1; }

void *ZenlanoCam_GetFrameData(void)
{
    usleep((useconds_t)(1000000.0f / (cam.fps > 0 ? cam.fps : 100)));
    if (!ready() || !started || !cam.free_running)
        return NULL;
    if (unplug_after > 0 && frames >= unplug_after) {
        unplugged = 1;
        if (disconnect_callback)
            disconnect_callback();
        return NULL;
    }
    frames++;
    uint16_t *p = frame;
    for (int i = 0; i < ROI_COUNT; i++)
        if (cam.roi[i].enable)
            for (unsigned row = cam.roi[i].top; row < cam.roi[i].top + cam.roi[i].height; row++)
                for (unsigned x = 0; x < cam.width; x++)
                    *p++ = row & 0xFFF;
    return frame;
}

int ZenlanoCam_ReturnUSBType(void)
{
    if (opened < 0) return 0;
    const char *type = devices[opened].type;
    return !strcmp(type, "USB3") ? 3 : !strcmp(type, "USB2") ? 2 : !strcmp(type, "GE") ? 1 : 0;
}

BOOL ZenlanoCam_ReturnCamSN(unsigned *sn) { return copy_uint(sn, opened >= 0 ? devices[opened].sn : 0); }
BOOL ZenlanoCam_ReturnCameraInitStatus(BOOL *init) { *init = ready(); return 1; }
int ZenlanoCam_ReturnMaxWidth(void) { return IMG_WIDTH; }
int ZenlanoCam_ReturnMaxHeight(void) { return IMG_HEIGHT; }
int ZenlanoCam_ReturnBitList(void) { return ready() ? BIT_LIST : 0; }
int ZenlanoCam_ReturnBinningList(void) { return ready() ? BINNING_LIST : 0; }
int ZenlanoCam_ReturnTriggerPolarityList(void) { return ready() ? POLARITY_LIST : 0; }
int ZenlanoCam_ReturnTriggerPolarity(void) { return ready() ? (int)cam.polarity : 0; }
int ZenlanoCam_ReturnRioList(void) { return ROI_COUNT; }

BOOL ZenlanoCam_SendTriggerPolarity(unsigned polarity)
{
    if (!ready() || polarity < 1 || polarity > 4 || !((POLARITY_LIST >> (4 * (polarity - 1))) & 1))
        return 0;
    cam.polarity = polarity;
    return 1;
}

BOOL ZenlanoCam_ReturnFpsInf(float *fps) { return copy_float(fps, cam.fps); }
BOOL ZenlanoCam_ReturnMinFpsInf(float *fps) { return copy_float(fps, MIN_FPS); }
BOOL ZenlanoCam_ReturnMaxFpsInf(float *fps) { return copy_float(fps, MAX_FPS); }
BOOL ZenlanoCam_ReturnExposureInf(float *us) { return copy_float(us, cam.exposure); }
BOOL ZenlanoCam_ReturnMinExposureInf(float *us) { return copy_float(us, MIN_EXPOSURE); }

/* the exposure must fit in the frame period; a small tolerance for the float round trip */
BOOL ZenlanoCam_SendFps(float fps)
{
    if (fps < MIN_FPS || fps > MAX_FPS || fps > 1e6 / cam.exposure * 1.0001)
        return 0;
    return copy_float(&cam.fps, fps);
}

BOOL ZenlanoCam_SendExposure(float us)
{
    if (us < MIN_EXPOSURE || us > 1e6 / cam.fps * 1.0001)
        return 0;
    return copy_float(&cam.exposure, us);
}

BOOL ZenlanoCam_ReturnGainInf(unsigned *gain) { return copy_uint(gain, cam.gain); }
BOOL ZenlanoCam_ReturnMinGainInf(unsigned *gain) { return copy_uint(gain, MIN_GAIN); }
BOOL ZenlanoCam_ReturnMaxGainInf(unsigned *gain) { return copy_uint(gain, MAX_GAIN); }
BOOL ZenlanoCam_SendGain(unsigned gain) { return gain >= MIN_GAIN && gain <= MAX_GAIN && copy_uint(&cam.gain, gain); }

BOOL ZenlanoCam_ReturnBinningHSizeInf(unsigned *b) { return copy_uint(b, cam.hbin); }
BOOL ZenlanoCam_ReturnBinningVSizeInf(unsigned *b) { return copy_uint(b, cam.vbin); }
BOOL ZenlanoCam_SendBinningHSize(unsigned b) { return binning_ok(b) && copy_uint(&cam.hbin, b); }
BOOL ZenlanoCam_SendBinningVSize(unsigned b) { return binning_ok(b) && copy_uint(&cam.vbin, b); }
BOOL ZenlanoCam_ReturnBinningModeInf(BOOL *avg) { return copy_bool(avg, cam.binning_avg); }
BOOL ZenlanoCam_SendBinningMode(BOOL avg) { return copy_bool(&cam.binning_avg, avg); }
BOOL ZenlanoCam_ReturnAgcInf(BOOL *on) { return copy_bool(on, cam.agc); }
BOOL ZenlanoCam_SendAgc(BOOL on) { return copy_bool(&cam.agc, on); }
BOOL ZenlanoCam_ReturnHFlipInf(BOOL *on) { return copy_bool(on, cam.hflip); }
BOOL ZenlanoCam_SendHFlip(BOOL on) { return copy_bool(&cam.hflip, on); }
BOOL ZenlanoCam_ReturnVFlipInf(BOOL *on) { return copy_bool(on, cam.vflip); }
BOOL ZenlanoCam_SendVFlip(BOOL on) { return copy_bool(&cam.vflip, on); }
BOOL ZenlanoCam_ReturnTriggerInf(BOOL *free_running) { return copy_bool(free_running, cam.free_running); }
BOOL ZenlanoCam_SendTrigger(BOOL free_running) { return copy_bool(&cam.free_running, free_running); }

BOOL ZenlanoCam_ReturnRoiInf(unsigned *left, unsigned *top, unsigned *width, unsigned *height)
{
    *top = cam.roi[0].top;
    *height = frame_height();
    return copy_uint(left, cam.left) && copy_uint(width, cam.width);
}

BOOL ZenlanoCam_SendHRoi(unsigned left, unsigned width)
{
    if (!ready() || !fits(left, width, IMG_WIDTH))
        return 0;
    cam.left = left;
    cam.width = width;
    return 1;
}

BOOL ZenlanoCam_SendVRoi(unsigned index, BOOL enable, unsigned top, unsigned height)
{
    if (!ready() || index >= ROI_COUNT || (enable && !fits(top, height, IMG_HEIGHT)))
        return 0;
    cam.roi[index].enable = enable != 0;
    cam.roi[index].top = top;
    cam.roi[index].height = height;
    return 1;
}

BOOL ZenlanoCam_SendRoi(unsigned left, unsigned top, unsigned width, unsigned height)
{
    return fits(top, height, IMG_HEIGHT) && ZenlanoCam_SendHRoi(left, width) && ZenlanoCam_SendVRoi(0, 1, top, height);
}

BOOL ZenlanoCam_ReturnFidRoiInf(unsigned index, BOOL *enable, unsigned *top, unsigned *height)
{
    if (!ready() || index >= ROI_COUNT)
        return 0;
    *enable = cam.roi[index].enable;
    *top = cam.roi[index].top;
    *height = cam.roi[index].height;
    return 1;
}
