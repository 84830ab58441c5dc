/* Stand-in for the Win32 window calls (user32.dll) that the suite imports, which Mono lacks.
   Built into Bin/libuser32.so; each assembly that imports user32.dll maps it here in its
   .dll.config. There are no Win32 windows here: a message goes nowhere, no window is found by
   its title, a simulated key press is dropped (an Esc meant to end a pick is the host's empty
   pick queue), and a call on a window succeeds when it names one. */
typedef void *HWND;

long SendMessageA(HWND hwnd, int msg, void *wparam, void *lparam) { return 0; }
void keybd_event(unsigned char vk, unsigned char scan, int flags, int extra) { }
HWND FindWindow(const char *className, const char *windowName) { return 0; }

/* Shows the window in the given state; nonzero when the window exists. */
int ShowWindowAsync(HWND hWnd, int nCmdShow) { return hWnd != 0; }

/* Brings the window to the front; nonzero when the window exists. */
int SetForegroundWindow(HWND hWnd) { return hWnd != 0; }
