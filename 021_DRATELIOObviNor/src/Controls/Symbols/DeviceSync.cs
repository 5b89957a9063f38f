/*
 * A symbol control with no logic of its own that shows its content through the theme style keyed
 * by DeviceSync.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace DRATELIO.ObviNor.Controls.Symbols
{
    [ContentProperty(nameof(Content))]
    public class DeviceSync : ContentControl
    {
        static DeviceSync()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DeviceSync), new FrameworkPropertyMetadata(typeof(DeviceSync)));
        }
    }
}
