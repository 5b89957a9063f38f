/*
 * Lays out a reflex decay stack diagram through two dependency properties, a column count and a
 * diagram background. The column count starts at 4. Each time DataContext changes to a
 * ReflexDecayStackViewModel it is set to 4 when the test data supports filtering and to 2
 * otherwise. The background is taken from the ContainerBackground resource when the view is built.
 */
using System.Windows;
using System.Windows.Media;
using DRATELIO.MeasurementViewModels.Class;
using DRATELIO.MeasurementViewModels.Rendering;

namespace DRATELIO.GeneralViewLib.Rendering
{
   public partial class ReflexDecayStackView
   {
      public static readonly DependencyProperty ColumnCountProperty = DependencyProperty.Register(nameof(ColumnCount), typeof(int), typeof(ReflexDecayStackView), new FrameworkPropertyMetadata(4));
      public static readonly DependencyProperty DiagramBackgroundProperty = DependencyProperty.Register(nameof(DiagramBackground), typeof(SolidColorBrush), typeof(ReflexDecayStackView), new FrameworkPropertyMetadata(Brushes.White));

      private ReflexDecayStackViewModel ViewModel => DataContext as ReflexDecayStackViewModel;

      public ReflexDecayStackView()
      {
         InitializeComponent();

         DataContextChanged += (sender, eventArgs) =>
         {
            // Any other data context leaves ColumnCount at its last value.
            if (ViewModel != null)
               ColumnCount = ViewModel.TestDataViewModel.SupportsFiltering ? 4 : 2;
         };

         // FindResource throws when no ContainerBackground resource is found, and a resource that
         // is not a SolidColorBrush gives null.
         DiagramBackground = FindResource("ContainerBackground") as SolidColorBrush;
      }

      public int ColumnCount
      {
         get => (int)GetValue(ColumnCountProperty);
         set => SetValue(ColumnCountProperty, value);
      }
      public SolidColorBrush DiagramBackground
      {
         get => (SolidColorBrush) GetValue(DiagramBackgroundProperty);
         set => SetValue(DiagramBackgroundProperty, value);
      }
   }
}
