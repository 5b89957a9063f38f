/*
 * Lays out a reflex stack diagram through two dependency properties, a column count and a diagram
 * background. The column count starts at 4 and is recomputed on every DataContext change: it is 7
 * when the ReflexStackViewModel's test data supports filtering and 4 otherwise. The background is
 * read from the ContainerBackground resource when the view is built.
 */
using System.Windows;
using System.Windows.Media;
using DRATELIO.MeasurementViewModels.Class;
using DRATELIO.MeasurementViewModels.Rendering;

namespace DRATELIO.GeneralViewLib.Rendering
{
   public partial class ReflexStackView
   {
      public static readonly DependencyProperty ColumnCountProperty = DependencyProperty.Register(nameof(ColumnCount), typeof(int), typeof(ReflexStackView), new FrameworkPropertyMetadata(4));
      public static readonly DependencyProperty DiagramBackgroundProperty = DependencyProperty.Register(nameof(DiagramBackground), typeof(SolidColorBrush), typeof(ReflexStackView), new FrameworkPropertyMetadata(Brushes.White));

      private ReflexStackViewModel ViewModel => DataContext as ReflexStackViewModel;

      /// <summary>Create a <see cref="ReflexStackView" />.</summary>
      public ReflexStackView()
      {
         InitializeComponent();

         // A DataContext that is not a ReflexStackViewModel makes the comparison false, so
         // ColumnCount goes back to 4 rather than keeping its old value.
         DataContextChanged += (sender, eventArgs) => ColumnCount = ViewModel?.TestDataViewModel.SupportsFiltering == true ? 7 : 4;

         // FindResource throws when the key is missing, and a resource of another brush type gives
         // null.
         DiagramBackground = FindResource("ContainerBackground") as SolidColorBrush;
      }

      public int ColumnCount
      {
         get => (int) GetValue(ColumnCountProperty);
         set => SetValue(ColumnCountProperty, value);
      }
      public SolidColorBrush DiagramBackground
      {
         get => (SolidColorBrush) GetValue(DiagramBackgroundProperty);
         set => SetValue(DiagramBackgroundProperty, value);
      }
   }
}
