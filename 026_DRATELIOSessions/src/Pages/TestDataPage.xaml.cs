/*
 * A measurement page whose content shows the current test data through one of four views. The page
 * keeps the page view model and the measurement types it was built with. The nested selector picks
 * the view from the view mode in the device settings of the test data view model being shown.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using DRATELIO.GeneralViewLib.Pages;
using DRATELIO.GeneralViewLib.ViewModes;
using DRATELIO.GuiViewModels.Pages;
using DRATELIO.MeasurementViewModels;
using DRATELIO.Settings.Enums;
using DRATELIO.ViewModelsLib.Enums;

namespace DRATELIO.Sessions.Pages
{
    /// <summary>
    /// A measurement page for the given measurement types. It shows the commands of its page view model
    /// and the current test data in the view of the device's view mode.
    /// </summary>
    public partial class TestDataPage : MeasurementPage
    {
        private readonly MeasurementTypeEnum[] m_supportedMeasurementTypes;

        public TestDataPage(MeasurementPageViewModel viewModel, params MeasurementTypeEnum[] supportedMeasurementTypes)
        {
            InitializeComponent();
            ViewModel = viewModel;
            m_supportedMeasurementTypes = supportedMeasurementTypes;
            TestDataContent.ContentTemplateSelector = new ViewModeTemplateSelector();
        }

        /// <summary>
        /// Returns the array passed to the constructor; with no types given it is empty, so the
        /// page supports none.
        /// </summary>
        public override IEnumerable<MeasurementTypeEnum> SupportedMeasurementTypes => m_supportedMeasurementTypes;

        /// <summary>
        /// Runtime type of the assigned view model, so it needs ViewModel set.
        /// </summary>
        public override Type ViewModelType => ViewModel.GetType();

        private class ViewModeTemplateSelector : DataTemplateSelector
        {
            /// <summary>
            /// Static, so the four templates are built once and shared by every page; each
            /// template's factory creates its view type.
            /// </summary>
            private static readonly DataTemplate m_stackTemplate = CreateTemplate(typeof(StackView));
            private static readonly DataTemplate m_singleTemplate = CreateTemplate(typeof(SingleView));
            private static readonly DataTemplate m_dualTemplate = CreateTemplate(typeof(DualView));
            private static readonly DataTemplate m_monoTemplate = CreateTemplate(typeof(MonoView));

            public override DataTemplate SelectTemplate(object item, DependencyObject container)
            {
                // Null and any other content get no template.
                if (!(item is TestDataViewModel testDataViewModel))
                {
                    return null;
                }

                switch (testDataViewModel.DeviceViewModel.SettingsViewModel.ViewMode)
                {
                    case ViewModeEnum.Stack:
                        return m_stackTemplate;
                    case ViewModeEnum.Dual:
                        return m_dualTemplate;
                    case ViewModeEnum.Mono:
                        return m_monoTemplate;
                    // Single and every view mode not listed above use the single view.
                    default:
                        return m_singleTemplate;
                }
            }

            private static DataTemplate CreateTemplate(Type viewType) => new DataTemplate { VisualTree = new FrameworkElementFactory(viewType) };
        }
    }
}
