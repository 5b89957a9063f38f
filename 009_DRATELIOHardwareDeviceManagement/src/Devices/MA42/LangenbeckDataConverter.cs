/*
 * Groups the session's Langenbeck points (tone thresholds in noise) by result ear and transducer and
 * turns each group into one Langenbeck audiometry, a threshold per point with the noise level as its
 * masking level. GetTestData adds the pure-tone averages, when there are any, to a record dated with
 * the session start; without points it returns the factory's null result.
 */
using System.Collections.Generic;
using System.Linq;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Interface;

using PA = Dratelio.Paris;
using TD = DRATELIO.Common.TestData;
using TDDev = DRATELIO.Common.TestData.Device;

namespace DRATELIO.Hardware.DeviceManagement.Devices.MA42
{
    public class LangenbeckDataConverter : DataConverterBase<PA.InterfaceTypes.LangenbeckMeasurementPoint>
    {
        public LangenbeckDataConverter(PA.InterfaceTypes.Session session, PA.ISettings settings, PA.InterfaceTypes.DeviceInformationModel deviceInformationModel)
            : base(session, settings, deviceInformationModel)
        {
        }

        public override IEnumerable<PA.InterfaceTypes.LangenbeckMeasurementPoint> AudiometryPoints => m_deviceSession.LangenbeckMeasurementPoints;

        public ITestData GetTestData(TDDev.DeviceInformation deviceInformation, TD.Audiometry.PureToneAverages pureToneAverages) =>
            GetTestData(deviceInformation, GetLangenbeckMeasurements().ToArray(), (builder, items) =>
            {
                builder.AddLangenbeckAudiometryItems(items);
                if (pureToneAverages?.HasAnyData ?? false)
                {
                    builder.AddPureToneAverages(pureToneAverages.Copy());
                }
            });

        private IEnumerable<TD.Audiometry.Langenbeck> GetLangenbeckMeasurements()
        {
            foreach (var measurement in AudiometryPoints.GroupBy(x => (x.ResultEarSide.Value, x.Transducer.Value)))
            {
                var first = measurement.First();
                yield return new TD.Audiometry.Langenbeck
                {
                    EarSide = first.ResultEarSide.ToEarSide(),
                    ConductionTypes = first.Transducer.ToConductionType(),
                    Transducer = m_deviceInformationModel.ToTransducerType(first.Transducer),
                    ThresholdMethod = ThresholdMethodEnum.Manual,
                    SymbolSet = m_deviceSettings.Basic.SymbolSet.ToAudiogramSymbolSet(),
                    DisplayType = m_deviceSettings.Tone.DisplayMode.ToDisplayTypeEnum(),
                    ShowEarSidesInterchanged = m_deviceSettings.ShowsEarSidesInterchanged(),
                    Thresholds = measurement.Select(point => new TD.Audiometry.Threshold
                    {
                        Frequency = point.Frequency,
                        Intensity = point.Level,
                        IntensityMasked = point.MaskingLevel,
                        Status = point.IsPositiveResponse ? ToneAudiometryStatus.Heard : ToneAudiometryStatus.NotHeard,
                        SignalType = point.ToneSignalType.ToInputType(PA.InterfaceTypes.Signal.Tone),
                        PresentationType = point.ToneSignalType.ToPulseType(),
                    }).ToArray(),
                };
            }
        }
    }
}
