/*
 * Provides a placeholder impedance view model that reports no data but still carries the
 * measurement settings, so that axis titles and data-table headers can be shown for a measurement
 * that has no results. Instances come only from three static factories. One mirrors an existing
 * view model onto the opposite ear. One fills in fixed defaults. One takes the settings explicitly
 * and leaves start pressure and test duration at zero. The data-table cells pair each localized
 * title with its unit instead of a value, and which cells appear depends on the measurement type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.ViewModelsLib.Class;
using DRATELIO.ViewModelsLib.Enums;

namespace DRATELIO.MeasurementViewModels.Impedance
{
    public class NullImpedanceViewModel : ImpedanceViewModel
    {
        /// <summary>
        /// The constructor is private, so the factories below decide every default, including
        /// duration and view reversal.
        /// </summary>
        private NullImpedanceViewModel(MeasurementTypeEnum measurementType, EarSide earSide, double frequency, StimulusType stimulusType, ReflexModeEnum reflexMode, double duration, bool isViewReversed, double startPressure, double testDuration)
        {
            MeasurementType = measurementType;
            EarSide = earSide;
            Frequency = frequency;
            StimulusType = stimulusType;
            ReflexMode = reflexMode;
            Duration = duration;
            IsViewReversed = isViewReversed;
            StartPressure = startPressure;
            TestDuration = testDuration;
        }

        public override MeasurementTypeEnum MeasurementType { get; }
        public override EarSide EarSide { get; }
        /// <summary>
        /// This is false whatever settings were passed, which is what marks an instance as empty.
        /// </summary>
        public override bool HasData => false;
        public override ReflexModeEnum ReflexMode { get; }
        public override double Frequency { get; }
        public override StimulusType StimulusType { get; }

        /// <summary>
        /// Time runs along X for Eustachian tube function and reflex decay; every other measurement
        /// type is plotted against pressure.
        /// </summary>
        public string XAxisTitle => (MeasurementType == MeasurementTypeEnum.EustachianTubeFunction || MeasurementType == MeasurementTypeEnum.ReflexDecay)
            ? $"{LocalizedTimeTitle} [{LocalizedTimeUnit}]"
            : $"{LocalizedPressureTitle} [{LocalizedPressureUnit}]";

        public string YAxisTitle
        {
            get
            {
                // Eustachian tube function plots pressure on Y, reflex decay plots compliance in
                // the volume unit, and all other types plot compliance in the compliance unit.
                if (MeasurementType == MeasurementTypeEnum.EustachianTubeFunction)
                    return $"{LocalizedPressureTitle} [{LocalizedPressureUnit}]";

                return MeasurementType == MeasurementTypeEnum.ReflexDecay
                    ? $"{LocalizedComplianceTitle} [{LocalizedVolumeUnit}]"
                    : $"{LocalizedComplianceTitle} [{LocalizedComplianceUnit}]";
            }
        }

        public override double Duration { get; }

        public override double TestDuration { get; }

        public override double StartPressure { get; }

        public bool IsViewReversed { get; }

        public string LocalizedStartPressure
        {
            // Math.Round uses banker's rounding by default, so 299.6 gives "300" but 300.5 gives
            // "300", followed by the translated hPa unit.
            get { return $"{(int)Math.Round(StartPressure)} {TranslationLib.LanguageReader.Instance.GetString(TranslationLib.StringIDEnum.LSGID_Hpa)}"; }
        }

        /// <summary>
        /// The array is rebuilt from the translated word on each access, giving titles numbered 1
        /// to 3; the cells below read indexes 0 to 2.
        /// </summary>
        private string[] LocalizedOpenPressureTitles => Enumerable.Range(1, 3).Select(x => $"{TranslationLib.LanguageReader.Instance.GetString(TranslationLib.StringIDEnum.LSGID_Opening)} {x}").ToArray();
        private string[] LocalizedClosePressureTitles => Enumerable.Range(1, 3).Select(x => $"{TranslationLib.LanguageReader.Instance.GetString(TranslationLib.StringIDEnum.LSGID_Closing)} {x}").ToArray();


        public override IEnumerable<DataTableCellViewModel> DataTableCells
        {
            get
            {
                // Cells hold a unit in place of a value because there is nothing measured. Reflex
                // decay gets four cells. Eustachian tube function gets six cells, alternating
                // opening and closing. Other types fall through to an empty array rather than
                // null.
                switch (MeasurementType)
                {
                    case MeasurementTypeEnum.ReflexDecay:
                        return new[]
                        {
                            new DataTableCellViewModel(LocalizedFrequencyTitle, LocalizedFrequencyUnit),
                            new DataTableCellViewModel(LocalizedPressureTitle, LocalizedPressureUnit),
                            new DataTableCellViewModel(LocalizedLevelTitle, LocalizedLevelUnit),
                            new DataTableCellViewModel(LocalizedDecayTitle, LocalizedDecayUnit)
                        };
                    case MeasurementTypeEnum.EustachianTubeFunction:
                        return new[]
                        {
                            new DataTableCellViewModel(LocalizedOpenPressureTitles[0], LocalizedPressureUnit),
                            new DataTableCellViewModel(LocalizedClosePressureTitles[0], LocalizedPressureUnit),
                            new DataTableCellViewModel(LocalizedOpenPressureTitles[1], LocalizedPressureUnit),
                            new DataTableCellViewModel(LocalizedClosePressureTitles[1], LocalizedPressureUnit),
                            new DataTableCellViewModel(LocalizedOpenPressureTitles[2], LocalizedPressureUnit),
                            new DataTableCellViewModel(LocalizedClosePressureTitles[2], LocalizedPressureUnit),
                        };
                }
                return new DataTableCellViewModel[0];
            }
        }

        /// <summary>
        /// Copies the type, frequency, stimulus, reflex mode, start pressure and test duration, and
        /// flips the ear side. Duration is reset to 0 and view reversal to false.
        /// </summary>
        public static NullImpedanceViewModel CreateOpposite(ImpedanceViewModel otherImpedanceViewModel)
        {
            var earSide = EnumExtensions.ToOpposite(otherImpedanceViewModel.EarSide);
            return new NullImpedanceViewModel(otherImpedanceViewModel.MeasurementType, earSide, otherImpedanceViewModel.Frequency, otherImpedanceViewModel.StimulusType, otherImpedanceViewModel.ReflexMode, 0, false, otherImpedanceViewModel.StartPressure, otherImpedanceViewModel.TestDuration);
        }

        public static NullImpedanceViewModel Create(MeasurementTypeEnum measurementType, EarSide earSide)
        {
            // Defaults are frequency 226, stimulus Other, manual reflex mode, start pressure 300
            // and test duration 100.0.
            return new NullImpedanceViewModel(measurementType, earSide, 226, StimulusType.Other, ReflexModeEnum.Manual, 0, false, 300, 100.0);
        }

        public static NullImpedanceViewModel Create(MeasurementTypeEnum measurementType, EarSide earSide, double frequency, StimulusType stimulusType, ReflexModeEnum reflexMode, double duration, bool isViewReversed)
        {
            // Start pressure and test duration are both 0 here, so LocalizedStartPressure reads
            // "0" followed by the unit.
            return new NullImpedanceViewModel(measurementType, earSide, frequency, stimulusType, reflexMode, duration, isViewReversed, 0, 0);
        }
    }
}
