/* Stand-in for the Win32 window calls of user32.dll that the suite makes (built into
   Bin/libuser32.so; each assembly that imports user32.dll maps it here in its .dll.config).
   There is no Win32 window manager under Mono: a call on a window succeeds when it names one. */
#include <stdint.h>

typedef void *HWND;

/* Shows the window in the given state; nonzero when the window exists. */
int ShowWindowAsync(HWND hWnd, int nCmdShow) { return hWnd != 0; }

/* Brings the window to the front; nonzero when the window exists. */
int SetForegroundWindow(HWND hWnd) { return hWnd != 0; }
