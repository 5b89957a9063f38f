/*
 * Turns one legacy tone decay measurement into decay records for the new database. Support checks
 * accept only two device names, and a transducer text that contains the DEC type name. Conversion
 * walks the left ear rows first and then the right ear rows. It keeps rows whose signal name
 * starts with 'C' and makes one record per frequency and ear, reading levels from both ear columns
 * and durations from the report text. All records of both ears come back together as one
 * measurements object, or nothing when none converted.
 */
namespace DBConverter.Conversion.Audiometry {

    using DRATELIO.Common.TestData.Audiometry;
    using DRATELIO.Common.TestData.Enums;
    using DRATELIO.Common.TestData.Interface;
    using DRATELIO.SybeNo.Class;
    using DRATELIO.Settings.AllUsers.Categories;
    using DRATELIO.ViewModelsLib.Class;
    using DRATELIO.Common.Logging.Enums;
    using DBConverter.Enums;
    using DBConverter.Properties;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Text;
    public class ToneDecayConverter : AudiometryConverterBase {
        public ToneDecayConverter(DataRow headInfoOfMeasurement, DataSet rawDataMeasurement)
            : base(headInfoOfMeasurement, rawDataMeasurement) {}

        // -------------------------- OVERRIDES --------------------------

        protected override bool VerifyDeviceTypeSupported() {
            // Fails for an empty device name or for any name other than the two accepted ones; the
            // comparison ignores case under the current culture.
            if (DeviceName.IsNullOrEmpty() ||
                ( !string.Equals(DratelioDatabase.Class.DeviceNames.Ma55, DeviceName, StringComparison.CurrentCultureIgnoreCase) &&
                  !string.Equals(DratelioDatabase.Class.DeviceNames.Ma42, DeviceName, StringComparison.CurrentCultureIgnoreCase) ) ) {
                MessageLogger.Log(LogLevel.Error, GetType(), "Found a not supported tone decay measurement.");
                return false;
            }
            
            return true;
        }


        protected override bool VerifyMeasurementTypeSupported() {
            var type = HeadInfoOfMeasurement.GetValue(DratelioDatabase.Enums.ColumnName.Wandler).ToString();
            // Passes when the transducer column text contains the DEC enum name anywhere, so
            // longer codes that include it pass too.
            return type.Contains(DratelioDatabase.Enums.OverthresholdType.DEC.ToString());
        }

        public override IEnumerable<IAudiometryMeasurements> ConvertAudiometryMeasurements() {
            // Materialized so that the emptiness check and the returned list share a single run of
            // the conversion.
            var decays = Convert().ToArray();
            if (0 >= decays.Length) {
                yield break;
            }
            // Left and right records go into one measurements object, not one object per ear.
            yield return new DRATELIO.Common.TestData.XML.Structure.AudiometryMeasurements {
                    ToneDecayAudiometryList = decays,
            };
        }

        // -------------------------- PRIVATE METHODS --------------------------

        private IEnumerable<ToneDecay> Convert() {
            if (!HasSupportedMeasurement) {
                return Enumerable.Empty<ToneDecay>();
            }

            // Left ear records always come before right ear records in the result.
            return ConvertPerEarSide(EarSide.Left)
                    .Concat(ConvertPerEarSide(EarSide.Right));
        }

        private IEnumerable<ToneDecay> ConvertPerEarSide(EarSide earSide) {
            if (EarSide.Undefined == earSide || EarSide.Both == earSide) {
                MessageLogger.Log(LogLevel.Error, this, Resources.ResourceManager.GetString(ErrorCodeEnum.DB10.ToString()));
                throw new ArgumentException(Resources.ResourceManager.GetString(ErrorCodeEnum.DB10.ToString()));
            }

            if (EarSide.Left == earSide && !LeftMeasurementDataRows.Any() ||
                EarSide.Right == earSide && !RightMeasurementDataRows.Any()) {
                return Enumerable.Empty<ToneDecay>();
            }

            // A fresh list per ear, so the duplicate-frequency check below works within one ear
            // only; Binaural matches no case of this switch and yields an empty list.
            var measurements = new List<ToneDecay>();
            switch (earSide) {
                case EarSide.Left:
                    TryConvertAndAddMeasurements(earSide, measurements, LeftMeasurementDataRows);
                    break;
                case EarSide.Right:
                    TryConvertAndAddMeasurements(earSide, measurements, RightMeasurementDataRows);
                    break;
            }
            return measurements;
        }


        private void TryConvertAndAddMeasurements(
                EarSide earSide,
                IList<ToneDecay> measurements,
                IList<DataRow> measurementDataRows) {
            if (measurementDataRows.IsNullOrEmpty()) {
                return;
            }

            foreach (var measurementDataRow in measurementDataRows) {
                var signalType = GetSignalTypeName(earSide, measurementDataRow);
                // Only rows whose signal name begins with an upper-case 'C' become records; all
                // other rows are skipped without a log entry.
                if (string.IsNullOrEmpty(signalType) || 'C' != signalType[0]) {
                    continue;
                }

                var currentFrequency = signalType.ToFrequency();
                // A zero frequency is skipped, and when several rows share a frequency for this
                // ear the first one wins.
                if (0 == currentFrequency || measurements.Any(t => t.Frequency == currentFrequency)) {
                    continue;
                }

                var durations = ConvertDurations(measurementDataRow);
                if (null == durations) {
                    continue;
                }

                // The start level comes from the opposite ear's level column and the final level
                // from this ear's, so start 40 and final 55 give an Increment of 15.
                var startIntensity = ConvertLevel(earSide.ToOpposite(), measurementDataRow);
                var finalIntensity = ConvertLevel(earSide, measurementDataRow);
                // Result depends only on the last duration: above 60 gives the tinnitus-detected
                // status, and 60 or less gives the other status.
                measurements.Add(new ToneDecay {
                        DratelioDBIDMessen = HeadInfoOfMeasurement.GetValue(DratelioDatabase.Enums.ColumnName.IdMessen).ToString().Trim(),
                        Result = durations.Last() > 60 ? MeasurementStatus.TinnitusDetectedDuringAbortionByPatient : MeasurementStatus.NoTinnitusDetectedDuringAbortionByPatient,
                        EarSide = earSide,
                        Frequency = currentFrequency,
                        BaseLevel = startIntensity,
                        Increment = finalIntensity - startIntensity,
                        Durations = durations.ToArray(),
                        DisplayType = DisplayTypeEnum.TwoAudiograms,
                        ShowEarSidesInterchanged = SettingsManager.Get<GeneralSettings>().EarSideIsInterchanged,
                        Transducer = TransducerType.Undefined
                });
            }
        }


        private string GetSignalTypeName(
                EarSide earSide,
                DataRow measurementDataRow) {
            switch (earSide) {
                case EarSide.Left:
                    // Left reads the SignalBl column, Right and Binaural both read SignalRt, and
                    // any other side gives an empty string.
                    return measurementDataRow.GetValue(DratelioDatabase.Enums.ColumnName.SignalBl).ToString();
                case EarSide.Right:
                case EarSide.Binaural:
                    return measurementDataRow.GetValue(DratelioDatabase.Enums.ColumnName.SignalRt).ToString();
                default:
                    return string.Empty;
            }
        }

        private int ConvertLevel(
                EarSide earSide,
                DataRow dataMeasurement) {
            var columnNameLevel = earSide.GetColumnNameLevel();
            var valueIsOk = dataMeasurement.GetValueAsInt(columnNameLevel);
            // A null column value gives level 0 without passing through CalculateLevel.
            if (null == valueIsOk) {
                return 0;
            }
            return ((int)valueIsOk).CalculateLevel();
        }

        private IList<int> ConvertDurations(DataRow dataMeasurement) {
            IList<int> list = new List<int>();

            // Trailing '!' characters are trimmed before the remaining characters are turned into
            // numbers.
            var reportBytes = Encoding.ASCII.GetBytes(dataMeasurement.GetValue(DratelioDatabase.Enums.ColumnName.Report).ToString().TrimEnd('!'));
            // Every byte except the last becomes its code minus the code of '!' (33), so "#%A!!"
            // trims to "#%A" and gives durations 2 and 4.
            for (var pos = 0; pos < reportBytes.Length - 1; pos++) {
                var factor = (byte)'!';
                var duration = reportBytes[pos] - factor;
                list.Add(duration);
            }
            // Fewer than two characters after trimming give the single duration 0, so the result
            // is never null or empty.
            return list.Any() ? list : new[] { 0 };
        }
    }
}
