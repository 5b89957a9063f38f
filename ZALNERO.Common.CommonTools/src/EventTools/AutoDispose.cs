/*
 * Disposes registered objects when the process exits, so objects that run their own threads stop
 * them even when nobody disposed them. Objects are held weakly and are not kept alive by it.
 */
using System;
using System.Collections.Generic;

namespace ZALNERO.Common.CommonTools.EventTools
{
    public static class AutoDispose
    {
        private static readonly List<WeakReference<IDisposable>> registered = new List<WeakReference<IDisposable>>();

        static AutoDispose()
        {
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => DisposeAll();
        }

        public static void Add(IDisposable disposable)
        {
            lock (registered)
            {
                registered.RemoveAll(reference => !reference.TryGetTarget(out _));
                registered.Add(new WeakReference<IDisposable>(disposable));
            }
        }

        private static void DisposeAll()
        {
            lock (registered)
            {
                foreach (var reference in registered)
                {
                    if (reference.TryGetTarget(out var disposable))
                        disposable.Dispose();
                }
                registered.Clear();
            }
        }
    }
}
