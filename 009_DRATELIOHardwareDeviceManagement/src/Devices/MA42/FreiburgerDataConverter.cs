/*
 * Converts the session's Freiburger points (numbers and words, plain and aided) like the speech
 * converter, into Freiburger audiometries. Each one carries the SRT taken from its points, when the
 * device reported one for them.
 */
using System.Collections.Generic;
using System.Linq;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Class;
using DRATELIO.Common.TestData.Device;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Interface;

using PA = Dratelio.Paris;
using PT = Dratelio.Paris.InterfaceTypes;

namespace DRATELIO.Hardware.DeviceManagement.Devices.MA42
{
    /// <summary>
    /// The speech base does the grouping and scoring; this class changes only how each group's
    /// audiometry object is made, so every group comes out as a Freiburger.
    /// </summary>
    public class FreiburgerDataConverter : SpeechDataConverterBase
    {
        /// <summary>
        /// GetTestData sets this before building, and CreateSpeechAudiometry reads it while the
        /// base enumerates groups; each call replaces the previous list.
        /// </summary>
        private List<FreiburgerSrt> m_freiburgerSrts = new List<FreiburgerSrt>();

        public FreiburgerDataConverter(PT.Session session, PA.ISettings settings, PT.DeviceInformationModel deviceInformationModel) : base(session, settings, deviceInformationModel)
        {
        }

        public override IEnumerable<PT.SpeechAudiometryMeasurementPoint> AudiometryPoints => m_deviceSession.FreiburgerMeasurementPoints;

        public override IEnumerable<PT.SpeechTestType> DistinctSpeechTestTypes => new[] { PT.SpeechTestType.Numbers, PT.SpeechTestType.Words };

        public override IEnumerable<PT.SpeechTestType> DistinctAidedSpeechTestTypes => new[] { PT.SpeechTestType.NumbersAided, PT.SpeechTestType.WordsAided };

        public override IEnumerable<PT.Signal> DistinctSignals => new[]
        {
            PT.Signal.Microphone, PT.Signal.Auxiliary1, PT.Signal.Auxiliary2, PT.Signal.WaveFilePrimary, PT.Signal.WaveFileSecondary
        };

        public override LevelUnit LevelUnit => m_deviceSettings.Speech.LevelUnit.ToLevelUnit();

        public ITestData GetTestData(DeviceInformation deviceInformation, IEnumerable<FreiburgerSrt> freiburgerSrts)
        {
            // A null argument becomes an empty list, so no group gets an SRT.
            m_freiburgerSrts = freiburgerSrts?.ToList() ?? new List<FreiburgerSrt>();
            // The base returns a null builder when no point matches a listed test type and signal,
            // which ends in the factory's null result.
            return GetTestDataBuilder(deviceInformation)?.GetTestData() ?? TestDataFactory.GetNull();
        }

        protected override Speech CreateSpeechAudiometry(IReadOnlyList<PT.SpeechAudiometryMeasurementPoint> points)
        {
            // This is each point's position in the session's Freiburger list, the same index the
            // base stores in its scores and the one an SRT's Index is matched against.
            var indices = points.Select(p => m_deviceSession.FreiburgerMeasurementPoints.IndexOf(p)).ToList();
            // This takes the first SRT whose Index is any of the group's indices, or null if none
            // matches; for example, points at 2 and 5 with SRTs indexed 5 and 7 get the one at 5.
            return new Freiburger
            {
                FreiburgerSrt = m_freiburgerSrts.FirstOrDefault(srt => indices.Contains(srt.Index)),
            };
        }
    }
}
