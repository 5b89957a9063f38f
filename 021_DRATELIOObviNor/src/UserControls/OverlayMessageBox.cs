/*
 * A message box drawn over the window's content. Its DataContext is the MessageBoxViewModel that
 * the dialog service hands it: the box is visible while that model shows a message, shows its
 * caption and text, and offers the buttons that the model's prompt asks for. Its look is the
 * default style in Themes/Generic.xaml.
 */
using System.Windows;
using System.Windows.Controls;

namespace DRATELIO.ObviNor.UserControls
{
    public class OverlayMessageBox : Control
    {
        static OverlayMessageBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(OverlayMessageBox), new FrameworkPropertyMetadata(typeof(OverlayMessageBox)));
        }
    }
}
