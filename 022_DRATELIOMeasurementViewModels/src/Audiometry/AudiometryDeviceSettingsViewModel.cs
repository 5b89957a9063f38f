/*
 * Adds audiometry rules on top of the general device settings: which symbol set and bone line
 * style to draw, which settings are tracked, and whether a frequency can be offered. Each answer
 * comes first from the audiometry measurements in MeasurementModel, when present. Otherwise it
 * falls back to other settings or to the built-in default frequency lists.
 */
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Settings.AllUsers.Categories;
using DRATELIO.ViewModelsLib.Class;
using System;
using System.Collections.Generic;
using System.Linq;


namespace DRATELIO.MeasurementViewModels.Audiometry
{
    public class AudiometryDeviceSettingsViewModel : DeviceSettingsViewModel
    {
        #region Constructors

        public AudiometryDeviceSettingsViewModel(DeviceSettingsViewModel deviceSettingsViewModel) :
            base(deviceSettingsViewModel)
        {
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// A new array is built on every access, so a caller that changes it affects no one else.
        /// </summary>
        public static int[] DefaultFrequencies => new[] { 125, 250, 500, 750, 1000, 1500, 2000, 3000, 4000, 6000, 8000 };
        public static int[] DefaultHighFrequencies => new[] { 9000, 10000, 11200, 12500, 14000, 16000 };

        /// <summary>
        /// Fallback order is the measurement's own symbol set, then PropertiesModel, then the
        /// general settings. A stored measurement therefore keeps its symbols whatever the current
        /// settings say.
        /// </summary>
        public AudiogramSymbolSetEnum SymbolSet => MeasurementModel?.Get<Common.TestData.Interface.IAudiometryMeasurements>()?.SymbolSet ?? PropertiesModel?.AudiogramSymbolSet ?? SettingsManager.Get<GeneralSettings>().AudiogramSymbolSet;
        public BCLineStyleEnum BoneLineStyle => MeasurementModel?.Get<Common.TestData.Interface.IAudiometryMeasurements>()?.BoneLineStyle ?? BCLineStyleEnum.Dotted;
        /// <summary>
        /// Values are produced lazily on each enumeration, so they reflect the state at read time.
        /// Missing device information counts as no high-frequency support.
        /// </summary>
        public override IEnumerable<Tuple<string, string>> TrackedProperties
        {
            get
            {
                yield return new Tuple<string, string>("ShowEarSidesInterchanged", ShowEarSidesInterchanged.ToString());
                yield return new Tuple<string, string>("ViewMode", ViewMode.ToString());
                yield return new Tuple<string, string>("SymbolSet", SymbolSet.ToString());
                yield return new Tuple<string, string>("IsHighFrequencySupported", (MeasurementModel?.DeviceInformation?.IsHighFrequencySupported ?? false).ToString());
            }
        }

        #endregion

        #region Methods

        public bool IsFrequencyAvailable(int frequency, bool supportsHighFrequencies, ConductionTypes conductionType,
            ThresholdMethodEnum thresholdMethod)
        {
            // Tone audiometries are used whenever that list is non-null, even if it is empty; only
            // a null list falls back to the Langenbeck audiometries.
            var audiometry = MeasurementModel?.Get<Common.TestData.Interface.IAudiometryMeasurements>()?.ToneAudiometries ?? MeasurementModel?.Get<Common.TestData.Interface.IAudiometryMeasurements>()?.LangenbeckAudiometries;
            var tone = audiometry?.FirstOrDefault(t => t.ConductionTypes == conductionType);

            // Example: 9000 with supportsHighFrequencies false is not in the list, so
            // isHardcodedFrequency is false.
            var frequencies = supportsHighFrequencies ? DefaultFrequencies.Concat(DefaultHighFrequencies) : DefaultFrequencies;

            var isHardcodedFrequency = frequencies.Contains(frequency);

            switch (thresholdMethod)
            {
                case ThresholdMethodEnum.Normal:
                case ThresholdMethodEnum.SecondaryManual:
                    switch (conductionType)
                    {
                        case ConductionTypes.CptPrimary:
                        case ConductionTypes.CptConfirmation:
                        case ConductionTypes.AC:
                            // A matching tone entry with its own frequency list overrides the
                            // defaults. If that list lacks 1000, the result is false even though
                            // 1000 is a default frequency.
                            return tone?.AvailableAirFrequencies?.Contains(frequency) ?? isHardcodedFrequency;
                        case ConductionTypes.BonePrimary:
                        case ConductionTypes.BC:
                            return tone?.AvailableBoneFrequencies?.Contains(frequency) ?? isHardcodedFrequency;
                        case ConductionTypes.BoneMasking:
                            return isHardcodedFrequency;
                        case ConductionTypes.MaskingCompleted:
                        case ConductionTypes.IP:
                        case ConductionTypes.FF:
                        case ConductionTypes.None:
                        case ConductionTypes.TEN:
                            return isHardcodedFrequency;
                    }
                    break;
                case ThresholdMethodEnum.Hughson:
                    return tone?.AvailableHwFrequencies?.Contains(frequency) ?? isHardcodedFrequency;
            }

            // Reached for threshold methods other than the three handled. It is also reached for
            // conduction types not listed under Normal or SecondaryManual, which break out of the
            // inner switch.
            throw new ArgumentOutOfRangeException();
        }

        public bool IsSisiFrequencyAvailable(int frequency)
        {
            // Only the first SISI audiometry's air frequencies are consulted; without one, the
            // standard default list decides.
            return MeasurementModel?.Get<Common.TestData.Interface.IAudiometryMeasurements>()?.SisiAudiometries?.FirstOrDefault()?.AvailableAirFrequencies?.Contains(frequency) ?? DefaultFrequencies.Contains(frequency);
        }

        #endregion
    }
}
