/*
 * Wraps a reflex decay model for display. The constructor builds up to three curves: the measured
 * data rescaled by RescalePoint, plus two vertical marker segments. The class also exposes
 * localized frequency, pressure, level and decay strings for the data table. An info line gives
 * the duration and a fixed compliance range.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Windows;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Impedance.Measurements;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib.Class;
using DRATELIO.ViewModelsLib.Enums;

namespace DRATELIO.MeasurementViewModels.Impedance
{
    public class ReflexDecayViewModel : ImpedanceViewModel
    {
        internal ReflexDecayViewModel(ReflexDecay reflexDecay, bool roundingDown)
        {
            Model = reflexDecay ?? throw new ArgumentNullException(nameof(reflexDecay));
            IsRoundingDown = roundingDown;

            // Each measured point passes through RescalePoint, for example (1500, 25) becomes
            // (1.5, 0.25).
            PointsCurve1.SetPoints(Model.XAxisData, Model.YAxisData, RescalePoint);
            // A nonzero marker gives a vertical segment at the marker time. For a marker of 2000,
            // it runs from (2, 0) to (2, 0.03). A zero marker leaves curves 2 and 3 empty.
            var points2 = Model.Marker != 0
                ? new[]
                {
                    RescalePoint(new Point(Model.Marker, 0)),
                    RescalePoint(new Point(Model.Marker, 3))
                }
                : null;
            PointsCurve2.SetPoints(points2 ?? new Point[0]);
            if (points2 != null)
            {
                // Lowers the segment's top to a third, so 0.03 becomes 0.01, before the array is
                // handed to curve 3.
                points2[1].Y /= 3;
            }
            PointsCurve3.SetPoints(points2 ?? new Point[0]);
        }

        public override MeasurementTypeEnum MeasurementType => MeasurementTypeEnum.ReflexDecay;
        private ReflexDecay Model { get; }
        public override EarSide EarSide => Model.EarSide;
        public override double Frequency => Model.Frequency;
        /// <summary>
        /// The double negation means frequency with its unit is shown for Sweep, Other or PureTone
        /// stimuli; any other stimulus shows its enum name.
        /// </summary>
        public string LocalizedFrequency => !(Model.StimulusType != StimulusType.Sweep && Model.StimulusType != StimulusType.Other && Model.StimulusType != StimulusType.PureTone)
            ? $"{Model.Frequency} {LocalizedFrequencyUnit}"
            : Model.StimulusType.ToString();

        public override StimulusType StimulusType => Model.StimulusType;

        public override ReflexModeEnum ReflexMode => Model.Mode.ToReflexModeEnum();

        public override MeasurementStatusEnum Status => Model.Status.ToMeasurementStatusEnum();

        public string XAxisTitle => $"{LocalizedTimeTitle} [{LocalizedTimeUnit}]";

        public string YAxisTitle => $"{LocalizedComplianceTitle} [{LocalizedVolumeUnit}]";

        public override IEnumerable<RichString> MeasurementInfo
        {
            get
            {
                // The compliance range in the info text is fixed at -0.05 to a maximum of 0.25 in
                // the volume unit; it is not derived from the data.
                var stringBuilder = new StringBuilder();

                stringBuilder.Append($"{LocalizedDurationTitle}: ");
                stringBuilder.Append($"{Duration.ToString(CultureInfo.CurrentCulture)} ");
                stringBuilder.Append($"{LocalizedTimeUnit}");

                stringBuilder.Append("; ");
                stringBuilder.Append($"{LocalizedComplianceTitle}: ");
                stringBuilder.Append($"{(-0.05).ToString(CultureInfo.CurrentCulture)} ");
                stringBuilder.Append($"{LocalizedVolumeUnit} ");
                stringBuilder.Append($"{LanguageReader.Instance.GetString(StringIDEnum.LSGID_Max)} ");
                stringBuilder.Append($"{0.25.ToString(CultureInfo.CurrentCulture)} ");
                stringBuilder.Append($"{LocalizedVolumeUnit}");

                yield return stringBuilder.ToRichString();
            }
        }

        public override double Duration => Model.Duration;

        /// <summary>
        /// Pressure formatting follows the rounding flag passed to the constructor.
        /// </summary>
        public string LocalizedPressure => Model.Pressure.GetValidatedDoubleString(IsRoundingDown) + " " + LocalizedPressureUnit;

        public string LocalizedLevel => Model.Level.ToString(CultureInfo.CurrentCulture) + " " + LocalizedLevelUnit;

        /// <summary>
        /// A missing decay is replaced by double.MaxValue before it goes through the validated
        /// formatting.
        /// </summary>
        public string LocalizedDecay => Model.Decay.GetValueOrDefault(double.MaxValue).GetValidatedDoubleString() + " " + LocalizedDecayUnit;

        public override IEnumerable<DataTableCellViewModel> DataTableCells => new[]
        {
            new DataTableCellViewModel(LocalizedFrequencyTitle, LocalizedFrequency),
            new DataTableCellViewModel(LocalizedPressureTitle, LocalizedPressure),
            new DataTableCellViewModel(LocalizedLevelTitle, LocalizedLevel),
            new DataTableCellViewModel(LocalizedDecayTitle, LocalizedDecay)
        };

        public bool IsViewReversed => Model.IsReversed;

        /// <summary>
        /// Point is a struct, so p is a copy and the caller's point is unchanged. X is divided by
        /// 1000 and Y by 100.
        /// </summary>
        private static Point RescalePoint(Point p)
        {
            p.X /= 1000;
            p.Y /= 100;
            return p;
        }
    }
}
