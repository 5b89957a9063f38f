/*
 * Delegate helpers.
 */
using System;

namespace ZALNERO.Common.CommonTools.EventTools
{
    public static class DelegateHelper
    {
        /// <summary>
        /// Wraps action so that it runs only while condition answers true at the time of the call.
        /// </summary>
        public static Action InvokeIf(Func<bool> condition, Action action)
        {
            return () =>
            {
                if (condition())
                    action();
            };
        }
    }
}
