/*
 * Turns each QuickSIN point of the session into one QuickSin audiometry, described by its primary
 * channel: ear (binaural when presented to both), transducer, level and signal. QuickSIN results
 * carry no display settings, so the converter needs none. GetTestData wraps them in a record dated
 * with the session start, or returns the factory's null result when the session has no points.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dratelio.Common.Communication;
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
    public class QuickSinDataConverter
    {
        private readonly PA.InterfaceTypes.Session m_deviceSession;
        private readonly PA.InterfaceTypes.DeviceInformationModel m_deviceInformationModel;

        public QuickSinDataConverter(PA.InterfaceTypes.Session session, PA.InterfaceTypes.DeviceInformationModel deviceInformationModel)
        {
            m_deviceSession = session ?? throw new ArgumentNullException();
            m_deviceInformationModel = deviceInformationModel ?? throw new ArgumentNullException();
        }

        public IEnumerable<PA.InterfaceTypes.QuickSinMeasurementPoint> AudiometryPoints => m_deviceSession.QuickSinMeasurementPoints;

        public int AudiometryPointCount => AudiometryPoints.Count();

        public ITestData GetTestData(TDDev.DeviceInformation deviceInformation)
        {
            TD.Audiometry.QuickSin[] quickSinMeasurements = AudiometryPoints.Select(ToQuickSin).ToArray();
            if (!quickSinMeasurements.Any())
                return TestDataFactory.GetNull();

            TestDataBuilder<IAudiometryMeasurements> testDataBuilder =
                new TestDataBuilder<IAudiometryMeasurements>(t => t.GetName(), MessageLogger.Instance);
            testDataBuilder.CreateNewTestData(m_deviceSession.StartDate);
            testDataBuilder.AddDeviceInformation(deviceInformation);
            testDataBuilder.AddQuickSinAudiometryItems(quickSinMeasurements);
            return testDataBuilder.GetTestData();
        }

        private TD.Audiometry.QuickSin ToQuickSin(PA.InterfaceTypes.QuickSinMeasurementPoint point)
        {
            var channel = point.PrimaryChannel;
            var transducer = new AppLibEnum<PA.InterfaceTypes.Transducer>(point.Transducers[channel]);
            return new TD.Audiometry.QuickSin
            {
                EarSide = point.Binaural ? EarSide.Binaural : point.EarSides[channel] == PA.InterfaceTypes.EarSide.Left ? EarSide.Left : EarSide.Right,
                ConductionTypes = transducer.ToConductionType(),
                Transducer = m_deviceInformationModel.ToTransducerType(transducer),
                Level = point.LevelHLs[channel],
                SnrLoss = point.SnrLoss,
                SignalType = new AppLibEnum<PA.InterfaceTypes.Signal>(point.Signals_[channel]).ToInputType(),
                TestGroupName = point.TestGroupName,
            };
        }
    }
}
