/*
 * Code-behind for the measurement page that supports only the MultiAudiometry type. It reports
 * that single type through SupportedMeasurementTypes and names SessionCollectionViewModel as the
 * DataContext type, so the page is paired with a collection of sessions rather than one
 * measurement view model.
 */
using System;
using System.Collections.Generic;
using DRATELIO.GuiViewModels.Navigation;
using DRATELIO.ViewModelsLib.Enums;

namespace DRATELIO.GeneralViewLib.Pages
{
    /// <summary>
    /// Interaction logic for MultiAudiometryPage.xaml
    /// </summary>
    public partial class MultiAudiometryPage : MeasurementPage
    {
        #region Fields
        /// <summary>
        /// Static, so every instance shares one array; SupportedMeasurementTypes returns this array
        /// directly instead of building a new sequence on each call.
        /// </summary>
        private static readonly MeasurementTypeEnum[] m_supportedMeasurementTypes =
        {
            MeasurementTypeEnum.MultiAudiometry
        };
        #endregion

        #region Construction
        /// <summary>
        /// Construction
        /// </summary>
        public MultiAudiometryPage()
        {
            // Loads the markup: the page's commands and the compared measurements.
            InitializeComponent();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the supported measurement types
        /// </summary>
        public override IEnumerable<MeasurementTypeEnum> SupportedMeasurementTypes => m_supportedMeasurementTypes;

        /// <summary>
        /// Gets type of the view model which can be assigned as DataContext
        /// </summary>
        public override Type ViewModelType
        {
            // A view model over a collection of sessions, not over a single measurement.
            get { return typeof(SessionCollectionViewModel); }
        }
        #endregion
    }
}
