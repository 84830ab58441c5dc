/* Stand-in for the Win32 window calls (user32.dll) that the suite imports, which Mono lacks.
   There are no Win32 windows here: a message goes nowhere, no window is found by its title and
   a simulated key press is dropped (an Esc meant to end a pick is the host's empty pick queue). */
long SendMessageA(void *hwnd, int msg, void *wparam, void *lparam) { return 0; }
void keybd_event(unsigned char vk, unsigned char scan, int flags, int extra) { }
void *FindWindow(const char *className, const char *windowName) { return 0; }
