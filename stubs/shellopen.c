/*
 * Stand-in for the Windows shell's "open" of a document, which Process.Start asks for.
 * Mono 6.8 on Linux first tries to run the document itself and, when that fails, never goes
 * on to its file opener. Loaded with LD_PRELOAD, this lets a text document (*.txt) pass Mono's
 * execute check, and runs it as "xdg-open FILE", the desktop's opener (stubs/xdg-open).
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <string.h>
#include <unistd.h>

static int is_document(const char *path)
{
	size_t n = strlen(path);
	return n > 4 && strcmp(path + n - 4, ".txt") == 0;
}

int access(const char *path, int mode)
{
	int (*real_access)(const char *, int) = dlsym(RTLD_NEXT, "access");
	return real_access(path, mode == X_OK && is_document(path) ? R_OK : mode);
}

int execve(const char *path, char *const argv[], char *const envp[])
{
	int (*real_execve)(const char *, char *const[], char *const[]) = dlsym(RTLD_NEXT, "execve");
	char *const open_argv[] = { "xdg-open", (char *)path, NULL };
	if (is_document(path))
		return execvpe("xdg-open", open_argv, envp);
	return real_execve(path, argv, envp);
}
