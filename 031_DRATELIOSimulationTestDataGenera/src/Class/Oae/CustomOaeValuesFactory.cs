/*
 * Builds the editable OAE values for a protocol, each paired with the same Default constant that
 * OaeDataGenerator falls back on. It yields the values lazily in a fixed order: levels, averaging
 * time, minimum frequencies for pass, then pass SNR.
 */
using System.Collections.Generic;
using DRATELIO.Simulation.TestDataGenerator.Enums;

namespace DRATELIO.Simulation.TestDataGenerator.Class.Oae
{
    public static class CustomOaeValuesFactory
    {
        /// <summary>
        /// The values a modified protocol lets the user set, with the defaults of an unmodified one.
        /// </summary>
        public static IEnumerable<CustomValueViewModel<double>> CreateCustomOaeValues(OaeProtocol protocol)
        {
            yield return new CustomValueViewModel<double>(CustomValueType.Level1, protocol.IsDistortion ? OaeDataGenerator.DefaultDpLevel1 : OaeDataGenerator.DefaultTeLevel);
            // Only distortion protocols get a second level, so they yield five values and
            // transient ones four.
            if (protocol.IsDistortion)
            {
                yield return new CustomValueViewModel<double>(CustomValueType.Level2, OaeDataGenerator.DefaultDpLevel2);
            }
            yield return new CustomValueViewModel<double>(CustomValueType.AveragingTime, OaeDataGenerator.DefaultAveragingTime);
            yield return new CustomValueViewModel<double>(CustomValueType.MinFreqForPass, OaeDataGenerator.DefaultMinFrequenciesForPass);
            yield return new CustomValueViewModel<double>(CustomValueType.PassSnr, OaeDataGenerator.DefaultPassSnr);
        }
    }
}
