/*
 * Stand-in for JsPrinterDll.dll, the library of the USB label printer (DllClass.cs; called by
 * TagPrintFun and LightTagPrint).
 *
 * uniOpenUsbByVidPid(vid, pid) opens the printer with that USB vendor/product id (there is none with
 * id 0) and starts a job: what uniWrite sends goes, byte for byte, into the file
 * label-<vid>-<pid>-<n>.prn in the devices folder ($POS_DEVICES, else the folder this library sits
 * in, i.e. the program's folder), n counting the jobs from 1; uniClose ends the job.
 * The handle is a job number from 1; an open that fails returns -1.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <fcntl.h>
#include <libgen.h>
#include <limits.h>
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

#include "devices.h"

#define MAX_JOBS 64

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static int job_fd[MAX_JOBS + 1];

int uniOpenUsbByVidPid(int vid, int pid)
{
    char dir[PATH_MAX], path[PATH_MAX + 64];
    int handle, fd = -1, n;
    if (vid <= 0 || pid <= 0)
        return -1;
    devices_folder(dir, sizeof dir);
    for (n = 1; fd < 0; n++) {
        snprintf(path, sizeof path, "%s/label-%d-%d-%d.prn", dir, vid, pid, n);
        fd = open(path, O_WRONLY | O_CREAT | O_EXCL, 0644);
        if (fd < 0 && errno != EEXIST)
            return -1;
    }
    pthread_mutex_lock(&lock);
    for (handle = 1; handle <= MAX_JOBS && job_fd[handle] > 0; handle++)
        ;
    if (handle > MAX_JOBS) {
        pthread_mutex_unlock(&lock);
        close(fd);
        unlink(path);
        return -1;
    }
    job_fd[handle] = fd;
    pthread_mutex_unlock(&lock);
    return handle;
}

static int job(int fs)
{
    int fd;
    pthread_mutex_lock(&lock);
    fd = fs >= 1 && fs <= MAX_JOBS ? job_fd[fs] : 0;
    pthread_mutex_unlock(&lock);
    return fd;
}

int uniWrite(int fs, const unsigned char *send_buf, int num)
{
    int fd = job(fs);
    if (fd <= 0)
        return -1;
    return (int)write(fd, send_buf, num);
}

int uniClose(int fs)
{
    int fd = job(fs);
    if (fd <= 0)
        return 0;
    pthread_mutex_lock(&lock);
    job_fd[fs] = 0;
    pthread_mutex_unlock(&lock);
    close(fd);
    return 1;
}
