/*
 * Stand-in for the Windows sound device (winmm.dll), which does not exist under Mono on Linux.
 * The build compiles it into libwinmm.so beside the exe, where Mono finds it for "winmm.dll".
 * PlaySound plays nothing: it reports on standard error which wave file it was asked to play
 * and returns whether that file can be read. The empty name is nothing to play.
 */
#include <stdio.h>
#include <unistd.h>

int PlaySound(const char *name, int module, int flags)
{
	if (name == NULL || name[0] == '\0')
		return 0;
	fprintf(stderr, "PlaySound: %s\n", name);
	return access(name, R_OK) == 0;
}
