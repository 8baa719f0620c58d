/*
 * Stand-in for the Windows API Kernel32.dll: QueryPerformanceCounter and QueryPerformanceFrequency,
 * as HiPerfTimer calls them, over the monotonic clock (counts are nanoseconds). Built into
 * libKernel32.so by the library's build; the dllmap in Prism.Core.GridServices.dll.config makes Mono load it.
 */
#include <stdint.h>
#include <time.h>

int QueryPerformanceCounter(int64_t *count)
{
	struct timespec now;
	if (clock_gettime(CLOCK_MONOTONIC, &now) != 0)
		return 0;
	*count = (int64_t)now.tv_sec * 1000000000 + now.tv_nsec;
	return 1;
}

int QueryPerformanceFrequency(int64_t *frequency)
{
	*frequency = 1000000000;
	return 1;
}
