/*
 * Converts ABLB measurement records into exchange-model Ablb objects, one for each frequency index
 * that has matching rows. The base constructor decides support through the two Verify overrides.
 * It then passes every raw row to SplitSideDependentData, which here treats them all as binaural.
 * ConvertAudiometryMeasurements walks indexes 1 to 17 through Convert and ConvertMeasurement. Each
 * of these builds an IntensityPairHandler over the binaural rows and keeps the result only if it
 * has at least one pair.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DRATELIO.Common.TestData;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.Common.TestData.XML.Structure;
using DRATELIO.SybeNo.Class;
using DRATELIO.Settings.AllUsers.Categories;
using DRATELIO.ViewModelsLib.Class;

namespace DBConverter.Conversion.Audiometry
{
    /// <summary>
    /// The concrete converter which implements the conversion of an "Ablb" measurement.
    /// </summary>
    public class AblbConverter : AudiometryConverterBase
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AblbConverter"/> class.
        /// </summary>
        /// <param name="headInfoOfMeasurement">The head information of the measurement.</param>
        /// <param name="rawDataMeasurement">The raw data measurement.</param>
        public AblbConverter(DataRow headInfoOfMeasurement, DataSet rawDataMeasurement)
            : base(headInfoOfMeasurement, rawDataMeasurement)
        {
        }

        #endregion

        #region Overrides of AudiometryConverterBase

        /// <summary>
        /// All given measurement data rows are handled as binaural data.
        /// </summary>
        /// <param name="dataMeasurements">The data measurements.</param>
        protected override (IList<DataRow> LeftMeasurementDataRows, IList<DataRow> RightMeasurementDataRows, IList<DataRow> BinauralMeasurementDataRows) SplitSideDependentData(IEnumerable<DataRow> dataMeasurements)
        {
            // The ear flags are ignored, so rows with neither flag set are kept here, although the
            // base split would drop them.
            return (Array.Empty<DataRow>(), Array.Empty<DataRow>(), dataMeasurements.ToArray());
        }

        /// <summary>
        /// Runs from the base constructor before this constructor's body, so it may rely only on
        /// DeviceName and HeadInfoOfMeasurement. The listed names, compared case-insensitively in
        /// the current culture, are the rejected ones. Any other name, including the empty name
        /// GetDeviceName returns for unreadable data, counts as supported.
        /// </summary>
        protected override bool VerifyDeviceTypeSupported()
        {
            if (string.Equals(DratelioDatabase.Class.DeviceNames.EasyTymp, DeviceName, StringComparison.CurrentCultureIgnoreCase) ||
                string.Equals(DratelioDatabase.Class.DeviceNames.TouchTymp, DeviceName, StringComparison.CurrentCultureIgnoreCase) ||
                string.Equals(DratelioDatabase.Class.DeviceNames.Pilot, DeviceName, StringComparison.CurrentCultureIgnoreCase) ||
                string.Equals(DratelioDatabase.Class.DeviceNames.Ma33, DeviceName, StringComparison.CurrentCultureIgnoreCase) ||
                string.Equals(DratelioDatabase.Class.DeviceNames.Ma41, DeviceName, StringComparison.CurrentCultureIgnoreCase)||
                string.Equals(DratelioDatabase.Class.DeviceNames.Mi44, DeviceName, StringComparison.CurrentCultureIgnoreCase)||
                string.Equals(DratelioDatabase.Class.DeviceNames.Mi44H, DeviceName, StringComparison.CurrentCultureIgnoreCase))
            {
                MessageLogger.Log(DRATELIO.Common.Logging.Enums.LogLevel.Error, GetType(), "Found a not supported ABLB measurement.");

                return false;
            }

            return true;
        }

        /// <summary>
        /// Passes whenever the Wandler text contains the enum name ABLB anywhere, not only on an
        /// exact match.
        /// </summary>
        protected override bool VerifyMeasurementTypeSupported()
        {
            return HeadInfoOfMeasurement.GetValue(DratelioDatabase.Enums.ColumnName.Wandler).ToString()
                       .Contains(DratelioDatabase.Enums.OverthresholdType.ABLB.ToString());
        }

        /// <inheritdoc cref="AudiometryConverterBase.ConvertAudiometryMeasurements"/>
        public override IEnumerable<IAudiometryMeasurements> ConvertAudiometryMeasurements()
        {
            // ToArray runs the lazy Convert exactly once, so its length can be tested without
            // enumerating it twice.
            var ablbList = Convert().ToArray();
            // With no pairs at any frequency, nothing is yielded, rather than a container holding
            // an empty list.
            if (ablbList.Length > 0)
            {
                yield return new AudiometryMeasurements
                {
                    AblbAudiometryList = ablbList
                };
            }
        }

        #endregion Overrides of AudiometryConverterBase

        #region private methods

        /// <summary>
        /// An unsupported measurement yields nothing, which also keeps the row lists, still null in
        /// that case, from being read.
        /// </summary>
        private IEnumerable<Ablb> Convert()
        {
            if (HasSupportedMeasurement)
            {
                for (var frequencyIndex = 1; frequencyIndex < 18; frequencyIndex++) // 17 frequencies
                {
                    var currentAblb = ConvertMeasurement(frequencyIndex);
                    if (currentAblb != null)
                    {
                        yield return currentAblb;
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when there are no binaural rows or when no row's SignalBl equals "F" plus
        /// the index. For example, index 5 needs "F5" and gives Frequency 1000.
        /// </summary>
        private Ablb ConvertMeasurement(int frequencyIndex)
        {
            if (BinauralMeasurementDataRows.IsNullOrEmpty())
            {
                return null;
            }

            var intensityPairHandler = new IntensityPairHandler(BinauralMeasurementDataRows, frequencyIndex);
            if (!intensityPairHandler.IntensityPairs.Any())
            {
                return null;
            }

            // The settings are read at conversion time, so every Ablb from one run carries the
            // current ear-side and symbol-set values.
            return new Ablb
            {
                DratelioDBIDMessen = HeadInfoOfMeasurement.GetValue(DratelioDatabase.Enums.ColumnName.IdMessen).ToString().Trim(),
                Frequency = intensityPairHandler.Frequency,
                ShowEarSidesInterchanged = SettingsManager.Get<GeneralSettings>().EarSideIsInterchanged,
                SymbolSet = SettingsManager.Get<GeneralSettings>().AudiogramSymbolSet,
                IntensityPairs = intensityPairHandler.IntensityPairs.ToArray(),
                Transducer = TransducerType.Undefined
            };
        }

        #endregion private methods
    }
}
