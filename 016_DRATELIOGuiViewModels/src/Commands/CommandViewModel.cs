/*
 * Wraps a command with its translated text, an optional key gesture, a parameter and a visibility
 * for binding. The parameter and visibility come from delegates evaluated on every read, so
 * bindings refresh only when RaisePropertyChanged is called. Visibility defaults to IsSupported,
 * which subclasses can override.
 */
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib;
using System;
using System.Windows;
using System.Windows.Input;

namespace DRATELIO.GuiViewModels.Commands
{
    public class CommandViewModel : BaseViewModel
    {
        public CommandViewModel(ICommand command, Func<object> paramFunc = null, StringIDEnum stringId = default(StringIDEnum), Func<object, bool> visibilityFunc = null, KeyGesture keyGesture = null)
        {
            Command = command;
            m_paramFunc = paramFunc;
            // The default lambda reads IsSupported at call time and ignores its argument, so an
            // override such as NullCommandViewModel's is honoured.
            m_visibilityFunc = visibilityFunc ?? (p => IsSupported);
            Text = LanguageReader.Instance.GetString(stringId);
            KeyGesture = keyGesture;
        }

        public CommandViewModel(ICommand command, StringIDEnum stringId, KeyGesture keyGesture = null)
            : this(command, null, stringId, null, keyGesture)
        {
            Command = command;
            Text = LanguageReader.Instance.GetString(stringId);
            KeyGesture = keyGesture;
        }

        /// <summary>
        /// The executability resolver becomes the visibility function, so commands it rejects are
        /// collapsed rather than disabled.
        /// </summary>
        public CommandViewModel(ICommand command, Func<object, bool> executabilityResolver, StringIDEnum stringId, KeyGesture keyGestures, Func<object> paramFunc = null)
            : this(command, paramFunc, stringId, executabilityResolver, keyGestures)
        {
        }


        public ICommand Command { get; }

        public object CommandParameter => m_paramFunc?.Invoke();

        public Visibility Visibility => IsVisible ? Visibility.Visible : Visibility.Collapsed;
        public bool IsVisible => m_visibilityFunc(CommandParameter);

        public string Text { get; }

        /// <summary>
        /// With a gesture, the tooltip appends the gesture's display string for the current
        /// culture, for example "Save (Ctrl+S)".
        /// </summary>
        public string ToolTip => KeyGesture != null ? Text + " (" + KeyGesture.GetDisplayStringForCulture(LanguageReader.Instance.CurrentCultureInfo) + ")" : Text;
        public KeyGesture KeyGesture { get; }

        public virtual bool IsSupported => Command != null;

        private bool m_active;

        public bool IsActive
        {
            get => m_active;
            set
            {
                // PropertyChanged is raised on every set, even when the value is unchanged.
                m_active = value;
                OnPropertyChanged(nameof(IsActive));
            }
        }

        private object m_extraData;

        public object ExtraData
        {
            get => m_extraData;
            set
            {
                m_extraData = value;
                OnPropertyChanged(nameof(ExtraData));
            }
        }

        public void Activate() => IsActive = true;
        public void Deactivate() => IsActive = false;
        public void ToggleActivation() => IsActive = !IsActive;

        private readonly Func<object> m_paramFunc;
        private readonly Func<object, bool> m_visibilityFunc;

        /// <summary>
        /// Pushes fresh values of the delegate-backed properties to bindings.
        /// InvalidateRequerySuggested makes WPF ask commands for CanExecute again.
        /// </summary>
        public void RaisePropertyChanged()
        {
            OnPropertyChanged(nameof(CommandParameter));
            OnPropertyChanged(nameof(IsVisible));
            OnPropertyChanged(nameof(Visibility));
            OnPropertyChanged(nameof(IsActive));
            CommandManager.InvalidateRequerySuggested();
        }
    }
}
