/*
 * Static helpers for the test-data generator. They map device and transducer enum values to
 * capabilities, conduction categories and a filled-in device description, mark frequency view
 * models, check providers against a set, and turn a step function into an integer sequence. The
 * methods are stateless; the only outside state read is the general settings used for serial
 * numbers. Capability checks are hard-coded comparisons against specific enum members.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRATELIO.Common.TestData.Device;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Settings.AllUsers.Categories;
using DRATELIO.Settings.Class;
using DRATELIO.Simulation.TestDataGenerator.ViewModels;
using DRATELIO.Simulation.TestDataGenerator.ViewModels.Provider;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.ViewModelsLib.Class;

namespace DRATELIO.Simulation.TestDataGenerator.Class
{
    public static class Extensions
    {
        /// <summary>
        /// Compares runtime types exactly, so only an instance of the very same class counts;
        /// derived or base classes do not match, and an empty set gives false.
        /// </summary>
        public static bool IsActive(this TestViewModelProvider source, IEnumerable<TestViewModelProvider> providers)
        {
            return providers.Any(vp => vp.GetType() == source.GetType());
        }

        /// <summary>
        /// Only ever sets IsChecked to true and never clears it, so callers wanting an exact
        /// selection must clear checks first. Frequencies with no matching view model are skipped,
        /// and with duplicates only the first match is checked.
        /// </summary>
        public static void UpdateAvailableFrequencies(this ICollection<FrequencyViewModel> collection, IEnumerable<int> audiometryFrequencies)
        {
            foreach (var freq in audiometryFrequencies)
            {
                var viewModel = collection.FirstOrDefault(p => p.Frequency == freq);

                if (viewModel != null)
                {
                    viewModel.IsChecked = true;
                }
            }
        }

        /// <summary>
        /// Both checks return true for a single device member only.
        /// </summary>
        public static bool SupportsHighFrequencies(this DeviceEnum device)
        {
            return DeviceEnum.Auritec == device;
        }
        public static bool SupportsSoundFieldMeasurements(this DeviceEnum device)
        {
            return DeviceEnum.Auritec == device;
        }
        /// <summary>
        /// Groups every side and variant of a transducer family into one category, so
        /// AirConductionRightTrbPd gives AirConduction and MaskingBcLeft gives Masking.
        /// </summary>
        public static ConductionTypes ToConductionType(this TransducerType transducer)
        {
            switch (transducer)
            {
                case TransducerType.AirConductionLeft:
                case TransducerType.AirConductionRight:
                case TransducerType.AirConductionLeftStudy:
                case TransducerType.AirConductionRightStudy:
                case TransducerType.AirConductionLeftStsb:
                case TransducerType.AirConductionRightStsb:
                case TransducerType.AirConductionLeftTemporaryReferenceTone:
                case TransducerType.AirConductionRightTemporaryReferenceTone:
                case TransducerType.AirConductionLeftTrbLf:
                case TransducerType.AirConductionRightTrbLf:
                case TransducerType.AirConductionLeftTrbNf:
                case TransducerType.AirConductionRightTrbNf:
                case TransducerType.AirConductionLeftTrbNfSd:
                case TransducerType.AirConductionRightTrbNfSd:
                case TransducerType.AirConductionLeftTrbPd:
                case TransducerType.AirConductionRightTrbPd:
                case TransducerType.DD45:
                case TransducerType.HeadPhone:
                    return ConductionTypes.AirConduction;

                case TransducerType.BcLeft:
                case TransducerType.BcRight:
                case TransducerType.BcLeftStudy:
                case TransducerType.BcRightStudy:
                case TransducerType.BcLeftStsb:
                case TransducerType.BcRightStsb:
                case TransducerType.BcLeftTemporaryReferenceTone:
                    return ConductionTypes.BoneConduction;

                case TransducerType.SoundFieldLeft:
                case TransducerType.SoundFieldRight:
                case TransducerType.SoundFieldLeftStsb:
                    return ConductionTypes.FieldConduction;

                case TransducerType.MaskingAirConductionLeft:
                case TransducerType.MaskingAirConductionRight:
                case TransducerType.MaskingBcLeft:
                case TransducerType.MaskingBcRight:
                case TransducerType.MaskingSoundFieldLeft:
                case TransducerType.MaskingSoundFieldRight:
                case TransducerType.MaskingAirConductionLeftStudy:
                case TransducerType.MaskingAirConductionRightStudy:
                    return ConductionTypes.Masking;

                // Any transducer value not listed above falls to Other.
                default:
                    return ConductionTypes.Other;
            }
        }

        /// <summary>
        /// The id, display name and serial number depend on the device; the rest are fixed test
        /// constants or device-derived flags. Settings must be loadable here, and LastCalibration
        /// takes the current time, so two calls differ.
        /// </summary>
        public static DeviceInformation GetDeviceInformation(this DeviceEnum device)
        {
            // Bone-conduction and masking support is true except for four devices; aided,
            // binaural, high-frequency, sub-measurement and sound-field flags and both calibration
            // standards are set for one device only, the others getting false or null.
            var info = new DeviceInformation
            {
                Id = device,
                DisplayName = device.DisplayName(),
                IsAudiometryBcAndMaskingSupported = DeviceEnum.Piccolo != device &&
                                                    DeviceEnum.PiccoloMono != device &&
                                                    DeviceEnum.Amisys != device &&
                                                    DeviceEnum.AmisysPostaurExt != device,
                IsAudiometryAidedSupported = DeviceEnum.Auritec == device,
                IsAudiometryBinauralSupported = DeviceEnum.Auritec == device,
                IsHighFrequencySupported = DeviceEnum.Auritec == device,
                SerialNumber = SettingsManager.Get<GeneralSettings>().DeviceInfoItems.GetSerialNumber(device),

                FirmwareVersion = "1.0 - (TestDataGenerator)",
                IsPatientManagerActive = false,
                ToneCalibrationStandard = device == DeviceEnum.Auritec ? CalibrationStandard.Din6 : (CalibrationStandard?)null,
                SpeechCalibrationStandard = device == DeviceEnum.Auritec ? CalibrationStandard.Ansi3 : (CalibrationStandard?)null,
                LastCalibration = DateTime.Now,
                BoardNumber = "08154711",
                SupportsOtherSubMeasurementTypes = device == DeviceEnum.Auritec,
                IsSoundFieldSpeakerCalibrated = device == DeviceEnum.Auritec,
                VersionInformation = new VersionInformation
                {
                    JenkinsBuildNumber = "1.0",
                    MainboardRevision = "1.1",
                    MarketingVersion = "1.2",
                    PlatformVersion  = "1.3",
                    SubversionRevision = "1.3",
                },
            };

            return info;
        }

        /// <summary>
        /// Compares T to the measurement interfaces by exact type equality, so T must be the
        /// interface itself and an implementing class returns false. One device accepts both
        /// impedance and audiometry data; each other listed device accepts a single interface.
        /// </summary>
        public static bool SupportsData<T>(this DeviceEnum type)
        {
            switch (type)
            {
                case DeviceEnum.TympStar:
                    {
                        if (typeof(IImpedanceMeasurements) == typeof(T)) return true;
                        break;
                    }

                case DeviceEnum.Zodiac:
                    {
                        if (typeof(IImpedanceMeasurements) == typeof(T) || typeof(IAudiometryMeasurements) == typeof(T)) return true;
                        break;
                    }

                case DeviceEnum.Amisys:
                case DeviceEnum.AmisysPostaur:
                case DeviceEnum.AmisysPostaurExt:
                case DeviceEnum.Auritec:
                case DeviceEnum.Piccolo:
                case DeviceEnum.PiccoloMono:
                case DeviceEnum.MA_1:
                case DeviceEnum.MA_1F:
                case DeviceEnum.MA_25:
                    {
                        if (typeof(IAudiometryMeasurements) == typeof(T)) return true;
                        break;
                    }

                case DeviceEnum.Touch:
                    {
                        if (typeof(IOaeMeasurements) == typeof(T)) return true;
                        break;
                    }
                // Unlisted devices support nothing; listed devices whose check fails break out and
                // reach the final false.
                default:
                    return false;
            }

            return false;
        }

        /// <summary>
        /// Lazily yields start, step(start), step(step(start)) and so on while the value is at most
        /// end. With x =&gt; x * 2 from 125 to 8000 it yields 125, 250, 500, 1000, 2000, 4000,
        /// 8000. A step that never passes end never finishes; start above end yields nothing.
        /// </summary>
        public static IEnumerable<int> ToRange(this Func<int, int> step, int start, int end)
        {
            while (start <= end)
            {
                yield return start;

                start = step (start);
            }
        }
    }
}
