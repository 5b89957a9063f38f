/*
 * Shared work of the converters for speech-based tests. A subclass names the session's points of
 * its test and which test types and signals it reports. GetTestDataBuilder makes one speech
 * audiometry per test type (plain, then aided), signal and result ear, in that order, with one
 * score per point, and returns a builder holding them for a record dated with the session start,
 * or null when the session holds none. The settings can be replaced later through Update.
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
    public abstract class SpeechDataConverterBase : DataConverterBase<PT.SpeechAudiometryMeasurementPoint>
    {
        protected SpeechDataConverterBase(PT.Session session, PA.ISettings settings, PT.DeviceInformationModel deviceInformationModel)
            : base(session, settings, deviceInformationModel)
        {
        }

        public abstract IEnumerable<PT.SpeechTestType> DistinctSpeechTestTypes { get; }
        public abstract IEnumerable<PT.SpeechTestType> DistinctAidedSpeechTestTypes { get; }
        public abstract IEnumerable<PT.Signal> DistinctSignals { get; }
        public abstract LevelUnit LevelUnit { get; }

        /// <summary>
        /// The speech audiometry object for one group of points; Freiburger makes its own kind.
        /// </summary>
        protected virtual Speech CreateSpeechAudiometry(IReadOnlyList<PT.SpeechAudiometryMeasurementPoint> points) => new Speech();

        protected TestDataBuilder<IAudiometryMeasurements> GetTestDataBuilder(DeviceInformation deviceInformation)
        {
            var speechAudiometries = GetSpeechAudiometries().ToArray();
            if (!speechAudiometries.Any())
            {
                return null;
            }

            var testDataBuilder = CreateTestDataBuilder(deviceInformation);
            testDataBuilder.AddSpeechAudiometryItems(speechAudiometries);
            return testDataBuilder;
        }

        private IEnumerable<Speech> GetSpeechAudiometries()
        {
            // The index of a score is the index of its point among all points of the test.
            var points = AudiometryPoints.Select((point, index) => (point, index)).ToList();

            foreach (var speechTestType in DistinctSpeechTestTypes.Concat(DistinctAidedSpeechTestTypes))
            {
                foreach (var signal in DistinctSignals)
                {
                    var groups = points
                        .Where(p => p.point.SpeechTestType == speechTestType && p.point.Signal == signal)
                        .GroupBy(p => p.point.ResultEarSide);

                    foreach (var group in groups)
                    {
                        var groupPoints = group.Select(p => p.point).ToList();
                        var first = groupPoints.First();
                        var speech = CreateSpeechAudiometry(groupPoints);
                        speech.MeasurementType = first.SpeechTestType.ToSubMeasurementType();
                        speech.Condition = first.SpeechTestType.IsAided() ? ConditionEnum.Aided : ConditionEnum.Unaided;
                        speech.EarSide = first.ResultEarSide.ToEarSide();
                        speech.ConductionTypes = first.Transducer.ToConductionType();
                        speech.Transducer = m_deviceInformationModel.ToTransducerType(first.Transducer);
                        speech.SignalTypeMasking = groupPoints.FirstOrDefault(p => p.IsMasked)?.MaskingSignal.ToInputType() ?? InputTypesEnum.Undefined;
                        speech.SymbolSet = m_deviceSettings.Basic.SymbolSet.ToAudiogramSymbolSet();
                        speech.DisplayType = m_deviceSettings.Speech.DisplayMode.ToDisplayTypeEnum();
                        speech.ShowEarSidesInterchanged = m_deviceSettings.ShowsEarSidesInterchanged();
                        speech.LevelUnit = LevelUnit;
                        speech.Scores = group.Select(p => ToScore(p.point, p.index)).ToArray();
                        yield return speech;
                    }
                }
            }
        }

        private Score ToScore(PT.SpeechAudiometryMeasurementPoint point, int index)
        {
            var isSpl = LevelUnit.SPL == LevelUnit;
            return new Score
            {
                Intensity = isSpl ? point.LevelSPL : point.LevelHL,
                IntensityMasked = point.IsMasked ? (isSpl ? point.MaskingLevelSPL : point.MaskingLevelHL) : (int?)null,
                Percentage = point.WordRecognitionPercentage,
                TotalWordCount = point.WordRecognitionTotalWordCount,
                RecognizedWordCount = point.WordRecognitionRecognizedWordCount,
                Status = point.IsPositiveResponse ? ToneAudiometryStatus.Heard : ToneAudiometryStatus.NotHeard,
                SignalType = point.Signal.ToInputType(),
                TestName = point.TestName,
                TestGroupName = point.TestGroupName,
                IsFreeFieldEquivalentFilterActive = point.FilterType == PT.SimpleFilterType.EquivalentFreeField,
                Index = index,
            };
        }
    }
}
