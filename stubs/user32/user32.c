/*
 * Stand-in for Windows user32.dll (the mouse and keyboard) when the tests run on Linux.
 * The test project builds it into its output as libuser32.dll.so, where the program's
 * [DllImport("user32.dll")] finds it. It has only what the tests reach: it keeps the cursor
 * position, appends each input call to the log file named by the environment variable
 * USER32_STUB_LOG, and passes mouse input to an installed WH_MOUSE_LL hook like Windows does
 * (on the calling thread); GetMessageW waits until PostThreadMessageW posts WM_QUIT.
 */
#include <pthread.h>
#include <stdarg.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>

typedef struct { int32_t x, y; } POINT;
typedef struct { POINT pt; uint32_t mouseData, flags, time; uintptr_t dwExtraInfo; } MSLLHOOKSTRUCT;
typedef intptr_t (*HOOKPROC)(int code, uintptr_t wParam, intptr_t lParam);

static POINT cursor;
static HOOKPROC mouseHook;
static int quitPosted;
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static pthread_cond_t posted = PTHREAD_COND_INITIALIZER;

static void log_input(const char *format, ...)
{
    const char *path = getenv("USER32_STUB_LOG");
    FILE *file = path ? fopen(path, "a") : NULL;
    if (!file) return;
    va_list args;
    va_start(args, format);
    vfprintf(file, format, args);
    va_end(args);
    fprintf(file, " %d,%d\n", cursor.x, cursor.y);
    fclose(file);
}

static void call_hook(uintptr_t message, int32_t wheelDelta)
{
    MSLLHOOKSTRUCT data = { cursor, (uint32_t)wheelDelta << 16, 0, 0, 0 };
    if (mouseHook) mouseHook(0, message, (intptr_t)&data);
}

int SetCursorPos(int x, int y)
{
    cursor.x = x;
    cursor.y = y;
    log_input("move");
    call_hook(0x0200, 0);
    return 1;
}

void mouse_event(uint32_t flags, int32_t dx, int32_t dy, int32_t data, uintptr_t extraInfo)
{
    static const struct { uint32_t flag; const char *name; uintptr_t message; } buttons[] = {
        { 0x02, "left down", 0x201 }, { 0x04, "left up", 0x202 }, { 0x08, "right down", 0x204 },
        { 0x10, "right up", 0x205 }, { 0x20, "middle down", 0x207 }, { 0x40, "middle up", 0x208 } };
    for (int i = 0; i < 6; i++)
        if (flags & buttons[i].flag) { log_input("%s", buttons[i].name); call_hook(buttons[i].message, 0); }
    if (flags & 0x0800) { log_input("wheel %d", data); call_hook(0x020A, data); }
    if (flags & 0x1000) { log_input("hwheel %d", data); call_hook(0x020E, data); }
}

void keybd_event(uint8_t vk, uint8_t scan, uint32_t flags, uintptr_t extraInfo)
{
    log_input("key 0x%02X %s", vk, (flags & 2) ? "up" : "down");
}

intptr_t SetWindowsHookExW(int idHook, HOOKPROC proc, void *module, uint32_t threadId)
{
    if (idHook != 14) return 0; /* WH_MOUSE_LL only */
    mouseHook = proc;
    return 1;
}

int UnhookWindowsHookEx(intptr_t hook)
{
    mouseHook = NULL;
    return 1;
}

intptr_t CallNextHookEx(intptr_t hook, int code, uintptr_t wParam, intptr_t lParam)
{
    return 0;
}

int GetMessageW(void *msg, void *window, uint32_t filterMin, uint32_t filterMax)
{
    pthread_mutex_lock(&lock);
    while (!quitPosted) pthread_cond_wait(&posted, &lock);
    quitPosted = 0;
    pthread_mutex_unlock(&lock);
    return 0; /* WM_QUIT */
}

int PostThreadMessageW(uint32_t threadId, uint32_t message, uintptr_t wParam, intptr_t lParam)
{
    if (message != 0x0012) return 1; /* only WM_QUIT ends the wait */
    pthread_mutex_lock(&lock);
    quitPosted = 1;
    pthread_cond_signal(&posted);
    pthread_mutex_unlock(&lock);
    return 1;
}
