/*
 * Base model wrapping an IGeneralHardware and raising property change notifications. Clients check
 * IsConnected, fetch one or all matching interfaces by type, create measurements, and call
 * Disconnect, alongside a Disconnecting event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ZALNERO.Common.GeneralHardware
{
    /// <summary>
    /// This interfaces is the base model class for all hardware.
    /// </summary>
    public interface IHardwareModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Exposes the underlying connection object, so callers can reach members the model does
        /// not wrap, such as Connect, DetectedHardware and ConnectionLost.
        /// </summary>
        IGeneralHardware Hardware { get; }

        /// <summary>
        /// True if the model is connected to hardware.
        /// False if the model is not connected.
        /// </summary>
        Boolean IsConnected { get; }

        /// <summary>
        /// This is hardware model's id. It is the same as the serial number of the instrument.
        /// </summary>
        Int64 Id { get; }

        /// <summary>
        /// Closes all connections to the hardware.
        /// </summary>
        void Disconnect();

        /// <summary>
        /// Gets an interface belonging to the model of a certain type. If no interface is found, null is returned.
        /// </summary>
        /// <typeparam name="T">The interface type to get.</typeparam>
        /// <returns>An instance of the specified interface. If no interface exists for <see cref="T"/> null is returned.</returns>
        T GetInterface<T>();

        /// <summary>
        /// Gets all interfaces belonging to the hardware. This will only return interfaces that can convert to <see cref="T"/>.
        /// </summary>
        /// <typeparam name="T">The interface type to get. This will return all interfaces derived from T.</typeparam>
        /// <returns>A collection of interfaces. If no interfaces exist for <see cref="T"/> null is returned.</returns>
        IEnumerable<T> GetAllInterfaces<T>();

        /// <summary>
        /// This will create a measurement object for a certain type on the measurement group.
        /// </summary>
        T CreateMeasurement<T>();

        /// <summary>
        /// Parameterless, so a handler learns nothing from the event itself about the disconnect.
        /// </summary>
        event Action Disconnecting;
    }
}
