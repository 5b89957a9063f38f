/*
 * Groups the session's Langenbeck points (tone thresholds in noise) by result ear and transducer and
 * turns each group into one Langenbeck audiometry, a threshold per point with the noise level as its
 * masking level. GetTestData adds the pure-tone averages, when there are any, to a record dated with
 * the session start; without points it returns the factory's null result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRATELIO.Common.TestData.Class;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.SybeNo.Class;
using DRATELIO.ViewModelsLib.Class;

using PA = Dratelio.Paris;
using TD = DRATELIO.Common.TestData;
using TDDev = DRATELIO.Common.TestData.Device;

namespace DRATELIO.Hardware.DeviceManagement.Devices.MA42
{
    public class LangenbeckDataConverter
    {
        private readonly PA.InterfaceTypes.Session m_deviceSession;
        private PA.ISettings m_deviceSettings;
        private readonly PA.InterfaceTypes.DeviceInformationModel m_deviceInformationModel;

        public LangenbeckDataConverter(PA.InterfaceTypes.Session session, PA.ISettings settings, PA.InterfaceTypes.DeviceInformationModel deviceInformationModel)
        {
            m_deviceSession = session ?? throw new ArgumentNullException();
            m_deviceSettings = settings ?? throw new ArgumentNullException();
            m_deviceInformationModel = deviceInformationModel ?? throw new ArgumentNullException();
        }

        public IEnumerable<PA.InterfaceTypes.LangenbeckMeasurementPoint> AudiometryPoints => m_deviceSession.LangenbeckMeasurementPoints;

        public int AudiometryPointCount => AudiometryPoints.Count();

        internal void Update(PA.ISettings settings)
        {
            m_deviceSettings = settings ?? throw new ArgumentNullException();
        }

        public ITestData GetTestData(TDDev.DeviceInformation deviceInformation, TD.Audiometry.PureToneAverages pureToneAverages)
        {
            TD.Audiometry.Langenbeck[] langenbeckMeasurements = GetLangenbeckMeasurements().ToArray();
            if (!langenbeckMeasurements.Any())
                return TestDataFactory.GetNull();

            TestDataBuilder<IAudiometryMeasurements> testDataBuilder =
                new TestDataBuilder<IAudiometryMeasurements>(t => t.GetName(), MessageLogger.Instance);
            testDataBuilder.CreateNewTestData(m_deviceSession.StartDate);
            testDataBuilder.AddDeviceInformation(deviceInformation);
            testDataBuilder.AddLangenbeckAudiometryItems(langenbeckMeasurements);
            if (pureToneAverages?.HasAnyData ?? false)
            {
                testDataBuilder.AddPureToneAverages(pureToneAverages.Copy());
            }
            return testDataBuilder.GetTestData();
        }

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
