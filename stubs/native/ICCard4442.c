/* Stand-in for the 4442 card readers' library ICCard4442.dll: the functions ICCard4442U.cs and
 * ICCard4442.cs declare (reader, card and hex helpers), written from their callers in
 * ICCard4442UMgr.cs and ICCard4442Mgr.cs. ic_init's port 0 is the USB reader, port n the serial
 * reader on COMn (the baud rate is taken as it comes).
 * A reader is a file in the devices folder (env POS_DEVICES, else this library's folder, which is
 * the program's): iccard-4442-usb.bin, iccard-4442-com<n>.bin. The card in it is what the file
 * holds: 260 bytes, the card's 256 bytes of main memory, then its security memory: the error
 * counter (its low 3 bits, one per try left) and the 3-byte PSC.
 * No file: no reader (ic_init fails). An empty file: the reader with no card (chk_4442 -134); a file
 * of another size: no 4442 card (-133). Reads return what the file holds; writes, once the PSC is
 * checked (csc_4442), change it; a wrong PSC takes one try from the error counter, and with none
 * left the card is locked. The protection memory is not kept. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <limits.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>

#include "devices.h"
#include "hex.h"

#define MAIN_SIZE 256
#define CARD_SIZE 260

static int current;     /* the open reader's handle, 0 when closed */
static int next_handle = 1;
static int current_port;
static int verified;    /* the PSC was checked on the card */

static void card_path(char *out, size_t n, int port)
{
    char dir[PATH_MAX];
    devices_folder(dir, sizeof dir);
    if (port == 0)
        snprintf(out, n, "%s/iccard-4442-usb.bin", dir);
    else
        snprintf(out, n, "%s/iccard-4442-com%d.bin", dir, port);
}

/* the size of the card file of the port, -1 when there is none */
static long card_size(int port)
{
    char path[PATH_MAX];
    struct stat st;
    card_path(path, sizeof path, port);
    if (stat(path, &st) != 0)
        return -1;
    return (long)st.st_size;
}

static int card_io(int write, long offset, unsigned char *data, size_t len)
{
    char path[PATH_MAX];
    FILE *f;
    size_t done;
    if (card_size(current_port) != CARD_SIZE)
        return 0;
    card_path(path, sizeof path, current_port);
    f = fopen(path, write ? "r+b" : "rb");
    if (f == NULL)
        return 0;
    done = fseek(f, offset, SEEK_SET) == 0 ? (write ? fwrite(data, 1, len, f) : fread(data, 1, len, f)) : 0;
    fclose(f);
    return done == len;
}

static int valid(int icdev)
{
    return current != 0 && icdev == current;
}

int ic_init(short port, int baud)
{
    if (port < 0 || card_size(port) < 0)
        return -1;
    current = next_handle++;
    current_port = port;
    verified = 0;
    return current;
}

int ic_exit(int icdev)
{
    if (!valid(icdev))
        return -1;
    current = 0;
    verified = 0;
    return 0;
}

/* status[0]: 1 with a card in the reader */
int get_status(int icdev, unsigned char *status)
{
    if (!valid(icdev))
        return -1;
    status[0] = card_size(current_port) > 0;
    return 0;
}

int srd_ver(int icdev, int len, unsigned char *ver)
{
    char text[64];
    int n;
    if (!valid(icdev) || len < 0)
        return -1;
    n = snprintf(text, sizeof text, "ICCard4442 stand-in %s", current_port ? "COM" : "USB");
    memset(ver, ' ', len);
    memcpy(ver, text, n < len ? n : len);
    return 0;
}

int dv_beep(int icdev, int time)
{
    return valid(icdev) ? 0 : -1;
}

/* len hex characters become len / 2 bytes */
int asc_hex(const unsigned char *asc, unsigned char *hex, int len)
{
    to_bytes(asc, hex, len);
    return 0;
}

/* len bytes become 2 * len upper-case hex characters (no terminator) */
int hex_asc(const unsigned char *hex, unsigned char *asc, int len)
{
    to_hex(hex, asc, len);
    return 0;
}

int chk_4442(int icdev)
{
    long size;
    if (!valid(icdev))
        return -1;
    size = card_size(current_port);
    if (size == CARD_SIZE)
        return 0;
    verified = 0;
    return size <= 0 ? -134 : -133;
}

static int tries_left(unsigned char counter)
{
    return (counter & 1) + (counter >> 1 & 1) + (counter >> 2 & 1);
}

int csc_4442(int icdev, int len, const unsigned char *psc)
{
    unsigned char security[4];
    verified = 0;
    if (!valid(icdev) || len != 3 || !card_io(0, MAIN_SIZE, security, 4))
        return -1;
    if (tries_left(security[0]) == 0)
        return -2; /* locked */
    if (memcmp(security + 1, psc, 3) != 0)
    {
        /* one try less: the lowest bit still set is cleared */
        security[0] &= (unsigned char)(security[0] - 1) | 0xF8;
        card_io(1, MAIN_SIZE, security, 1);
        return -3;
    }
    security[0] |= 7;
    card_io(1, MAIN_SIZE, security, 1);
    verified = 1;
    return 0;
}

int swr_4442(int icdev, int offset, int len, const unsigned char *data)
{
    if (!valid(icdev) || !verified || offset < 0 || len < 0 || offset + len > MAIN_SIZE)
        return -1;
    return card_io(1, offset, (unsigned char *)data, len) ? 0 : -1;
}

int srd_4442(int icdev, int offset, int len, unsigned char *data)
{
    if (!valid(icdev) || offset < 0 || len < 0 || offset + len > MAIN_SIZE)
        return -1;
    return card_io(0, offset, data, len) ? 0 : -1;
}

/* the tries left before the card locks */
int rsct_4442(int icdev, unsigned char *counter)
{
    unsigned char security;
    if (!valid(icdev) || !card_io(0, MAIN_SIZE, &security, 1))
        return -1;
    *counter = (unsigned char)tries_left(security);
    return 0;
}
