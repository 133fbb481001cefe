/* Stand-in for Windows' Kernel32, which this machine lacks: only OutputDebugString, which
 * DbgOutLogger calls. It writes the message and a line break to standard error, where a
 * debugger's output window would show it. */
#include <stdio.h>

int OutputDebugString(const char *message)
{
	fprintf(stderr, "%s\n", message);
	return 0;
}
