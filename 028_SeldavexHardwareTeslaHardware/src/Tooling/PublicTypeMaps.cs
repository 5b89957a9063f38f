/*
 * Lists the interfaces the driver hands out through GetInterface and CreateMeasurement, each bound
 * to its implementation. The single-type list holds calibration information, version info, the
 * calibration manager, the audiometer standard, the device serial number and the ambient noise
 * monitor. The multi-type list holds the audiometer factory, audiometer and microphone
 * calibration, the attenuator tests and calibration setup.
 */
using System.Collections.Generic;
using Seldavex.Common.DependencyInjectionTools;
using Seldavex.Hardware.TeslaHardware.Audiometer;
using Seldavex.Hardware.TeslaHardware.Auxillary;
using Seldavex.Hardware.TeslaHardware.Calibration;
using Seldavex.Hardware.TeslaHardware.Calibration.ValueHandlers;
using ZALNERO.Common.AudiometerCore.Calibration;
using ZALNERO.Common.CommonTools;
using ZALNERO.Common.GeneralHardware;
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.GeneralHardware.Audiometer.Calibration;
using ZALNERO.Common.GeneralHardware.Auxiliary;
using ZALNERO.Common.GeneralHardware.HardwareCalibration;
using ZALNERO.Common.GeneralHardware.SoundRoom;
using ZALNERO.Common.GeneralHardware.HitRem.Calibration;


namespace Seldavex.Hardware.TeslaHardware.Tooling
{
    internal class PublicTypeMaps : ITypeMaps
    {
        #region ITypeMaps

        public IEnumerable<TypeMap> GetSingleTypes()
        {
            yield return TypeMap.Create<ICalibrationInformation, CalibrationInformation>();
            yield return TypeMap.Create<IVersionInfo, VersionInfo>();
            yield return TypeMap.Create<ICalibrationManager, CalibrationManager>();
            yield return TypeMap.Create<IAudiometerStandard, TeslaAudiometerStandard>();

            yield return TypeMap.Create<IDeviceSerialNumber, DeviceSerialNumber>();
            yield return TypeMap.Create<IAmbientNoiseMonitor, AmbientNoiseMonitor>(); ;
        }

        public IEnumerable<TypeMap> GetMultiTypes()
        {
            // Callers obtain audiometers through this factory interface, which is bound to the
            // one-channel implementation.
            yield return TypeMap.Create<IFactory<IAudiometer2>, OneChannelAudiometer2Factory>();
            yield return TypeMap.Create<IAudiometerCalibration, AudiometerCalibration>();
            yield return TypeMap.Create<IMicrophoneCalibration, MicrophoneCalibration>();
            yield return TypeMap.Create<IAttenuatorTest, SingleChannelAttenuatorTest>();
            // OutputAttenuatorTest is registered under its own type, so callers must ask for the
            // concrete class.
            yield return TypeMap.Create<OutputAttenuatorTest>();

            yield return TypeMap.Create<ICalibrationSetup, CalibrationSetup>();
        }

        #endregion
    }
}
