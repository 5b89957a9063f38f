/*
 * The device behind the audiometer core: it hands out its control interfaces by type and tells
 * when a connection to the device has been made.
 */
using System;

namespace ZALNERO.Common.HardwareControl
{
    public interface IHardwareControl
    {
        /// <summary>
        /// The control of the given type, or null when the device has none.
        /// </summary>
        T GetControlInterface<T>();

        bool Connected { get; }

        event Action<IHardwareControl> ConnectionEstablished;
    }
}
