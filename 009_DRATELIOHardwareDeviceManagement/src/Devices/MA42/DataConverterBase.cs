/*
 * Shared part of the converters that turn one kind of the session's measurement points into
 * audiometry test data: the session and device information model fixed at construction, the
 * settings that Update can replace, the point count, and a builder for a record dated with the
 * session start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRATELIO.Common.TestData.Class;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.SybeNo.Class;
using DRATELIO.ViewModelsLib.Class;

using PA = Dratelio.Paris;
using TDDev = DRATELIO.Common.TestData.Device;

namespace DRATELIO.Hardware.DeviceManagement.Devices.MA42
{
    public abstract class DataConverterBase<TPoint>
    {
        protected readonly PA.InterfaceTypes.Session m_deviceSession;
        protected PA.ISettings m_deviceSettings;
        protected readonly PA.InterfaceTypes.DeviceInformationModel m_deviceInformationModel;

        /// <summary>
        /// For results that carry no display settings.
        /// </summary>
        protected DataConverterBase(PA.InterfaceTypes.Session session, PA.InterfaceTypes.DeviceInformationModel deviceInformationModel)
        {
            m_deviceSession = session ?? throw new ArgumentNullException(nameof(session));
            m_deviceInformationModel = deviceInformationModel ?? throw new ArgumentNullException(nameof(deviceInformationModel));
        }

        protected DataConverterBase(PA.InterfaceTypes.Session session, PA.ISettings settings, PA.InterfaceTypes.DeviceInformationModel deviceInformationModel)
            : this(session, deviceInformationModel)
        {
            m_deviceSettings = settings ?? throw new ArgumentNullException(nameof(settings));
        }

        public abstract IEnumerable<TPoint> AudiometryPoints { get; }

        /// <summary>
        /// Counting re-enumerates the session's point collection on every call.
        /// </summary>
        public int AudiometryPointCount => AudiometryPoints.Count();

        internal void Update(PA.ISettings settings)
        {
            m_deviceSettings = settings ?? throw new ArgumentNullException(nameof(settings));
        }

        protected TestDataBuilder<IAudiometryMeasurements> CreateTestDataBuilder(TDDev.DeviceInformation deviceInformation)
        {
            var testDataBuilder = new TestDataBuilder<IAudiometryMeasurements>(t => t.GetName(), MessageLogger.Instance);
            testDataBuilder.CreateNewTestData(m_deviceSession.StartDate);
            testDataBuilder.AddDeviceInformation(deviceInformation);
            return testDataBuilder;
        }

        /// <summary>
        /// A record holding the given items, or the factory's null result when there are none.
        /// </summary>
        protected ITestData GetTestData<TItem>(TDDev.DeviceInformation deviceInformation, TItem[] items, Action<TestDataBuilder<IAudiometryMeasurements>, TItem[]> addItems)
        {
            if (!items.Any())
                return TestDataFactory.GetNull();

            var testDataBuilder = CreateTestDataBuilder(deviceInformation);
            addItems(testDataBuilder, items);
            return testDataBuilder.GetTestData();
        }
    }
}
