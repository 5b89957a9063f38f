/*
 * Sends the cockpit's key presses and releases to an IInputReceiver data context in the tunneling
 * preview phase, before any child control sees them. Without such a receiver, the base handling
 * runs as usual.
 */
using System.Windows.Controls;
using System.Windows.Input;
using DRATELIO.GuiViewModels.Interface;

namespace DRATELIO.AudiometryControlLib.Views
{
    /// <summary>
    /// Interaction logic for AudiometerCockpitView.xaml
    /// </summary>
    public partial class AudiometerCockpitView : UserControl
    {
        public AudiometerCockpitView()
        {
            InitializeComponent();
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (this.DataContext is IInputReceiver receiver)
            {
                receiver.OnKeyDown(this, e);
                // Marking the preview event handled also marks the matching bubbling KeyDown
                // handled, so no child control reacts to the key.
                e.Handled = true;
            }
            else
            {
                base.OnPreviewKeyDown(e);
            }
        }

        protected override void OnPreviewKeyUp(KeyEventArgs e)
        {
            if (this.DataContext is IInputReceiver receiver)
            {
                receiver.OnKeyUp(this, e);
                e.Handled = true;
            }
            else
            {
                base.OnPreviewKeyUp(e);
            }
        }
    }
}
