/*
 * Creates measurement objects of a requested type and exposes a Namespace string.
 */
using System;

namespace ZALNERO.Common.GeneralHardware
{
    public interface IMeasurementCreator
    {
        /// <summary>
        /// Namespace.
        /// </summary>
        String Namespace { get; }

        /// <summary>
        /// Create a new measurement object.
        /// </summary>
        T CreateMeasurement<T>();
    }
}
