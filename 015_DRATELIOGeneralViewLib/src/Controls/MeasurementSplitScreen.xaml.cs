/*
 * Hosts a measurement page above a resizable bottom row that shows either the session notes editor
 * or the controller view (the cockpit), never both. The notes use a user-dragged height kept in
 * static fields, so every instance shares it, and a static drag-completed event pushes each new
 * height to every instance; the cockpit always uses a fixed height. The Supported properties hide
 * the active bottom control when switched off and remember it, so it comes back when support
 * returns. The controller comes from the AudiometerControllerContext singleton on Loaded and
 * whenever the DataContext's CurrentPageViewModel changes, and the focus and input behaviors are
 * pointed at it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using DRATELIO.AudiometryControlLib.Class;
using DRATELIO.Common.Tracking.Wpf;
using DRATELIO.GuiViewModels;
using DRATELIO.GuiViewModels.Interface;
using DRATELIO.ObviNor.Behaviors;
using DRATELIO.ObviNor.Class;
using DRATELIO.ObviNor.Controls;
using DRATELIO.ViewModelsLib;
using DRATELIO.ViewModelsLib.Enums;
using Microsoft.Xaml.Behaviors;

namespace DRATELIO.GeneralViewLib.Controls
{
    /// <summary>
    /// Interaction logic for MeasurementSplitScreen.xaml
    /// </summary>
    [ContentProperty("Content")]
    public partial class MeasurementSplitScreen : SplitScreen
    {
        #region Constants

        /// <summary>
        /// Fixed bottom-row height for the cockpit; it is also the starting notes height while no
        /// dragged height exists.
        /// </summary>
        private static readonly double m_cockpitHeight = 112;

        #endregion


        #region Construction and initialization

        public MeasurementSplitScreen()
        {
            // Reads ControllerView when invoked rather than now, which is why it can be created
            // before InitializeComponent has set the named elements.
            m_focusAction = () =>
            {
                ControllerView?.Focus();
            };

            InitializeComponent();
            // Loaded can fire again when the control re-enters the tree; the controller view is
            // then refreshed, and UpdateControllerViewContent avoids duplicate focus
            // subscriptions.
            this.Loaded += (sender, args) =>
            {
                ControllerContext = AudiometerControllerContext.Instance;
                UpdateControllerViewContent();
                SessionNotesSplitterDragCompleted -= OnSessionNotesSplitterDragCompleted;
                SessionNotesSplitterDragCompleted += OnSessionNotesSplitterDragCompleted;
            };//static measurement controller, it should not be set from the ui.
            this.Unloaded += (sender, args) =>
            {
                SessionNotesSplitterDragCompleted -= OnSessionNotesSplitterDragCompleted;
            };
        }
        #endregion


        #region Models and ViewModels

        /// <summary>
        /// Null until the first Loaded event; UpdateControllerViewContent treats null as having no
        /// controller.
        /// </summary>
        private IControllerContext ControllerContext { get; set; }               
        #endregion
               

        #region Dependency properties

        /// <summary>
        /// Changes run OnAreSessionNotesSupportedChanged, which hides or restores the notes.
        /// </summary>
        public static readonly DependencyProperty AreSessionNotesSupportedProperty =
            DependencyProperty.Register("AreSessionNotesSupported",
                                        typeof(bool),
                                        typeof(MeasurementSplitScreen),
                                        new FrameworkPropertyMetadata(false, OnAreSessionNotesSupportedChanged));

        public bool AreSessionNotesSupported
        {
            get { return (bool)GetValue(AreSessionNotesSupportedProperty); }
            set { SetValue(AreSessionNotesSupportedProperty, value); }
        }

        public static readonly DependencyProperty IsCockpitSupportedProperty =
            DependencyProperty.Register("IsCockpitSupported",
                                        typeof(bool),
                                        typeof(MeasurementSplitScreen),
                                        new FrameworkPropertyMetadata(false, OnIsCockpitSupportedChanged));

        public bool IsCockpitSupported
        {
            get { return (bool)GetValue(IsCockpitSupportedProperty); }
            set { SetValue(IsCockpitSupportedProperty, value); }
        }

        /// <summary>
        /// Defaults to true. The callback fires only on a change, so the editor keeps its own
        /// IsEnabled until the first change to false.
        /// </summary>
        public static readonly DependencyProperty AreSessionNotesEnabledProperty =
            DependencyProperty.Register("AreSessionNotesEnabled",
                                        typeof(bool),
                                        typeof(MeasurementSplitScreen),
                                        new FrameworkPropertyMetadata(true, OnAreSessionNotesEnabledChanged));

        /// <summary>
        /// This setting is used to enable or disable the Session Notes edit control. (e.g.: when device's measurment is underway.)
        /// </summary>
        public bool AreSessionNotesEnabled
        {
            get { return (bool)GetValue(AreSessionNotesEnabledProperty); }
            set { SetValue(AreSessionNotesEnabledProperty, value); }
        }

        /// <summary>
        /// Read-only to callers; written only by the ShowBottomControl and HideBottomControl
        /// overrides.
        /// </summary>
        private static readonly DependencyPropertyKey IsCockpitActivePropertyKey =
            DependencyProperty.RegisterReadOnly("IsCockpitActive",
                                                typeof(bool),
                                                typeof(MeasurementSplitScreen),
                                                new PropertyMetadata(false));

        public static readonly DependencyProperty IsCockpitActiveProperty = IsCockpitActivePropertyKey.DependencyProperty;

        /// <summary>
        /// Gets whether the cockpit is displayed.
        /// </summary>
        public bool IsCockpitActive
        {
            get { return (bool)GetValue(IsCockpitActiveProperty); }
            private set { SetValue(IsCockpitActivePropertyKey, value); }
        }

        private static readonly DependencyPropertyKey AreSessionNotesActivePropertyKey =
            DependencyProperty.RegisterReadOnly("AreSessionNotesActive",
                                                typeof(bool),
                                                typeof(MeasurementSplitScreen),
                                                new PropertyMetadata(false));

        public static readonly DependencyProperty AreSessionNotesActiveProperty = AreSessionNotesActivePropertyKey.DependencyProperty;

        /// <summary>
        /// Gets whether the session notes are shown.
        /// </summary>
        public bool AreSessionNotesActive
        {
            get { return (bool)GetValue(AreSessionNotesActiveProperty); }
            private set { SetValue(AreSessionNotesActivePropertyKey, value); }
        }

        #endregion

        #region Private dependency property callbacks
        /// <summary>
        /// Switching support off while the cockpit is shown hides the bottom row and remembers the
        /// cockpit; switching it back on shows the cockpit again only if it was remembered. For
        /// example, with the cockpit visible, setting IsCockpitSupported to false collapses the row
        /// and sets m_cockpitWasShown to true; setting it to true later brings the cockpit back at
        /// its fixed height.
        /// </summary>
        private static void OnIsCockpitSupportedChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            MeasurementSplitScreen measurementSplitScreen = (MeasurementSplitScreen)dependencyObject;

            if (measurementSplitScreen.IsCockpitSupported)
            {
                if (measurementSplitScreen.m_cockpitWasShown)
                {
                    measurementSplitScreen.ShowBottomControl(CommandEnum.ShowCockpit);
                }
            }
            else
            {
                if (measurementSplitScreen.IsCockpitActive)
                {
                    measurementSplitScreen.HideBottomControl();

                    measurementSplitScreen.m_cockpitWasShown = true;
                    // Clearing the notes flag means only the cockpit is restored, which keeps the
                    // two controls exclusive.
                    measurementSplitScreen.m_sessionNotesWereShown = false;
                }
            }
        }

        /// <summary>
        /// Mirrors OnIsCockpitSupportedChanged for the notes: they are hidden and remembered when
        /// support is lost while they are shown, and restored at the shared dragged height when
        /// support returns.
        /// </summary>
        private static void OnAreSessionNotesSupportedChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            MeasurementSplitScreen measurementSplitScreen = (MeasurementSplitScreen)dependencyObject;

            if (measurementSplitScreen.AreSessionNotesSupported)
            {
                if (measurementSplitScreen.m_sessionNotesWereShown)
                {
                    measurementSplitScreen.ShowBottomControl(CommandEnum.ShowSessionNotes);
                }
            }
            else
            {
                if (measurementSplitScreen.AreSessionNotesActive)
                {
                    measurementSplitScreen.HideBottomControl();

                    measurementSplitScreen.m_cockpitWasShown = false;
                    measurementSplitScreen.m_sessionNotesWereShown = true;
                }
            }
        }

        private static void OnAreSessionNotesEnabledChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            var measurementSplitScreen = (MeasurementSplitScreen)dependencyObject;

            // Cannot use binding from the CommandBarElement since it runs in another context, thus this workaround
            var richTextEditor = measurementSplitScreen.SessionNotes.Editor;
            richTextEditor.IsEnabled = measurementSplitScreen.AreSessionNotesEnabled;
        }
        #endregion


        #region Template related stuff
        /// <summary>
        /// Apply the template for the control.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // MainGrid and GridSplitter must exist once the template is applied, because every
            // handler below uses them.
            if ((MainGrid == null)
                || (GridSplitter == null))
            {
                throw new ArgumentNullException("MainGrid and/or GridSplitter");
            }

            // The shared height starts at exactly zero, so the first instance to apply its
            // template seeds it with 112; later instances keep whatever height was dragged.
            if (0.0.CompareTo(m_bottomRowHeight) == 0)
            {
                m_bottomRowHeight = m_cockpitHeight;
            }

            // Marking the event handled cancels the focus move when it comes from a RichTextBox,
            // so keyboard focus stays in the notes editor instead of jumping to the splitter.
            GridSplitter.PreviewGotKeyboardFocus += (sender, eventArgs) =>
            {
                var source = eventArgs.OldFocus as RichTextBox;
                if (null != source)
                {
                    eventArgs.Handled = true;
                }
            };

            // Every instance subscribes once to this static event while loaded, so a drag in any
            // screen applies the shared limit to all of them and the shared height to those
            // showing the notes.
            SessionNotesSplitterDragCompleted -= OnSessionNotesSplitterDragCompleted;
            SessionNotesSplitterDragCompleted += OnSessionNotesSplitterDragCompleted;

            // Stores the dragged height in the shared field before raising the event, so
            // subscribers read the new value. For example, dragging the row to 250 sets
            // m_bottomRowHeight to 250, and notes shown later in any screen open at 250.
            GridSplitter.DragCompleted += (sender, eventArgs) =>
            {
                m_bottomRowHeight = MainGrid.RowDefinitions[1].ActualHeight;
                UpdateBottomRowMaxHeight();
                SessionNotesSplitterDragCompleted?.Invoke(sender, eventArgs);
            };

            this.SizeChanged += (sender, eventArgs) =>
            {
                // Only height changes affect the limit; width changes are ignored.
                if (eventArgs.HeightChanged)
                {
                    UpdateBottomRowMaxHeight();
                    InvalidateMeasure();
                }
            };

            ((ModuleWindowViewModel)DataContext).PropertyChanged += (sender, args) =>
            {
                // DataContext must be a ModuleWindowViewModel when the template is applied, or the
                // cast in this subscription throws. On a page change, the controller view is
                // refreshed from the shared context.
                if (args.PropertyName == nameof(ModuleWindowViewModel.CurrentPageViewModel))
                    UpdateControllerViewContent();
            };

            // Update the size state so set the MinHeight we need to
            HideBottomControl();

            // Attach our behaviors
            Interaction.GetBehaviors(this).Add(m_focusChangedBehavior);
            // Both behaviors start without receivers; UpdateBehaviorReceiver supplies them from
            // the current controller.
            Interaction.GetBehaviors(this).Add(m_inputBehavior);
        }

        /// <summary>
        /// Static, so one splitter drag reaches every subscribed instance.
        /// </summary>
        public static event DragCompletedEventHandler SessionNotesSplitterDragCompleted;

        private void OnSessionNotesSplitterDragCompleted(object sender, DragCompletedEventArgs eventArgs)
        {
            MainGrid.RowDefinitions[1].MaxHeight = m_bottomRowMaxHeight;
            if (AreSessionNotesActive)
            {
                MainGrid.RowDefinitions[1].Height = new GridLength(m_bottomRowHeight);
            }
            InvalidateMeasure();
        }

        /// <summary>
        /// Keeps the top row at least at its MinHeight. For example, an ActualHeight of 700 and a
        /// row-0 MinHeight of 300 allow at most 400 for the bottom row.
        /// </summary>
        private void UpdateBottomRowMaxHeight()
        {
            m_bottomRowMaxHeight = this.ActualHeight - MainGrid.RowDefinitions[0].MinHeight;
            MainGrid.RowDefinitions[1].MaxHeight = m_bottomRowMaxHeight;
        }

        /// <summary>
        /// Makes exactly one bottom control visible, then sizes the row: the notes take the shared
        /// dragged height and the cockpit the fixed 112. Any other command collapses both controls
        /// and leaves the row height unchanged.
        /// </summary>
        private void ShowBottomControl(CommandEnum command)
        {
            SessionNotes.Visibility = (command == CommandEnum.ShowSessionNotes)
                                      ? Visibility.Visible
                                      : Visibility.Collapsed;
            ControllerView.Visibility = (command == CommandEnum.ShowCockpit)
                                        ? Visibility.Visible
                                        : Visibility.Collapsed;

            switch (command)
            {
                case CommandEnum.ShowSessionNotes:
                    ShowBottomControl(false);
                    Tracker.Instance.TrackEvent("TOGGLE", command.ToString(),
                                                "Show notes was (de)activated.",
                                                SessionNotes.Visibility == Visibility.Visible ? 1 : 0);
                    break;
                case CommandEnum.ShowCockpit:
                    ShowBottomControl(true);
                    Tracker.Instance.TrackEvent("TOGGLE", command.ToString(),
                                                "Show cockpit was (de)activated.",
                                                ControllerView.Visibility == Visibility.Visible ? 1 : 0);
                    break;
            }
        }

        private void ShowBottomControl(bool fixedHeight)
        {
            // The flags are read from visibility, so callers must set visibility before calling
            // this.
            AreSessionNotesActive = this.SessionNotes.Visibility == Visibility.Visible;
            IsCockpitActive = (ControllerView.Visibility == Visibility.Visible);

            // fixedHeight true means the cockpit height; false means the shared dragged height.
            MainGrid.RowDefinitions[1].Height = fixedHeight ? new GridLength(m_cockpitHeight) : new GridLength(m_bottomRowHeight);
            base.ShowBottomControl();
        }

        protected override void HideBottomControl()
        {
            // Clearing both flags and zeroing the row is also how OnApplyTemplate sets the initial
            // collapsed state.
            AreSessionNotesActive = false;
            IsCockpitActive = false;

            MainGrid.RowDefinitions[1].Height = new GridLength(0.0);
            base.HideBottomControl();
        }

        /// <summary>
        /// Works as a toggle. A command whose control is not visible shows that control, replacing
        /// the other one; otherwise the row is hidden. For example, with the notes shown, a
        /// ShowCockpit request switches to the cockpit, while ShowSessionNotes hides the row. Any
        /// other command value hides the row. IsVisible is also false while the screen itself is
        /// not displayed, and in that case the control is shown.
        /// </summary>
        public void ShowHideBottomControl(CommandEnum command)
        {
            switch (command)
            {
                case CommandEnum.ShowSessionNotes:
                    if (!SessionNotes.IsVisible)
                    {
                        ShowBottomControl(command);
                        return;
                    }

                    break;
                case CommandEnum.ShowCockpit:
                    if (!ControllerView.IsVisible)
                    {
                        ShowBottomControl(command);
                        return;
                    }
                    break;
            }

            HideBottomControl();
        }

        private void UpdateControllerViewContent()
        {
            // Reads the controller from the shared context on each call, so the view follows
            // whichever controller is current.
            var controller = ControllerContext?.CurrentController;

            if (null != m_focusController)
            {
                m_focusController.FocusRequested -= OnFocusRequested;
            }

            if (null != controller)
            {
                ControllerView.Content = controller;
                UpdateBehaviorReceiver(controller);
                m_focusController = controller;
                // Unsubscribing first keeps a single handler even though Loaded and page changes
                // call this repeatedly.
                controller.FocusRequested -= OnFocusRequested;
                controller.FocusRequested += OnFocusRequested;
            }
            else
            {
                // With no controller, the behaviors keep their previous receivers.
                ControllerView.Content = null;
            }
        }

        private void UpdateBehaviorReceiver(ControllerBase controller)
        {
            // A receiver is replaced only when the controller implements the matching interface;
            // otherwise the earlier one stays.
            if (controller is IFocusChangedReceiver focusChangedReceiver)
            {
                m_focusChangedBehavior.FocusChangedReceiver = focusChangedReceiver;
            }

            if (controller is IInputReceiver inputReceiver)
            {
                m_inputBehavior.InputReceiver = inputReceiver;
            }
        }

        private void OnFocusRequested()
        {
            m_focusAction.SafeInvoke();
        }
        #endregion

        /// <summary>
        /// Static, so the dragged height and its limit are shared by every MeasurementSplitScreen.
        /// </summary>
        private static double m_bottomRowHeight;
        private static double m_bottomRowMaxHeight;

        private readonly FocusChangedBehavior m_focusChangedBehavior = new FocusChangedBehavior();
        private readonly InputBehavior m_inputBehavior = new InputBehavior();
        /// <summary>
        /// Remember which bottom control was hidden because its support was withdrawn, so the
        /// Supported callbacks can restore it.
        /// </summary>
        private bool m_sessionNotesWereShown;
        private bool m_cockpitWasShown;
        private ControllerBase m_focusController;
        private readonly Action m_focusAction;
    }
}
