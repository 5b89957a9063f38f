/*
 * Runs actions synchronously on a WPF dispatcher and holds them in a queue while paused. Pauses
 * nest through a counter, so each Pause needs a matching Resume before queued actions run. Actions
 * keep their order, because once anything is queued, new actions join the queue instead of running
 * ahead of it.
 */
using System;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Threading;
using DRATELIO.Common.Logging.Enums;
using DRATELIO.SybeNo.Interface;

namespace DRATELIO.ViewModelsLib.Class;

public class ActionDispatcher(Dispatcher dispatcher) : IStoppable
{
    private readonly Dispatcher m_dispatcher = dispatcher;
    private readonly ConcurrentQueue<Action> m_buffer = [];
    private int m_pauseCount;

    public bool IsPaused => m_pauseCount > 0;
    public bool IsEmpty => m_buffer.IsEmpty;

    /// <summary>
    /// The compiler fills the caller-info parameters, so the trace log shows who paused.
    /// </summary>
    public void Pause([CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "",
        [CallerLineNumber] int sourceLineNumber = default)
    {
        m_pauseCount++;
        SybeNo.Class.MessageLogger.Log(LogLevel.Trace, GetType(),
            $"ActionDispatcher pause count is {m_pauseCount}.", null, memberName, sourceFilePath, sourceLineNumber);
    }

    public void Resume([CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "",
        [CallerLineNumber] int sourceLineNumber = default) =>
        Resume(true, memberName, sourceFilePath, sourceLineNumber);

    /// <summary>
    /// With invokeAll false the count drops but the queue is not drained. Queued actions then wait
    /// for a later Resume that drains, even once the dispatcher is no longer paused.
    /// </summary>
    public void Resume(bool invokeAll, [CallerMemberName] string memberName = "",
        [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = default)
    {
        Interlocked.Decrement(ref m_pauseCount);
        SybeNo.Class.MessageLogger.Log(LogLevel.Trace, GetType(),
            $"ActionDispatcher pause count is {m_pauseCount}.", null, memberName, sourceFilePath, sourceLineNumber);

        if (invokeAll)
            InvokeAll();
    }

    public void AddOrInvoke(Action action)
    {
        // Example: with one action waiting and the count at zero, a new action is still queued
        // behind it.
        var wasPaused = IsPaused;
        if (wasPaused || !IsEmpty)
        {
            m_buffer.Enqueue(action);
            if (wasPaused && !IsPaused)
                m_dispatcher.Invoke(InvokeAll);
        }
        else
            m_dispatcher.Invoke(action);
    }

    private void InvokeAll()
    {
        // The pause check is repeated before each action, so an action that calls Pause stops the
        // draining and leaves the rest queued.
        while (!IsPaused && m_buffer.TryDequeue(out var action))
            m_dispatcher.Invoke(action);
    }
}
