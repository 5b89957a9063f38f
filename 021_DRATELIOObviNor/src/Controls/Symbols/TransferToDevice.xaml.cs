/*
 * A content control with no logic of its own; its whole look comes from the theme style keyed on
 * TransferToDevice.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
namespace DRATELIO.ObviNor.Controls.Symbols
{
    [ContentProperty("Content")]
    public class TransferToDevice : ContentControl
    {
        static TransferToDevice()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TransferToDevice), new FrameworkPropertyMetadata(typeof(TransferToDevice)));
        }
    }
}
