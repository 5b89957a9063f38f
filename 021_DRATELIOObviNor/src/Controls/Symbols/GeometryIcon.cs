/*
 * An icon control whose look comes from the theme style keyed by GeometryIcon, which the static
 * constructor selects. The control only stores a Geometry and a Type for that style to read.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Markup;

namespace DRATELIO.ObviNor.Controls.Symbols
{
    [ContentProperty(nameof(Content))]
    public class GeometryIcon : ContentControl
    {
        public static readonly DependencyProperty GeometryProperty = DependencyProperty.Register(nameof(Geometry), typeof(Geometry), typeof(GeometryIcon));
        /// <summary>
        /// Type is declared as Enum, so a value of any enum type can be assigned. Neither property
        /// has a default, so both start as null.
        /// </summary>
        public static readonly DependencyProperty TypeProperty = DependencyProperty.Register(nameof(Type), typeof(Enum), typeof(GeometryIcon));

        public Geometry Geometry
        {
            get { return (Geometry)GetValue(GeometryProperty); }
            set { SetValue(GeometryProperty, value); }
        }

        public Enum Type
        {
            get { return (Enum)GetValue(TypeProperty); }
            set { SetValue(TypeProperty, value); }
        }
        static GeometryIcon()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(GeometryIcon), new FrameworkPropertyMetadata(typeof(GeometryIcon)));
        }
    }
}
