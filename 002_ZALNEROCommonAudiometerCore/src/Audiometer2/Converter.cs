/*
 * Maps the application filter enum to the hardware filter enum for the three single filters. Any
 * other value, such as the combined HpAndLpFilters, throws ArgumentOutOfRangeException, so a
 * combined setting must be split first, for example through FilterTypes.
 */
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.HardwareControl.Audiometer;
using System;
using ApplicationOutputTransducers = ZALNERO.Common.GeneralHardware.Audiometer.OutputTransducer;
using HardwareFilterType = ZALNERO.Common.HardwareControl.Audiometer.FilterType;
using AudiometerFilterType = ZALNERO.Common.GeneralHardware.Audiometer.FilterType;


namespace ZALNERO.Common.AudiometerCore.Audiometer2
{
    /// <summary>
    /// Converter that holds some static method to convert from the application
    /// classes to the hardware Audiometer related classes
    /// </summary>
    internal static class Converter
    {
        /// <summary>
        /// Converts from Application <see cref="AudiometerFilterType"/> to
        /// Hardware <see cref="HardwareFilterType"/>.
        /// </summary>
        /// <param name="filterType">The application filter type.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentOutOfRangeException">Exception when received
        /// and unmatched Filter Type.</exception>
        public static HardwareFilterType ConvertFilter(AudiometerFilterType filterType)
        {
            // One explicit case per value means the mapping does not depend on the two enums
            // sharing numeric values.
            switch (filterType)
            {
                case AudiometerFilterType.NoFilter:
                    return HardwareFilterType.NoFilter;
                case AudiometerFilterType.HpFilter:
                    return HardwareFilterType.HpFilter;
                case AudiometerFilterType.LpFilter:
                    return HardwareFilterType.LpFilter;
                default:
                    throw new ArgumentOutOfRangeException("filterType");
            }
        }
    }
}
