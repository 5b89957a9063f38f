// Replacement for OxyPlot.Wpf's axis elements (not served here): XAML elements of a Plot that
// carry the axis settings the views set, and make the OxyPlot axis that draws them.
using System.Windows;
using OxyPlot.Axes;

namespace OxyPlot.Wpf
{
    public abstract class Axis : FrameworkElement
    {
        public static readonly DependencyProperty PositionProperty = Register(nameof(Position), AxisPosition.Left);
        public static readonly DependencyProperty TitleProperty = Register(nameof(Title), (string)null);
        public static readonly DependencyProperty MinimumProperty = Register(nameof(Minimum), double.NaN);
        public static readonly DependencyProperty MaximumProperty = Register(nameof(Maximum), double.NaN);
        public static readonly DependencyProperty MajorStepProperty = Register(nameof(MajorStep), double.NaN);
        public static readonly DependencyProperty MinorStepProperty = Register(nameof(MinorStep), double.NaN);
        public static readonly DependencyProperty MinorTickSizeProperty = Register(nameof(MinorTickSize), 4d);
        public static readonly DependencyProperty MajorGridlineStyleProperty = Register(nameof(MajorGridlineStyle), LineStyle.None);
        public static readonly DependencyProperty MinorGridlineStyleProperty = Register(nameof(MinorGridlineStyle), LineStyle.None);
        public static readonly DependencyProperty MinorGridlineThicknessProperty = Register(nameof(MinorGridlineThickness), 1d);

        public AxisPosition Position
        {
            get => (AxisPosition)GetValue(PositionProperty);
            set => SetValue(PositionProperty, value);
        }

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public double Minimum
        {
            get => (double)GetValue(MinimumProperty);
            set => SetValue(MinimumProperty, value);
        }

        public double Maximum
        {
            get => (double)GetValue(MaximumProperty);
            set => SetValue(MaximumProperty, value);
        }

        public double MajorStep
        {
            get => (double)GetValue(MajorStepProperty);
            set => SetValue(MajorStepProperty, value);
        }

        public double MinorStep
        {
            get => (double)GetValue(MinorStepProperty);
            set => SetValue(MinorStepProperty, value);
        }

        public double MinorTickSize
        {
            get => (double)GetValue(MinorTickSizeProperty);
            set => SetValue(MinorTickSizeProperty, value);
        }

        public LineStyle MajorGridlineStyle
        {
            get => (LineStyle)GetValue(MajorGridlineStyleProperty);
            set => SetValue(MajorGridlineStyleProperty, value);
        }

        public LineStyle MinorGridlineStyle
        {
            get => (LineStyle)GetValue(MinorGridlineStyleProperty);
            set => SetValue(MinorGridlineStyleProperty, value);
        }

        public double MinorGridlineThickness
        {
            get => (double)GetValue(MinorGridlineThicknessProperty);
            set => SetValue(MinorGridlineThicknessProperty, value);
        }

        internal abstract Axes.Axis CreateModel();

        /// <summary>
        /// Only these ten settings reach the OxyPlot axis; OxyPlot.Wpf's Axis also copies many
        /// others, such as colours and label format.
        /// </summary>
        protected T Apply<T>(T axis) where T : Axes.Axis
        {
            axis.Position = Position;
            axis.Title = Title;
            axis.Minimum = Minimum;
            axis.Maximum = Maximum;
            axis.MajorStep = MajorStep;
            axis.MinorStep = MinorStep;
            axis.MinorTickSize = MinorTickSize;
            axis.MajorGridlineStyle = MajorGridlineStyle;
            axis.MinorGridlineStyle = MinorGridlineStyle;
            axis.MinorGridlineThickness = MinorGridlineThickness;
            return axis;
        }

        /// <summary>
        /// Any change makes the parent Plot build new OxyPlot axes and series, so state held by the
        /// old ones, such as zoom, is lost; OxyPlot.Wpf keeps one OxyPlot axis per element and
        /// updates it.
        /// </summary>
        private static DependencyProperty Register<T>(string name, T defaultValue) =>
            DependencyProperty.Register(name, typeof(T), typeof(Axis),
                new PropertyMetadata(defaultValue, (d, e) => ((d as FrameworkElement)?.Parent as Plot)?.Synchronize()));
    }

    public class LinearAxis : Axis
    {
        internal override Axes.Axis CreateModel() => Apply(new Axes.LinearAxis());
    }
}
