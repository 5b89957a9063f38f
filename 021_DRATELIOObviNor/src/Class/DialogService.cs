/*
 * Routes message prompts to a message box view model and drives two busy displays: a progress bar
 * found on demand and a general processing indicator element. Callers register under an actuator
 * key when they show a display and remove that key when they hide it. Each display is hidden only
 * once its dictionary of actuators is empty, so overlapping operations share one display. When one
 * display is absent, show and hide calls fall back to the other, and UI changes are run on the
 * application dispatcher through SafeInvoke.
 */
using DRATELIO.GuiViewModels.UserControls;
using DRATELIO.SybeNo.Enums;
using DRATELIO.SybeNo.Interface;
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace DRATELIO.ObviNor.Class
{
    public class DialogService : CommonDialogService, DRATELIO.ViewModelsLib.Interface.IDialogService, IDisposable
    {
        /// <summary>
        /// Called on every ProgressIndicator access, so the bar is looked up afresh each time. When
        /// it yields null, progress calls fall back to the processing indicator, except
        /// ShowProgressValue, which throws.
        /// </summary>
        private readonly Func<ProgressBar> m_progressIndicatorLocator;
        public DialogService(FrameworkElement messageBox, UIElement processingIndicator) : this(messageBox, processingIndicator, null) { }

        public DialogService(FrameworkElement messageBox, UIElement processingIndicator, Func<ProgressBar> progressIndicatorLocator)
        {
            // Binds the message box element to the private view model, so messageBox must not be
            // null.
            messageBox.DataContext = MessageBoxViewModel;
            ProcessingIndicator = processingIndicator;
            m_progressIndicatorLocator = progressIndicatorLocator;

            ShowProcessingIndicatorAction = actuator => ProcessingIndicator.Visibility = Visibility.Visible;
            HideProcessingIndicatorAction = actuator => ProcessingIndicator.Visibility = Visibility.Collapsed;

            // Only Item2, the value, is shown; the actuator part of the tuple is not used for
            // display.
            ShowProgressValueAction = tuple =>
            {
                ProgressIndicator.Visibility = Visibility.Visible;
                ProgressIndicator.IsIndeterminate = false;
                ProgressIndicator.Value = tuple.Item2;
            };
            ShowProgressIndeterminateAction = actuator =>
            {
                ProgressIndicator.Visibility = Visibility.Visible;
                ProgressIndicator.IsIndeterminate = true;
            };
            HideProgressAction = actuator => ProgressIndicator.Visibility = Visibility.Collapsed;
        }

        private MessageBoxViewModel MessageBoxViewModel { get; } = new MessageBoxViewModel();

        public bool IsPrompting { get; private set; }

        private ProgressBar ProgressIndicator => m_progressIndicatorLocator?.Invoke();

        private UIElement ProcessingIndicator { get; }

        /// <summary>
        /// Keys are actuators and values hold the last progress value, or -1 for indeterminate;
        /// only the presence of keys decides visibility. Example: A and B show, hiding A keeps the
        /// bar, hiding B collapses it.
        /// </summary>
        private readonly ConcurrentDictionary<object, object> m_progressActuators = new ConcurrentDictionary<object, object>();
        private readonly ConcurrentDictionary<object, object> m_processingActuators = new ConcurrentDictionary<object, object>();

        private Action<object> ShowProcessingIndicatorAction { get; }
        private Action<object> HideProcessingIndicatorAction { get; }

        private Action<(object actuator, double value)> ShowProgressValueAction { get; }
        private Action<object> ShowProgressIndeterminateAction { get; }
        private Action<object> HideProgressAction { get; }

        public PromptResponse ShowMessage(string message, string caption, PromptButtons buttons, PromptImage image, PromptResponse fallbackResponse = PromptResponse.None)
        {
            // We show message synchronously also for the GUI message box.
            // Otherwise nested message box would appear and the user could not differntiate in which order it should be interacted with.
            IsPrompting = true;
            MessageBoxViewModel.ShowMessage(message, caption, buttons, image);
            IsPrompting = false;
            return MessageBoxViewModel.Result;
        }

        public Task<PromptResponse> ShowMessageAsync(string message, string caption, PromptButtons buttons, PromptImage image, PromptResponse fallbackResponse = PromptResponse.None)
        {
            IsPrompting = true;
            // The continuation resets IsPrompting, and t.Result rethrows a faulted prompt as an
            // AggregateException from the returned task.
            return MessageBoxViewModel.ShowMessageAsync(message, caption, buttons, image).ContinueWith(t =>
            {
                IsPrompting = false;
                return t.Result;
            });
        }

        public void HideMessage() => MessageBoxViewModel.HideMessage();
        
        /// <summary>
        /// Requires a progress bar and has no fallback: it throws InvalidOperationException when
        /// the locator is missing or returns null.
        /// </summary>
        public void ShowProgressValue(object actuator, double value)
        {
            if (ProgressIndicator != null)
            {
                m_progressActuators.AddOrUpdate(actuator, value, (key, oldValue) => value);
                ShowProgressValueAction.SafeInvoke((actuator, value));
            }
            else
            {
                throw new InvalidOperationException();
            }
        }

        public void ShowProgressIndeterminate(object actuator)
        {
            if (ProgressIndicator != null)
            {
                m_progressActuators.AddOrUpdate(actuator, -1, (key, oldValue) => -1);
                ShowProgressIndeterminateAction.SafeInvoke(actuator);
            }
            else if (ProcessingIndicator != null)
            {
                ShowProcessingIndicator(actuator);
            }
        }

        /// <summary>
        /// As async void, the caller cannot await it. The actuator is removed before the delay, and
        /// the bar is collapsed after the delay only if no actuator remained at removal time and
        /// none is registered once the delay has passed.
        /// </summary>
        public async void HideProgress(object actuator, int delay = 0)
        {
            if (ProgressIndicator != null)
            {
                m_progressActuators.TryRemove(actuator, out _);
                if (m_progressActuators.IsEmpty)
                {
                    await Task.Delay(delay);
                    if (m_progressActuators.IsEmpty)
                    {
                        HideProgressAction.SafeInvoke(actuator);
                    }
                }
            }
            else if (ProcessingIndicator != null)
            {
                HideProcessingIndicator(actuator, delay);
            }
        }

        /// <summary>
        /// With a null ProcessingIndicator this defers to ShowProgressIndeterminate, which calls
        /// back here only when ProcessingIndicator is non-null, so the two never loop. With neither
        /// display present the call does nothing.
        /// </summary>
        public void ShowProcessingIndicator(object actuator)
        {
            if (ProcessingIndicator != null)
            {
                m_processingActuators.AddOrUpdate(actuator, null, (key, value) => null);
                ShowProcessingIndicatorAction.SafeInvoke(actuator);
            }
            else
            {
                ShowProgressIndeterminate(actuator);
            }
        }

        public async void HideProcessingIndicator(object actuator, int delay = 0)
        {
            // The delay comes before the actuator is removed, so actuators registered during it
            // still keep the indicator visible.
            await Task.Delay(delay);
            if (ProcessingIndicator != null)
            {
                m_processingActuators.TryRemove(actuator, out _);
                if (m_processingActuators.IsEmpty)
                {
                    HideProcessingIndicatorAction.SafeInvoke(actuator);
                }
            }
            else
            {
                HideProgress(actuator, 0);
            }
        }

        public void Dispose() => MessageBoxViewModel?.Deactivate();
    }
}
