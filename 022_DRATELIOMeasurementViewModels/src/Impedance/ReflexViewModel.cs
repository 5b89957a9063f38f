/*
 * Wraps a reflex model for display with three curves. The first is the measured data, unscaled.
 * The second is an optional vertical line at the end of the on phase. The third is a horizontal
 * pass-criterion line across the whole X axis. The Y-axis limit and the compliance unit depend on
 * the pulse type and on the tympanogram frequency passed in. Table mode view changes the level
 * text, suppresses view reversal and shortens the info line.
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
    public class ReflexViewModel : ImpedanceViewModel
    {
        internal ReflexViewModel(Reflex reflex, double tympanogramFrequency, bool roundingDown)
        {
            Model = reflex ?? throw new ArgumentNullException(nameof(reflex));
            TympanogramFrequency = tympanogramFrequency;
            IsRoundingDown = roundingDown;

            PointsCurve1.SetPoints(Model.XAxisData, Model.YAxisData);
            // A nonzero on duration draws a segment from 0 to 2 at that time; zero leaves curve 2
            // empty.
            var points = Model.OnDuration != 0 ? new[] { new Point(Model.OnDuration, 0), new Point(Model.OnDuration, 2) } : null;
            PointsCurve2.SetPoints(points ?? new Point[0]);

            // The pass line sits at sensitivity times 100, so 0.05 gives 5, spanning 0 to
            // XAxisMax. It must come after Model is assigned, because XAxisMax reads it.
            var sensitivity = Model.Sensitivity * 100.0;
            var toneHitRate = new[]
            {
                new Point(0, sensitivity),
                new Point(XAxisMax, sensitivity)
            };
            PointsCurve3.SetPoints(toneHitRate);
        }

        public override MeasurementTypeEnum MeasurementType => MeasurementTypeEnum.Reflex;
        private Reflex Model { get; }
        public override EarSide EarSide => Model.EarSide;
        public double TympanogramFrequency { get; }
        public override double Frequency => Model.Frequency;
        /// <summary>
        /// Unlike reflex decay, only Sweep and PureTone show the frequency with its unit; Other
        /// shows its enum name.
        /// </summary>
        public string LocalizedFrequency => (Model.StimulusType == StimulusType.Sweep || Model.StimulusType == StimulusType.PureTone) ? $"{Model.Frequency} {LocalizedFrequencyUnit}" : Model.StimulusType.ToString();

        public override StimulusType StimulusType => Model.StimulusType;

        public override ReflexModeEnum ReflexMode => Model.Mode.ToReflexModeEnum();

        public override MeasurementStatusEnum Status => Model.Status.ToMeasurementStatusEnum();

        /// <summary>
        /// Duration is in seconds. For example, on 500 plus off 1000 gives 1.5. A zero on duration
        /// falls back to 1.5 whatever the off duration. XAxisMax uses the same sum in milliseconds
        /// with a fallback of 1500.
        /// </summary>
        public override double Duration => Model.OnDuration != 0 ? (Model.OnDuration + Model.OffDuration) / 1000.0 : 1.5;
        public double XAxisMax => Model.OnDuration != 0 ? Model.OnDuration + Model.OffDuration : 1500;
        public string XAxisTitle => $"{LocalizedTimeTitle} [{LocalizedTimeUnit}]";
        /// <summary>
        /// A low-pressure pulse with a tympanogram frequency above 226 gets a Y maximum of 50 and
        /// the compensated unit below; every other case gets 15 and the plain unit.
        /// </summary>
        public double YAxisMax => (Model.PulseType == ReflexPulseType.LowPressure && TympanogramFrequency > 226) ? 50 : 15;

        public string YAxisTitle => $"{LocalizedComplianceTitle} [{LocalizedComplianceUnit}]";

        /// <summary>
        /// In table mode the level is shown without its unit.
        /// </summary>
        public string LocalizedLevel => UseTableModeView
            ? Model.Level.ToString(CultureInfo.CurrentCulture)
            : Model.Level.ToString(CultureInfo.CurrentCulture) + " " + LocalizedLevelUnit;

        protected override string LocalizedComplianceUnit => LanguageReader.Instance.GetString(Model.PulseType == ReflexPulseType.LowPressure && TympanogramFrequency > 226 ? StringIDEnum.LSGID_mmBaaCompensated : StringIDEnum.LSGID_mmBaa);

        public bool UseTableModeView => Model.TableModeView;
        /// <summary>
        /// Reversal is suppressed whenever table mode view is on, even if the model is reversed.
        /// </summary>
        public bool IsViewReversed => Model.IsReversed && !UseTableModeView;

        public string Protocol
        {
            get
            {
                var unit = LanguageReader.Instance.GetString(StringIDEnum.LSGID_SoundPressureLevel_HL);
                // Equal levels collapse to one value: 80 and 80 give "80" plus the unit, while 70
                // and 90 give "70 - 90" plus the unit.
                if (Model.StartLevel.Equals(Model.EndLevel))
                {
                    return Model.StartLevel + " " + unit;
                }

                return Model.StartLevel + " - " + Model.EndLevel + " " + unit;
            }
        }

        private string PulseTypeInfo => LanguageReader.Instance.GetString(StringIDEnum.LSGID_MeasurementType) + ": " +
                         (Model.PulseType == ReflexPulseType.LowPressure
                             ? LanguageReader.Instance.GetString(StringIDEnum.LSGID_Low_Pressure)
                             : LanguageReader.Instance.GetString(StringIDEnum.LSGID_High_Pressure));

        /// <summary>
        /// Sensitivity is shown with two decimals, for example 0.5 becomes "0.50".
        /// </summary>
        private string PassCriterion => LanguageReader.Instance.GetString(StringIDEnum.LSGID_PassCrit) + ": " + Model.Sensitivity.ToString("0.00", CultureInfo.CurrentCulture) + " " + LocalizedComplianceUnit;

        public override IEnumerable<RichString> MeasurementInfo
        {
            get
            {
                // YAxisMax divided by 100 becomes the stated compliance maximum: 15 gives 0.15 and
                // 50 gives 0.5.
                var halfLargeTickInterval = YAxisMax / 100.0;

                var stringBuilder = new StringBuilder();

                // A null or None pulse type omits the pulse info. Because this is an iterator, an
                // unlisted value throws only when the sequence is enumerated.
                switch (Model.PulseType)
                {
                    case null:
                    case ReflexPulseType.None:
                        break;
                    case ReflexPulseType.LowPressure:
                    case ReflexPulseType.HighPressure:
                        stringBuilder.Append(PulseTypeInfo);
                        stringBuilder.Append("; ");
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                stringBuilder.Append(PassCriterion);
                stringBuilder.Append("; ");
                stringBuilder.Append($"{LocalizedDurationTitle}: ");
                stringBuilder.Append($"{Duration.ToString(CultureInfo.CurrentCulture)} ");
                stringBuilder.Append($"{LocalizedTimeUnit}");

                // The compliance range is appended only outside table mode view.
                if(!UseTableModeView)
                {
                    stringBuilder.Append("; ");
                    stringBuilder.Append($"{LocalizedComplianceTitle}: ");
                    stringBuilder.Append($"{(-0.05).ToString(CultureInfo.CurrentCulture)} ");
                    stringBuilder.Append($"{LocalizedComplianceUnit} ");
                    stringBuilder.Append($"{LanguageReader.Instance.GetString(StringIDEnum.LSGID_Max)} ");
                    stringBuilder.Append($"{halfLargeTickInterval.ToString(CultureInfo.CurrentCulture)} ");
                    stringBuilder.Append($"{LocalizedComplianceUnit}");
                }
                yield return stringBuilder.ToRichString();
            }
        }
    }
}
