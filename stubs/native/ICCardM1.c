/* Stand-in for the M1 card reader's library ICCardM1.dll: the functions ICCardM1.cs and mifareone.cs
 * declare (reader, card and hex helpers), written from their callers in ICCardM1Mgr.cs.
 * The reader is the file iccard-m1.bin in the devices folder (env POS_DEVICES, else this library's
 * folder, which is the program's), and the card on it is what the file holds: the card's 1024
 * bytes of memory, 16 sectors of 4 blocks of 16 bytes (block 0 begins with the 4-byte serial
 * number; the last block of each sector begins with the sector's 6-byte key A).
 * No file: no reader (rf_init fails). A file of another size (an empty one): the reader with no
 * card on it. Reads return what the file holds and writes change it. Access bits are not checked. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <limits.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>

#include "devices.h"
#include "hex.h"

#define CARD_SIZE 1024

static int current;     /* the open reader's handle, 0 when closed */
static int next_handle = 1;
static int selected;    /* a card is selected (rf_select) */
static int auth_sector = -1;
static unsigned char keys[3][16][6]; /* the keys loaded into the reader: [mode][sector] */

static void card_path(char *out, size_t n)
{
    char dir[PATH_MAX];
    snprintf(out, n, "%s/iccard-m1.bin", devices_folder(dir, sizeof dir));
}

/* 1 when the file is there, with the card memory's size in *size */
static int card_stat(long *size)
{
    char path[PATH_MAX];
    struct stat st;
    card_path(path, sizeof path);
    if (stat(path, &st) != 0)
        return 0;
    *size = (long)st.st_size;
    return 1;
}

static int card_present(void)
{
    long size;
    return card_stat(&size) && size == CARD_SIZE;
}

static int card_io(int write, long offset, unsigned char *data, size_t len)
{
    char path[PATH_MAX];
    FILE *f;
    size_t done;
    if (!card_present())
        return 0;
    card_path(path, sizeof path);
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

int rf_init(short port, int baud)
{
    long size;
    if (!card_stat(&size))
        return -1;
    current = next_handle++;
    selected = 0;
    auth_sector = -1;
    return current;
}

short rf_exit(int icdev)
{
    if (!valid(icdev))
        return -1;
    current = 0;
    selected = 0;
    auth_sector = -1;
    return 0;
}

short rf_beep(int icdev, int msec)
{
    return valid(icdev) ? 0 : -1;
}

/* len hex characters become len / 2 bytes */
short a_hex(const unsigned char *asc, unsigned char *hex, int len)
{
    to_bytes(asc, hex, len);
    return 0;
}

/* len bytes become 2 * len upper-case hex characters (no terminator) */
short hex_a(const unsigned char *hex, unsigned char *asc, int len)
{
    to_hex(hex, asc, len);
    return 0;
}

short rf_load_key(int icdev, int mode, int secnr, const unsigned char *key)
{
    if (!valid(icdev) || mode < 0 || mode > 2 || secnr < 0 || secnr > 15)
        return -1;
    memcpy(keys[mode][secnr], key, 6);
    return 0;
}

/* the card leaves the field and comes back: nothing selected or authenticated */
short rf_reset(int icdev, int msec)
{
    if (!valid(icdev))
        return -1;
    selected = 0;
    auth_sector = -1;
    return 0;
}

short rf_request(int icdev, int mode, unsigned short *tagtype)
{
    if (!valid(icdev) || !card_present())
        return 1;
    *tagtype = 0x0004; /* a 1K card */
    return 0;
}

short rf_anticoll(int icdev, int bcnt, unsigned int *snr)
{
    unsigned char uid[4];
    if (!valid(icdev) || !card_io(0, 0, uid, 4))
        return 1;
    *snr = uid[0] | uid[1] << 8 | uid[2] << 16 | (unsigned int)uid[3] << 24;
    return 0;
}

short rf_select(int icdev, unsigned int snr, unsigned char *size)
{
    unsigned int uid;
    if (rf_anticoll(icdev, 0, &uid) != 0 || uid != snr)
        return 1;
    selected = 1;
    *size = 8; /* the select answer of a 1K card */
    return 0;
}

/* key A of the sector (its last block) must be the key loaded for mode and sector */
short rf_authentication(int icdev, int mode, int secnr)
{
    unsigned char trailer[16];
    auth_sector = -1;
    if (!valid(icdev) || !selected || mode < 0 || mode > 2 || secnr < 0 || secnr > 15)
        return 1;
    if (!card_io(0, (secnr * 4 + 3) * 16L, trailer, 16) || memcmp(trailer, keys[mode][secnr], 6) != 0)
        return 1;
    auth_sector = secnr;
    return 0;
}

short rf_read(int icdev, int adr, unsigned char *data)
{
    if (!valid(icdev) || adr < 0 || adr > 63 || adr / 4 != auth_sector)
        return 1;
    return card_io(0, adr * 16L, data, 16) ? 0 : 1;
}

/* block 0 (the maker's block) cannot be written */
short rf_write(int icdev, int adr, const unsigned char *data)
{
    if (!valid(icdev) || adr < 1 || adr > 63 || adr / 4 != auth_sector)
        return 1;
    return card_io(1, adr * 16L, (unsigned char *)data, 16) ? 0 : 1;
}
