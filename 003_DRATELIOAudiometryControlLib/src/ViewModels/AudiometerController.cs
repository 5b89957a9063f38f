/*
 * Connects an audiometer device controller to the cockpit view model and to one active audiogram
 * view model per ear, and turns keys, mouse wheel and audiogram clicks into device commands. Most
 * commands raise the change event at once with the requested value, then run the device call in
 * the background through FireAndForgetSafeAsync. If that call reports failure, they raise the
 * event again with the device's actual state. Reset runs at construction, on every link status
 * change and on dispose. It pushes defaults to all subscribers first, then applies the same
 * defaults to the device in sequence. NotifyObservers instead pushes the device's current state
 * whenever an audiogram view model is added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using DRATELIO.AudiometryControlLib.Interfaces;
using DRATELIO.Common.Logging.Interface;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.GuiViewModels;
using DRATELIO.GuiViewModels.Interface;
using DRATELIO.SybeNo.Class;
using DRATELIO.SybeNo.Interface;
using DRATELIO.ViewModelsLib.Class;
using DRATELIO.ViewModelsLib.Enums;
using DRATELIO.ViewModelsLib.Interface;
using ILogger = DRATELIO.Common.Logging.Interface.ILogger;

namespace DRATELIO.AudiometryControlLib.ViewModels
{
    public class AudiometerController
        : ControllerBase, IAudiometerAdapter, IInputReceiver, IFocusChangedReceiver
    {
        /// <summary>
        /// Creates a new instance of <see cref="AudiometerController"/>.
        /// </summary>
        /// <param name="interfaceProvider">provides all necessary interfaces for this class</param>
        /// <param name="logger">used for exceptions of background tasks that are otherwise ignored</param>
        public AudiometerController(IInterfaceProvider interfaceProvider,
            ILogger logger = null)
        {
            if (interfaceProvider == null)
            {
                throw new ArgumentNullException();
            }
            m_device = interfaceProvider.GetInterface<IDevice>() ?? throw new ArgumentException();
            m_audiometerController = interfaceProvider.GetInterface<IAudiometerController>() ?? throw new ArgumentException();

            Logger = logger;

            // Created before Reset so the cockpit's handlers, attached in its constructor, receive
            // the default values Reset raises.
            AudiometerCockpitViewModel = new AudiometerCockpitViewModel(this, m_audiometerController);

            Reset();

            m_device.LinkStatusChanged += OnDeviceLinkStatusChanged;
            m_audiometerController.PatientButtonPressedChanged += OnPatientButtonPressedChanged;
        }

        public event EventHandler<bool> ConnectionChanged;

        public event EventHandler<(int frequency, double hearingLevel)> ToneChanged;

        public event EventHandler<(bool tone, bool warble)> PresentationChanged;

        public event EventHandler<bool> ResponseChanged;

        public event EventHandler<EarSide> EarSideChanged;

        public event EventHandler<SignalTypeEnum> SignalTypeChanged;

        private ILogger Logger { get; }

        public AudiometerCockpitViewModel AudiometerCockpitViewModel { get; }

        public IEnumerable<SignalTypeEnum> SupportedSignalTypes => m_signalTypeMapping.Keys;

        /// <summary>
        /// Prefers the device's own flag; when the device, its properties or that flag is null, the
        /// general settings value is used.
        /// </summary>
        public bool ShowEarSidesInterchanged =>
            m_device?.DeviceProperties?.EarSideIsInterchanged ??
            SettingsManager.Get<Settings.AllUsers.Categories.GeneralSettings>().EarSideIsInterchanged;

        /// <summary>
        /// Keeps at most one view model per ear, and re-adding the same instance does nothing. A
        /// replacement takes over the old one's IsActive flag. Its cursor is enabled if any stored
        /// view model, the old one included, is active. Objects that are neither an
        /// ActiveAudiogramViewModel nor a provider holding one are ignored.
        /// </summary>
        public override void AddOrReplaceViewModel(object viewModel)
        {
            var audiogramViewModel = GetActiveAudiogramViewModel(viewModel);
            if (audiogramViewModel == null) return;

            if (m_viewModels.TryGetValue(audiogramViewModel.EarSide, out ActiveAudiogramViewModel oldViewModel))
            {
                if (audiogramViewModel == oldViewModel) return;

                audiogramViewModel.IsActive = oldViewModel.IsActive;
                audiogramViewModel.EnableCursor(m_viewModels.Values.Any(vm => vm.IsActive));

                m_viewModels.Remove(audiogramViewModel.EarSide);
            }

            audiogramViewModel.AttachAudiometerAdapter(this);

            audiogramViewModel.AudiogramClicked += OnAudiogramClicked;

            m_viewModels.Add(audiogramViewModel.EarSide, audiogramViewModel);

            NotifyObservers();
        }

        private ActiveAudiogramViewModel GetActiveAudiogramViewModel(object obj)
        {
            return obj switch
            {
                ActiveAudiogramViewModel activeAudiogramViewModel => activeAudiogramViewModel,
                AudiogramViewModelProvider audiogramViewModelProvider =>
                audiogramViewModelProvider.StandardAudiogramViewModel as ActiveAudiogramViewModel,
                _ => null
            };
        }

        /// <summary>
        /// The display moves at once; ChangeToneAsync reverts it if the device refuses the tone.
        /// </summary>
        public void SetTone((int frequency, double hearingLevel) tone)
        {
            ToneChanged?.Invoke(this, (tone.frequency, tone.hearingLevel));
            ChangeToneAsync(tone).FireAndForgetSafeAsync(Logger);
        }

        /// <summary>
        /// The tone returns to the cursor default, then the opposite of the controller's current
        /// ear is announced before the device switches.
        /// </summary>
        public void SwitchEarSide()
        {
            SetTone(ActiveAudiogramViewModel.CursorDefaultLocation);

            EarSideChanged?.Invoke(this, m_audiometerController.EarSide.ToOpposite());

            SwitchEarSideAsync().FireAndForgetSafeAsync(Logger);
        }

        /// <summary>
        /// Keeps a shown response on for at least one second. A press raises true and starts a
        /// one-shot timer; while it runs, changes are only recorded. When it fires, it raises false
        /// if the button is up and clears itself. Example: press, release after 200 ms, and the
        /// indicator stays on until the timer fires at one second.
        /// </summary>
        private void OnPatientButtonPressedChanged(object sender, bool isPressed)
        {
            m_isPatientButtonPressed = isPressed;
            if (m_responseIndicatorTimer != null) return;
            if (isPressed)
            {
                SetupTimer();
            }
            ResponseChanged?.Invoke(this, isPressed);
        }

        /// <summary>
        /// The infinite period makes the timer fire once; the callback runs on a thread-pool
        /// thread, so ResponseChanged can be raised off the UI thread.
        /// </summary>
        private void SetupTimer() => m_responseIndicatorTimer = new System.Threading.Timer(e =>
                {
                    if (!m_isPatientButtonPressed)
                    {
                        ResponseChanged?.Invoke(this, false);
                    }
                    m_responseIndicatorTimer = null;
                }, null, TimeSpan.FromSeconds(1), TimeSpan.FromMilliseconds(-1));

        public void SetTonePresentation((bool tone, bool warble) presentation) => SetPresentationAsync(presentation).FireAndForgetSafeAsync(Logger);

        /// <summary>
        /// Types outside m_signalTypeMapping, such as None, throw before any event is raised.
        /// </summary>
        public void SetSignalType(SignalTypeEnum signalType)
        {
            if (!m_signalTypeMapping.ContainsKey(signalType))
            {
                throw new ArgumentOutOfRangeException($"Unknown signal type '{signalType}'");
            }
            SignalTypeChanged?.Invoke(this, signalType);
            SetSignalTypeAsync(signalType).FireAndForgetSafeAsync(Logger);
        }

        /// <summary>
        /// Sets tone type, then stimulus type; if the first fails the second is not tried. On any
        /// failure the type matching the controller's current pair is raised, e.g. Pulse with DbSL
        /// maps back to PulseDbSL.
        /// </summary>
        private async Task SetSignalTypeAsync(SignalTypeEnum signalType)
        {
            ResponseChanged?.Invoke(this, false);
            var (toneType, stimulusType) = m_signalTypeMapping[signalType];
            if (await m_audiometerController.SetToneType(toneType) &&
                await m_audiometerController.SetStimulusType(stimulusType)) return;

            SignalTypeChanged?.Invoke(this, GetCurrentSignalType());
        }

        private SignalTypeEnum GetCurrentSignalType() =>
            m_signalTypeMapping.
                FirstOrFallback(m => m.Value.toneType == m_audiometerController.ToneType &&
                                     m.Value.stimulusType == m_audiometerController.StimulusType).Key;

        /// <summary>
        /// m_presentation changes only when PresentTone succeeds, but PresentationChanged is raised
        /// either way, so a failure re-sends the last accepted presentation.
        /// </summary>
        private async Task SetPresentationAsync((bool tone, bool warble) presentation)
        {
            var presenting = (presentation.tone && !presentation.warble) ||
                             (!presentation.tone && presentation.warble);
            if (await m_audiometerController.PresentTone(true, presenting)) m_presentation = presentation;

            PresentationChanged?.Invoke(this, m_presentation);
        }

        /// <summary>
        /// On failure the controller's actual ear replaces the one SwitchEarSide announced.
        /// </summary>
        private async Task SwitchEarSideAsync()
        {
            ResponseChanged?.Invoke(this, false);
            if (!await m_audiometerController.SetOutputEarSide(m_audiometerController.EarSide.ToOpposite()))
            {
                EarSideChanged?.Invoke(this, m_audiometerController.EarSide);
            }
        }

        public void SetHeardTone()
        {
            m_audiometerController?.AcceptTone(true);
        }

        public void SetNotHeardTone()
        {
            m_audiometerController?.AcceptTone(false);
        }

        public void RemoveTone((int frequency, double hearingLevel) tone)
        {
            m_audiometerController?.RemoveTone(tone.frequency, tone.hearingLevel);
        }

        /// <summary>
        /// Clicking enables the cursors. A click on the inactive ear's audiogram only switches the
        /// ear. On the active one, left sets the clicked tone or the cursor default, and right
        /// removes a clicked tone. Right without a tone, or any other button, does nothing.
        /// </summary>
        private void OnAudiogramClicked(ActiveAudiogramViewModel sender, MouseButton button, (int frequency, double hearingLevel)? tone)
        {
            OnFocusChanged(true);

            if (!sender.IsActive)
            {
                SwitchEarSide();
                return;
            }
            switch (button)
            {
                case MouseButton.Left:
                    SetTone(tone ?? ActiveAudiogramViewModel.CursorDefaultLocation);
                    break;
                case MouseButton.Right when tone.HasValue:
                    RemoveTone(tone.Value);
                    break;
            }
        }

        private void OnDeviceLinkStatusChanged(bool? linked, string a)
        {
            Reset();
        }

        private void NotifyObservers()
        {
            ConnectionChanged?.Invoke(this, m_device.IsConnected);
            ToneChanged?.Invoke(this, (m_audiometerController.Frequency, m_audiometerController.Level));
            EarSideChanged?.Invoke(this, m_audiometerController.EarSide);
            PresentationChanged?.Invoke(this, m_presentation);
            SignalTypeChanged?.Invoke(this, GetCurrentSignalType());
        }

        private void Reset()
        {
            ResetObservers();
            ResetAudiometerControllerAsync().FireAndForgetSafeAsync(Logger);
        }

        private void ResetObservers()
        {
            ConnectionChanged?.Invoke(this, m_device.IsConnected);
            ResponseChanged?.Invoke(this, false);
            ToneChanged?.Invoke(this,
                (ActiveAudiogramViewModel.CursorDefaultLocation.frequency,
                    ActiveAudiogramViewModel.CursorDefaultLocation.hearingLevel));
            // Left when interchanged, Right otherwise; this is the ear the cockpit shows in its
            // Lhs column, so a reset always activates that column.
            EarSideChanged?.Invoke(this, ShowEarSidesInterchanged ? EarSide.Left : EarSide.Right);
            PresentationChanged?.Invoke(this, m_defaultPresentation);
            SignalTypeChanged?.Invoke(this, m_defaultSignalType);
        }

        /// <summary>
        /// Each step is awaited before the next; failed ear and tone calls go unreported, while
        /// presentation and signal type report as in their normal paths.
        /// </summary>
        private async Task ResetAudiometerControllerAsync()
        {
            await m_audiometerController.SetOutputEarSide(ShowEarSidesInterchanged ? EarSide.Left : EarSide.Right);
            await m_audiometerController.SetTone(ActiveAudiogramViewModel.CursorDefaultLocation.frequency,
                ActiveAudiogramViewModel.CursorDefaultLocation.hearingLevel);
            await SetPresentationAsync(m_defaultPresentation);
            await SetSignalTypeAsync(m_defaultSignalType);
        }

        private async Task ChangeToneAsync((int frequency, double hearingLevel) tone)
        {
            ResponseChanged?.Invoke(this, false);
            if (await m_audiometerController.SetTone(tone.frequency, tone.hearingLevel)) return;

            ToneChanged?.Invoke(this, new ValueTuple<int, double>(m_audiometerController.Frequency, m_audiometerController.Level));
        }

        /// <summary>
        /// Audiogram view models see the key first; once one marks it handled, the shortcuts below
        /// are skipped.
        /// </summary>
        public void OnKeyUp(object sender, KeyEventArgs args)
        {
            foreach (ActiveAudiogramViewModel viewModel in m_viewModels.Values)
            {
                viewModel.OnKeyUp(sender, args);

                if (args.Handled) return;
            }

            switch (args.Key)
            {
                case Key.E:
                    SwitchEarSide();
                    args.Handled = true;
                    break;
                case Key.H:
                    SetNotHeardTone();
                    args.Handled = true;
                    break;
                case Key.Return:
                    SetHeardTone();
                    args.Handled = true;
                    break;
                case Key.Back:
                    RemoveTone((m_audiometerController.Frequency, m_audiometerController.Level));
                    args.Handled = true;
                    break;
                case Key.Space:
                    m_spacePressed = false;
                    SetTonePresentation((m_spacePressed, true));
                    args.Handled = true;
                    break;
            }
        }

        /// <summary>
        /// m_spacePressed ignores key repeat while Space is held. Holding sends (true, true), which
        /// SetPresentationAsync turns into not presenting; releasing sends (false, true), which
        /// presents again.
        /// </summary>
        public void OnKeyDown(object sender, KeyEventArgs args)
        {
            if (Key.Space != args.Key || m_spacePressed) return;

            m_spacePressed = true;
            SetTonePresentation((m_spacePressed, true));
            args.Handled = true;
        }

        /// <summary>
        /// Focus is requested first, then the audiogram view models get the wheel in turn until one
        /// handles it.
        /// </summary>
        public void OnMouseWheel(object sender, MouseWheelEventArgs args)
        {
            RequestFocus();
            foreach (ActiveAudiogramViewModel viewModel in m_viewModels.Values)
            {
                viewModel.OnMouseWheel(sender, args);

                if (args.Handled) break;
            }
        }

        public void OnFocusChanged(bool hasFocus)
        {
            m_viewModels.ForEach(kvp => kvp.Value.EnableCursor(hasFocus));
        }

        /// <summary>
        /// Device events are detached first so no link change starts another reset; the device part
        /// of this reset is not awaited.
        /// </summary>
        public override void Dispose()
        {
            m_device.LinkStatusChanged -= OnDeviceLinkStatusChanged;
            m_audiometerController.PatientButtonPressedChanged -= OnPatientButtonPressedChanged;
            Reset();
            base.Dispose();
        }

        bool m_spacePressed;
        private readonly IAudiometerController m_audiometerController;
        readonly IDevice m_device;
        /// <summary>
        /// Exactly one flag is set, so the default counts as presenting.
        /// </summary>
        private static readonly (bool tone, bool warble) m_defaultPresentation = (false, true);
        private static readonly SignalTypeEnum m_defaultSignalType = SignalTypeEnum.Sine;

        /// <summary>
        /// Keys are the supported signal types; the mapping is read both ways, forward to apply a
        /// type and in reverse to recover the current one.
        /// </summary>
        private static readonly Dictionary<SignalTypeEnum, (PulseTypeEnum toneType, StimulusType stimulusType)>
            m_signalTypeMapping =
                new Dictionary<SignalTypeEnum, (PulseTypeEnum toneType, StimulusType stimulusType)>
                {
                    {SignalTypeEnum.Sine, (PulseTypeEnum.Sine, StimulusType.Decibel)},
                    {SignalTypeEnum.Pulse, (PulseTypeEnum.Pulse, StimulusType.Decibel)},
                    {SignalTypeEnum.SineDbSL, (PulseTypeEnum.Sine, StimulusType.DbSL)},
                    {SignalTypeEnum.PulseDbSL, (PulseTypeEnum.Pulse, StimulusType.DbSL)}
                };

        private readonly IDictionary<EarSide, ActiveAudiogramViewModel> m_viewModels =
            new Dictionary<EarSide, ActiveAudiogramViewModel>();

        private bool m_isPatientButtonPressed;

        private (bool tone, bool warble) m_presentation = m_defaultPresentation;

        /// <summary>
        /// Non-null only while the one-second response window runs.
        /// </summary>
        private Timer m_responseIndicatorTimer;
    }
}
