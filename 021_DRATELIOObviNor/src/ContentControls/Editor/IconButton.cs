/*
 * A toggle button that draws an icon from IconGeometry. With KeepState set, it acts as a momentary
 * button, because every change of IsChecked is at once reset to false.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace DRATELIO.ObviNor.ContentControls.Editor
{
    public class IconButton : ToggleButton
    {
        public static readonly DependencyProperty IconGeometryProperty =
            DependencyProperty.Register("IconGeometry", typeof(Geometry), typeof(IconButton));

        public static readonly DependencyProperty KeepStateProperty =
            DependencyProperty.Register("KeepState", typeof(bool), typeof(IconButton), new PropertyMetadata(false));

        public Geometry IconGeometry
        {
            get { return (Geometry)GetValue(IconGeometryProperty); }
            set { SetValue(IconGeometryProperty, value); }
        }
        public bool KeepState
        {
            get { return (bool)GetValue(KeepStateProperty); }
            set { SetValue(KeepStateProperty, value); }
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property != IsCheckedProperty)
            {
                return;
            }

            // The reset causes one more IsChecked change, from true to false, which comes back
            // here and stops, since setting false again changes nothing. The base call runs first,
            // so the ToggleButton's own Checked handling still takes place.
            if (KeepState)
            {
                IsChecked = false;
            }
        }
    }
}
