/*
 * A busy overlay: it dims what lies below it and shows a running progress bar. The dialog service
 * shows and hides it through its Visibility; its look is the default style in Themes/Generic.xaml.
 */
using System.Windows;
using System.Windows.Controls;

namespace DRATELIO.ObviNor.Controls
{
    public class LoadingIndicator : Control
    {
        static LoadingIndicator()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(LoadingIndicator), new FrameworkPropertyMetadata(typeof(LoadingIndicator)));
        }
    }
}
