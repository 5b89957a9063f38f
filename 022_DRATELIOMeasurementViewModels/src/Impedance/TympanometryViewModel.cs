/*
 * Builds a tympanogram view model from one Tympanogram measurement. The constructor computes a
 * compensation offset, fills the normative box and up to three curves (admittance, susceptance and
 * conductance), each shifted by that offset. It then widens SharedDataRange step by step so that
 * the data and the curve labels fit. The remaining members format model values into localized
 * strings and table cells, and map the model's status.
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
using OxyPlot;

namespace DRATELIO.MeasurementViewModels.Impedance
{
    public class TympanometryViewModel : TympanogramViewModel
    {
        private readonly double m_compensationOffset;
        private readonly bool m_hasBComponent;
        private readonly bool m_hasGComponent;

        internal TympanometryViewModel(Tympanogram tympanometry, bool roundingDown, bool supportsAutoZoom)
            : base(supportsAutoZoom)
        {
            Model = tympanometry ?? throw new ArgumentNullException(nameof(tympanometry));
            IsRoundingDown = roundingDown;
            // The offset applies only when ShowUncompensated is true, and null counts as false;
            // for example a volume of 1.2 at 678 Hz gives 1.2 * 678 / 226 = 3.6.
            m_compensationOffset = true == Model.ShowUncompensated ? Model.ChannelVolume * Model.Frequency / 226.0 : 0;
            // A null or empty data set means the component has no curve and no label.
            m_hasBComponent = Model.SusceptanceData?.Any() ?? false;
            m_hasGComponent = Model.ConductanceData?.Any() ?? false;

            // Must run before the range is set, because the fallback range below reads
            // NormativeBoxData.
            UpdateNormativeBoxData(m_compensationOffset);

            PointsCurve1.SetPoints(Model.XAxisData, Model.YAxisData, m_compensationOffset);
            // With admittance points, the range spans their values plus the offset; without them,
            // it comes from the box's first two points, its lower and upper volume.
            SharedDataRange = PointsCurve1.Any() ? (Model.YAxisData.Min() + m_compensationOffset, Model.YAxisData.Max() + m_compensationOffset) : (NormativeBoxData[0].Y + m_compensationOffset, NormativeBoxData[1].Y + m_compensationOffset);

            if (m_hasBComponent || m_hasGComponent)
            {
                // YLabelPosition reads YAxisMax, which in Auto zoom with auto-zoom support is the
                // current SharedDataRange.Max, so the order of these steps changes the result. The
                // extra 0.5 leaves room above the Y label.
                SharedDataRange = (SharedDataRange.Min, Math.Max(SharedDataRange.Max, YLabelPosition.Y + 0.5));
            }

            if (m_hasBComponent)
            {
                PointsCurve2.SetPoints(Model.XAxisData, Model.SusceptanceData, m_compensationOffset);
                SharedDataRange = (Math.Min(SharedDataRange.Min, Model.SusceptanceData.Min() + m_compensationOffset), Math.Max(SharedDataRange.Max, Model.SusceptanceData.Max() + m_compensationOffset));
                // The B label sits below the lowest of its last five points, so the room of 0.5 is
                // added at the bottom of the range.
                SharedDataRange = (Math.Min(SharedDataRange.Min, BLabelPosition.Y - 0.5), SharedDataRange.Max);
            }

            if (m_hasGComponent)
            {
                PointsCurve3.SetPoints(Model.XAxisData, Model.ConductanceData, m_compensationOffset);
                SharedDataRange = (Math.Min(SharedDataRange.Min, Model.ConductanceData.Min() + m_compensationOffset), Math.Max(SharedDataRange.Max, Model.ConductanceData.Max() + m_compensationOffset));
                // The G label sits above its curve, so the room of 0.5 is added at the top.
                SharedDataRange = (SharedDataRange.Min, Math.Max(SharedDataRange.Max, GLabelPosition.Y + 0.5));
            }
        }

        public override MeasurementTypeEnum MeasurementType => MeasurementTypeEnum.TYMPANOMETRY;

        private Tympanogram Model { get; }

        protected override NormativeBox ModelNormativeBox => Model.NormativeBox;

        public override EarSide EarSide => Model.EarSide;

        public override double Frequency => Model.Frequency;

        public override bool? IsUncompensated => Model.ShowUncompensated;

        public string LocalizedVolume => Model?.ChannelVolume.GetValidatedDoubleString(IsRoundingDown) + " " + LocalizedVolumeUnit;

        public string LocalizedPressure => Model?.Pressure.GetValidatedDoubleString(IsRoundingDown) + " " + LocalizedPressureUnit;

        /// <summary>
        /// Only compliance formatting receives the compensation offset; the other values are
        /// formatted without it.
        /// </summary>
        public string LocalizedCompliance => Model?.Compliance.GetValidatedDoubleString(IsRoundingDown, m_compensationOffset, true) + " " + LocalizedComplianceUnit;

        public string LocalizedGradient => Model?.Gradient.GetValidatedDoubleString(IsRoundingDown) + " " + LocalizedGradientUnit;

        /// <summary>
        /// Builds a new array on each read, with four cells always in the order volume, pressure,
        /// compliance, gradient.
        /// </summary>
        public override IEnumerable<DataTableCellViewModel> DataTableCells => new[]
        {
            new DataTableCellViewModel(LocalizedVolumeTitle, LocalizedVolume),
            new DataTableCellViewModel(LocalizedPressureTitle, LocalizedPressure),
            new DataTableCellViewModel(LocalizedComplianceTitle, LocalizedCompliance),
            new DataTableCellViewModel(LocalizedGradientTitle, LocalizedGradient),
        };

        public override MeasurementStatusEnum Status
        {
            get
            {
                if (Model?.NormativeBox == null)
                {
                    return MeasurementStatusEnum.NO_STATUS;
                }

                // Uses exact double equality, so only frequencies stored as exactly 800 or 678
                // match.
                if (Frequency.Equals(800) || Frequency.Equals(678))
                {
                    // Frequency is not supported for assessment
                    return MeasurementStatusEnum.NO_STATUS;
                }

                return Model.Status.ToMeasurementStatusEnum();
            }
        }

        /// <summary>
        /// The Y label appears only together with a B or G curve, and each of B and G appears only
        /// when its own data exists.
        /// </summary>
        public override string LocalizedY => m_hasBComponent || m_hasGComponent ? LanguageReader.Instance.GetString(StringIDEnum.STR_PDAGRAPH_ADMITTANCEPHASEANGLE) : string.Empty;
        public override string LocalizedB => m_hasBComponent ? LanguageReader.Instance.GetString(StringIDEnum.STR_PDAGRAPH_SUSCEPTANCE) : string.Empty;
        public override string LocalizedG => m_hasGComponent ? LanguageReader.Instance.GetString(StringIDEnum.STR_PDAGRAPH_CONDUCTANCE) : string.Empty;
    }
}
