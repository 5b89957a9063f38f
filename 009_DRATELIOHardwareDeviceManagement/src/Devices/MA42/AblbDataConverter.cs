/*
 * Groups the session's loudness-balance measurement points by frequency and turns each group into
 * one Ablb record. Each record carries the left and right intensity pairs for that frequency,
 * together with the symbol set and ear-side swap flag from the current settings and a transducer
 * derived from the device information model. GetTestData wraps these records in a single test-data
 * object dated with the session start. When the session has no points, GetTestData returns the
 * factory's null result instead. The session and device information model are fixed at
 * construction, while the settings can be replaced later through Update.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using DRATELIO.Common.TestData.Class;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.SybeNo.Class;
using DRATELIO.ViewModelsLib.Class;
using Extensions = DRATELIO.Common.TestData.Class.Extensions;

using PA = Dratelio.Paris;
using TD = DRATELIO.Common.TestData;
using TDDev = DRATELIO.Common.TestData.Device;

namespace DRATELIO.Hardware.DeviceManagement.Devices.MA42
{
    public class AblbDataConverter
    {

        private readonly PA.InterfaceTypes.Session m_deviceSession;
        private PA.ISettings m_deviceSettings;
        private readonly PA.InterfaceTypes.DeviceInformationModel m_deviceInformationModel;

        public AblbDataConverter(PA.InterfaceTypes.Session session, PA.ISettings settings, PA.InterfaceTypes.DeviceInformationModel deviceInformationModel)
        {
            // All three arguments are required; a null argument throws ArgumentNullException
            // before any field is usable.
            m_deviceSession = session ?? throw new ArgumentNullException();
            m_deviceSettings = settings ?? throw new ArgumentNullException();
            m_deviceInformationModel = deviceInformationModel ?? throw new ArgumentNullException();
        }

        public IEnumerable<PA.InterfaceTypes.AblbMeasurementPoint> AudiometryPoints => m_deviceSession.AblbMeasurementPoints;
        /// <summary>
        /// Counting re-enumerates the session's point collection on every call.
        /// </summary>
        public int AudiometryPointCount => AudiometryPoints.Count();

        internal void Update(PA.ISettings settings)
        {
            m_deviceSettings = settings ?? throw new ArgumentNullException();
        }

        public ITestData GetTestData(TDDev.DeviceInformation deviceInformation)
        {
            // Materialising the lazy iterator once lets the emptiness check and the builder share
            // a single pass over the grouped points.
            TD.Audiometry.Ablb[] ablbMeasurements = GetAblbMeasurements().ToArray();
            if (!ablbMeasurements.Any())
                return TestDataFactory.GetNull();

            TestDataBuilder<IAudiometryMeasurements> testDataBuilder =
                new TestDataBuilder<IAudiometryMeasurements>(t => t.GetName(), MessageLogger.Instance);
            testDataBuilder.CreateNewTestData(m_deviceSession.StartDate);
            testDataBuilder.AddDeviceInformation(deviceInformation);
            testDataBuilder.AddAblbAudiometryItems(ablbMeasurements);
            return testDataBuilder.GetTestData();
        }

        private IEnumerable<TD.Audiometry.Ablb> GetAblbMeasurements()
        {
            // Points are grouped by frequency in order of first appearance, and each group keeps
            // its source order. For example, points at 1000, 2000 and 1000 give two records: 1000
            // with two intensity pairs and 2000 with one.
            foreach (var measurement in AudiometryPoints.GroupBy(x => x.Frequency))
            {
                yield return new TD.Audiometry.Ablb
                {
                    Frequency = measurement.First().Frequency,
                    IntensityPairs = measurement
                        .Select(point => new TD.Audiometry.IntensityPair
                        {
                            LeftEarIntensity = point.LeftEarLevel,
                            RightEarIntensity = point.RightEarLevel,
                        }).ToArray(),
                    ShowEarSidesInterchanged = 1 == (int)m_deviceSettings.Basic.Channel1DefaultEarSide.Value,
                    SymbolSet = m_deviceSettings.Basic.SymbolSet.ToAudiogramSymbolSet(),
                    Transducer = m_deviceInformationModel.ToTransducerType(measurement.First()),
                };
            }
        }

    }
}
