/*
 * Wraps one test data record for the navigation menu. Type, filter type, ear side, title and
 * create date are read from the current model on every access, so Update only swaps the model and
 * raises change notifications for the text that depends on it. Checking the item takes a brush
 * from the shared ColorBrushManager, and unchecking passes it back through Deselect, so
 * CurrentColorBrush is non-null only while the item is checked.
 */
using System;
using System.Windows.Media;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.SybeNo.Class;
using DRATELIO.ViewModelsLib;
using DRATELIO.ViewModelsLib.Class;
using DRATELIO.ViewModelsLib.Enums;
using DRATELIO.ViewModelsLib.Interface;

namespace DRATELIO.GuiViewModels.Navigation
{
    /// <summary>
    /// One measurement of a session in the navigation menu. A checked measurement (test comparison)
    /// holds one of the compare-mode brushes until it is unchecked.
    /// </summary>
    public class MeasurementViewModel : MenuItemViewModel, IMeasurementViewModel
    {
        private ITestData m_model;
        private SolidColorBrush m_currentColorBrush;

        public MeasurementViewModel(ITestData model, bool isNew)
        {
            m_model = model ?? throw new ArgumentNullException(nameof(model));
            IsNew = isNew;
        }

        /// <summary>
        /// The private setter runs only through Update; it raises notifications for Title and
        /// LocalizedCreateDate because both are computed from the model.
        /// </summary>
        public ITestData Model
        {
            get => m_model;
            private set
            {
                m_model = value;
                OnPropertyChanged(nameof(Model));
                OnPropertyChanged(nameof(Title));
                OnPropertyChanged(nameof(LocalizedCreateDate));
            }
        }

        /// <summary>
        /// Whether the measurement was received in this run and is not stored in the database yet.
        /// </summary>
        public bool IsNew { get; }

        public MeasurementTypeEnum MeasurementType => Model.GetMeasurementType();

        public MeasurementFilterTypeEnum MeasurementFilterType => Model.GetMeasurementFilterType();

        public EarSide EarSide => Model.GetEarSide();

        public string Title => Model.GetName();

        public string LocalizedCreateDate
        {
            get
            {
                // Test data without an IMeasurements part falls back to default(DateTimeOffset),
                // so the text shows the minimum date, 01/01/0001, rather than throwing.
                var createDate = Model.Get<IMeasurements>()?.CreateDate ?? default(DateTimeOffset);
                return createDate.ToShortDateString() + " " + createDate.ToShortTimeString();
            }
        }

        /// <summary>
        /// The menu icon is chosen by the measurement type enum value.
        /// </summary>
        public override Enum IconType => MeasurementType;

        public SolidColorBrush CurrentColorBrush => m_currentColorBrush;

        /// <summary>
        /// SessionViewModel.UpdateTestDataInNewSession calls this; a null model throws before the
        /// setter runs, so the old model stays in place.
        /// </summary>
        internal void Update(ITestData model) => Model = model ?? throw new ArgumentNullException(nameof(model));

        /// <summary>
        /// The null checks make repeated IsChecked notifications harmless: a second "checked" keeps
        /// the brush it already holds instead of taking another one. CurrentColorBrush is announced
        /// before IsChecked itself, so IsChecked listeners see the brush already updated.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName = null)
        {
            if (nameof(IsChecked) == propertyName)
            {
                if (IsChecked && m_currentColorBrush == null)
                {
                    m_currentColorBrush = ColorBrushManager.Instance.GetNextAudiometryCompareModeBrush();
                }
                else if (!IsChecked && m_currentColorBrush != null)
                {
                    ColorBrushManager.Instance.Deselect(m_currentColorBrush);
                    m_currentColorBrush = null;
                }

                base.OnPropertyChanged(nameof(CurrentColorBrush));
            }

            base.OnPropertyChanged(propertyName);
        }
    }
}
