/* A stand-in for the scale vendor's scaletransfer.dll, the native scale-link server that
 * 003_WinApp/src/ScaleTransfer/ScaleDriver.cs calls: register_callback, register_log_callback and
 * run_scale_server. The vendor's library speaks its scales' protocol; this one parses none and
 * makes up nothing. It listens on 127.0.0.1 at the port in the environment variable
 * SCALE_TRANSFER_PORT and hands each message that a client sends, a 4-byte big-endian length and
 * then that many bytes (a serialized ScaleTransferMsg), to the data callback. It logs through the
 * log callback (levels below 3 reach the app's log).
 * Build: gcc -shared -fPIC -O2 -o 'dll\Driver\scaletransfer.dll.so' scaletransfer.c
 * (see ScaleTransfer.targets).
 */
#include <arpa/inet.h>
#include <errno.h>
#include <netinet/in.h>
#include <stdarg.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <sys/socket.h>
#include <time.h>
#include <unistd.h>

typedef void (*data_callback)(const void *data, int size);
typedef void (*log_callback)(unsigned char level, unsigned long long tms, const char *msg,
                             const char *file, const char *func);

static data_callback on_data;
static log_callback on_log;

void register_callback(data_callback cb) { on_data = cb; }

void register_log_callback(log_callback cb) { on_log = cb; }

enum { LEVEL_ERROR = 0, LEVEL_INFO = 2, LEVEL_DEBUG = 3 };

static void log_line(unsigned char level, const char *func, const char *fmt, ...)
{
    char msg[256];
    struct timespec now;
    va_list ap;
    if (!on_log) return;
    va_start(ap, fmt);
    vsnprintf(msg, sizeof msg, fmt, ap);
    va_end(ap);
    clock_gettime(CLOCK_REALTIME, &now);
    on_log(level, (unsigned long long)now.tv_sec * 1000 + (unsigned long long)now.tv_nsec / 1000000,
           msg, __FILE__, func);
}

/* Reads exactly n bytes; 0 when the peer closes or the read fails first. */
static int read_all(int fd, unsigned char *buf, size_t n)
{
    while (n > 0) {
        ssize_t got = recv(fd, buf, n, 0);
        if (got < 0 && errno == EINTR) continue;
        if (got <= 0) return 0;
        buf += got;
        n -= (size_t)got;
    }
    return 1;
}

/* The messages of one connection, until the peer closes it. */
static void serve(int fd)
{
    unsigned char head[4];
    while (read_all(fd, head, sizeof head)) {
        uint32_t size = (uint32_t)head[0] << 24 | (uint32_t)head[1] << 16 | (uint32_t)head[2] << 8 | head[3];
        /* One byte at least, so that an empty message still has a readable pointer. */
        unsigned char *body = malloc(size ? size : 1);
        if (!body) {
            log_line(LEVEL_ERROR, __func__, "no memory for a message of %u bytes", size);
            return;
        }
        if (!read_all(fd, body, size)) {
            log_line(LEVEL_ERROR, __func__, "connection closed inside a message of %u bytes", size);
            free(body);
            return;
        }
        log_line(LEVEL_DEBUG, __func__, "message of %u bytes", size);
        if (on_data) on_data(body, (int)size);
        free(body);
    }
}

void run_scale_server(void)
{
    const char *text = getenv("SCALE_TRANSFER_PORT");
    int port = text ? atoi(text) : 0, server, one = 1;
    struct sockaddr_in addr = {0};
    if (port <= 0 || port > 65535) {
        log_line(LEVEL_ERROR, __func__, "SCALE_TRANSFER_PORT is not a port: %s", text ? text : "(unset)");
        return;
    }
    addr.sin_family = AF_INET;
    addr.sin_port = htons((uint16_t)port);
    addr.sin_addr.s_addr = htonl(INADDR_LOOPBACK);
    server = socket(AF_INET, SOCK_STREAM, 0);
    if (server < 0 || setsockopt(server, SOL_SOCKET, SO_REUSEADDR, &one, sizeof one) < 0 ||
        bind(server, (struct sockaddr *)&addr, sizeof addr) < 0 || listen(server, 8) < 0) {
        log_line(LEVEL_ERROR, __func__, "cannot listen on 127.0.0.1:%d: errno %d", port, errno);
        if (server >= 0) close(server);
        return;
    }
    log_line(LEVEL_INFO, __func__, "listening on 127.0.0.1:%d", port);
    for (;;) {
        int fd = accept(server, NULL, NULL);
        if (fd < 0) {
            if (errno == EINTR) continue;
            log_line(LEVEL_ERROR, __func__, "accept failed: errno %d", errno);
            break;
        }
        serve(fd);
        close(fd);
    }
    close(server);
}
