/* Stands in for kernel32.dll's named-pipe client calls CreateFile and WaitNamedPipe. A pipe name
 * \\.\pipe\NAME is the FIFO NAME in the folder "pipe" under the temp folder ($TMPDIR, else /tmp);
 * its writer creates it, opens it and removes it when done. Where there is no such FIFO, both calls
 * fail with ERROR_FILE_NOT_FOUND, as Windows does for a pipe that no server has made. An existing one
 * is opened for reading through Mono's own file layer, so that the handle serves a FileStream; the
 * open waits for the writer, as a client of a server that has made its pipe connects at once. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <time.h>

#define ERROR_FILE_NOT_FOUND 2
#define INVALID_HANDLE_VALUE ((intptr_t)-1)
#define PIPE_PREFIX "\\\\.\\pipe\\"

typedef void *(*get_corlib_fn)(void);
typedef void *(*class_from_name_fn)(void *, const char *, const char *);
typedef void *(*desc_new_fn)(const char *, int);
typedef void *(*desc_search_fn)(void *, void *);
typedef void (*desc_free_fn)(void *);
typedef void *(*domain_get_fn)(void);
typedef void *(*string_new_fn)(void *, const char *);
typedef void *(*runtime_invoke_fn)(void *, void *, void **, void **);
typedef void *(*object_unbox_fn)(void *);

static int to_path(const uint16_t *name, char *path, size_t size)
{
    char ascii[512];
    const char *tmp = getenv("TMPDIR");
    size_t i, prefix = strlen(PIPE_PREFIX);

    for (i = 0; name[i] != 0 && i < sizeof(ascii) - 1; i++)
    {
        ascii[i] = name[i] < 0x80 ? (char)name[i] : '_';
    }
    ascii[i] = '\0';
    if (strncasecmp(ascii, PIPE_PREFIX, prefix) != 0)
    {
        return snprintf(path, size, "%s", ascii) < (int)size;
    }
    if (tmp == NULL || tmp[0] == '\0')
    {
        tmp = "/tmp";
    }
    return snprintf(path, size, "%s/pipe/%s", tmp, ascii + prefix) < (int)size;
}

static intptr_t mono_open_read(const char *path)
{
    get_corlib_fn get_corlib = (get_corlib_fn)dlsym(RTLD_DEFAULT, "mono_get_corlib");
    class_from_name_fn class_from_name = (class_from_name_fn)dlsym(RTLD_DEFAULT, "mono_class_from_name");
    desc_new_fn desc_new = (desc_new_fn)dlsym(RTLD_DEFAULT, "mono_method_desc_new");
    desc_search_fn desc_search = (desc_search_fn)dlsym(RTLD_DEFAULT, "mono_method_desc_search_in_class");
    desc_free_fn desc_free = (desc_free_fn)dlsym(RTLD_DEFAULT, "mono_method_desc_free");
    domain_get_fn domain_get = (domain_get_fn)dlsym(RTLD_DEFAULT, "mono_domain_get");
    string_new_fn string_new = (string_new_fn)dlsym(RTLD_DEFAULT, "mono_string_new");
    runtime_invoke_fn runtime_invoke = (runtime_invoke_fn)dlsym(RTLD_DEFAULT, "mono_runtime_invoke");
    object_unbox_fn object_unbox = (object_unbox_fn)dlsym(RTLD_DEFAULT, "mono_object_unbox");
    void *klass, *desc, *method, *result, *exc = NULL;
    int mode = 3, access = 1, share = 3, options = 0, error = 0;
    void *args[6];

    if (!get_corlib || !class_from_name || !desc_new || !desc_search || !desc_free || !domain_get
        || !string_new || !runtime_invoke || !object_unbox)
    {
        return INVALID_HANDLE_VALUE;
    }
    klass = class_from_name(get_corlib(), "System.IO", "MonoIO");
    desc = desc_new("System.IO.MonoIO:Open(string,System.IO.FileMode,System.IO.FileAccess,"
                    "System.IO.FileShare,System.IO.FileOptions,System.IO.MonoIOError&)", 1);
    method = klass && desc ? desc_search(desc, klass) : NULL;
    if (desc)
    {
        desc_free(desc);
    }
    if (!method)
    {
        return INVALID_HANDLE_VALUE;
    }
    args[0] = string_new(domain_get(), path);
    args[1] = &mode;
    args[2] = &access;
    args[3] = &share;
    args[4] = &options;
    args[5] = &error;
    result = runtime_invoke(method, NULL, args, &exc);
    if (exc != NULL || result == NULL)
    {
        return INVALID_HANDLE_VALUE;
    }
    errno = error;
    return *(intptr_t *)object_unbox(result);
}

intptr_t CreateFile(const uint16_t *lpFileName, uint32_t dwDesiredAccess, uint32_t dwShareMode,
                    void *lpSecurityAttributes, uint32_t dwCreationDisposition,
                    uint32_t dwFlagsAndAttributes, void *hTemplateFile)
{
    char path[1024];
    struct stat st;

    if (lpFileName == NULL || !to_path(lpFileName, path, sizeof(path)) || stat(path, &st) != 0)
    {
        errno = ERROR_FILE_NOT_FOUND;
        return INVALID_HANDLE_VALUE;
    }
    return mono_open_read(path);
}

int WaitNamedPipe(const uint16_t *name, uint32_t timeout)
{
    char path[1024];
    struct stat st;
    struct timespec step = { 0, 50 * 1000 * 1000 };
    uint32_t waited = 0;

    if (name == NULL || !to_path(name, path, sizeof(path)))
    {
        errno = ERROR_FILE_NOT_FOUND;
        return 0;
    }
    while (stat(path, &st) != 0)
    {
        if (waited >= timeout)
        {
            errno = ERROR_FILE_NOT_FOUND;
            return 0;
        }
        nanosleep(&step, NULL);
        waited += 50;
    }
    return 1;
}
