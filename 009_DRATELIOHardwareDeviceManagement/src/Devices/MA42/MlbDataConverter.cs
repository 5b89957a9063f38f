/*
 * Groups the session's MLB (monaural loudness balance) points by result ear and turns each group into
 * one Mlb audiometry with a pair of frequency and level per point, channel 1 first. GetTestData wraps
 * them in a record dated with the session start, or returns the factory's null result when the
 * session has no points. The settings can be replaced later through Update.
 */
using System.Collections.Generic;
using System.Linq;
using DRATELIO.Common.TestData.Interface;

using PA = Dratelio.Paris;
using TD = DRATELIO.Common.TestData;
using TDDev = DRATELIO.Common.TestData.Device;

namespace DRATELIO.Hardware.DeviceManagement.Devices.MA42
{
    public class MlbDataConverter : DataConverterBase<PA.InterfaceTypes.MlbMeasurementPoint>
    {
        public MlbDataConverter(PA.InterfaceTypes.Session session, PA.ISettings settings, PA.InterfaceTypes.DeviceInformationModel deviceInformationModel)
            : base(session, settings, deviceInformationModel)
        {
        }

        public override IEnumerable<PA.InterfaceTypes.MlbMeasurementPoint> AudiometryPoints => m_deviceSession.MlbMeasurementPoints;

        public ITestData GetTestData(TDDev.DeviceInformation deviceInformation) =>
            GetTestData(deviceInformation, GetMlbMeasurements().ToArray(), (builder, items) => builder.AddMlbAudiometryItems(items));

        private IEnumerable<TD.Audiometry.Mlb> GetMlbMeasurements()
        {
            foreach (var measurement in AudiometryPoints.GroupBy(x => x.ResultEarSide.Value))
            {
                var first = measurement.First();
                yield return new TD.Audiometry.Mlb
                {
                    EarSide = first.ResultEarSide.ToEarSide(),
                    ConductionTypes = first.Channel1Transducer.ToConductionType(),
                    Transducer = m_deviceInformationModel.ToTransducerType(first.Channel1Transducer),
                    SymbolSet = m_deviceSettings.Basic.SymbolSet.ToAudiogramSymbolSet(),
                    ShowEarSidesInterchanged = m_deviceSettings.ShowsEarSidesInterchanged(),
                    ThresholdPairs = measurement.Select(point => new TD.Audiometry.ThresholdPair
                    {
                        Frequency1 = point.Channel1Frequency,
                        Intensity1 = point.Channel1Level,
                        Frequency2 = point.Channel2Frequency,
                        Intensity2 = point.Channel2Level,
                    }).ToArray(),
                };
            }
        }
    }
}
