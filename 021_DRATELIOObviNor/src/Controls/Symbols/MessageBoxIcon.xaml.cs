/*
 * A content control drawn by the theme style keyed on its own type, with an Icon property naming
 * which standard message-box image that style should show.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace DRATELIO.ObviNor.Controls.Symbols
{
    [ContentProperty("Content")]
    public class MessageBoxIcon : ContentControl
    {
        public MessageBoxImage Icon
        {
            get { return (MessageBoxImage)GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }

        /// <summary>
        /// No default value is registered, so an unset Icon reads as MessageBoxImage.None.
        /// </summary>
        public static readonly DependencyProperty IconProperty =
            DependencyProperty.Register("Icon", typeof(MessageBoxImage), typeof(MessageBoxIcon));

        static MessageBoxIcon()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(MessageBoxIcon), new FrameworkPropertyMetadata(typeof(MessageBoxIcon)));
        }
    }
}
