/*
 * ReportConfigurator is a content control with no logic; overriding the default style key makes
 * WPF draw it with this type's theme style.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
namespace DRATELIO.ObviNor.Controls.Symbols
{
    [ContentProperty("Content")]
    public class ReportConfigurator : ContentControl
    {
        static ReportConfigurator()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ReportConfigurator), new FrameworkPropertyMetadata(typeof(ReportConfigurator)));
        }
    }
}
