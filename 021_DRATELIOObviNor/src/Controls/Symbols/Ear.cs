/*
 * An ear symbol control that draws nothing itself. The static constructor points WPF at the theme
 * style keyed by Ear, and that style decides how UseLeanGeometry and StrokeThickness appear.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace DRATELIO.ObviNor.Controls.Symbols
{
    [ContentProperty(nameof(Content))]
    public class Ear : ContentControl
    {
        /// <summary>
        /// The defaults are false and 1, so an Ear with nothing set has the lean option off and a
        /// stroke width of 1.
        /// </summary>
        public static readonly DependencyProperty UseLeanGeometryProperty = DependencyProperty.Register(nameof(UseLeanGeometry), typeof(bool), typeof(Ear), new PropertyMetadata(false));
        public static readonly DependencyProperty StrokeThicknessProperty = DependencyProperty.Register(nameof(StrokeThickness), typeof(double), typeof(Ear), new PropertyMetadata(1D));

        public bool UseLeanGeometry
        {
            get { return (bool)GetValue(UseLeanGeometryProperty); }
            set { SetValue(UseLeanGeometryProperty, value); }
        }

        public double StrokeThickness
        {
            get { return (double)GetValue(StrokeThicknessProperty); }
            set { SetValue(StrokeThicknessProperty, value); }
        }

        static Ear()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Ear), new FrameworkPropertyMetadata(typeof(Ear)));
        }
    }
}
