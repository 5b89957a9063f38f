/*
 * Turns each tone decay point of the session into one ToneDecay audiometry with its result, base
 * level, increment and the durations the tone was heard. GetTestData wraps them in a record dated
 * with the session start, or returns the factory's null result when the session has no points. The
 * settings can be replaced later through Update.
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
    public class ToneDecayDataConverter
    {
        private readonly PA.InterfaceTypes.Session m_deviceSession;
        private PA.ISettings m_deviceSettings;
        private readonly PA.InterfaceTypes.DeviceInformationModel m_deviceInformationModel;

        public ToneDecayDataConverter(PA.InterfaceTypes.Session session, PA.ISettings settings, PA.InterfaceTypes.DeviceInformationModel deviceInformationModel)
        {
            m_deviceSession = session ?? throw new ArgumentNullException();
            m_deviceSettings = settings ?? throw new ArgumentNullException();
            m_deviceInformationModel = deviceInformationModel ?? throw new ArgumentNullException();
        }

        public IEnumerable<PA.InterfaceTypes.ToneDecayMeasurementPoint> AudiometryPoints => m_deviceSession.ToneDecayMeasurementPoints;

        public int AudiometryPointCount => AudiometryPoints.Count();

        internal void Update(PA.ISettings settings)
        {
            m_deviceSettings = settings ?? throw new ArgumentNullException();
        }

        public ITestData GetTestData(TDDev.DeviceInformation deviceInformation)
        {
            TD.Audiometry.ToneDecay[] toneDecayMeasurements = AudiometryPoints.Select(ToToneDecay).ToArray();
            if (!toneDecayMeasurements.Any())
                return TestDataFactory.GetNull();

            TestDataBuilder<IAudiometryMeasurements> testDataBuilder =
                new TestDataBuilder<IAudiometryMeasurements>(t => t.GetName(), MessageLogger.Instance);
            testDataBuilder.CreateNewTestData(m_deviceSession.StartDate);
            testDataBuilder.AddDeviceInformation(deviceInformation);
            testDataBuilder.AddToneDecayAudiometryItems(toneDecayMeasurements);
            return testDataBuilder.GetTestData();
        }

        private TD.Audiometry.ToneDecay ToToneDecay(PA.InterfaceTypes.ToneDecayMeasurementPoint point) => new TD.Audiometry.ToneDecay
        {
            EarSide = point.ResultEarSide.ToEarSide(),
            ConductionTypes = point.Transducer.ToConductionType(),
            Transducer = m_deviceInformationModel.ToTransducerType(point.Transducer),
            SymbolSet = m_deviceSettings.Basic.SymbolSet.ToAudiogramSymbolSet(),
            ShowEarSidesInterchanged = m_deviceSettings.ShowsEarSidesInterchanged(),
            Result = point.ToneDecayResult == PA.InterfaceTypes.ToneDecayResult.Pass ? MeasurementStatus.Pass
                : point.ToneDecayResult == PA.InterfaceTypes.ToneDecayResult.Refer ? MeasurementStatus.Refer : MeasurementStatus.Incomplete,
            Frequency = point.Frequency,
            BaseLevel = point.BaseLevel,
            Increment = point.Increment,
            Durations = point.Durations.ToArray(),
        };
    }
}
