/*
 * Shows one eustachian-tube perforation record as a single pressure-over-time curve plus a
 * six-cell table of open and close pressures. The constructor loads the curve once. Titles,
 * pressures and the table are built on each read through the translation singleton. Every pressure
 * cell goes through one formatter that replaces missing or out-of-range values with a placeholder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Impedance.AdvancedData;
using DRATELIO.Common.TestData.Impedance.Measurements;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib.Class;
using DRATELIO.ViewModelsLib.Enums;

namespace DRATELIO.MeasurementViewModels.Impedance
{
    /// <summary>
    /// Represents the perforation test of the eustachian tube of an impedance measurement.
    /// </summary>
    public class EtfPerforatedViewModel : ImpedanceViewModel
    {
        #region Constructors

        internal EtfPerforatedViewModel(ETF2 etfPerforated, bool roundingDown)
        {
            Model = etfPerforated ?? throw new ArgumentNullException(nameof(etfPerforated));
            IsRoundingDown = roundingDown;
            // Only curve 1 is used; the TestDuration override below reads back its largest X
            // value.
            PointsCurve1.SetPoints(Model.XAxisData, Model.YAxisData);
        }

        #endregion

        #region Public Properties

        public override MeasurementTypeEnum MeasurementType => MeasurementTypeEnum.TympanogramEtfPerforated;

        #endregion

        #region Private Properties

        private ETF2 Model { get; }

        #endregion

        #region Public Overrides

        public override EarSide EarSide => Model.EarSide;
        public override double StartPressure => Model.StartPressure;

        /// <summary>
        /// Math.Round rounds half to even by default, so a start pressure of 2.5 shows as 2 and 3.5
        /// shows as 4.
        /// </summary>
        public string LocalizedStartPressure =>
            $"{(int)Math.Round(StartPressure)} {LanguageReader.Instance.GetString(StringIDEnum.ICID_MEAS_PRESSURE_UNIT)}";

        public string XAxisTitle =>
            $"{LanguageReader.Instance.GetString(StringIDEnum.ICID_MEAS_TIME_LABEL)} [{LanguageReader.Instance.GetString(StringIDEnum.ICID_MEAS_TIME_UNIT)}]";

        public string YAxisTitle =>
                $"{LanguageReader.Instance.GetString(StringIDEnum.ICID_MEAS_PRESSURE_LABEL)} [{LanguageReader.Instance.GetString(StringIDEnum.ICID_MEAS_PRESSURE_UNIT)}]";

        /// <summary>
        /// Builds three titles from one translated string with the suffixes 1 to 3, paired by index
        /// with the open and close lists in the table.
        /// </summary>
        private string[] LocalizedOpenPressureTitles => Enumerable.Range(1, 3)
            .Select(x => $"{LanguageReader.Instance.GetString(StringIDEnum.ICID_PRESSURE_TPO)} {x}").ToArray();

        private string[] LocalizedClosePressureTitles => Enumerable.Range(1, 3)
            .Select(x => $"{LanguageReader.Instance.GetString(StringIDEnum.ICID_PRESSURE_TPC)} {x}").ToArray();

        /// <summary>
        /// Cells alternate open and close for each index from 0 to 2. A list with fewer than three
        /// entries yields placeholder cells rather than an exception.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<DataTableCellViewModel> DataTableCells =>
        new[]
        {
            new DataTableCellViewModel(LocalizedOpenPressureTitles[0], GetSafeLocalizedPressure(Model.OpenList, 0)),
            new DataTableCellViewModel(LocalizedClosePressureTitles[0], GetSafeLocalizedPressure(Model.CloseList, 0)),
            new DataTableCellViewModel(LocalizedOpenPressureTitles[1], GetSafeLocalizedPressure(Model.OpenList, 1)),
            new DataTableCellViewModel(LocalizedClosePressureTitles[1], GetSafeLocalizedPressure(Model.CloseList, 1)),
            new DataTableCellViewModel(LocalizedOpenPressureTitles[2], GetSafeLocalizedPressure(Model.OpenList, 2)),
            new DataTableCellViewModel(LocalizedClosePressureTitles[2], GetSafeLocalizedPressure(Model.CloseList, 2))
        };

        public override double TestDuration
        {
            get
            {
                // Starts from the record's stored duration. Only a record with a non-empty
                // database id whose curve runs past 30 on the X axis uses the curve instead; for
                // example, a last X of 42 gives 42.5.
                var center = Model.TestDuration;
                if (!string.IsNullOrEmpty(Model.DratelioDBIDMessen))
                {
                    var lastXAxisData = PointsCurve1.Max(p => p.X);
                    if (lastXAxisData > 30)
                    {
                        center = lastXAxisData + 0.5;
                    }
                }
                return center;
            }
        }

        #endregion

        #region Private Methods

        private string GetSafeLocalizedPressure(OpenCloseListValues[] valueList,int index)
        {
            var unkownPressure = "--";
            var pressureUnit = LanguageReader.Instance.GetString(StringIDEnum.ICID_MEAS_PRESSURE_UNIT);

            // A null list, or an index past the end of the list, gives the placeholder with its
            // unit.
            if (valueList == null || index >= valueList.Length)
            {
                return $"{unkownPressure} {pressureUnit}";
            }

            var pressure = (int)Math.Round(valueList[index].Pressure);

            // Rounded values at or beyond ±9999 also show the placeholder. For example, 9998.6
            // rounds to 9999 and is hidden, while -12.4 becomes -12.
            return 9999 <= pressure || -9999 >= pressure
                ? $"{unkownPressure} {pressureUnit}"
                : $"{pressure} {pressureUnit}";
        }

        #endregion
    }
}
