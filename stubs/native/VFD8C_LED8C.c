/*
 * Stand-in for VFD8C_LED8C.dll, the library of the 8-digit LED customer display (LED8C_Lib.cs;
 * called by CustomerDisplay).
 *
 * VFD8C_LED8C_OpenCom(n) opens the display on serial port COMn (1..255); what the display shows
 * is kept in the file display-COM<n>.txt in the devices folder ($POS_DEVICES, else the folder this
 * library sits in, i.e. the program's folder), rewritten on every change as two lines:
 *   value: <the number shown, as sent>
 *   lamp: <the lamp lit: Price, Total, Receive, Change; empty when none>
 * Clear and Reset blank the number and put the lamps out; DisplayChar(0) puts the lamps out,
 * DisplayChar(1..4) lights one. Calls other than OpenCom fail while no port is open.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <libgen.h>
#include <limits.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#include "devices.h"

static const char *lamps[] = { "", "Price", "Total", "Receive", "Change" };

static int port;        /* 0: closed */
static char values[256][64]; /* what each port's display shows */
static int lamps_lit[256];

static int show(void)
{
    char dir[PATH_MAX], path[PATH_MAX + 32];
    FILE *f;
    if (!port)
        return 0;
    snprintf(path, sizeof path, "%s/display-COM%d.txt", devices_folder(dir, sizeof dir), port);
    f = fopen(path, "w");
    if (!f)
        return 0;
    fprintf(f, "value: %s\nlamp: %s\n", values[port], lamps[lamps_lit[port]]);
    return fclose(f) == 0;
}

int VFD8C_LED8C_OpenCom(short n)
{
    if (n < 1 || n > 255)
        return 0;
    port = n;
    return 1;
}

int VFD8C_LED8C_CloseCom(void)
{
    int was_open = port != 0;
    port = 0;
    return was_open;
}

int VFD8C_LED8C_Clear(void)
{
    if (!port)
        return 0;
    values[port][0] = 0;
    lamps_lit[port] = 0;
    return show();
}

int VFD8C_LED8C_Reset(void)
{
    return VFD8C_LED8C_Clear();
}

int VFD8C_LED8C_DisplayNum(const char *data)
{
    if (!port)
        return 0;
    snprintf(values[port], sizeof values[port], "%s", data);
    return show();
}

int VFD8C_LED8C_DisplayChar(short type)
{
    if (!port || type < 0 || type > 4)
        return 0;
    lamps_lit[port] = type;
    return show();
}
