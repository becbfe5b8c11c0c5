/* Stand-in for the Windows timer API that HighPrecisionTimer.cs imports:
 * kernel32's QueryPerformanceFrequency / QueryPerformanceCounter and winmm's timeGetTime.
 * They are not there under Mono on Linux; this library gives the same calls over the
 * monotonic clock, and WM16MEV.exe.config maps kernel32 and winmm.dll to it. */
#include <stdint.h>
#include <time.h>

static int64_t now_ns(void)
{
    struct timespec ts;
    clock_gettime(CLOCK_MONOTONIC, &ts);
    return (int64_t)ts.tv_sec * 1000000000 + ts.tv_nsec;
}

int QueryPerformanceFrequency(int64_t *frequency)
{
    *frequency = 1000000000;
    return 1;
}

int QueryPerformanceCounter(int64_t *count)
{
    *count = now_ns();
    return 1;
}

int32_t timeGetTime(void)
{
    return (int32_t)(now_ns() / 1000000);
}
