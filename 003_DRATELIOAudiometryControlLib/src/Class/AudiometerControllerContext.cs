using System;
using System.Collections.Generic;
using System.Windows;
using DRATELIO.AudiometryControlLib.Views;
using DRATELIO.GuiViewModels;
using DRATELIO.GuiViewModels.Interface;
using DRATELIO.SybeNo.Interface;

namespace DRATELIO.AudiometryControlLib.Class
{
    public class AudiometerControllerContext : IControllerContext
    {
        public Func<IEnumerable<FrameworkElement>> ActiveViewEnumerator { get; }

        public Func<FrameworkElement, object> ActiveViewModelExtractor { get; } =
            dependencyObject => (dependencyObject as AudiogramView)?.ViewModelProvider;

        public Func<IInterfaceProvider, ControllerBase> ControllerCreator { get; }
    }
}
