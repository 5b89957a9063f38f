/*
 * Waits up to a given time for a condition delegate, returning a bool.
 */
using System;

namespace ZALNERO.Common.CommonTools.TestTools.WaitService
{
    public interface IWaitService
    {

        bool WaitFor(int time, Func<bool> condition);

    }
}
