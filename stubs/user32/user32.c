/*
 * Stand-in for Windows' user32.dll, built as libuser32.so for Mono. Windows itself can't be
 * had here: this library plays the keyboard, its low-level hooks, the foreground window and
 * the caret, with only the entry points the program imports.
 *
 * Its own input, the physical keyboard and the desktop, are text lines: appended to the file
 * named by USER32_INPUT (followed as it grows), or passed to StubInput() directly.
 *   down VK | up VK      a key pressed or released (VK in decimal)
 *   fg PID               the window of process PID comes to the front (until then: our own)
 *   caret X Y W H        the foreground window shows its caret there, in its client area
 * Every key event that no hook blocks is delivered to the foreground window: the line
 * "PID down VK" or "PID up VK" is appended to the file named by USER32_OUTPUT.
 */
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include <unistd.h>

#define WH_KEYBOARD_LL 13
#define HC_ACTION 0
#define WM_KEYDOWN 0x0100
#define WM_KEYUP 0x0101
#define WM_SYSKEYDOWN 0x0104
#define WM_SYSKEYUP 0x0105
#define KEYEVENTF_KEYUP 0x0002
#define LLKHF_INJECTED 0x10
#define LLKHF_ALTDOWN 0x20
#define LLKHF_UP 0x80
#define VK_MENU 18
#define VK_LMENU 164
#define VK_RMENU 165

typedef struct { int32_t left, top, right, bottom; } RECT;

typedef struct
{
    uint32_t vkCode, scanCode, flags, time;
    uintptr_t dwExtraInfo;
} KBDLLHOOKSTRUCT;

typedef struct
{
    uint32_t cbSize, flags;
    intptr_t hwndActive, hwndFocus, hwndCapture, hwndMenuOwner, hwndMoveSize, hwndCaret;
    RECT rcCaret;
} GUITHREADINFO;

typedef struct
{
    uint32_t cbSize;
    RECT rcWindow, rcClient;
    uint32_t dwStyle, dwExStyle, dwWindowStatus, cxWindowBorders, cyWindowBorders;
    uint16_t atomWindowType, wCreatorVersion;
} WINDOWINFO;

typedef intptr_t (*HOOKPROC)(int nCode, intptr_t wParam, KBDLLHOOKSTRUCT *lParam);

/* The hook chain: handle = index + 1, newest last; removed hooks keep their slot. */
static HOOKPROC *hooks;
static int nHooks, capHooks;
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

static unsigned char keyState[256];   /* 0x80 while down, 0x01 toggled by each press */
static int fgPid;                      /* 0: the program's own window is in front */
static int caretPid, caretX, caretY, caretW, caretH;

#define WINDOW_WIDTH 640
#define WINDOW_HEIGHT 480
/* Every window lies at the screen's origin; its client area is inside a frame and title bar. */
#define FRAME_WIDTH 8
#define TITLE_HEIGHT 31

/* A window handle is the id of the process that owns it; so is its thread id. */
static intptr_t foreground(void)
{
    return fgPid ? fgPid : getpid();
}

/* The newest active hook older than slot iBelow, or NULL; hooks are called without the lock,
   so that a hook may inject keys, and another thread unhook, while it runs. */
static HOOKPROC nextHook(int iBelow)
{
    HOOKPROC proc = NULL;
    pthread_mutex_lock(&lock);
    for (int i = iBelow - 1; i >= 0 && proc == NULL; i--)
        proc = hooks[i];
    pthread_mutex_unlock(&lock);
    return proc;
}

static void deliver(int vk, int up)
{
    pthread_mutex_lock(&lock);
    if (up)
        keyState[vk] &= ~0x80;
    else
        keyState[vk] = (keyState[vk] | 0x80) ^ 0x01;

    const char *path = getenv("USER32_OUTPUT");
    FILE *out = path ? fopen(path, "a") : NULL;
    if (out)
    {
        fprintf(out, "%ld %s %d\n", (long)foreground(), up ? "up" : "down", vk);
        fclose(out);
    }
    pthread_mutex_unlock(&lock);
}

/* Runs one key event through the hook chain, newest hook first, on the caller's thread. */
static void dispatch(int vk, int up, int injected)
{
    vk &= 0xff;
    pthread_mutex_lock(&lock);
    int alt = ((keyState[VK_MENU] | keyState[VK_LMENU] | keyState[VK_RMENU]) & 0x80)
        || (!up && (vk == VK_MENU || vk == VK_LMENU || vk == VK_RMENU));
    int iTop = nHooks;
    pthread_mutex_unlock(&lock);

    struct timespec ts;
    clock_gettime(CLOCK_MONOTONIC, &ts);
    KBDLLHOOKSTRUCT info = { (uint32_t)vk, 0,
        (injected ? LLKHF_INJECTED : 0) | (alt ? LLKHF_ALTDOWN : 0) | (up ? LLKHF_UP : 0),
        (uint32_t)(ts.tv_sec * 1000 + ts.tv_nsec / 1000000), 0 };
    intptr_t msg = up ? (alt ? WM_SYSKEYUP : WM_KEYUP) : (alt ? WM_SYSKEYDOWN : WM_KEYDOWN);

    HOOKPROC proc = nextHook(iTop);
    if (proc == NULL || proc(HC_ACTION, msg, &info) == 0)
        deliver(vk, up);
}

intptr_t SetWindowsHookEx(int idHook, HOOKPROC lpfn, void *hMod, uint32_t dwThreadId)
{
    if (idHook != WH_KEYBOARD_LL || lpfn == NULL)
        return 0;
    pthread_mutex_lock(&lock);
    if (nHooks == capHooks)
    {
        capHooks = capHooks ? capHooks * 2 : 16;
        hooks = realloc(hooks, capHooks * sizeof(HOOKPROC));
    }
    hooks[nHooks++] = lpfn;
    intptr_t hHook = nHooks;
    pthread_mutex_unlock(&lock);
    return hHook;
}

int UnhookWindowsHookEx(intptr_t hhk)
{
    int ok = 0;
    pthread_mutex_lock(&lock);
    if (hhk > 0 && hhk <= nHooks && hooks[hhk - 1] != NULL)
    {
        hooks[hhk - 1] = NULL;
        ok = 1;
    }
    pthread_mutex_unlock(&lock);
    return ok;
}

intptr_t CallNextHookEx(intptr_t hhk, int nCode, intptr_t wParam, KBDLLHOOKSTRUCT *lParam)
{
    HOOKPROC proc = (hhk > 0) ? nextHook((int)hhk - 1) : NULL;
    return proc ? proc(nCode, wParam, lParam) : 0;
}

void keybd_event(unsigned char bVk, unsigned char bScan, uint32_t dwFlags, uintptr_t dwExtraInfo)
{
    dispatch(bVk, (dwFlags & KEYEVENTF_KEYUP) != 0, 1);
}

intptr_t GetForegroundWindow(void)
{
    return foreground();
}

uint32_t GetWindowThreadProcessId(intptr_t hWnd, uint32_t *lpdwProcessId)
{
    if (lpdwProcessId)
        *lpdwProcessId = (uint32_t)hWnd;
    return (uint32_t)hWnd;
}

int GetGUIThreadInfo(uint32_t idThread, GUITHREADINFO *pgui)
{
    intptr_t hwnd = foreground();
    uint32_t cbSize = pgui->cbSize;
    memset(pgui, 0, sizeof(*pgui));
    pgui->cbSize = cbSize;
    if (idThread == 0 || idThread == (uint32_t)hwnd)
    {
        pgui->hwndActive = pgui->hwndFocus = hwnd;
        pthread_mutex_lock(&lock);
        if (caretPid == hwnd)
        {
            pgui->hwndCaret = hwnd;
            pgui->rcCaret = (RECT){ caretX, caretY, caretX + caretW, caretY + caretH };
        }
        pthread_mutex_unlock(&lock);
    }
    return 1;
}

int GetWindowInfo(intptr_t hwnd, WINDOWINFO *pwi)
{
    if (hwnd == 0)
        return 0;
    pwi->rcWindow = (RECT){ 0, 0, WINDOW_WIDTH, WINDOW_HEIGHT };
    pwi->rcClient = (RECT){ FRAME_WIDTH, TITLE_HEIGHT, WINDOW_WIDTH - FRAME_WIDTH, WINDOW_HEIGHT - FRAME_WIDTH };
    return 1;
}

short GetKeyState(int nVirtKey)
{
    pthread_mutex_lock(&lock);
    unsigned char state = keyState[nVirtKey & 0xff];
    pthread_mutex_unlock(&lock);
    return (short)(((state & 0x80) ? 0x8000 : 0) | (state & 0x01));
}

/* One line of the stand-in's own input. */
void StubInput(const char *line)
{
    char cmd[8];
    int a, b, c, d;
    if (sscanf(line, "%7s %d", cmd, &a) != 2)
        return;
    if (strcmp(cmd, "down") == 0 || strcmp(cmd, "up") == 0)
    {
        dispatch(a, cmd[0] == 'u', 0);
    }
    else if (strcmp(cmd, "fg") == 0)
    {
        pthread_mutex_lock(&lock);
        fgPid = a;
        pthread_mutex_unlock(&lock);
    }
    else if (strcmp(cmd, "caret") == 0 && sscanf(line, "%*s %d %d %d %d", &a, &b, &c, &d) == 4)
    {
        pthread_mutex_lock(&lock);
        caretPid = (int)foreground();
        caretX = a; caretY = b; caretW = c; caretH = d;
        pthread_mutex_unlock(&lock);
    }
}

/* Follows the USER32_INPUT file as it grows, one line at a time. */
static void *followInput(void *path)
{
    FILE *in;
    while ((in = fopen((const char *)path, "r")) == NULL)
        usleep(100000);

    char line[256];
    size_t len = 0;
    for (;;)
    {
        int ch = fgetc(in);
        if (ch == EOF)
        {
            clearerr(in);
            usleep(20000);
        }
        else if (ch == '\n')
        {
            line[len] = '\0';
            StubInput(line);
            len = 0;
        }
        else if (len < sizeof(line) - 1)
        {
            line[len++] = (char)ch;
        }
    }
    return NULL;
}

__attribute__((constructor)) static void startInput(void)
{
    const char *path = getenv("USER32_INPUT");
    pthread_t thread;
    if (path && *path && pthread_create(&thread, NULL, followInput, strdup(path)) == 0)
        pthread_detach(thread);
}
