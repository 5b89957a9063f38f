using System;
using System.Windows.Controls;

namespace DRATELIO.GeneralViewLib.Pages
{
    /// <summary>
    /// A page of a module window. The page repository finds it by the type of its view model.
    /// </summary>
    public abstract class ModulePage : Page
    {
        /// <summary>
        /// Gets type of the view model which can be assigned as DataContext
        /// </summary>
        public abstract Type ViewModelType { get; }
    }
}
