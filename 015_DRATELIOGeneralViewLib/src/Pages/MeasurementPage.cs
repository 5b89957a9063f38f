using System.Collections.Generic;
using DRATELIO.ViewModelsLib.Enums;

namespace DRATELIO.GeneralViewLib.Pages
{
    /// <summary>
    /// A page that shows measurements of the supported types. Its view model is the page view
    /// model that becomes current when the page is shown; it is the DataContext of the page.
    /// </summary>
    public abstract class MeasurementPage : ModulePage
    {
        /// <summary>
        /// Gets the supported measurement types
        /// </summary>
        public abstract IEnumerable<MeasurementTypeEnum> SupportedMeasurementTypes { get; }

        public object ViewModel
        {
            get => DataContext;
            set => DataContext = value;
        }
    }
}
