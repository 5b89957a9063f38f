/*
 * A content control with no logic of its own; its whole look comes from the theme style keyed on
 * TransferToDatabase.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
namespace DRATELIO.ObviNor.Controls.Symbols
{
    [ContentProperty("Content")]
    public class TransferToDatabase : ContentControl
    {
        static TransferToDatabase()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TransferToDatabase), new FrameworkPropertyMetadata(typeof(TransferToDatabase)));
        }
    }
}
