/* The devices folder of the stand-ins: $POS_DEVICES, else the folder of the library itself (the program's). */
#ifndef DEVICES_H
#define DEVICES_H

#include <dlfcn.h>
#include <libgen.h>
#include <limits.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

static const char *devices_folder(char *buf, size_t len)
{
    const char *env = getenv("POS_DEVICES");
    Dl_info info;
    if (env && *env)
        snprintf(buf, len, "%s", env);
    else if (dladdr((void *)devices_folder, &info) && info.dli_fname && strchr(info.dli_fname, '/')) {
        char tmp[PATH_MAX];
        snprintf(tmp, sizeof tmp, "%s", info.dli_fname);
        snprintf(buf, len, "%s", dirname(tmp));
    } else
        snprintf(buf, len, ".");
    return buf;
}

#endif
