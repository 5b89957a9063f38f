/*
 * A status light control that holds its on and flashing state as dependency properties. The theme
 * style keyed by LED, which the static constructor selects, reads those properties.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace DRATELIO.ObviNor.Controls.Symbols
{
    [ContentProperty(nameof(Content))]
    public class LED : ContentControl
    {
        /// <summary>
        /// IsOn is nullable and defaults to false, so null is a third value distinct from off.
        /// IsFlashing is stored separately and also starts false.
        /// </summary>
        public static readonly DependencyProperty IsOnProperty = DependencyProperty.Register(nameof(IsOn), typeof(bool?), typeof(LED), new PropertyMetadata(false));

        public static readonly DependencyProperty IsFlashingProperty = DependencyProperty.Register(nameof(IsFlashing), typeof(bool), typeof(LED), new PropertyMetadata(false));

        public bool? IsOn
        {
            get { return (bool?)GetValue(IsOnProperty); }
            set { SetValue(IsOnProperty, value); }
        }

        public bool IsFlashing
        {
            get { return (bool)GetValue(IsFlashingProperty); }
            set { SetValue(IsFlashingProperty, value); }
        }

        static LED()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(LED), new FrameworkPropertyMetadata(typeof(LED)));
        }
    }
}
