/*
 * Converts the SISI rows of a tone audiometry session into one Sisi object per ear that has
 * results. The base constructor sorts the rows by their ear flags; ResultsHandler reads the
 * results of each ear. The session is supported when its Wandler text names SISI and the device
 * is no tympanometer.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DRATELIO.Common.Logging.Enums;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.Common.TestData.XML.Structure;
using DRATELIO.SybeNo.Class;
using DRATELIO.Settings.AllUsers.Categories;
using DRATELIO.ViewModelsLib.Class;
using DratelioDatabase.Class;
using DratelioDatabase.Enums;

namespace DBConverter.Conversion.Audiometry
{
    /// <summary>
    /// The concrete converter which implements the conversion of a "SISI" measurement.
    /// </summary>
    public class SisiConverter : AudiometryConverterBase
    {
        public SisiConverter(DataRow headInfoOfMeasurement, DataSet rawDataMeasurement)
            : base(headInfoOfMeasurement, rawDataMeasurement)
        {
        }

        protected override bool VerifyDeviceTypeSupported()
        {
            if (string.Equals(DeviceNames.EasyTymp, DeviceName, StringComparison.CurrentCultureIgnoreCase) ||
                string.Equals(DeviceNames.Mi44, DeviceName, StringComparison.CurrentCultureIgnoreCase) ||
                string.Equals(DeviceNames.Mi44H, DeviceName, StringComparison.CurrentCultureIgnoreCase))
            {
                MessageLogger.Log(LogLevel.Error, GetType(), "Found a not supported SISI measurement.");
                return false;
            }

            return true;
        }

        protected override bool VerifyMeasurementTypeSupported()
        {
            return HeadInfoOfMeasurement.GetValue(ColumnName.Wandler).ToString().Contains(OverthresholdType.SISI.ToString());
        }

        public override IEnumerable<IAudiometryMeasurements> ConvertAudiometryMeasurements()
        {
            if (!HasSupportedMeasurement)
            {
                yield break;
            }

            var sisis = new[] { ConvertMeasurement(EarSide.Left, LeftMeasurementDataRows), ConvertMeasurement(EarSide.Right, RightMeasurementDataRows) }
                .Where(sisi => sisi != null)
                .ToArray();
            if (sisis.Length > 0)
            {
                yield return new AudiometryMeasurements
                {
                    SisiAudiometryList = sisis
                };
            }
        }

        private Sisi ConvertMeasurement(EarSide earSide, IList<DataRow> dataRows)
        {
            var results = new ResultsHandler(dataRows, earSide).Results;
            if (!results.Any())
            {
                return null;
            }

            return new Sisi
            {
                DratelioDBIDMessen = HeadInfoOfMeasurement.GetValue(ColumnName.IdMessen).ToString().Trim(),
                ConductionTypes = ConductionTypes.AC,
                EarSide = earSide,
                ShowEarSidesInterchanged = SettingsManager.Get<GeneralSettings>().EarSideIsInterchanged,
                SymbolSet = SettingsManager.Get<GeneralSettings>().AudiogramSymbolSet,
                Results = results.ToArray(),
                Transducer = TransducerType.Undefined
            };
        }
    }
}
