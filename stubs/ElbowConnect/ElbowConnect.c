/*
 * Stand-in for the serial adapter's native driver ElbowConnect.dll (the vendor's driver is not
 * available): the entry points that SelvoNia.WElbowConnect declares, doing the work of a serial
 * port driver on this machine. Built as libElbowConnect.so, which Mono loads for ElbowConnect.dll.
 *
 * COM n is the device file that the link "comN" in the folder named by COMPORTS_DIR points to.
 * OBBAlog writes to the file named by ELBOWCONNECT_LOG; the log is on while that is set.
 */
#include <errno.h>
#include <fcntl.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/ioctl.h>
#include <termios.h>
#include <unistd.h>

#define ERR_NO_PORT_OPEN   -1
#define ERR_NO_PORT_DIR    -2
#define ERR_PORT_OPEN      -3
#define ERR_PORT_SETUP     -4
#define ERR_SEND           -5
#define ERR_FETCH          -6
#define ERR_MODEM_LINES    -7
#define ERR_LOG            -8

static int port_fd = -1;
static int port_number = -1;
static void *observer;

static const char *error_text(int code)
{
    switch (code) {
    case 0: return "no error";
    case ERR_NO_PORT_OPEN: return "no port is open";
    case ERR_NO_PORT_DIR: return "COMPORTS_DIR names no folder of COM ports";
    case ERR_PORT_OPEN: return "the COM port could not be opened";
    case ERR_PORT_SETUP: return "the COM port could not be set up";
    case ERR_SEND: return "the data could not be sent";
    case ERR_FETCH: return "the feedback could not be fetched";
    case ERR_MODEM_LINES: return "the modem lines could not be read or set";
    case ERR_LOG: return "the log could not be written";
    default: return "unknown error";
    }
}

int64_t GetErrorString(int code, char *buffer)
{
    strcpy(buffer, error_text(code));
    return 0;
}

static speed_t baud_constant(int baud)
{
    switch (baud) {
    case 1200: return B1200;
    case 2400: return B2400;
    case 4800: return B4800;
    case 19200: return B19200;
    case 38400: return B38400;
    case 57600: return B57600;
    case 115200: return B115200;
    default: return B9600;
    }
}

int EVRIMEX_ClosePorts(void)
{
    if (port_fd < 0)
        return ERR_NO_PORT_OPEN;
    close(port_fd);
    port_fd = -1;
    port_number = -1;
    return 0;
}

int EVRIMEX_PortOpen(int number, int baud)
{
    const char *dir = getenv("COMPORTS_DIR");
    char path[4096];
    struct termios tio;
    int fd;

    if (dir == NULL || *dir == '\0')
        return ERR_NO_PORT_DIR;
    snprintf(path, sizeof path, "%s/com%d", dir, number);
    fd = open(path, O_RDWR | O_NOCTTY | O_NONBLOCK);
    if (fd < 0)
        return ERR_PORT_OPEN;
    if (isatty(fd)) {
        if (tcgetattr(fd, &tio) != 0) {
            close(fd);
            return ERR_PORT_SETUP;
        }
        cfmakeraw(&tio);
        cfsetispeed(&tio, baud_constant(baud));
        cfsetospeed(&tio, baud_constant(baud));
        if (tcsetattr(fd, TCSANOW, &tio) != 0) {
            close(fd);
            return ERR_PORT_SETUP;
        }
    }
    if (port_fd >= 0)
        EVRIMEX_ClosePorts();
    port_fd = fd;
    port_number = number;
    return 0;
}

int EVRIMEX_PortOpened(int *number)
{
    if (port_fd < 0)
        return ERR_NO_PORT_OPEN;
    *number = port_number;
    return 0;
}

int EVRIMEX_DataSend(unsigned char *data, int length, int buffer_length)
{
    int sent = 0;

    if (port_fd < 0)
        return ERR_NO_PORT_OPEN;
    if (length > buffer_length)
        length = buffer_length;
    while (sent < length) {
        ssize_t n = write(port_fd, data + sent, length - sent);
        if (n < 0 && errno != EAGAIN && errno != EINTR)
            return ERR_SEND;
        if (n > 0)
            sent += n;
    }
    return 0;
}

int EVRIMEX_FeedbFetch(unsigned char *data, int buffer_length, int *fetched)
{
    ssize_t n;

    *fetched = 0;
    if (port_fd < 0)
        return ERR_NO_PORT_OPEN;
    n = read(port_fd, data, buffer_length);
    if (n < 0)
        return (errno == EAGAIN || errno == EINTR) ? 0 : ERR_FETCH;
    *fetched = (int)n;
    return 0;
}

/* Pulses DTR; a device without modem lines (a pseudo-terminal, a FIFO) has none to pulse. */
int EVRIMEX_Switch2CmdMode(void)
{
    int dtr = TIOCM_DTR;

    if (port_fd < 0)
        return ERR_NO_PORT_OPEN;
    if (ioctl(port_fd, TIOCMBIC, &dtr) != 0)
        return (errno == ENOTTY || errno == EINVAL) ? 0 : ERR_MODEM_LINES;
    usleep(100000);
    if (ioctl(port_fd, TIOCMBIS, &dtr) != 0)
        return ERR_MODEM_LINES;
    return 0;
}

/* DSR reads low where the device has no modem lines. */
int EVRIMEX_DSRgetState(int *dsr_on)
{
    int lines;

    *dsr_on = 0;
    if (port_fd < 0)
        return ERR_NO_PORT_OPEN;
    if (ioctl(port_fd, TIOCMGET, &lines) != 0)
        return (errno == ENOTTY || errno == EINVAL) ? 0 : ERR_MODEM_LINES;
    *dsr_on = (lines & TIOCM_DSR) != 0;
    return 0;
}

int SetObserver(void *window, unsigned char tab_code)
{
    observer = window;
    return 0;
}

int OnWatchConnectionStop(void)
{
    observer = NULL;
    return 0;
}

static int log_on(int *on)
{
    const char *file = getenv("ELBOWCONNECT_LOG");
    *on = file != NULL && *file != '\0';
    return 0;
}

int LogStateGet(int *on) { return log_on(on); }
int OBBAlogStateGet(int *on) { return log_on(on); }
int OBBAlogStateAllGet(int *on) { return log_on(on); }

int OBBAlog(const char *text, int overwrite, int new_line)
{
    int on;
    FILE *file;

    log_on(&on);
    if (!on)
        return 0;
    file = fopen(getenv("ELBOWCONNECT_LOG"), overwrite ? "w" : "a");
    if (file == NULL)
        return ERR_LOG;
    fputs(text, file);
    if (new_line)
        fputc('\n', file);
    fclose(file);
    return 0;
}
