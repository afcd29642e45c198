/*
 * Stand-in for the Windows shell functions that 002's Infrastructure/Shell/NativeMethods.cs calls
 * (shell32 SHGetFileInfo, user32 SendMessage and DestroyIcon, comctl32 ImageList_AddIcon and
 * ImageList_GetIcon). Mono has no such libraries; ShogiExplorer.exe.config maps them onto this one.
 * There is no system image list here: the handles are dummies and every icon stays empty.
 */
#include <stdint.h>
#include <string.h>

void *SHGetFileInfo(const void *path, uint32_t attributes, void *info, uint32_t size, uint32_t flags)
{
    if (info != NULL)
        memset(info, 0, size);
    /* SHGFI_SYSICONINDEX asks for the image list's handle; SHGFI_SMALLICON (1) picks the small one. */
    return (void *)(intptr_t)((flags & 1) ? 1 : 2);
}

intptr_t SendMessage(void *hwnd, uint32_t msg, int32_t wparam, void *lparam)
{
    return 0;
}

int32_t DestroyIcon(void *icon)
{
    return 1;
}

int32_t ImageList_AddIcon(void *list, void *icon)
{
    return -1;
}

void *ImageList_GetIcon(void *list, int32_t index, uint32_t flags)
{
    return NULL;
}
