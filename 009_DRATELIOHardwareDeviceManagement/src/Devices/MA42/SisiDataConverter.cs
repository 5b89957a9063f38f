/*
 * Groups the session's SISI points by result ear and transducer and turns each group into one Sisi
 * audiometry with a result per point. GetTestData wraps them in a record dated with the session
 * start, or returns the factory's null result when the session has no points. The settings can be
 * replaced later through Update.
 */
using System.Collections.Generic;
using System.Linq;
using DRATELIO.Common.TestData.Interface;

using PA = Dratelio.Paris;
using TD = DRATELIO.Common.TestData;
using TDDev = DRATELIO.Common.TestData.Device;

namespace DRATELIO.Hardware.DeviceManagement.Devices.MA42
{
    public class SisiDataConverter : DataConverterBase<PA.InterfaceTypes.SisiMeasurementPoint>
    {
        public SisiDataConverter(PA.InterfaceTypes.Session session, PA.ISettings settings, PA.InterfaceTypes.DeviceInformationModel deviceInformationModel)
            : base(session, settings, deviceInformationModel)
        {
        }

        public override IEnumerable<PA.InterfaceTypes.SisiMeasurementPoint> AudiometryPoints => m_deviceSession.SisiMeasurementPoints;

        public ITestData GetTestData(TDDev.DeviceInformation deviceInformation) =>
            GetTestData(deviceInformation, GetSisiMeasurements().ToArray(), (builder, items) => builder.AddSisiAudiometryItems(items));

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
