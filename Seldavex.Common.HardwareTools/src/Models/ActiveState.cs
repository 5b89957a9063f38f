/*
 * Whether a measurement is active, shared by its parts: Changed reports every change, Activated
 * only the change to active.
 */
using System;

namespace Seldavex.Common.HardwareTools.Models
{
    public class ActiveState
    {
        private bool isActive;

        public event Action<bool> Changed = _ => { };

        public event Action Activated = () => { };

        public bool IsActive
        {
            get => isActive;
            set
            {
                if (isActive == value) return;
                isActive = value;
                Changed(value);
                if (value)
                    Activated();
            }
        }
    }
}
