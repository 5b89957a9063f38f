/*
 * Declares which concrete class stands behind each audiometer-core interface. GetSingleTypes
 * yields three mappings for the calibration setup, the custom free-field standard and the
 * settings, and GetMultiTypes yields seven for the measurement classes; both are enumerated lazily
 * on every call.
 */
using System.Collections.Generic;
using ZALNERO.Common.AudiometerCore.Audiometer2;
using ZALNERO.Common.AudiometerCore.Calibration;
using ZALNERO.Common.CommonTools;
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.GeneralHardware.Audiometer.Calibration;
using ZALNERO.Common.GeneralHardware.HardwareCalibration;
using IInputCalibration = ZALNERO.Common.GeneralHardware.Audiometer.Calibration.IInputCalibration;

namespace ZALNERO.Common.AudiometerCore
{
    public class AudTypeMap : ITypeMaps
    {
        public IEnumerable<TypeMap> GetSingleTypes()
        {
            yield return TypeMap.Create<ICalibrationSetup, CalibrationSetup>();
            yield return TypeMap.Create<ICustomStandard, CustomFreeFieldStandard>();
            yield return TypeMap.Create<IAudiometerSettings, AudiometerSettings>();
        }

        /// <summary>
        /// The list includes IAttenuatorTest, for which the factory's CreateMeasurement has no
        /// branch.
        /// </summary>
        public IEnumerable<TypeMap> GetMultiTypes()
        {
            yield return TypeMap.Create<IAudiometer, Audiometer>();
            yield return TypeMap.Create<IAudiometer2, Audiometer2.Audiometer2>();
            yield return TypeMap.Create<IAudiometerCalibration, AudiometerCalibration>();
            yield return TypeMap.Create<ICustomMaximum, CustomMaximumSetup>();
            yield return TypeMap.Create<IInputCalibration, InputCalibration>();
            yield return TypeMap.Create<IDirectControl, DirectControl>();
            yield return TypeMap.Create<IAttenuatorTest, AttenuatorTest>();
        }
    }
}
