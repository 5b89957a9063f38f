/*
 * Turns the audiometer's sessions into audiometry test data: one record per session, dated with the
 * session, holding one manual tone audiometry per ear and conduction found in the session's
 * thresholds. The display settings of the device (symbol set, display mode, interchanged ear sides)
 * are stamped on every audiometry; without settings the test-data defaults stay.
 */
using System.Collections.Generic;
using System.Linq;
using Dratelio.Platform.Mars.Enum;
using Dratelio.Platform.Mars.Interfaces;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Class;
using DRATELIO.Common.TestData.Device;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.SybeNo.Class;
using DRATELIO.ViewModelsLib.Class;

namespace DRATELIO.Hardware.DeviceManagement.Devices.MA28
{
    internal static class DataConverter
    {
        /// <summary>
        /// A null session list gives an empty result; Select is lazy, so every enumeration converts
        /// the sessions again and builds new records.
        /// </summary>
        internal static IEnumerable<ITestData> Convert(IEnumerable<ISession> sessions, ISettings settings, DeviceInformation deviceInformation) =>
            (sessions ?? Enumerable.Empty<ISession>()).Select(session => Convert(session, settings, deviceInformation));

        internal static ITestData Convert(ISession session, ISettings settings, DeviceInformation deviceInformation)
        {
            var builder = new TestDataBuilder<IAudiometryMeasurements>(testData => testData.GetName(), MessageLogger.Instance);
            // The record is dated with the session's Date, and every session in the list shares
            // one settings object and one device information.
            builder.CreateNewTestData(session.Date);
            builder.AddDeviceInformation(deviceInformation);
            // ToArray runs the lazy iterator here, so the builder receives all of the tones at
            // once.
            builder.AddToneAudiometryItems(CreateToneMeasurements(session, settings).ToArray());
            return builder.GetTestData();
        }

        private static IEnumerable<Tone> CreateToneMeasurements(ISession session, ISettings settings)
        {
            // The thresholds are grouped by the pair of ear and conduction; for example, Left/Air
            // at 1000 and 500 Hz plus Left/Bone at 1000 Hz give two tones, and the air tone lists
            // 500 Hz before 1000 Hz.
            foreach (var measurement in session.Thresholds.GroupBy(t => (t.Ear, t.Conduction)))
            {
                // Every conduction other than Bone becomes AC, and every ear other than Left
                // becomes Right.
                var tone = new Tone
                {
                    ConductionTypes = measurement.Key.Conduction == Conduction.Bone ? ConductionTypes.BC : ConductionTypes.AC,
                    EarSide = measurement.Key.Ear == Ear.Left ? EarSide.Left : EarSide.Right,
                    MeasurementType = SubMeasurementTypesEnum.HL,
                    ThresholdMethod = ThresholdMethodEnum.Manual,
                    Thresholds = measurement.OrderBy(t => t.Frequency).Select(t => new Threshold
                    {
                        Frequency = t.Frequency,
                        Intensity = t.Level,
                        IntensityMasked = t.MaskingLevel,
                        SignalType = InputTypesEnum.Pt,
                        Status = t.IsResponse ? ToneAudiometryStatus.Response : ToneAudiometryStatus.NoResponse,
                    }).ToArray(),
                };

                // The same settings values are written onto each tone of the session.
                if (settings != null)
                {
                    tone.SymbolSet = settings.SymbolSet.ToAudiogramSymbolSet();
                    tone.DisplayType = settings.DisplayMode.ToDisplayType();
                    tone.ShowEarSidesInterchanged = settings.IsEarSideInterchanged;
                }

                // Tones are produced one at a time as they are enumerated, in the order in which
                // each ear/conduction pair first appears in the thresholds.
                yield return tone;
            }
        }
    }
}
