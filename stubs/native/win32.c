/* Stand-in for the Windows API functions the program imports (user32, gdi32, kernel32, Powrprof,
 * advapi32), answered on Linux: windows from the X server, libraries through dlopen. One library;
 * the start command maps each Windows DLL name to it (mono --config, see start.sh). */
#include <X11/Xlib.h>
#include <fontconfig/fontconfig.h>
#include <dlfcn.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>
#include <pthread.h>

typedef struct { int left, top, right, bottom; } RECT;
typedef struct { int x, y; } POINT;

/* One connection of its own, used by one thread at a time (the mouse hook polls from another). */
static Display *dpy;
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static Display *display(void) { pthread_mutex_lock(&lock); if (!dpy) dpy = XOpenDisplay(NULL); return dpy; }
#define RETURN(v) do { __typeof__(v) r_ = (v); pthread_mutex_unlock(&lock); return r_; } while (0)

/* Window under the point: the deepest mapped child of the root that holds it. */
void *WindowFromPoint(int x, int y) {
    Display *d = display();
    Window root = DefaultRootWindow(d), w = root, child;
    int cx, cy;
    while (XTranslateCoordinates(d, root, w, x, y, &cx, &cy, &child) && child) w = child;
    RETURN(w == root ? NULL : (void *)w);
}

/* Parent window, none (NULL) for a top-level window. */
void *GetParent(void *hwnd) {
    Display *d = display();
    Window root, parent, *children = NULL;
    unsigned int n;
    if (!XQueryTree(d, (Window)hwnd, &root, &parent, &children, &n)) RETURN((void *)NULL);
    if (children) XFree(children);
    RETURN(parent == root ? NULL : (void *)parent);
}

int SetForegroundWindow(void *hwnd) {
    Display *d = display();
    XRaiseWindow(d, (Window)hwnd);
    XSetInputFocus(d, (Window)hwnd, RevertToParent, CurrentTime);
    XSync(d, False);
    RETURN(1);
}

/* Next child window of parent after childAfter (class and title are not matched here). */
void *FindWindowEx(void *parent, void *childAfter, const void *cls, const void *title) {
    Display *d = display();
    Window root, par, *children = NULL, found = 0;
    unsigned int n, i, take = childAfter == NULL;
    if (!XQueryTree(d, parent ? (Window)parent : DefaultRootWindow(d), &root, &par, &children, &n)) RETURN((void *)NULL);
    for (i = 0; i < n && !found; i++) {
        if (take) found = children[i];
        else if (children[i] == (Window)childAfter) take = 1;
    }
    if (children) XFree(children);
    RETURN((void *)found);
}

int GetWindowRect(void *hwnd, RECT *r) {
    Display *d = display();
    XWindowAttributes a;
    Window child;
    int x, y;
    if (!XGetWindowAttributes(d, (Window)hwnd, &a)) RETURN(0);
    XTranslateCoordinates(d, (Window)hwnd, DefaultRootWindow(d), 0, 0, &x, &y, &child);
    r->left = x; r->top = y; r->right = x + a.width; r->bottom = y + a.height;
    RETURN(1);
}

int GetCursorPos(POINT *p) {
    Display *d = display();
    Window root, child;
    int wx, wy;
    unsigned int mask;
    RETURN(XQueryPointer(d, DefaultRootWindow(d), &root, &child, &p->x, &p->y, &wx, &wy, &mask));
}

/* Pressed state (high bit) of the mouse buttons VK_LBUTTON 1, VK_RBUTTON 2, VK_MBUTTON 4. */
short GetAsyncKeyState(int vKey) {
    Display *d = display();
    Window root, child;
    int x, y, wx, wy;
    unsigned int mask = 0;
    XQueryPointer(d, DefaultRootWindow(d), &root, &child, &x, &y, &wx, &wy, &mask);
    unsigned int bit = vKey == 1 ? Button1Mask : vKey == 2 ? Button3Mask : vKey == 4 ? Button2Mask : 0;
    RETURN((mask & bit) ? (short)0x8000 : 0);
}

/* gdi32: makes a font in memory known to this process (through fontconfig). */
void *AddFontMemResourceEx(void *font, unsigned int size, void *pdv, unsigned int *count) {
    char path[] = "/tmp/sc2fontXXXXXX";
    int fd = mkstemp(path);
    if (fd < 0) return NULL;
    ssize_t written = write(fd, font, size);
    close(fd);
    if (written != (ssize_t)size || !FcConfigAppFontAddFile(NULL, (const FcChar8 *)path)) return NULL;
    *count = 1;
    return strdup(path);
}

/* kernel32 */
void *LoadLibrary(const char *name) { return dlopen(name, RTLD_NOW); }
void *GetProcAddress(void *module, const char *name) { return module ? dlsym(module, name) : NULL; }
int FreeLibrary(void *module) { return module && dlclose(module) == 0; }
void RtlMoveMemory(void *dest, const void *src, int size) { memmove(dest, src, size); }

/* Powrprof: nothing is suspended here; the request is only recorded. */
int SetSuspendState(int hibernate, int forceCritical, int disableWakeEvent) {
    const char *file = getenv("SC2_STUB_RECORD");
    FILE *f = fopen(file ? file : "stub-calls.log", "a");
    if (!f) return 0;
    fprintf(f, "SetSuspendState %d %d %d\n", hibernate, forceCritical, disableWakeEvent);
    fclose(f);
    return 1;
}
