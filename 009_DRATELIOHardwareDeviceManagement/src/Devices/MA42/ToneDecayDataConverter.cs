/*
 * Turns each tone decay point of the session into one ToneDecay audiometry with its result, base
 * level, increment and the durations the tone was heard. GetTestData wraps them in a record dated
 * with the session start, or returns the factory's null result when the session has no points. The
 * settings can be replaced later through Update.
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
    public class ToneDecayDataConverter : DataConverterBase<PA.InterfaceTypes.ToneDecayMeasurementPoint>
    {
        public ToneDecayDataConverter(PA.InterfaceTypes.Session session, PA.ISettings settings, PA.InterfaceTypes.DeviceInformationModel deviceInformationModel)
            : base(session, settings, deviceInformationModel)
        {
        }

        public override IEnumerable<PA.InterfaceTypes.ToneDecayMeasurementPoint> AudiometryPoints => m_deviceSession.ToneDecayMeasurementPoints;

        public ITestData GetTestData(TDDev.DeviceInformation deviceInformation) =>
            GetTestData(deviceInformation, AudiometryPoints.Select(ToToneDecay).ToArray(), (builder, items) => builder.AddToneDecayAudiometryItems(items));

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
