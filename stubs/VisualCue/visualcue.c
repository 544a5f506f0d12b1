/*
 * STAND-IN for the five Windows drawing calls that IxneMex.MultiDragListBox.VisualCue makes
 * (user32 GetDC/ReleaseDC, gdi32 SetROP2/MoveToEx/LineTo), which Mono cannot resolve: it maps
 * gdi32 to libgdiplus and has no GetDC. IxneMex.dll.config maps both DLL names to this library
 * on Mono. It draws nothing on the screen (that is the Windows renderer's work): it keeps the
 * state the calls set, a drawing mode and a pen position per device context, and answers as
 * Windows does, so that dragging over a list works.
 */
#include <stdint.h>
#include <stdlib.h>

typedef struct {
    int rop2;
    int x, y;
} device_context;

/* A device context for the window given (the whole screen for a null window). */
void *GetDC(void *hwnd)
{
    device_context *dc = calloc(1, sizeof(device_context));
    (void)hwnd;
    if (dc)
        dc->rop2 = 13; /* R2_COPYPEN, the Windows default */
    return dc;
}

/* 1 when the context was released, 0 when there was none. */
intptr_t ReleaseDC(void *hwnd, void *hdc)
{
    (void)hwnd;
    if (!hdc)
        return 0;
    free(hdc);
    return 1;
}

/* Sets the drawing mode and answers the one before it, or 0 for no context. */
int SetROP2(void *hdc, int mode)
{
    device_context *dc = hdc;
    int previous;
    if (!dc)
        return 0;
    previous = dc->rop2;
    dc->rop2 = mode;
    return previous;
}

typedef struct { int32_t x, y; } point;

/* Moves the pen; the previous position goes to lpPoint when one is given. */
int MoveToEx(void *hdc, int x, int y, point *previous)
{
    device_context *dc = hdc;
    if (!dc)
        return 0;
    if (previous) {
        previous->x = dc->x;
        previous->y = dc->y;
    }
    dc->x = x;
    dc->y = y;
    return 1;
}

/* A line from the pen to (x, y), which becomes the pen's position. */
int LineTo(void *hdc, int x, int y)
{
    device_context *dc = hdc;
    if (!dc)
        return 0;
    dc->x = x;
    dc->y = y;
    return 1;
}
