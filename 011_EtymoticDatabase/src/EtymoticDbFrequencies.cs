/*
 * Converts the frequency rows of a single measurement into Frequency objects. The constructor
 * selects the rows whose TestBase equals the given measurement OID and passes them to a lazy
 * converter, so no row is read or converted until Frequencies is enumerated. Each row that fails
 * to convert is logged, counted and skipped, and the remaining rows are still returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DBHandlers.AccessDbHandler;
using EtymoticDatabase.Extensions;
using EtymoticDatabase.Models;
using DRATELIO.Data.TestDataLib.Oae;
using DRATELIO.LoggingLib;

namespace EtymoticDatabase
{
    /// <summary>
    /// Extract the frequencies of a Etymotics measurement.
    /// </summary>
    internal class EtymoticDbFrequencies
    {
        public EtymoticDbFrequencies(
            AccessDbHandler<EtymoticFrequency> etymoticFrequencies,
            int measurementOid,
            string errorMessageArgumentException,
            string friendlySourceName)
        {
            var errorMessageArgumentException1 = string.IsNullOrEmpty(errorMessageArgumentException)
                ? "Argument Exception"
                : errorMessageArgumentException;
            if (string.IsNullOrEmpty(friendlySourceName))
            {
                MessageLogger.Log(LevelEnum.Error, this, errorMessageArgumentException1);
                throw new ArgumentException(errorMessageArgumentException1);
            }
            // Frequencies is a deferred sequence over the handler's table query, so the handler
            // has to stay open until the sequence is enumerated. ToMeasurement does this through
            // ToArray inside the session conversion loop.
            Frequencies = 
                ConvertEtymoticFrequenciesForMeasurement(
                    etymoticFrequencies.TableContent.Where(frequency =>
                        measurementOid == frequency.MeasurementOid));
        }

        /// <summary>
        /// Starts at zero and grows only as Frequencies is enumerated. Enumerating Frequencies a
        /// second time reruns the conversion and counts the same failures again.
        /// </summary>
        public int NumberOfCorruptFrequencies { get; set; }

        /// <summary>
        /// Gets the Otoacoustic emission frequencies calculated out of the Frequency database table.
        /// </summary>
        public IEnumerable<Frequency> Frequencies { get; }

        private IEnumerable<Frequency> ConvertEtymoticFrequenciesForMeasurement(
            IEnumerable<EtymoticFrequency> etymoticFrequencies)
        {
            if (etymoticFrequencies == null)
            {
                // No frequency data available
                yield break;
            }

            foreach (var etymoticFrequency in etymoticFrequencies)
            {
                Frequency frequency;
                try
                {
                    frequency = etymoticFrequency.ToFrequency();
                }
                catch (Exception e)
                {
                    // The exception is swallowed here, so a measurement with a bad frequency row
                    // still converts, just with fewer frequencies.
                    MessageLogger.Log(LevelEnum.Error, GetType(), "Conversion going wrong.", e);
                    NumberOfCorruptFrequencies++;
                    continue;
                }
                yield return frequency;
            }
        }
    }
}
