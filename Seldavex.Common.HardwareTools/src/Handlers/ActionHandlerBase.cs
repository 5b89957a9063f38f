/*
 * A notification shared by the components of one build: one of them calls Notify, the others
 * react through OnChange.
 */
using System;

namespace Seldavex.Common.HardwareTools.Handlers
{
    public abstract class ActionHandlerBase
    {
        public event Action OnChange = () => { };

        public void Notify() => OnChange();
    }
}
