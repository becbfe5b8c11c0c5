// High resolution timer class. The QueryPerformanceCounter function is used when
// available; otherwise the timer falls back to timeGetTime.

using System.Runtime.InteropServices;
using System.Security;

public class HighPrecisionTimer
{

    // Timer state enumeration
    public enum HPT {
        Reset,
        ResetTo,
        Start,
        Stop,
        Pause,
        Unpause,
        Advance,
        GetAbsoluteTime,
        GetApplicationTime,
        GetElapsedTime,
        UsingQueryPerformanceCounter
    }
    #region Member init declarations.
    private bool isTimerInitialized = false;
    bool m_bUsingQPF = false;
    bool m_bTimerStopped = true;
    long m_llQPFTicksPerSec = 0;
    private double time;
    private double fElapsedTime;
    long qwTime = 0;
    public static double resetTime = 0;
    bool paused = false;
    long hpt_pauseTime = 0;
    long hpt_startTime = 0;
    long hpt_stopTime = 0;
    long hpt_elapsedTime = 0;
    double pauseTime = 0;
    double startTime = 0;
    double stopTime = 0;
    double elapsedTime = 0;
    #endregion
    #region Native-methods.
    [DllImport("kernel32", EntryPoint = "QueryPerformanceFrequency")]
    [SuppressUnmanagedCodeSecurity()]
    private static extern bool QueryPerformanceFrequency(ref long PerformanceFrequency);

    [DllImport("kernel32", EntryPoint = "QueryPerformanceCounter")]
    [SuppressUnmanagedCodeSecurity()]
    private static extern bool QueryPerformanceCounter(ref long PerformanceCount);

    [DllImport("winmm.dll", EntryPoint = "timeGetTime")]
    [SuppressUnmanagedCodeSecurity()]
    public static extern int timeGetTime();
    #endregion

    /// <summary>
    /// Timer function that does everything.
    /// </summary>
    /// <param name="command">Timer command</param>
    /// <returns>If command is HPT.UsingQueryPerformanceCounter 
    /// this function will return 1 when the system has the
    /// High performance timer support. Otherwise returns -1.
    /// For any other command function returns the time in seconds.</returns>
    public float Timer(HPT command)
    {
        #region Initialization step.
        // First call to function makes necessary initialization.
        if (!isTimerInitialized)
        {
            isTimerInitialized = true;
            paused = false;

            long qwTicksPerSec = 0;
            // QueryPerformanceFrequency decides the mode once, on the first call; every later call
            // uses only that counter or only timeGetTime.
            m_bUsingQPF = QueryPerformanceFrequency(ref qwTicksPerSec);
            if (m_bUsingQPF) m_llQPFTicksPerSec = qwTicksPerSec;
        }
        #endregion

        if (command == HPT.UsingQueryPerformanceCounter)
        {
            if (m_bUsingQPF)
                return (float)(1);
            else
                return (float)(-1);
        }
        else
        {
            if (m_bUsingQPF)
            {
                #region Update qwTime step.
                // Get current time in any case.
                // necessary for application time
                if ((hpt_stopTime != 0) &&
                    command != HPT.Start &&
                    command != HPT.GetAbsoluteTime)
                    qwTime = hpt_stopTime;
                else QueryPerformanceCounter(ref qwTime);
                #endregion

                #region Pause step.
                // A second Pause while paused skips the return here and falls through to the
                // remaining checks, finally returning -1 instead of 1; Unpause while not paused
                // does the same.
                if (command == HPT.Pause)
                {
                    if (!paused)
                    {
                        hpt_pauseTime = qwTime;
                        paused = true;
                        return (float)1;
                    }
                }
                #endregion

                #region Unpause step.
                if (command == HPT.Unpause)
                {
                    if (paused)
                    {
                        paused = false;
                        // Both the start and the last-elapsed marks move forward by the paused
                        // span, so neither application time nor the next elapsed reading counts
                        // the pause.
                        hpt_startTime = hpt_startTime + (qwTime - hpt_pauseTime);
                        hpt_elapsedTime = hpt_elapsedTime + (qwTime - hpt_pauseTime);
                        return (float)1;
                    }
                }
                #endregion

                #region ResetTo step.
                // Reset
                if (command == HPT.ResetTo)
                {
                    // resetTime is in seconds, so it is scaled by ticks per second; with
                    // 10,000,000 ticks/s and resetTime 2.5 the start moves 25,000,000 ticks back,
                    // making application time read 2.5 right away.
                    hpt_startTime = qwTime - (long)(resetTime * (double)m_llQPFTicksPerSec);
                    return (float)(1);
                }
                #endregion


                #region Get elapsed time
                // Return the elapsed time (Time from previous call to this function).
                if (command == HPT.GetElapsedTime)
                {
                    long qwElapsedTime;
                    // This is the delta since the last GetElapsedTime, Start, Stop, Reset or
                    // Unpause, because each of them rewrites hpt_elapsedTime.
                    qwElapsedTime = qwTime - hpt_elapsedTime;
                    hpt_elapsedTime = qwTime;
                    // Double division keeps the fraction of a second; integer tick division would
                    // truncate to whole seconds.
                    fElapsedTime = (float)(qwElapsedTime / (double)m_llQPFTicksPerSec);
                    return (float)(fElapsedTime);
                }
                #endregion

                #region Get application time
                // Return current application time
                if (command == HPT.GetApplicationTime)
                {
                    // Return the time since HPT.Reset or HPT.Start was called.
                    if (paused)
                    {
                        // While paused the result is frozen at the pause tick, even though qwTime
                        // keeps moving.
                        return (float)((hpt_pauseTime - hpt_startTime) / (double)m_llQPFTicksPerSec);
                    }
                    else
                    {
                        return (float)((qwTime - hpt_startTime) / (double)m_llQPFTicksPerSec);
                    }
                }
                #endregion

                #region Reset step.
                // Reset the timer
                if (command == HPT.Reset)
                {
                    hpt_startTime = qwTime;
                    // Reset also clears the stop tick and marks the timer running, so Reset
                    // restarts a stopped timer.
                    hpt_elapsedTime = hpt_startTime;
                    hpt_stopTime = 0;
                    m_bTimerStopped = false;
                    return (float)(1);
                }
                #endregion

                #region Start step.
                // Start the timer
                if (command == HPT.Start)
                {
                    // Moving the start forward by the stopped span keeps the stopped interval out
                    // of application time; without the m_bTimerStopped check, Start on a running
                    // timer would shift it by a stale hpt_stopTime.
                    if (m_bTimerStopped) hpt_startTime = hpt_startTime + (qwTime - hpt_stopTime);
                    hpt_stopTime = 0;
                    hpt_elapsedTime = qwTime;
                    m_bTimerStopped = false;
                    return (float)(1);
                }
                #endregion

                #region Stop step.
                // Stop the timer
                if (command == HPT.Stop)
                {
                    if (!m_bTimerStopped)
                    {
                        hpt_stopTime = qwTime;
                        hpt_elapsedTime = qwTime;
                        m_bTimerStopped = true;
                    }
                    return (float)(1);
                }
                #endregion

                #region Advance step.
                // Advance the timer by 1/10th second
                if (command == HPT.Advance)
                {
                    // Advance changes only the frozen stop tick, so it works only while stopped
                    // and does nothing to a running timer; a later Start adds the advanced span to
                    // hpt_startTime and takes it back out again.
                    if (hpt_stopTime != 0) hpt_stopTime += m_llQPFTicksPerSec / 10;
                    return (float)(1);
                }
                #endregion

                #region Get time step.
                // Get the absolute system time
                if (command == HPT.GetAbsoluteTime)
                {
                    // The float return keeps about 7 significant digits, so large raw counter
                    // values lose sub-second precision once converted.
                    time = qwTime / (double)m_llQPFTicksPerSec;
                    return (float)(time);
                }
                #endregion

                return (float)(-1); // Invalid command specified
            }

            #region No high-resolution timer case.
            else
            {

                // Get either the current time or the stop time, depending
                // on whether we're stopped and what command was sent
                if (stopTime != 0 && command != HPT.Start && command != HPT.GetAbsoluteTime)
                    time = stopTime;
                else
                    time = ((uint)timeGetTime() * 0.001);

                if (command == HPT.Pause)
                {
                    if (!paused)
                    {
                        pauseTime = time;
                        paused = true;
                        return (float)1;
                    }
                }
                if (command == HPT.Unpause)
                {
                    if (paused)
                    {
                        paused = false;
                        startTime = startTime + (time - pauseTime);
                        elapsedTime = elapsedTime + (time - pauseTime);
                        return (float)1;
                    }
                }
                if (command == HPT.ResetTo)
                {
                    startTime = time - resetTime;
                    return (float)(1);
                }
                else if (command == HPT.GetElapsedTime)
                {
                    double appTime;
                    appTime = time - elapsedTime;
                    elapsedTime = time;

                    // Return elapsed time since GetElapsedTime was last called
                    return (float)appTime;
                }
                else if (command == HPT.GetApplicationTime)
                {
                    if (paused)
                    {
                        return (float)(pauseTime - startTime);
                    }
                    else
                    {
                        return (float)(time - startTime);
                    }
                }
                else if (command == HPT.Reset)
                {
                    startTime = time;
                    elapsedTime = time;
                    stopTime = 0;

                    m_bTimerStopped = false;
                    return (float)(1);
                }
                else if (command == HPT.Start)
                {
                    if (m_bTimerStopped)
                        startTime = startTime + (time - stopTime);
                    stopTime = 0;
                    elapsedTime = time;

                    m_bTimerStopped = false;
                    return (float)(1);
                }
                else if (command == HPT.Stop)
                {
                    if (!m_bTimerStopped)
                    {
                        stopTime = time;
                        elapsedTime = time;

                        m_bTimerStopped = true;
                    }
                    return (float)(1);
                }
                else if (command == HPT.Advance)
                {
                    // This is 0.1 seconds, the same step as the counter branch, here applied
                    // straight to the stop time in seconds, and only while stopped.
                    if (stopTime != 0) stopTime += 0.1f;
                    return (float)(1);
                }
                else if (command == HPT.GetAbsoluteTime)
                {
                    return (float)time;
                }
            }
            #endregion No high-resolution timer case.
            return (float)(-1); // Invalid command specified
        }
    }



    public void Reset(float p_time)
    {
        // The timer returns 1 only when the performance counter is in use, so every other value
        // picks the millisecond-clock fields.
        if (Timer(HPT.UsingQueryPerformanceCounter) != 1)
        {
            // Reset the timer
            startTime = Timer(HPT.GetAbsoluteTime) - p_time;
        }
        else
        {
            // GetAbsoluteTime reads the counter into qwTime; the start tick is taken from those
            // ticks, as the float it returns would round it.
            Timer(HPT.GetAbsoluteTime);
            hpt_startTime = qwTime - (long)(p_time * (double)m_llQPFTicksPerSec);
        }
    }
}
