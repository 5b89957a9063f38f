/*
 * Chooses the data template for a device settings page from the page's DeviceId. Only DD65v2Ab
 * pages map to a template, which is supplied from XAML through DD65v2AbSettingsDataTemplate.
 */
using System.Windows;
using System.Windows.Controls;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.GuiViewModels.Interface;

namespace DRATELIO.GeneralViewLib.DeviceSettings.Class
{
    /// <summary>
    /// Implementation to select the specific template to use for the device settings tab.
    /// </summary>
    public class DeviceSettingsTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Gets and sets the settings template for the DD65-v2-AB.
        /// </summary>
        /// <value>The DD65-v2-AB DD45 settings template.</value>
        public DataTemplate DD65v2AbSettingsDataTemplate { get; set; }

        /// <summary>
        /// Gets the template to use for displaying the available device settings.
        /// </summary>
        /// <param name="item">The current device settings item.</param>
        /// <param name="container">The Dependency Object the template is applied to.</param>
        /// <returns>Returnes the respective DataTemplate.</returns>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // A null item, or one that is not an IDeviceSettingsViewModel, fails this test and
            // falls through to null.
            if (item is IDeviceSettingsViewModel deviceSettingsViewModel)
            {
                switch (deviceSettingsViewModel.DeviceId)
                {
                    case DeviceEnum.DD65v2Ab:
                        return this.DD65v2AbSettingsDataTemplate;
                }
            }

            // Reached for non-page items and for any DeviceId without a case, so such pages get no
            // template from here.
            return null;
        }
    }
}
