using System;
using DRATELIO.Common.TestData.Enums;

namespace DRATELIO.Common.TestData.Interface
{
    public interface IMeasurements
    {
        /// <summary>
        /// Creation date of the measurements
        /// </summary>
        DateTimeOffset CreateDate { get; set; }

        /// <summary>
        /// Returns the effective earside of measurement (which can be other then primary).
        /// </summary>
        EarSide EarSide { get; }

        /// <summary>
        /// Some device do support the non standard behavior to interchange left and right ears.
        /// If such a value is not applicable this property is null.
        /// </summary>
        bool? ShowsEarSidesInterchanged { get; }

        /// <summary>
        /// Determines if there is data for the specified measurement type T for the primary ear side.
        /// </summary>
        /// <typeparam name="T">The measurement type.</typeparam>
        /// <returns>Returns <c>true</c> if there is data, otherwise <c>false</c>."/></returns>
        bool HasData<T>() where T : IMeasurements;

        /// <summary> 
        /// Determines if there is data for the specified measurement type T and ear side.
        /// </summary> 
        /// <typeparam name="T">The measurement type.</typeparam> 
        /// <param name="earSide">The ear side.</param>
        /// <returns>Returns <c>true</c> if there is data, otherwise <c>false</c>."/></returns>
        bool HasData<T>(EarSide earSide) where T : IMeasurements;

        /// <summary>
        /// Updates the measurement data from another instance taking into account that
        /// for some device the ear sides may not be interchanged in the measurement data.
        /// </summary>
        /// <param name="measurements">The instance to merge.</param>
        void Merge(IMeasurements measurements);

        /// <summary>
        /// Updates the measurements from "persistent" device configuration data.
        /// </summary>
        /// <param name="deviceConfiguration">A device specific configuration object.</param>
        void UpdateFrom(IDeviceConfiguration deviceConfiguration);
    }
}
