/*
 * Turns each QuickSIN point of the session into one QuickSin audiometry, described by its primary
 * channel: ear (binaural when presented to both), transducer, level and signal. QuickSIN results
 * carry no display settings, so the converter needs none. GetTestData wraps them in a record dated
 * with the session start, or returns the factory's null result when the session has no points.
 */
using System.Collections.Generic;
using System.Linq;
using Dratelio.Common.Communication;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Interface;

using PA = Dratelio.Paris;
using TD = DRATELIO.Common.TestData;
using TDDev = DRATELIO.Common.TestData.Device;

namespace DRATELIO.Hardware.DeviceManagement.Devices.MA42
{
    public class QuickSinDataConverter : DataConverterBase<PA.InterfaceTypes.QuickSinMeasurementPoint>
    {
        public QuickSinDataConverter(PA.InterfaceTypes.Session session, PA.InterfaceTypes.DeviceInformationModel deviceInformationModel)
            : base(session, deviceInformationModel)
        {
        }

        public override IEnumerable<PA.InterfaceTypes.QuickSinMeasurementPoint> AudiometryPoints => m_deviceSession.QuickSinMeasurementPoints;

        public ITestData GetTestData(TDDev.DeviceInformation deviceInformation) =>
            GetTestData(deviceInformation, AudiometryPoints.Select(ToQuickSin).ToArray(), (builder, items) => builder.AddQuickSinAudiometryItems(items));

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
