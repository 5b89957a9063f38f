/*
 * Turns one eustachian-tube intactness record into up to three plot curves and a four-cell data
 * table. The constructor copies the record's first three curves into the inherited point
 * collections and widens a shared Y range to cover all of them. The Valsalva flag decides whether
 * the second and third curves fill the second or third plot slot. The table and brushes are
 * rebuilt from the stored record on each read, and the same flag chooses which pressure cell is
 * green.
 */
using System;
using System.Linq;
using System.Windows.Media;
using DRATELIO.Common.Logging.Enums;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Impedance.AdvancedData;
using DRATELIO.Common.TestData.Impedance.Measurements;
using DRATELIO.SybeNo.Class;
using DRATELIO.ViewModelsLib.Class;
using DRATELIO.ViewModelsLib.Enums;

namespace DRATELIO.MeasurementViewModels.Impedance
{
    /// <summary>
    /// Represents the intactness test of the eustachian tube of an impedance measurement.
    /// </summary>
    public class EtfIntactViewModel : TympanogramViewModel
    {
        #region Constructors

        /// <summary>
        /// Throws if the record is null. The rounding flag is stored on the base class and drives
        /// how volume and pressures are formatted.
        /// </summary>
        internal EtfIntactViewModel(ETF1 etfIntact, bool roundingDown, bool multipleColors, bool supportsAutoZoom)
            : base(supportsAutoZoom)
        {
            Model = etfIntact ?? throw new ArgumentNullException(nameof(etfIntact));
            IsRoundingDown = roundingDown;
            HasMultipleColors = multipleColors;
            UpdateNormativeBoxData(0);
            if (Model?.Curves == null)
            {
                MessageLogger.Log(LogLevel.Error, GetType(), message: "Model is Null");
                return;
            }

            if (Model.Curves.Length > 0)
            {
                PointsCurve1.SetPoints(Model.Curves[0].XAxisData, Model.Curves[0].YAxisData);
                // The first curve sets the range alone and later curves only widen it. Example: a
                // first curve spanning -0.2 to 1.1 and a second spanning 0.0 to 1.4 give a range
                // of -0.2 to 1.4.
                SharedDataRange = (Model.Curves[0].YAxisData.Min(), Model.Curves[0].YAxisData.Max());
            }

            // With ValsalvaFirst set, the record's second curve goes to PointsCurve3 and its third
            // to PointsCurve2. Otherwise they keep their order, so the plot slots swap rather than
            // the data.
            if (Model.Curves.Length > 1)
            {
                (Model.ValsalvaFirst ? PointsCurve3 : PointsCurve2).SetPoints(Model.Curves[1].XAxisData,
                    Model.Curves[1].YAxisData);
                SharedDataRange = (Math.Min(SharedDataRange.Min, Model.Curves[1].YAxisData.Min()),
                    Math.Max(SharedDataRange.Max, Model.Curves[1].YAxisData.Max()));
            }

            if (Model.Curves.Length > 2)
            {
                (Model.ValsalvaFirst ? PointsCurve2 : PointsCurve3).SetPoints(Model.Curves[2].XAxisData,
                    Model.Curves[2].YAxisData);
                SharedDataRange = (Math.Min(SharedDataRange.Min, Model.Curves[2].YAxisData.Min()),
                    Math.Max(SharedDataRange.Max, Model.Curves[2].YAxisData.Max()));
            }
        }

        #endregion

        #region Public Properties

        public override MeasurementTypeEnum MeasurementType => MeasurementTypeEnum.TympanogramEtfIntact;

        #endregion

        #region Protected Properties

        protected override NormativeBox ModelNormativeBox => Model.NormativeBox;

        #endregion

        #region Private Properties

        private ETF1 Model { get; }
        private bool HasMultipleColors { get; }

        #endregion

        #region Public Overrides

        /// <summary>
        /// The Valsalva line is orange only in multi-color mode and grey otherwise, matching the
        /// non-green pressure brush below.
        /// </summary>
        public override Color ValsalvaLineColor => HasMultipleColors ? Colors.Orange : Colors.Gray;

        public override EarSide EarSide => Model.EarSide;

        public override double Frequency => Model.Frequency;

        public string LocalizedVolume => $"{Model.ChannelVolume.GetValidatedDoubleString(IsRoundingDown)} {LocalizedVolumeUnit}";

        private string[] LocalizedPressures
        {
            get
            {
                if (Model?.Curves == null)
                {
                    MessageLogger.Log(LogLevel.Error, GetType(), message: "Model is Null");
                    return new[] { string.Empty, string.Empty, string.Empty };
                }

                // There are always three entries, indexed like the record's curves. A pressure
                // whose curve is absent stays an empty string, so the table keeps its three
                // pressure cells.
                var result = new[] { string.Empty, string.Empty, string.Empty };
                if (Model.Curves.Length > 0)
                {
                    result[0] = Model.Curves[0].Pressure.GetValidatedDoubleString(IsRoundingDown);
                }

                if (Model.Curves.Length > 1)
                {
                    result[1] = Model.Curves[1].Pressure.GetValidatedDoubleString(IsRoundingDown);
                }

                if (Model.Curves.Length > 2)
                {
                    result[2] = Model.Curves[2].Pressure.GetValidatedDoubleString(IsRoundingDown);
                }

                return result;
            }
        }

        /// <summary>
        /// Cells are rebuilt on every read in the order volume, pressure 2, pressure 1, pressure 3.
        /// Each label number is its curve index plus one, and pressure 1 uses the inherited
        /// ColorBrush.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<DataTableCellViewModel> DataTableCells =>
        new[]
        {
            new DataTableCellViewModel(LocalizedVolumeTitle, LocalizedVolume),
            new DataTableCellViewModel($"{LocalizedPressureTitle} 2", LocalizedPressures[1], $" {LocalizedPressureUnit}", Pressure2Brush),
            new DataTableCellViewModel($"{LocalizedPressureTitle} 1", LocalizedPressures[0], $" {LocalizedPressureUnit}", ColorBrush),
            new DataTableCellViewModel($"{LocalizedPressureTitle} 3", LocalizedPressures[2], $" {LocalizedPressureUnit}", Pressure3Brush)
        };

        #endregion

        #region Public Properties

        /// <summary>
        /// Brush for the second curve's pressure: green when ValsalvaFirst is set, otherwise orange
        /// in multi-color mode or grey. Pressure3Brush mirrors it, so exactly one of the two is
        /// green.
        /// </summary>
        public Brush Pressure2Brush => Model.ValsalvaFirst
            ? Brushes.Green
            : HasMultipleColors
                ? Brushes.Orange
                : Brushes.Gray;

        public Brush Pressure3Brush => !Model.ValsalvaFirst
            ? Brushes.Green
            : HasMultipleColors
                ? Brushes.Orange
                : Brushes.Gray;

        #endregion
    }
}
