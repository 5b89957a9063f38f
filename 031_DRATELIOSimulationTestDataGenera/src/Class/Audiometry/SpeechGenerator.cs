/*
 * Generates speech audiometry records from an existing speech record used as a template. Create
 * copies display, transducer and masking settings from dataSource, derives the conduction type
 * from the transducer, and asks GetNewScores for one or two random scores, depending on
 * measurement type and ear side. GetRandomScore builds each score, and GetRandomMaskedScore reuses
 * it as the masked second entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Enums;

namespace DRATELIO.Simulation.TestDataGenerator.Class.Audiometry
{
    public static class SpeechGenerator
    {
        public static Speech CreateEmpty(EarSide earSide)
        {
            // The empty record still holds one score with index 0 rather than an empty array.
            var newSpeech = new Speech { EarSide = earSide, Scores = new[] { new Score { Index = 0 } } };
            return newSpeech;
        }

        /// <summary>
        /// dataSource is dereferenced throughout, so it must not be null.
        /// </summary>
        internal static Speech Create(EarSide earSide, SubMeasurementTypesEnum subMeasurementType,
            InputTypesEnum signalType, bool isFreeFieldEquivalentFilterActive, Speech dataSource)
        {
            var newSpeech = new Speech
            {
                EarSide = earSide,
                LevelUnit = dataSource.LevelUnit,
                SymbolSet = dataSource.SymbolSet,
                DisplayType = dataSource.DisplayType,
                Transducer = dataSource.Transducer,
                ShowEarSidesInterchanged = dataSource.ShowEarSidesInterchanged,
                ConductionTypes = dataSource.Transducer.ToConductionType(),
                SignalTypeMasking = dataSource.SignalTypeMasking,
                MeasurementType = subMeasurementType
            };

            // The bone line style is kept from the template only for bone conduction; any other
            // conduction falls back to unmasked.
            newSpeech.BoneLineStyle = newSpeech.ConductionTypes == ConductionTypes.Bone ? dataSource.BoneLineStyle : BCLineStyleEnum.eBC_Unmasked;
            // Binaural (BA) records get no masked score. ToArray runs the iterator here, so an
            // unsupported measurement type throws from Create itself.
            newSpeech.Scores = GetNewScores(subMeasurementType, signalType, dataSource.LevelUnit, isFreeFieldEquivalentFilterActive, !EarSide.BA.Equals(earSide)).ToArray();

            return newSpeech;
        }

        private static IEnumerable<Score> GetNewScores(SubMeasurementTypesEnum measurementType, InputTypesEnum signalType, LevelUnit levelUnit, bool isFreeFieldEquivalentFilterActive, bool supportsMaskedScores)
        {
            switch (measurementType)
            {
                case SubMeasurementTypesEnum.eSpeech:
                case SubMeasurementTypesEnum.eSpeechInNoise:
                    yield return GetRandomScore(measurementType, signalType, levelUnit, isFreeFieldEquivalentFilterActive);
                    break;

                // Freiburger and AudioScan yield a plain score with index 0 and, for single-ear
                // records, a masked score with index 1; for example, Freiburger on the left ear
                // gives two scores, while on BA it gives one.
                case SubMeasurementTypesEnum.eFreiburger:
                case SubMeasurementTypesEnum.eAudioScan:
                    yield return GetRandomScore(measurementType, signalType, levelUnit, isFreeFieldEquivalentFilterActive);

                    if (!supportsMaskedScores)
                        yield break;

                    yield return GetRandomMaskedScore(measurementType, signalType, levelUnit, isFreeFieldEquivalentFilterActive);
                    break;

                case SubMeasurementTypesEnum.eOther:
                default:
                    throw new ArgumentOutOfRangeException(nameof(measurementType), measurementType, null);
            }
        }

        /// <summary>
        /// Random levels are capped at 120 for dB HL and at 140 for every other unit.
        /// </summary>
        private static int GetMaxLevelValue(LevelUnit levelUnit) => levelUnit == LevelUnit.dbHL ? 120 : 140;

        private static Score GetRandomScore(SubMeasurementTypesEnum measurementType, InputTypesEnum signalType, LevelUnit levelUnit, bool isFreeFieldEquivalentFilterActive)
        {
            // Test and group names depend on the signal type, not the measurement type, so only
            // Freiburger signals get random names and all others leave them null.
            var isFreiburger = signalType == InputTypesEnum.FreiburgerMono || signalType == InputTypesEnum.FreiburgerMonoNoise;

            return new Score
            {
                Index = 0,
                Intensity = Randomizer.GetRandomNumber(0, GetMaxLevelValue(levelUnit)),
                SignalType = signalType,
                Status = Randomizer.GetRandomBool ? ToneAudiometryStatus.Heard : ToneAudiometryStatus.Right,
                Percentage = GetPercentage(measurementType),
                TestName = isFreiburger ? Randomizer.GenerateString(Randomizer.GetRandomNumber(5, 20)) : null,
                TestGroupName = isFreiburger ? Randomizer.GenerateString(Randomizer.GetRandomNumber(5, 10)) : null,
                IsFreeFieldEquivalentFilterActive = isFreeFieldEquivalentFilterActive
            };
        }

        private static Score GetRandomMaskedScore(SubMeasurementTypesEnum measurementType, InputTypesEnum inputType, LevelUnit levelUnit, bool isFreeFieldEquivalentFilterActive)
        {
            // Starts from a full random score, then renumbers it as the second entry and adds a
            // masked intensity on the same level scale.
            var maskedScore = GetRandomScore(measurementType, inputType, levelUnit, isFreeFieldEquivalentFilterActive);

            maskedScore.Index = 1;
            maskedScore.IntensityMasked = Randomizer.GetRandomNumber(0, GetMaxLevelValue(levelUnit));

            return maskedScore;
        }

        private static int GetPercentage(SubMeasurementTypesEnum measurementType)
        {
            switch (measurementType)
            {
                case SubMeasurementTypesEnum.eSpeech:
                case SubMeasurementTypesEnum.eSpeechInNoise:
                    return 100;

                case SubMeasurementTypesEnum.eFreiburger:
                    return 50;

                // AudioScan lands here and gets a random percentage, while the speech types are
                // fixed at 100 and Freiburger at 50.
                default:
                    return Randomizer.GetRandomNumber(0, 100);
            }
        }
    }
}
