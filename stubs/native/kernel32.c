/* Stand-in for the two KERNEL32.DLL functions the code calls. LoadLibrary opens the named file
 * (Windows separators read as '/') and hands back its descriptor as the handle, or 0 where the file
 * does not exist, as on Windows; FreeLibrary closes it. Nothing is loaded. */
#include <fcntl.h>
#include <string.h>
#include <unistd.h>

int LoadLibrary(const char *name)
{
    char path[4096];
    size_t n = 0;
    for (const char *c = name; c && *c && n < sizeof path - 1; c++) {
        char ch = *c == '\\' ? '/' : *c;
        if (ch == '/' && n > 0 && path[n - 1] == '/') continue;
        path[n++] = ch;
    }
    path[n] = 0;
    int fd = open(path, O_RDONLY);
    return fd < 0 ? 0 : fd + 1;
}

int FreeLibrary(int handle)
{
    return handle > 0 && close(handle - 1) == 0;
}
