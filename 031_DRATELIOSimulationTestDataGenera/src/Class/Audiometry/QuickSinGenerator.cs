/*
 * Builds QuickSin audiometry test records for simulated data: CreateEmpty gives a
 * diagnostics-display, air-conduction shell for one ear, and Create fills it with a random group
 * name, level and SNR loss plus the given signal and transducer.
 */
using System;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Enums;

namespace DRATELIO.Simulation.TestDataGenerator.Class.Audiometry
{
    public static class QuickSinGenerator
    {
        public static QuickSin CreateEmpty(EarSide earSide) => new QuickSin
        {
            EarSide = earSide,
            DisplayType = DisplayTypeEnum.eDiagnostics,
            ConductionTypes = ConductionTypes.Air
        };

        public static QuickSin Create(EarSide earSide, InputTypesEnum signalType, TransducerType transducerType)
        {
            var newTest = CreateEmpty(earSide);

            newTest.TestGroupName = Randomizer.GenerateString(Randomizer.GetRandomNumber(5, 20));
            newTest.Level = Randomizer.GetRandomNumber(1, 100);
            // Rounded to one decimal with midpoints away from zero, so a drawn 12.25 becomes 12.3.
            newTest.SnrLoss = Math.Round(Randomizer.GetRandomDouble(1.0d, 100.0d), 1, MidpointRounding.AwayFromZero);
            newTest.SignalType = signalType;
            newTest.Transducer = transducerType;
            newTest.ConductionTypes = transducerType.ToConductionType();

            return newTest;
        }
    }
}
