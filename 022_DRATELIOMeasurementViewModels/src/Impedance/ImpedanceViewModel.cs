/*
 * Abstract base for every impedance test view model on an ear. It supplies the three curve
 * collections that plots bind to and an empty data table. It also gives neutral defaults for
 * frequency, stimulus, durations, reflex mode and status, which subclasses override. Titles and
 * units are read from the translation singleton on each access. Subclass constructors set the
 * rounding flag, and their value formatting uses it.
 */
using System.Collections.ObjectModel;
using OxyPlot;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib;
using DRATELIO.ViewModelsLib.Enums;
using System;
using System.Collections.Generic;
using DRATELIO.ViewModelsLib.Interface;

namespace DRATELIO.MeasurementViewModels.Impedance
{
    /// <summary>
    /// Base class that represents any impedance test applied on ear.
    /// </summary>
    public abstract class ImpedanceViewModel : EarMeasurementViewModel, IStatusProvider
    {
        #region Protected Properties

        protected string LocalizedFrequencyTitle =>
            LanguageReader.Instance.GetString(StringIDEnum.ICID_TMP_FREQUENCY_LABEL);

        protected string LocalizedPressureTitle =>
            LanguageReader.Instance.GetString(StringIDEnum.ICID_MEAS_PRESSURE_LABEL);

        protected string LocalizedComplianceTitle =>
            LanguageReader.Instance.GetString(StringIDEnum.ICID_MEAS_COMPLIANCE_LABEL);

        protected string LocalizedVolumeTitle =>
            LanguageReader.Instance.GetString(StringIDEnum.ICID_MEAS_VOLUME_LABEL);

        public string LocalizedDecayTitle =>
            LanguageReader.Instance.GetString(StringIDEnum.ICID_DECAY_DECAY_LABEL);

        protected string LocalizedDurationTitle =>
            LanguageReader.Instance.GetString(StringIDEnum.ICID_DURATION_LABEL);

        protected string LocalizedTimeTitle =>
            LanguageReader.Instance.GetString(StringIDEnum.ICID_MEAS_TIME_LABEL);

        protected string LocalizedLevelTitle =>
            LanguageReader.Instance.GetString(StringIDEnum.ICID_DYSFUNCT_LEVEL_LABEL);

        protected string LocalizedFrequencyUnit =>
            LanguageReader.Instance.GetString(StringIDEnum.ICID_MEAS_FREQUENCY_UNIT);

        protected string LocalizedPressureUnit =>
            LanguageReader.Instance.GetString(StringIDEnum.ICID_MEAS_PRESSURE_UNIT);

        protected string LocalizedVolumeUnit =>
            LanguageReader.Instance.GetString(StringIDEnum.ICID_MEAS_VOLUME_UNIT);

        protected string LocalizedTimeUnit =>
            LanguageReader.Instance.GetString(StringIDEnum.ICID_MEAS_TIME_UNIT);

        /// <summary>
        /// Switches unit above 226: a 1000 Hz test reads the second compliance unit, while 226 Hz
        /// itself, the default Frequency, reads the volume unit.
        /// </summary>
        protected virtual string LocalizedComplianceUnit =>
            226 < Frequency
                ? LanguageReader.Instance.GetString(StringIDEnum.ICID_MEAS_COMPLIANCE_UNIT2)
                : LanguageReader.Instance.GetString(StringIDEnum.ICID_MEAS_VOLUME_UNIT);

        protected string LocalizedLevelUnit =>
            LanguageReader.Instance.GetString(StringIDEnum.ICID_DYSFUNCT_LEVEL_UNIT);

        protected string LocalizedDecayUnit  => "%";

        #endregion

        #region Public Properties

        /// <summary>
        /// Plot data for up to three curves. Subclasses fill them in their constructors, and unused
        /// curves stay empty.
        /// </summary>
        public ObservableCollection<DataPoint> PointsCurve1 { get; } = new ObservableCollection<DataPoint>();
        public ObservableCollection<DataPoint> PointsCurve2 { get; } = new ObservableCollection<DataPoint>();
        public ObservableCollection<DataPoint> PointsCurve3 { get; } = new ObservableCollection<DataPoint>();
        /// <summary>
        /// Empty by default, so a test without a table binds to no cells.
        /// </summary>
        public virtual IEnumerable<DataTableCellViewModel> DataTableCells => Array.Empty<DataTableCellViewModel>();

        public virtual double Frequency => 226;

        /// <summary>
        /// The enum's default value; the collection's stimulus filter compares this value against
        /// Tone.
        /// </summary>
        public virtual StimulusType StimulusType => default(StimulusType);

        /// <summary>
        ///     Test duration in seconds
        /// </summary>
        public virtual double Duration => 0;

        /// <summary>
        ///     Start Pressure in daPa
        /// </summary>
        public virtual double StartPressure => 0;

        /// <summary>
        ///     Test duration in seconds.
        /// </summary>
        public virtual double TestDuration => 0;

        /// <summary>
        /// NoReflex keeps an entry out of both the ipsilateral and the contralateral views of
        /// ImpedanceCollectionViewModel.
        /// </summary>
        public virtual ReflexModeEnum ReflexMode => ReflexModeEnum.NoReflex;

        public string LocalizedReflexMode
        {
            get
            {
                // Any mode other than ipsilateral or contralateral, including NoReflex, gives an
                // empty string.
                switch (ReflexMode)
                {
                    case ReflexModeEnum.Ipsilateral:
                        return LanguageReader.Instance.GetString(StringIDEnum.ICID_MEAS_REFLEX_IPSI);
                    case ReflexModeEnum.Contralateral:
                        return LanguageReader.Instance.GetString(StringIDEnum.ICID_MEAS_REFLEX_CONTRA);
                    default:
                        return string.Empty;
                }
            }
        }

        public virtual MeasurementStatusEnum Status => MeasurementStatusEnum.NoResultAvailable;

        /// <summary>
        /// Uses the enum member's name through ToString, not a translated text, unless a subclass
        /// overrides it.
        /// </summary>
        public virtual string LocalizedStatus => Status.ToString();

        #endregion

        #region Protected Properties

        /// <summary>
        /// Set by subclass constructors. EtfIntactViewModel passes it to GetValidatedDoubleString
        /// when formatting volume and pressures.
        /// </summary>
        protected bool IsRoundingDown { get; set; }

        #endregion
    }
}
