using System;

namespace ZALNERO.Common.CommonTools.UiTools
{
    /// <summary>
    /// This is an interface to build a class that can be used for marshalling actions to another thread.
    /// Could be used for when you need to do stuff on a special thread. Like ui.
    /// </summary>
    public interface IInvokeHandler
    {
        /// <summary>
        /// This is used to execute an action on a specific thread.
        /// </summary>
        /// <param name="action">The action to execute.</param>
        void BeginInvoke(Action action);
    }
}
