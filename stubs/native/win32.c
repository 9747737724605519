/*
 * Stand-in for the few Windows API functions (kernel32, user32) that the program calls through
 * DllImport. Mono maps those DLL names to this library (dllmap in src/App.config); the build
 * compiles it (stubs/Stubs.csproj) and copies it beside the program.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <string.h>
#include <strings.h>
#include <unistd.h>

/* Windows libraries whose replacement is a managed stand-in beside the program: the name that
 * is asked for, and the file that replaces it. */
static const char *const replaced[][2] = {
    { "FTD2XX.DLL", "Stubs.dll" },   /* FTDI driver: namespace FTD2XX_NET in stubs/FTD2XX_NET */
};

/* kernel32 LoadLibrary: a handle when the library, or its replacement, is there; else NULL. */
void *LoadLibrary(const char *name)
{
    Dl_info me;
    for (size_t i = 0; i < sizeof replaced / sizeof replaced[0]; i++)
    {
        if (strcasecmp(name, replaced[i][0]) != 0)
            continue;
        char path[4096];
        if (!dladdr((void *)LoadLibrary, &me) || strlen(me.dli_fname) + strlen(replaced[i][1]) >= sizeof path)
            return NULL;
        strcpy(path, me.dli_fname);
        char *slash = strrchr(path, '/');
        strcpy(slash ? slash + 1 : path, replaced[i][1]);
        /* The handle is one on this library, so that FreeLibrary treats both kinds alike. */
        return access(path, R_OK) == 0 ? dlopen(me.dli_fname, RTLD_LAZY) : NULL;
    }
    return dlopen(name, RTLD_LAZY);
}

/* kernel32 FreeLibrary: releases a handle from LoadLibrary; nonzero on success. */
int FreeLibrary(void *handle)
{
    return handle != NULL && dlclose(handle) == 0;
}

/* user32 ReleaseCapture: there is no Windows mouse capture to release; nonzero is success. */
int ReleaseCapture(void)
{
    return 1;
}

/* user32 SendMessage: there is no Windows message queue; the borderless windows send
 * WM_NCLBUTTONDOWN to be dragged by the system, which does not happen here. Answers 0. */
long SendMessage(void *hwnd, int msg, int wparam, int lparam)
{
    (void)hwnd; (void)msg; (void)wparam; (void)lparam;
    return 0;
}
