/*
 * Generates random Freiburger speech-audiometry records. Create copies display and transducer
 * settings from a Speech source and fills one to three random scores. For the SRT sub-type, it
 * also derives an SRT level from those scores. The static ScoreIndexCount is shared state: Create
 * resets it, each new score takes it as its Index, and the score iterator increments it after each
 * yield, so scores are numbered 0, 1, 2.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Enums;

namespace DRATELIO.Simulation.TestDataGenerator.Class.Audiometry
{
    public class FreiburgerGenerator
    {
        protected static int ScoreIndexCount { get; private set; }

        public const double Gradient = 7.017543859649122;

        public static Freiburger Create(EarSide earSide, SubMeasurementTypesEnum subMeasurementType, InputTypesEnum signalType, bool isFreeFieldEquivalentFilterActive, Speech dataSource)
        {
            // The reset must come before ToArray below enumerates GetNewScores; otherwise the
            // indices would continue from the previous record.
            ScoreIndexCount = 0;

            // BoneLineStyle is kept only for bone conduction. Masked score intensities are
            // generated only when the ear side is not Free.
            var freiburger = new Freiburger
            {
                EarSide = earSide,
                LevelUnit = dataSource.LevelUnit,
                SymbolSet = dataSource.SymbolSet,
                DisplayType = DisplayTypeEnum.Audiogram,
                Transducer = dataSource.Transducer,
                ShowEarSidesInterchanged = dataSource.ShowEarSidesInterchanged,
                ConductionTypes = dataSource.Transducer.ToConductionType(),
                SignalTypeMasking = dataSource.SignalTypeMasking,
                BoneLineStyle = dataSource.Transducer.ToConductionType() == ConductionTypes.Bone ? dataSource.BoneLineStyle : BCLineStyleEnum.NotSized,
                MeasurementType = subMeasurementType,
                Scores = GetNewScores(subMeasurementType, signalType, isFreeFieldEquivalentFilterActive, EarSide.Free != earSide).ToArray()
            };

            if (subMeasurementType == SubMeasurementTypesEnum.FreiburgerSrt)
            {
                freiburger.FreiburgerSrt = CreateFreiburgerSrt(signalType, dataSource.SignalTypeMasking, freiburger.Scores);
            }

            return freiburger;
        }

        static IEnumerable<Score> GetNewScores(SubMeasurementTypesEnum measurementType, InputTypesEnum signalType, bool isFreeFieldEquivalentFilterActive, bool supportsMaskedScores)
        {
            var scoreCount = Randomizer.GetRandomNumber(1, 3);

            for (var i = 0; i < scoreCount; i++)
            {
                yield return CreateScore(
                    measurementType, 
                    signalType,
                    isFreeFieldEquivalentFilterActive,
                    supportsMaskedScores);

                ScoreIndexCount++;
            }
        }

        /// <summary>
        /// Recognized words are always one fewer than the total, for example 7 of 8. Intensity
        /// grows with the index: index 1 with a draw of 10 gives 30 + 2 × 10 = 50. The test name
        /// and a random group name are set only for STS or STSOverBerg signals.
        /// </summary>
        static Score CreateScore(SubMeasurementTypesEnum measurementType, InputTypesEnum signalType, bool isFreeFieldEquivalentFilterActive, bool supportsMaskedScores)
        {
            var totalWordCount = Randomizer.GetRandomNumber(1, 10);
            var recognizedWordCount = totalWordCount - 1;

            var isWordAudiometry = signalType == InputTypesEnum.STS || signalType == InputTypesEnum.STSOverBerg;

            return new Score
            {
                Index = ScoreIndexCount,
                Intensity = 30 + ((ScoreIndexCount + 1) * Randomizer.GetRandomNumber(0, 20)),
                IntensityMasked = supportsMaskedScores ? Randomizer.GetRandomNumber(0, 100) : default(int?),
                SignalType = signalType,
                TotalWordCount = totalWordCount,
                RecognizedWordCount = recognizedWordCount,
                Status = ToneAudiometryStatus.Always,
                Percentage = GetPercentage(measurementType),
                TestName = isWordAudiometry ? "Freiburger" : null,
                TestGroupName = isWordAudiometry ? Randomizer.GenerateString(Randomizer.GetRandomNumber(5, 10)) : null,
                IsFreeFieldEquivalentFilterActive = isFreeFieldEquivalentFilterActive
            };
        }

        static int GetPercentage(SubMeasurementTypesEnum measurementType)
        {
            switch (measurementType)
            {
                case SubMeasurementTypesEnum.FreiburgerSrt:
                    // For SRT, the first score is drawn between 30 and 49 percent and later scores
                    // between 50 and 70. A record with two or three scores therefore lies on both
                    // sides of 50 for the interpolation in CreateFreiburgerSrt.
                    return ScoreIndexCount == 0 ? Randomizer.GetRandomNumber(30, 49) : Randomizer.GetRandomNumber(50, 70);
                
                default:
                    return Randomizer.GetRandomNumber(0, 100);
            }
        }

        public static FreiburgerSrt CreateFreiburgerSrt(InputTypesEnum signalType, InputTypesEnum signalTypeMasking, Score[] scores)
        {
            // Picks the first score at or above 50 percent, falling back to the first score. The
            // first estimate offsets that score's intensity by its distance from 50 percent
            // divided by Gradient. For example, intensity 40 at 40 percent gives 40 + 10 / 7.0175…
            // ≈ 41.43.
            var score = scores.FirstOrDefault(p => p.Percentage >= 50) ?? scores.First();
            var isWordAudiometry = signalType == InputTypesEnum.STS || signalType == InputTypesEnum.STSOverBerg;

            var freiburgerSrt = new FreiburgerSrt
            {
                LevelSPL = Convert.ToDouble(score.Intensity) + (50 - score.Percentage) / Gradient,
                TestName = "Freiburger",
                TestGroupName = isWordAudiometry ? Randomizer.GenerateString(Randomizer.GetRandomNumber(5, 10)) : null,
                SignalType = signalType, 
                Index = score.Index,
            };
            
            if (signalTypeMasking != InputTypesEnum.NotMeasured)
            {
                freiburgerSrt.MaskingLevelSPL = score.IntensityMasked;
            }

            // This is the first score at or below 50 percent; with SRT percentages it is the first
            // score.
            var otherScore = scores.First(p => p.Percentage <= 50);
            if (scores.Length > 1)
            {
                freiburgerSrt.OtherIndex = otherScore.Index;
                freiburgerSrt.OtherMaskingLevelSPL = otherScore.IntensityMasked;
                freiburgerSrt.OtherTestName = "Freiburger";
                freiburgerSrt.OtherTestGroupName = isWordAudiometry ? Randomizer.GenerateString(Randomizer.GetRandomNumber(5, 10)) : null;
                // With more than one score, the level is replaced by linear interpolation to 50
                // percent. For example, with the other score at intensity 40 and 40 percent and
                // the chosen score at 60 and 60 percent, the slope is 20 / 20 = 1, giving 40 + 10
                // / 1 = 50.
                freiburgerSrt.LevelSPL = Convert.ToDouble(otherScore.Intensity) + (50 - otherScore.Percentage) / ((score.Percentage - otherScore.Percentage) / (Convert.ToDouble(score.Intensity) - Convert.ToDouble(otherScore.Intensity)));
            }

            // HL is always the final SPL level minus 18.5; for example, 50 gives 31.5.
            freiburgerSrt.LevelHL = freiburgerSrt.LevelSPL - 18.5;

            return freiburgerSrt;
        }
    }
}
