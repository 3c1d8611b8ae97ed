/*
 * Stand-in for Windows' user32.dll, built as libuser32.so, which Mono loads for
 * DllImport("user32.dll"). It is not user32: a "window" here is a title that a process
 * owns through a local socket (see hub.c), and only the calls that the library makes exist.
 * FindWindow finds such a window by its title, SendMessage delivers WM_COPYDATA's bytes to it
 * and waits until it has handled them, and CreateWindowEx hands out a new handle.
 */
#include <pthread.h>
#include <stddef.h>
#include <stdint.h>
#include <stdio.h>
#include <string.h>
#include <sys/socket.h>
#include <sys/un.h>
#include <unistd.h>

#define WM_COPYDATA 0x004A
#define MAX_WINDOWS 256
#define MAX_TITLE 200

typedef struct {
    intptr_t dwData;
    int cbData;
    void *lpData;
} COPYDATASTRUCT;

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static intptr_t next_handle = 0x10000;
static char titles[MAX_WINDOWS][MAX_TITLE];
static intptr_t handles[MAX_WINDOWS];
static int count;

static intptr_t new_handle(void)
{
    pthread_mutex_lock(&lock);
    intptr_t h = next_handle++;
    pthread_mutex_unlock(&lock);
    return h;
}

/* UTF-16 text to UTF-8; returns 0 where it does not fit. */
static int to_utf8(const uint16_t *s, char *out, size_t size)
{
    size_t n = 0;
    for (; *s; s++) {
        unsigned c = *s;
        if (n + 4 >= size) return 0;
        if (c < 0x80) out[n++] = (char)c;
        else if (c < 0x800) { out[n++] = (char)(0xC0 | c >> 6); out[n++] = (char)(0x80 | (c & 0x3F)); }
        else { out[n++] = (char)(0xE0 | c >> 12); out[n++] = (char)(0x80 | (c >> 6 & 0x3F)); out[n++] = (char)(0x80 | (c & 0x3F)); }
    }
    out[n] = 0;
    return 1;
}

/* Connects to the hub that owns the title: the abstract socket "user32-window:TITLE". */
static int connect_window(const char *title)
{
    struct sockaddr_un addr = { .sun_family = AF_UNIX };
    int len = snprintf(addr.sun_path + 1, sizeof addr.sun_path - 1, "user32-window:%s", title);
    int fd = socket(AF_UNIX, SOCK_STREAM, 0);
    if (fd < 0) return -1;
    if (connect(fd, (struct sockaddr *)&addr, offsetof(struct sockaddr_un, sun_path) + 1 + len) < 0) {
        close(fd);
        return -1;
    }
    return fd;
}

intptr_t FindWindow(const uint16_t *lpClassName, const uint16_t *lpWindowName)
{
    char title[MAX_TITLE];
    (void)lpClassName;
    if (!lpWindowName || !to_utf8(lpWindowName, title, sizeof title)) return 0;
    int fd = connect_window(title);
    if (fd < 0) return 0;
    close(fd);

    intptr_t h = 0;
    pthread_mutex_lock(&lock);
    for (int i = 0; i < count; i++)
        if (strcmp(titles[i], title) == 0) h = handles[i];
    if (!h && count < MAX_WINDOWS) {
        strcpy(titles[count], title);
        h = handles[count++] = next_handle++;
    }
    pthread_mutex_unlock(&lock);
    return h;
}

int SendMessage(intptr_t hWnd, int uMsg, intptr_t wParam, intptr_t lParam)
{
    char title[MAX_TITLE] = "";
    (void)wParam;
    if (uMsg != WM_COPYDATA || !lParam) return 0;
    pthread_mutex_lock(&lock);
    for (int i = 0; i < count; i++)
        if (handles[i] == hWnd) strcpy(title, titles[i]);
    pthread_mutex_unlock(&lock);
    if (!title[0]) return 0;

    int fd = connect_window(title);
    if (fd < 0) return 0;
    const COPYDATASTRUCT *cds = (const COPYDATASTRUCT *)lParam;
    const char *data = cds->lpData;
    /* 'M' tells a message from FindWindow's look, which sends nothing. */
    if (send(fd, "M", 1, MSG_NOSIGNAL) != 1) { close(fd); return 0; }
    for (int sent = 0; sent < cds->cbData;) {
        ssize_t n = send(fd, data + sent, (size_t)(cds->cbData - sent), MSG_NOSIGNAL);
        if (n <= 0) { close(fd); return 0; }
        sent += (int)n;
    }
    shutdown(fd, SHUT_WR);
    char ack = 0;
    /* The hub answers one byte once it has handled the message, as a window procedure returns. */
    int handled = read(fd, &ack, 1) == 1;
    close(fd);
    return handled;
}

intptr_t CreateWindowEx(int dwExStyle, const uint16_t *lpClassName, const uint16_t *lpWindowName, int dwStyle,
                        int x, int y, int nWidth, int nHeight, intptr_t hWndParent, intptr_t hMenu,
                        intptr_t hInstance, intptr_t lpParam)
{
    (void)dwExStyle; (void)lpClassName; (void)lpWindowName; (void)dwStyle; (void)x; (void)y;
    (void)nWidth; (void)nHeight; (void)hWndParent; (void)hMenu; (void)hInstance; (void)lpParam;
    return new_handle();
}
