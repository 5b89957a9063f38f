/*
 * A TextBox that accepts typed digits only, up to an optional MaxDigits length. Three preview
 * hooks, attached in the constructor, run before the base TextBox edits its text: Space is
 * swallowed, typed text is checked for digits only and for length, and Paste is cancelled so clipboard
 * text never skips that check.
 */
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DRATELIO.ObviNor.Controls
{
    public class NumberTextBox : TextBox
    {
        public NumberTextBox()
        {
            this.PreviewKeyDown += OnPreviewKeyDown;
            this.PreviewTextInput += OnPreviewTextInput;
            this.AddHandler(CommandManager.PreviewExecutedEvent, new ExecutedRoutedEventHandler(OnPreviewCommandExecuted));
        }

        #region Event Handler
        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            e.Handled = e.Key == Key.Space ? true : false;
        }

        private void OnPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            Regex regex = new Regex("^[0-9]+$");
            // The length after the edit is the current length plus the new text minus the
            // selection it replaces. For example, with Text "123", one character selected and
            // MaxDigits 3, typing "4" gives 3 + 1 - 1 = 3, which is not over 3, so it is allowed.
            // When MaxDigits is null the lifted comparison is false, so no limit applies.
            e.Handled = (Text.Length + e.Text.Length - SelectionLength) > MaxDigits || !regex.IsMatch(e.Text);
        }

        private void OnPreviewCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            e.Handled = e.Command == ApplicationCommands.Paste;
        }
        #endregion

        #region Properties
        public int? MaxDigits
        {
            get { return (int?)GetValue(MaxDigitsProperty); }
            set { SetValue(MaxDigitsProperty, value); }
        } public static readonly DependencyProperty MaxDigitsProperty = DependencyProperty.Register(nameof(MaxDigits), typeof(int?), typeof(NumberTextBox), new PropertyMetadata(null));
        #endregion

    }
}
