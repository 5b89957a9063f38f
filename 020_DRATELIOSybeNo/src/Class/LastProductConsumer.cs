/*
 * Producers call Add from any thread. A background loop checks the queue every 10 ms, drains it
 * completely and passes only the last product drained to the consume action, so every earlier
 * product is dropped. Stop cancels the token, which ends the loop at its next idle delay. Restart
 * creates a fresh token source and starts a new loop. The m_stopped flag makes repeated Stop or
 * Restart calls do nothing.
 */
namespace DRATELIO.SybeNo.Class
{
  using System;
  using System.Collections.Concurrent;
  using System.Threading;
  using System.Threading.Tasks;

  /// <summary>
  /// An async processor that only processes the last of the queued products once.
  /// All products added in the meantime are dropped in favour of the latest one.
  /// </summary>
  public class LastProductConsumer<T>
  {
    private readonly Action<T> m_consumeProductAction;

    private readonly ConcurrentQueue<T> m_productQueue = new ConcurrentQueue<T>();
    private CancellationTokenSource m_cancellationTokenSource = new CancellationTokenSource();
    private bool m_stopped;

    public LastProductConsumer(Action<T> consumeProductAction)
    {
      m_consumeProductAction = consumeProductAction;

      // The loop starts in the constructor, so products are consumed from the first Add onward.
      Start(m_cancellationTokenSource.Token);
    }

    ~LastProductConsumer()
    {
      Stop();
    }

    public void Add(T product) => m_productQueue.Enqueue(product);

    private void Start(CancellationToken cancellationToken)
    {
      // The loop uses local copies so that it does not keep this instance reachable.
      ConcurrentQueue<T> productQueue = m_productQueue;
      Action<T> consumeProductAction = m_consumeProductAction;
      Task.Run(async () =>
      {
        while (true)
        {
          if (productQueue.IsEmpty)
          {
            try
            {
              await Task.Delay(10, cancellationToken);
            }
            catch (TaskCanceledException)
            {
              // Cancellation is seen only during the idle delay. While items are waiting, the loop
              // keeps consuming them.
              break;
            }
          }
          else
          {
            T lastProduct = default;
            // Draining until the queue is empty leaves lastProduct holding the newest item. If 1,
            // 2 and 3 were queued, the action is called once with 3.
            while (productQueue.Count > 0)
              productQueue.TryDequeue(out lastProduct);
            consumeProductAction?.Invoke(lastProduct);
            // Clears the reference so the loop does not hold the consumed product while it waits.
            lastProduct = default;
          }
        }
      });
    }

    public void Stop()
    {
      if (m_stopped) return;
      m_cancellationTokenSource.Cancel();
      m_cancellationTokenSource.Dispose();
      m_stopped = true;
    }

    public void Restart()
    {
      if (!m_stopped) return;
      // A new source is required because Stop has already cancelled and disposed the old one.
      m_cancellationTokenSource = new CancellationTokenSource();
      m_stopped = false;
      Start(m_cancellationTokenSource.Token);
    }
  }
}
