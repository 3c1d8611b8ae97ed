/*
 * Stand-in for the hub program: `hub TITLE` owns the window TITLE, as user32.c's stand-in sees
 * windows, and prints each WM_COPYDATA message that it receives on a line of its own, flushed
 * at once, until it is stopped. It does nothing with the commands beyond printing them.
 */
#include <stddef.h>
#include <stdio.h>
#include <stdlib.h>
#include <sys/socket.h>
#include <sys/un.h>
#include <unistd.h>

int main(int argc, char **argv)
{
    if (argc != 2) {
        fprintf(stderr, "usage: hub TITLE\n");
        return 2;
    }
    struct sockaddr_un addr = { .sun_family = AF_UNIX };
    int len = snprintf(addr.sun_path + 1, sizeof addr.sun_path - 1, "user32-window:%s", argv[1]);
    int server = socket(AF_UNIX, SOCK_STREAM, 0);
    if (server < 0 || bind(server, (struct sockaddr *)&addr, offsetof(struct sockaddr_un, sun_path) + 1 + len) < 0
        || listen(server, 64) < 0) {
        perror("hub");
        return 1;
    }

    size_t size = 4096;
    char *message = malloc(size);
    for (;;) {
        int fd = accept(server, NULL, NULL);
        if (fd < 0) continue;
        size_t used = 0;
        ssize_t n;
        char kind = 0;
        /* A connection that sends no 'M' first is user32's FindWindow looking for this window. */
        if (read(fd, &kind, 1) != 1 || kind != 'M') {
            close(fd);
            continue;
        }
        while ((n = read(fd, message + used, size - used)) > 0) {
            used += (size_t)n;
            if (used == size) message = realloc(message, size *= 2);
        }
        fwrite(message, 1, used, stdout);
        putchar('\n');
        fflush(stdout);
        send(fd, "1", 1, MSG_NOSIGNAL);
        close(fd);
    }
}
