/*
 * Code-behind for the audiometer bar. Every key press and release is marked handled after the base
 * handler runs, so the key stops bubbling up the tree. Closing a drop-down asks an
 * AudiometerController data context to request focus.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
using DRATELIO.AudiometryControlLib.ViewModels;

namespace DRATELIO.AudiometryControlLib.Views
{
    /// <summary>
    /// Interaction logic for AudiometerBarView.xaml
    /// </summary>
    public partial class AudiometerBarView : UserControl
    {
        public AudiometerBarView()
        {
            InitializeComponent();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            e.Handled = true; // swallow up every key to disable control by keyboard
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            e.Handled = true; // swallow up every key to disable control by keyboard
        }

        /// <summary>
        /// Does nothing when the data context is of another type.
        /// </summary>
        private void ComboBox_OnDropDownClosed(object sender, EventArgs e)
        {
            (this.DataContext as AudiometerController)?.RequestFocus();
        }
    }
}
