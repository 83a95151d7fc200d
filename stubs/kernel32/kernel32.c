/* Stand-in for the two Windows kernel32 functions the data-connector service (013) calls at start-up,
   so that it starts on Linux. Built by 013's csproj with cc and placed as kernel32.dll next to the program. */
int RegisterApplicationRestart(const void *commandLine, int flags) { return 0; } /* S_OK: nothing to restart here */
int AllocConsole(void) { return 0; } /* FALSE: the process already has its terminal */
