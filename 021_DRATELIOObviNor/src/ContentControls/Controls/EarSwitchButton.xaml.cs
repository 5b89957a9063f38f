/*
 * A toggle button that raises EarSwitchStatusChanged with the chosen ear whenever it is checked or
 * unchecked, treating the checked state as the left ear.
 */
namespace DRATELIO.ObviNor.ContentControls.Controls
{
    public partial class EarSwitchButton : System.Windows.Controls.Primitives.ToggleButton
    {
        public EarSwitchButton()
        {
            InitializeComponent();
        }

        internal event EarSwitchStatusChangedDelegate? EarSwitchStatusChanged;
        private void OnStatusChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            // Only an IsChecked of true counts as left; false, an indeterminate null, or a sender
            // that is not a ToggleButton all report Right.
            bool isLeft = (sender as System.Windows.Controls.Primitives.ToggleButton)?.IsChecked == true;
            if (isLeft)
            {
                this.EarSwitchStatusChanged?.Invoke(EarSide.Left);
            }
            else
            {
                this.EarSwitchStatusChanged?.Invoke(EarSide.Right);
            }
        }
    }
}
