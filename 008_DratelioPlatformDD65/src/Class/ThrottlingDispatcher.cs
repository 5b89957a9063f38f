/*
 * Serialises device work: each action runs on a thread-pool task only after acquiring a
 * single-slot semaphore, so at most one action runs at a time through the same dispatcher.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Dratelio.Platform.DD65.Class
{
    /// <summary>
    /// Helper class to enqueue all actions / querys to the device
    /// </summary>
    internal class ThrottlingDispatcher : IDisposable
    {
        public ThrottlingDispatcher()
        {
            SemaphoreSlim = new SemaphoreSlim(1, 1);
        }

        private SemaphoreSlim SemaphoreSlim { get; }

        /// <summary>
        /// Exceptions are written to the console. With throwOnError true, the default that every
        /// caller here uses, the task faults; false is returned only when throwOnError is false.
        /// </summary>
        internal Task<bool> InvokeAsync(Action action, bool throwOnError = true)
        {
            return Task.Run(async () =>
            {
                try
                {
                    await SemaphoreSlim.WaitAsync();
                    action.Invoke();
                    return true;
                }
                catch (Exception exception)
                {
                    Console.WriteLine(exception);
                    if (throwOnError)
                    {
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

        public void Dispose()
        {
            SemaphoreSlim?.Dispose();
        }
    }
}
