/* Stand-in for wtsapi32.dll, for Mono runs: there are no terminal-service sessions here, so a
   window's registration for session-change notices simply succeeds and no notice ever comes. */
int WTSRegisterSessionNotification(void *hWnd, unsigned int dwFlags) { return 1; }
int WTSUnRegisterSessionNotification(void *hWnd) { return 1; }
