/*
 * Turns the device's measurement records into one shared test-data object. Convert uses only the
 * first record, stamps new test data with the current time and the given device information, and
 * adds one tone item for each non-speech measurement. CreateToneMeasurements maps each measurement
 * through the enum conversions, CreateThresholds builds its threshold points, and
 * CreateAvailableAirFrequencies keeps only the frequencies switched on. All three sequences are
 * lazy until ToArray is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Device;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.Hardware.DeviceManagement.Class;
using DRATELIO.Hardware.Pilot.Common;
using DRATELIO.Hardware.Pilot.Common.Audiometry;
using DRATELIO.Hardware.Pilot.Common.Enums;
using DRATELIO.Hardware.Pilot.Common.Settings;
using DRATELIO.SybeNo.Class;
using DRATELIO.ViewModelsLib.Class;

namespace DRATELIO.Hardware.DeviceManagement.Devices.PilotTest
{
    public class DataConverter
    {
        internal static ITestData Convert(IEnumerable<Pilot.Common.Pilot> measurements, DeviceInformation deviceInformation)
        {
            // Only the first record is used and any later ones are ignored. An empty sequence
            // gives null, which the caller logs as empty measurements.
            var measurement = measurements.FirstOrDefault();
            if (measurement is null)
            {
                return null;
            }

            var builder = new Common.TestData.Class.TestDataBuilder<IAudiometryMeasurements>(testData => testData.GetName(), MessageLogger.Instance);
            builder.CreateNewTestData(DateTime.Now);
            builder.AddDeviceInformation(deviceInformation);
            // ToArray runs the lazy iterator here, so every tone exists before the test data is
            // read back.
            builder.AddToneAudiometryItems(CreateToneMeasurements(measurement).ToArray());
            return builder.GetTestData();
        }

        public static IEnumerable<Tone> CreateToneMeasurements(Pilot.Common.Pilot pilot)
        {
            foreach (var measurement in pilot.Measurements.Measurement)
            {
                // Speech results produce no tone, so a record holding only speech measurements
                // gives an empty tone array.
                if (measurement.MeasurementType == MeasurementTypesEnum.PilotSpeech)
                {
                    continue;
                }

                yield return new Tone
                {
                    ConductionTypes = ConductionTypes.AC,
                    MeasurementType = measurement.MeasurementType.ToTestDataSubMeasurementTypes(),
                    EarSide = measurement.Earside.ToTestDataEarSide(),
                    ThresholdMethod = ThresholdMethodEnum.Automatic,
                    AvailableAirFrequencies = CreateAvailableAirFrequencies(pilot.DeviceInfo.Settings.Tone.Frequencies).ToArray(),
                    DisplayType = pilot.DeviceInfo.Settings.Tone.AudDisplayMode.ToTestDataDisplayType(),
                    SymbolSet = AudiogramSymbolSetEnum.Semi,
                    Transducer = measurement?.Thresholds?.Threshold?.FirstOrDefault()?.Transducer.ToTestDataTransducerType() ?? default,
                    Thresholds = CreateThresholds(measurement.Thresholds, measurement.Presentation).ToArray(),
                    ShowEarSidesInterchanged = true,
                };
            }
        }

        private static IEnumerable<Threshold> CreateThresholds(Thresholds thresholds, PresentationTypeEnum presentationType)
        {
            // The null check has to happen inside the iterator, so nothing is yielded and the
            // caller's ToArray gives an empty array.
            if (thresholds == null)
            {
                yield break;
            }

            foreach (var thresh in thresholds.Threshold)
            {
                // All points of one measurement share its presentation type and are marked as
                // pure-tone signals.
                yield return new Threshold
                {
                    Frequency = thresh.Frequency,
                    Intensity = thresh.Intensity,
                    PresentationType = presentationType.ToTestDataPresentationType(),
                    SignalType = InputTypesEnum.Pt,
                    Status = thresh.Status.ToTestDataToneAudiometryStatus()
                };
            }
        }

        internal static IEnumerable<int> CreateAvailableAirFrequencies(Frequencies frequencies)
        {
            // Where runs before Select, so a frequency switched off never reaches the result.
            return frequencies.Frequency.Where(frequency => frequency.Text == SwitchEnum.On).Select(frequency => frequency.Value);
        }
    }
}
