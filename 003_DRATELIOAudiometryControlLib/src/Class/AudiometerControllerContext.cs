/*
 * Supplies one shared IControllerContext that lists the loaded AudiogramView instances, reads each
 * one's ViewModelProvider, and builds an AudiometerController for an interface provider that
 * offers IAudiometerController.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using DRATELIO.AudiometryControlLib.ViewModels;
using DRATELIO.AudiometryControlLib.Views;
using DRATELIO.GuiViewModels;
using DRATELIO.GuiViewModels.Interface;
using DRATELIO.SybeNo.Interface;
using DRATELIO.ViewModelsLib.Interface;

namespace DRATELIO.AudiometryControlLib.Class
{
    public class AudiometerControllerContext : IControllerContext
    {
        public static AudiometerControllerContext Instance { get; } = new AudiometerControllerContext();

        public Func<IEnumerable<FrameworkElement>> ActiveViewEnumerator { get; } = () => AudiogramView.LoadedViews;

        /// <summary>
        /// Returns null for any element that is not an AudiogramView.
        /// </summary>
        public Func<FrameworkElement, object> ActiveViewModelExtractor { get; } =
            dependencyObject => (dependencyObject as AudiogramView)?.ViewModelProvider;

        /// <summary>
        /// A null provider, or one without IAudiometerController, yields null instead of a
        /// controller.
        /// </summary>
        public Func<IInterfaceProvider, ControllerBase> ControllerCreator { get; } =
            interfaceProvider => interfaceProvider?.GetInterface<IAudiometerController>() == null
                ? null
                : new AudiometerController(interfaceProvider);

        public ControllerBase CurrentController { get; private set; }
    }
}
