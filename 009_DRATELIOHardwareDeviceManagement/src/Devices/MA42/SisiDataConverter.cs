/*
 * Groups the session's SISI points by result ear and transducer and turns each group into one Sisi
 * audiometry with a result per point. GetTestData wraps them in a record dated with the session
 * start, or returns the factory's null result when the session has no points. The settings can be
 * replaced later through Update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRATELIO.Common.TestData.Class;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.SybeNo.Class;
using DRATELIO.ViewModelsLib.Class;

using PA = Dratelio.Paris;
using TD = DRATELIO.Common.TestData;
using TDDev = DRATELIO.Common.TestData.Device;

namespace DRATELIO.Hardware.DeviceManagement.Devices.MA42
{
    public class SisiDataConverter
    {
        private readonly PA.InterfaceTypes.Session m_deviceSession;
        private PA.ISettings m_deviceSettings;
        private readonly PA.InterfaceTypes.DeviceInformationModel m_deviceInformationModel;

        public SisiDataConverter(PA.InterfaceTypes.Session session, PA.ISettings settings, PA.InterfaceTypes.DeviceInformationModel deviceInformationModel)
        {
            m_deviceSession = session ?? throw new ArgumentNullException();
            m_deviceSettings = settings ?? throw new ArgumentNullException();
            m_deviceInformationModel = deviceInformationModel ?? throw new ArgumentNullException();
        }

        public IEnumerable<PA.InterfaceTypes.SisiMeasurementPoint> AudiometryPoints => m_deviceSession.SisiMeasurementPoints;

        public int AudiometryPointCount => AudiometryPoints.Count();

        internal void Update(PA.ISettings settings)
        {
            m_deviceSettings = settings ?? throw new ArgumentNullException();
        }

        public ITestData GetTestData(TDDev.DeviceInformation deviceInformation)
        {
            TD.Audiometry.Sisi[] sisiMeasurements = GetSisiMeasurements().ToArray();
            if (!sisiMeasurements.Any())
                return TestDataFactory.GetNull();

            TestDataBuilder<IAudiometryMeasurements> testDataBuilder =
                new TestDataBuilder<IAudiometryMeasurements>(t => t.GetName(), MessageLogger.Instance);
            testDataBuilder.CreateNewTestData(m_deviceSession.StartDate);
            testDataBuilder.AddDeviceInformation(deviceInformation);
            testDataBuilder.AddSisiAudiometryItems(sisiMeasurements);
            return testDataBuilder.GetTestData();
        }

        private IEnumerable<TD.Audiometry.Sisi> GetSisiMeasurements()
        {
            foreach (var measurement in AudiometryPoints.GroupBy(x => (x.ResultEarSide.Value, x.Transducer.Value)))
            {
                var first = measurement.First();
                yield return new TD.Audiometry.Sisi
                {
                    EarSide = first.ResultEarSide.ToEarSide(),
                    ConductionTypes = first.Transducer.ToConductionType(),
                    Transducer = m_deviceInformationModel.ToTransducerType(first.Transducer),
                    SymbolSet = m_deviceSettings.Basic.SymbolSet.ToAudiogramSymbolSet(),
                    ShowEarSidesInterchanged = m_deviceSettings.ShowsEarSidesInterchanged(),
                    Results = measurement.Select(point => new TD.Audiometry.Result
                    {
                        Frequency = point.Frequency,
                        Intensity = point.Level,
                        Percentage = point.Percentage,
                        GivenCount = point.GivenCount,
                        RecognizedCount = point.RecognizedCount,
                    }).ToArray(),
                };
            }
        }
    }
}
