/*
 * Stand-in for SensorDll.dll, the library of the DJ-OS2 weighing scale (DllClass.cs; called by
 * Frmposcashier.InitDJOS2, DJOS2GetWeight, DJOS2Zero and the window's closing).
 *
 * The scale hangs on a serial port. __Open opens the named port (as SerialPort.GetPortNames lists it,
 * e.g. /dev/ttyUSB9) at the given baud rate; the scale answers on it while its load file scale.txt
 * exists in the devices folder: $POS_DEVICES, else the folder this library sits in (the program's
 * folder). The file holds the gross load in kg as a tester puts it on the pan, e.g. "1.250".
 * While the port is open a thread reads the file every 200 ms: a load that changed is reported
 * moving ('F'), the same load on the next read stable ('S'), a load above the capacity (30 kg)
 * overweight ('U'), to the callbacks given to __SetCallBackFunc ("IS1INFO", "SENSORINFO").
 * __Tare takes the load now on the pan as tare: later readings are net of it.
 * __GetWeightEx writes "status,sign,weight,unit", e.g. "S,+,1.250,kg".
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <fcntl.h>
#include <libgen.h>
#include <limits.h>
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <termios.h>
#include <unistd.h>

#include "devices.h"

#define CAPACITY 30000 /* grams */

typedef void (*is1_info)(const char *status, const char *sign, const char *weight, const char *unit, int flag);
typedef void (*sensor_info)(double net, double tare, double gross, int mode, int decimals, int unit,
                            int old_ad, int filter_ad, int zero_ad, int weight_ad, int flag);

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static is1_info is1_cb;
static sensor_info sensor_cb;
static int port_fd = -1;
static int generation;         /* bumped by every open and close; a poller of an older one stops */
static long tare;              /* grams */
static int unit_value;
static long last_gross = -1;   /* last load read by the poller */
static char last_status;       /* last status reported */
static long last_net;

/* The load on the pan in grams; 0 when there is no scale (no load file). */
static int read_load(long *grams)
{
    char dir[PATH_MAX], path[PATH_MAX + 16], text[64];
    FILE *f;
    snprintf(path, sizeof path, "%s/scale.txt", devices_folder(dir, sizeof dir));
    f = fopen(path, "r");
    if (!f)
        return 0;
    if (!fgets(text, sizeof text, f))
        text[0] = 0;
    fclose(f);
    double kg = strtod(text, NULL);
    *grams = (long)(kg * 1000 + (kg < 0 ? -0.5 : 0.5));
    return 1;
}

static int present(void)
{
    long g;
    return port_fd >= 0 && read_load(&g);
}

static void format_weight(long net, char *sign, char *weight)
{
    long a = net < 0 ? -net : net;
    strcpy(sign, net < 0 ? "-" : "+");
    sprintf(weight, "%ld.%03ld", a / 1000, a % 1000);
}

static void report(char status, long gross, long net)
{
    char st[2] = { status, 0 }, sign[2], weight[32];
    is1_info is1 = is1_cb;
    sensor_info sensor = sensor_cb;
    last_status = status;
    last_net = net;
    format_weight(net, sign, weight);
    pthread_mutex_unlock(&lock);
    if (is1)
        is1(st, sign, weight, "kg", 0);
    if (sensor)
        sensor(net / 1000.0, tare / 1000.0, gross / 1000.0, 0, 3, unit_value, 0, 0, 0, 0, 0);
    pthread_mutex_lock(&lock);
}

static void *poll_scale(void *arg)
{
    int gen = (int)(long)arg;
    pthread_mutex_lock(&lock);
    while (gen == generation) {
        long g;
        if (read_load(&g)) {
            if (g != last_gross) {
                last_gross = g;
                report(g > CAPACITY ? 'U' : 'F', g, g - tare);
            } else {
                char status = g > CAPACITY ? 'U' : 'S';
                if (status != last_status || g - tare != last_net)
                    report(status, g, g - tare);
            }
        }
        pthread_mutex_unlock(&lock);
        usleep(200000);
        pthread_mutex_lock(&lock);
    }
    pthread_mutex_unlock(&lock);
    return NULL;
}

static speed_t baud_speed(int baud)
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

int __Open(const char *comm_name, int baud_rate)
{
    struct termios tio;
    pthread_t th;
    int fd = open(comm_name, O_RDWR | O_NOCTTY | O_NONBLOCK);
    if (fd < 0)
        return 0;
    if (tcgetattr(fd, &tio) == 0) {
        cfmakeraw(&tio);
        cfsetspeed(&tio, baud_speed(baud_rate));
        tcsetattr(fd, TCSANOW, &tio);
    }
    pthread_mutex_lock(&lock);
    if (port_fd >= 0)
        close(port_fd);
    port_fd = fd;
    generation++;
    tare = 0;
    if (!read_load(&last_gross))
        last_gross = -1;
    last_status = 0;
    pthread_create(&th, NULL, poll_scale, (void *)(long)generation);
    pthread_detach(th);
    pthread_mutex_unlock(&lock);
    return 1;
}

int __Close(void)
{
    pthread_mutex_lock(&lock);
    int was_open = port_fd >= 0;
    if (was_open)
        close(port_fd);
    port_fd = -1;
    generation++;
    pthread_mutex_unlock(&lock);
    return was_open;
}

int __ChangeProtocol(unsigned short value)
{
    (void)value;
    pthread_mutex_lock(&lock);
    int ok = present();
    pthread_mutex_unlock(&lock);
    return ok;
}

int __SetUnitValue(unsigned short value, const char *id)
{
    (void)id;
    pthread_mutex_lock(&lock);
    int ok = present();
    if (ok)
        unit_value = value;
    pthread_mutex_unlock(&lock);
    return ok;
}

int __Tare(const char *id)
{
    long g;
    (void)id;
    pthread_mutex_lock(&lock);
    int ok = port_fd >= 0 && read_load(&g);
    if (ok)
        tare = g;
    pthread_mutex_unlock(&lock);
    return ok;
}

/* ret is the StringBuilder passed by ref: a pointer to its buffer, which is written in place. */
int __GetWeightEx(char **ret)
{
    long g;
    char sign[2], weight[32];
    pthread_mutex_lock(&lock);
    int ok = port_fd >= 0 && read_load(&g);
    if (ok && ret && *ret) {
        char status = g > CAPACITY ? 'U' : g == last_gross ? 'S' : 'F';
        format_weight(g - tare, sign, weight);
        sprintf(*ret, "%c,%s,%s,kg", status, sign, weight);
    }
    pthread_mutex_unlock(&lock);
    return ok;
}

void __SetCallBackFunc(const char *func_id, void *func)
{
    pthread_mutex_lock(&lock);
    if (strcmp(func_id, "IS1INFO") == 0)
        is1_cb = (is1_info)func;
    else if (strcmp(func_id, "SENSORINFO") == 0)
        sensor_cb = (sensor_info)func;
    pthread_mutex_unlock(&lock);
}
