/* Stands in for user32.dll's RegisterWindowMessage and PostMessage. A registered message number
 * (0xC000-0xFFFF) follows from the name alone, without regard to case, so every process gets the
 * same number for the same name. There are no windows here: a broadcast reaches no one and
 * succeeds, a message to any other window handle fails. */
#include <ctype.h>
#include <errno.h>
#include <stdint.h>
#include <stddef.h>

#define ERROR_INVALID_PARAMETER 87
#define ERROR_INVALID_WINDOW_HANDLE 1400
#define HWND_BROADCAST ((intptr_t)0xFFFF)

uint32_t RegisterWindowMessage(const char *lpString)
{
    uint32_t hash = 2166136261u;
    const unsigned char *c;

    if (lpString == NULL || lpString[0] == '\0')
    {
        errno = ERROR_INVALID_PARAMETER;
        return 0;
    }
    for (c = (const unsigned char *)lpString; *c != '\0'; c++)
    {
        hash ^= (uint32_t)tolower(*c);
        hash *= 16777619u;
    }
    return 0xC000u + hash % 0x4000u;
}

intptr_t PostMessage(intptr_t hWnd, uint32_t Msg, intptr_t wParam, intptr_t lParam)
{
    (void)Msg;
    (void)wParam;
    (void)lParam;
    if (hWnd == HWND_BROADCAST)
    {
        return 1;
    }
    errno = ERROR_INVALID_WINDOW_HANDLE;
    return 0;
}
