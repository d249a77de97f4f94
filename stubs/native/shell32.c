/*
 * Stand-in for the call the program makes into Windows' shell32.dll: ShellExecute (Program.cs and
 * pages/settings.cs start AutoUpdate.exe in the program's folder with it).
 * It starts the named file in the given directory and does not wait for it: a .exe is run by Mono
 * (`mono <file> <parameters>`), any other file is run itself. The parameters are split at spaces.
 * As on Windows it returns a value above 32 when the program was started, else 2 (file not found)
 * or 31 (no way to start it).
 */
#define _GNU_SOURCE
#include <limits.h>
#include <stdio.h>
#include <string.h>
#include <strings.h>
#include <sys/wait.h>
#include <unistd.h>

void *ShellExecute(void *hwnd, const char *operation, const char *file, const char *parameters,
                   const char *directory, int show_cmd)
{
    char path[PATH_MAX], params[4096];
    char *argv[64];
    int argc = 0, status;
    size_t len;
    pid_t pid;
    (void)hwnd; (void)operation; (void)show_cmd;
    if (!file || !*file)
        return (void *)2;
    if (file[0] != '/' && directory && *directory)
        snprintf(path, sizeof path, "%s/%s", directory, file);
    else
        snprintf(path, sizeof path, "%s", file);
    if (access(path, F_OK) != 0)
        return (void *)2;
    len = strlen(path);
    if (len > 4 && strcasecmp(path + len - 4, ".exe") == 0)
        argv[argc++] = "mono";
    argv[argc++] = path;
    snprintf(params, sizeof params, "%s", parameters ? parameters : "");
    for (char *tok = strtok(params, " "); tok && argc < 63; tok = strtok(NULL, " "))
        argv[argc++] = tok;
    argv[argc] = NULL;
    /* started from a child that ends at once, so the program is not left waiting for it */
    pid = fork();
    if (pid < 0)
        return (void *)31;
    if (pid == 0) {
        if (fork() == 0) {
            if (directory && *directory && chdir(directory) != 0)
                _exit(127);
            execvp(argv[0], argv);
            _exit(127);
        }
        _exit(0);
    }
    waitpid(pid, &status, 0);
    return (void *)42;
}
