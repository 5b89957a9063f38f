/*
 * Code-behind for a single reflex-decay item. It pads the X maximum the same way as the decay
 * diagram and adapts its text row to the control's size. When the height drops below 50, the text
 * row is hidden and the chart takes the whole grid. Otherwise, the labels are shortened or hidden
 * according to the width.
 */
using System.Windows;
using System.Windows.Controls;
using DRATELIO.MeasurementViewModels.Impedance;

namespace DRATELIO.ImpedanceControlLib.Views
{
    /// <summary>
    /// Interaction logic for ReflexDecayItemView.xaml
    /// </summary>
    public partial class ReflexDecayItemView : UserControl
    {
        public ReflexDecayItemView()
        {
            InitializeComponent();

            DataContextChanged += (sender, eventArgs) =>
            {
                if (ViewModel == null) return;
                XAxis.Maximum = ViewModel.Duration.Equals(12) ? ViewModel.Duration : ViewModel.Duration + 2;
                // Passing true for height forces the height branch, so the row layout and labels
                // are both refreshed for the new view model.
                ShowHideValuesOnSize(true, true, ActualWidth);
            };
        }

        private ReflexDecayViewModel ViewModel => DataContext as ReflexDecayViewModel;

        private void DisplayValuesOnSize(double newWidth)
        {
            // Split(' ')[0] keeps the text before the first space, or the whole string if there is
            // none. At width 180, for example, frequency is shown in full, the level is cut at 194
            // or less, and the title is collapsed at 340 or less.
            FrequencyTextBlock.Text = 174 >= newWidth ? ViewModel?.LocalizedFrequency?.Split(' ')[0] : ViewModel?.LocalizedFrequency;
            DecayTitleTextBlock.Visibility = 340 >= newWidth ? Visibility.Collapsed : Visibility.Visible;
            DBHLTextBlock.Text = 194 >= newWidth ? ViewModel?.LocalizedLevel?.Split(' ')[0] : ViewModel?.LocalizedLevel;
        }

        private void ShowHideValuesOnSize(bool heightChanged, bool widthChanged, double newWidth)
        {
            var hideValuesHeight = 50;
            if (heightChanged)
            {
                if (hideValuesHeight > ActualHeight)
                {
                    TextBlocksBorder.Visibility = Visibility.Hidden;
                    MainGrid.RowDefinitions[0].Height = new GridLength(100, GridUnitType.Star);
                    MainGrid.RowDefinitions[1].Height = new GridLength(0, GridUnitType.Star);
                }
                else
                {
                    TextBlocksBorder.Visibility = Visibility.Visible;
                    MainGrid.RowDefinitions[0].Height = new GridLength(70, GridUnitType.Star);
                    MainGrid.RowDefinitions[1].Height = new GridLength(30, GridUnitType.Star);
                    // Labels are refreshed only while visible. When the height shrinks below 50,
                    // width changes in the same event are ignored. A later width-only change still
                    // updates the hidden labels.
                    DisplayValuesOnSize(newWidth);
                }
            }
            else if (widthChanged)
            {
                DisplayValuesOnSize(newWidth);
            }
        }

        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            ShowHideValuesOnSize(e.HeightChanged, e.WidthChanged, e.NewSize.Width);
        }
    }
}
