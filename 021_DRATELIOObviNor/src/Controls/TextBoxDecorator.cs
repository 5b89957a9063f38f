/*
 * Wraps a TextBox with hint text, an optional clear button, a slide-in animation and a suggestion
 * popup. Most features are dependency properties for the control template to bind to. The
 * constructor builds the clear command and the width animation. OnApplyTemplate finds the
 * template's popup and suggestion list and wires focus movement between them: Down moves from the
 * text box to the first suggestion button, Up on that first button moves back, and the mouse
 * focuses the button under it. Closing the popup resets ShowSuggestions.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Collections;
using DRATELIO.ViewModelsLib.Commands;
using DRATELIO.TranslationLib;
using System.Windows.Markup;
using DRATELIO.ObviNor.Class;

namespace DRATELIO.ObviNor.Controls
{
    /// <summary>
    /// Child elements written in XAML go to the Child property, which reads and writes the ordinary
    /// Content value.
    /// </summary>
    [ContentProperty("Child")]
    public class TextBoxDecorator : ContentControl
    {
        // ----- DependencyProperties -----
        public static readonly DependencyProperty HintTextProperty =
            DependencyProperty.Register("HintText", typeof(string), typeof(TextBoxDecorator));

        public static readonly DependencyProperty ShowClearButtonProperty =
            DependencyProperty.Register("ShowClearButton", typeof(bool), typeof(TextBoxDecorator), new PropertyMetadata(false));

        /// <summary>
        /// NullCommand.Instance is only the registered default; every instance replaces it in the
        /// constructor through the private setter.
        /// </summary>
        public static readonly DependencyProperty ClearTextCommandProperty =
            DependencyProperty.Register("ClearTextCommand", typeof(ICommand), typeof(TextBoxDecorator), new PropertyMetadata(NullCommand.Instance));

        public static readonly DependencyProperty ShowSuggestionsProperty =
            DependencyProperty.Register("ShowSuggestions", typeof(bool), typeof(TextBoxDecorator), new PropertyMetadata(false));

        public static readonly DependencyProperty SuggestionsSourceProperty =
            DependencyProperty.Register("SuggestionsSource", typeof(IEnumerable), typeof(TextBoxDecorator), new PropertyMetadata(null));

        public static readonly DependencyProperty SuggestionTemplateProperty =
            DependencyProperty.Register("SuggestionTemplate", typeof(DataTemplate), typeof(TextBoxDecorator), new PropertyMetadata(null));

        /// <summary>
        /// The default of zero leaves the slide animation off, because the visibility handler
        /// requires more than zero seconds.
        /// </summary>
        public static readonly DependencyProperty SlideAnimationDurationProperty =
            DependencyProperty.Register("SlideAnimationDuration", typeof(TimeSpan), typeof(TextBoxDecorator), new PropertyMetadata(default(TimeSpan)));

        // ----- Properties -----
        public TextBox Child
        {
            // The direct cast throws InvalidCastException if Content holds anything other than a
            // TextBox or null.
            get { return (TextBox)GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

        public string HintText
        {
            get { return (string)GetValue(HintTextProperty); }
            set { SetValue(HintTextProperty, value); }
        }

        public bool ShowClearButton
        {
            get { return (bool)GetValue(ShowClearButtonProperty); }
            set { SetValue(ShowClearButtonProperty, value); }
        }

        public ICommand ClearTextCommand {
            get { return (ICommand)GetValue(ClearTextCommandProperty); }
            private set { SetValue(ClearTextCommandProperty, value); }
        }

        public DataTemplate SuggestionTemplate
        {
            get { return (DataTemplate)GetValue(SuggestionTemplateProperty); }
            set { SetValue(SuggestionTemplateProperty, value); }
        }

        public bool ShowSuggestions
        {
            get { return (bool)GetValue(ShowSuggestionsProperty); }
            set { SetValue(ShowSuggestionsProperty, value); }
        }

        public IEnumerable SuggestionsSource
        {
            get { return (IEnumerable)GetValue(SuggestionsSourceProperty); }
            set { SetValue(SuggestionsSourceProperty, value); }
        }

        public TimeSpan SlideAnimationDuration
        {
            get { return (TimeSpan)GetValue(SlideAnimationDurationProperty); }
            set { SetValue(SlideAnimationDurationProperty, value); }
        }

        // ----- Private Properties -----
        private Popup Popup { get; set; }
        private ItemsControl Suggestions { get; set; }

        // ----- Constructors -----
        static TextBoxDecorator()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TextBoxDecorator), new FrameworkPropertyMetadata(typeof(TextBoxDecorator)));
        }

        public TextBoxDecorator()
        {
            // Clearing the text and then focusing the text box lets the user type again at once.
            // The second argument is a text looked up through LanguageReader with
            // StringIDEnum.MAIN_WINDOW_CLS_SCR_BUTTON_TOOLTIP.
            ClearTextCommand = new SimpleCommand(() =>
            {
                Child.Clear();
                Child.Focus();
            }, LanguageReader.Instance.GetString(StringIDEnum.MAIN_WINDOW_CLS_SCR_BUTTON_TOOLTIP, false));

            IsVisibleChanged += (sender, args) =>
            {
                // The animation runs only when the control becomes visible, not when it is hidden,
                // and only with a positive duration.
                if ((bool)args.NewValue && SlideAnimationDuration.TotalSeconds > 0)
                {
                    // With Width 200 and a duration of 0.3 s, the width grows from 0 to 200, fast
                    // at first and easing out at the end. Once it ends, the animation holds 200,
                    // so reading Width on a later show gives the same target.
                    BeginAnimation(WidthProperty, new DoubleAnimation(0.0, Width, SlideAnimationDuration)
                    {
                        EasingFunction = new CubicEase
                        {
                            EasingMode = EasingMode.EaseOut
                        }
                    });
                }
            };
        }

        // ------ Methods -----
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The popup part must exist, because the handlers below use Popup without a null
            // check. The suggestion list may be missing, since every use goes through `?.`.
            Popup = GetTemplateChild("Popup") as Popup;
            Suggestions = GetTemplateChild("Suggestions") as ItemsControl;

            // Child must already be set when the template is applied, or this line throws.
            Child.PreviewKeyDown += (sender, args) =>
            {
                if (Key.Down == args.Key)
                {
                    Suggestions?.FindVisualChildren<Button>()?.FirstOrDefault()?.Focus();
                    // Down is marked handled even when no suggestion button exists, so the TextBox
                    // never receives the Down key.
                    args.Handled = true;
                }
            };

            Popup.Opened += async (sender, args) =>
            {
                // in a separate Task in order to get carried out
                // after the current call stack is finished
                await Task.Delay(16);
                Child.Focus();
            };

            // Only a button whose IsMouseOver is true gets focus; moving over empty popup space
            // leaves focus where it is.
            Popup.MouseMove += (sender, args) =>
            {
                // when the user moves the mouse over the popup 
                // the suggestion under the mouse is focused
                Suggestions?.FindVisualChildren<Button>()?.FirstOrDefault(b => b.IsMouseOver)?.Focus();
            };

            Popup.PreviewKeyDown += (sender, args) =>
            {
                // when the user presses arrow up and the first suggestion
                // is focused the TextBox (child) is focused
                if (Key.Up == args.Key && Suggestions?.FindVisualChildren<Button>()?.FirstOrDefault()?.IsFocused == true)
                {
                    // Any other Up press, or Up on a later button, is left unhandled so the normal
                    // movement between buttons goes on.
                    Child.Focus();
                    args.Handled = true;
                }
            };

            // when the popup closes the suggestions are hidden
            Popup.Closed += (sender, args) =>
            {
                // Setting ShowSuggestions back to false means a later assignment of true is a real
                // property change that bindings will see.
                ShowSuggestions = false;
            };
        }
    }
}
