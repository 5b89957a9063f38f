/*
 * Produces SISI test records with one randomized result per frequency. CreateEmpty sets up an
 * air-conduction diagnostics shell with the device's default frequency list and no results. Create
 * replaces that list with the caller's frequencies, fills Results from GetSisiResult, and then
 * takes the conduction type from the transducer.
 */
using System.Collections.Generic;
using System.Linq;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.MeasurementViewModels.Audiometry;

namespace DRATELIO.Simulation.TestDataGenerator.Class.Audiometry
{
    public class SisiGenerator
    {
        /// <summary>
        /// Fixed number of presentations per frequency; because it is non-zero, the percentage
        /// division is always defined.
        /// </summary>
        protected const int DefaultGivenCount = 20;

        protected const int MinIntensity = 5;

        protected const int MaxIntensity = 110;

        public static Sisi CreateEmpty(EarSide earSide, TransducerType transducerType) => new Sisi
        {
            EarSide = earSide,
            DisplayType = DisplayTypeEnum.eDiagnostics,
            Transducer = transducerType,
            ConductionTypes = ConductionTypes.Air,
            AvailableAirFrequencies = AudiometryDeviceSettingsViewModel.DefaultFrequencies,
            Results = Enumerable.Empty<Result>().ToArray()
        };

        public static Sisi Create(EarSide earSide, TransducerType transducerType, int[] availableAcFrequencies, bool showEarSidesInterchanged)
        {
            var sisi = CreateEmpty(earSide, transducerType);

            sisi.AvailableAirFrequencies = availableAcFrequencies;
            sisi.Results = GetSisiResult(availableAcFrequencies).ToArray();
            sisi.Transducer = transducerType;
            sisi.ConductionTypes = transducerType.ToConductionType();
            sisi.ShowEarSidesInterchanged = showEarSidesInterchanged;

            return sisi;
        }

        /// <summary>
        /// Lazily yields one result per input frequency, in input order; Create materializes it
        /// once with ToArray, so a null array surfaces there as the ArgumentNullException from
        /// Select.
        /// </summary>
        private static IEnumerable<Result> GetSisiResult(int[] availableFrequencies)
        {
            foreach (var result in availableFrequencies.Select(frequency => new Result
            {
                Frequency = frequency,
                Intensity = Randomizer.GetRandomNumber(MinIntensity, MaxIntensity),
                GivenCount = DefaultGivenCount,
                RecognizedCount = Randomizer.GetRandomNumber(0, DefaultGivenCount)
            }))
            {
                // Integer percentage of recognized items: for example, 7 of 20 gives 700 / 20 =
                // 35.
                result.Percentage = result.RecognizedCount * 100 / result.GivenCount;
                yield return result;
            }
        }
    }
}
