/*
 * Runs each submitted action on the thread pool behind a one-slot semaphore, so actions never
 * overlap; WaitAsync briefly takes the same slot to wait for running work.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace DRATELIO.SybeNo.Class
{
    public class ThrottlingDispatcher : IDisposable
    {
        private SemaphoreSlim SemaphoreSlim { get; }

        public ThrottlingDispatcher()
        {
            // An initial and maximum count of one lets only one holder in at a time.
            SemaphoreSlim = new SemaphoreSlim(1, 1);
        }

        public Task<bool> InvokeAsync(Action action, bool throwOnError = true)
        {
            return Task.Run(async () =>
            {
                try
                {
                    await SemaphoreSlim.WaitAsync();
                    action.Invoke();
                    return true;
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                    if (throwOnError)
                    {
                        // Rethrowing faults the returned task; otherwise the task completes with
                        // false.
                        throw;
                    }
                    return false;
                }
                finally
                {
                    SemaphoreSlim.Release();
                }
            });
        }

        public async Task WaitAsync()
        {
            try
            {
                // Completes only once no action holds the slot.
                await SemaphoreSlim.WaitAsync();
            }
            finally
            {
                SemaphoreSlim.Release();
            }
        }

        public void Dispose()
        {
            SemaphoreSlim.Dispose();
        }
    }
}
