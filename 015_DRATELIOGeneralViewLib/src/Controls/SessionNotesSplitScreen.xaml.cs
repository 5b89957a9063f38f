/*
 * Shows a notes area in the second row of a split grid, below the main view. The notes row height
 * and its maximum are static, so every instance shares them. OnApplyTemplate checks the grid and
 * splitter, seeds the shared height from the template, wires the focus, drag and resize handlers,
 * and starts with the notes hidden. A splitter drag on any instance stores the new height and
 * raises a static event, and every wired instance then applies the shared maximum, and the shared
 * height unless its notes are hidden.
 * Turning support off remembers whether the notes were visible, and turning it back on restores
 * them only in that case.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using DRATELIO.Common.Tracking.Wpf;
using DRATELIO.ObviNor.Controls;

namespace DRATELIO.GeneralViewLib.Controls
{
    /// <summary>
    /// This class is useable in order to show session notes in different views.
    /// </summary>
    [ContentProperty("Content")]
    public partial class SessionNotesSplitScreen : SplitScreen
    {
        /// <summary>
        /// Whether the notes were visible when support was last turned off. It is read when support
        /// is turned on again.
        /// </summary>
        private bool m_sessionNotesWereShown = false;
        /// <summary>
        /// Shared by all instances. Zero means not yet seeded, and OnApplyTemplate then takes the
        /// value from the template's row height.
        /// </summary>
        private static double m_bottomRowHeight = 0;
        /// <summary>
        /// Shared cap for the notes row. It is the control height minus the top row's minimum, so
        /// the top row always keeps its minimum.
        /// </summary>
        private static double m_bottomRowMaxHeight = 0;
        /// <summary>
        /// This instance's handler on the static drag event.
        /// </summary>
        private DragCompletedEventHandler m_dragCompletedHandler;

        /// <summary>
        /// SessionNotesSplitterDragCompleted-Event
        /// </summary>
        public static event DragCompletedEventHandler SessionNotesSplitterDragCompleted;

        public static readonly DependencyProperty AreSessionNotesSupportedProperty =
            DependencyProperty.Register("AreSessionNotesSupported", typeof(bool), typeof(SessionNotesSplitScreen),
            new FrameworkPropertyMetadata(false, OnAreSessionNotesSupportedChanged));

        public static readonly DependencyProperty AreSessionNotesEnabledProperty =
            DependencyProperty.Register("AreSessionNotesEnabled", typeof(bool), typeof(SessionNotesSplitScreen),
            new FrameworkPropertyMetadata(true, OnAreSessionNotesEnabledChanged));

        /// <summary>
        /// SessionNotesSplitScreen-Constructor.
        /// </summary>
        public SessionNotesSplitScreen()
        {
            InitializeComponent();

            Loaded += (sender, eventArgs) =>
            {
                SessionNotesSplitterDragCompleted -= m_dragCompletedHandler;
                SessionNotesSplitterDragCompleted += m_dragCompletedHandler;
            };
            Unloaded += (sender, eventArgs) => SessionNotesSplitterDragCompleted -= m_dragCompletedHandler;
        }

        /// <summary>
        /// Do we have to support, that session notes are written.
        /// </summary>
        public bool AreSessionNotesSupported
        {
            get { return (bool)GetValue(AreSessionNotesSupportedProperty); }
            set { SetValue(AreSessionNotesSupportedProperty, value); }
        }

        /// <summary>
        /// Are session notes enabled. Visible but not writable?
        /// </summary>
        public bool AreSessionNotesEnabled
        {
            get { return (bool)GetValue(AreSessionNotesEnabledProperty); }
            set { SetValue(AreSessionNotesEnabledProperty, value); }
        }

        private static void OnAreSessionNotesSupportedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (SessionNotesSplitScreen)d;

            if (control.AreSessionNotesSupported)
            {
                if (control.m_sessionNotesWereShown)
                {
                    control.ShowBottomControl();
                }
            }
            else
            {
                // Captured before hiding, because hiding changes what IsVisible reports.
                control.m_sessionNotesWereShown = control.BottomControl.IsVisible;
                control.HideBottomControl();
            }
        }

        private static void OnAreSessionNotesEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (SessionNotesSplitScreen)d;

            // Only the editor is disabled, so the notes stay visible but cannot be edited.
            control.SessionNotesArea.Editor.IsEnabled = control.AreSessionNotesEnabled;
        }

        /// <summary>
        /// Overridden for checking the MainGrid and GridSplitter and wiring up their events.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            if (MainGrid == null || GridSplitter == null)
            {
                throw new ArgumentNullException("MainGrid and/or GridSplitter");
            }

            // Only the first instance to apply its template seeds the shared height. Later
            // instances reuse the stored or dragged value.
            if (m_bottomRowHeight.CompareTo(0) == 0)
            {
                m_bottomRowHeight = MainGrid.RowDefinitions[1].Height.Value;
            }

            // Keeps the splitter from taking keyboard focus when focus is leaving a RichTextBox.
            GridSplitter.PreviewGotKeyboardFocus += new KeyboardFocusChangedEventHandler((sender, eventArgs) =>
            {
                if (eventArgs.OldFocus is RichTextBox)
                {
                    eventArgs.Handled = true;
                }
            });

            // Handler on the static event: after a drag in any instance, this instance applies the
            // shared maximum and, unless its notes are hidden, the shared height.
            SessionNotesSplitterDragCompleted -= m_dragCompletedHandler;
            m_dragCompletedHandler = new DragCompletedEventHandler((sender, eventArgs) =>
            {
                MainGrid.RowDefinitions[1].MaxHeight = m_bottomRowMaxHeight;
                if (new GridLength(0) != MainGrid.RowDefinitions[1].Height)
                {
                    MainGrid.RowDefinitions[1].Height = new GridLength(m_bottomRowHeight);
                }

                InvalidateMeasure();
            });
            SessionNotesSplitterDragCompleted += m_dragCompletedHandler;

            GridSplitter.DragCompleted += new DragCompletedEventHandler((sender, eventArgs) =>
            {
                // The rendered height after the drag, for example 180 pixels, becomes the shared
                // height that the next show uses in every screen.
                m_bottomRowHeight = MainGrid.RowDefinitions[1].ActualHeight;

                UpdateBottomRowMaxHeight();

                SessionNotesSplitterDragCompleted?.Invoke(sender, eventArgs);
            });

            SizeChanged += new SizeChangedEventHandler((sender, eventArgs) =>
            {
                // Width-only changes leave the cap untouched.
                if (!eventArgs.HeightChanged)
                {
                    return;
                }

                UpdateBottomRowMaxHeight();

                InvalidateMeasure();
            });

            HideBottomControl();
        }

        private void UpdateBottomRowMaxHeight()
        {
            // Example: ActualHeight 600 and a top-row MinHeight of 200 give a maximum of 400 for
            // the notes row.
            m_bottomRowMaxHeight = ActualHeight - MainGrid.RowDefinitions[0].MinHeight;
            MainGrid.RowDefinitions[1].MaxHeight = m_bottomRowMaxHeight;
        }

        /// <summary>
        /// Makes the bottom control visible.
        /// </summary>
        protected override void ShowBottomControl()
        {
            // Uses the shared height, so the notes open at the size last dragged in any screen.
            MainGrid.RowDefinitions[1].Height = new GridLength(m_bottomRowHeight);

            base.ShowBottomControl();
        }

        /// <summary>
        /// Hides the bottom control
        /// </summary>
        protected override void HideBottomControl()
        {
            // A zero height is the hidden marker that ShowHideBottomControl tests.
            MainGrid.RowDefinitions[1].Height = new GridLength(0);

            base.HideBottomControl();
        }

        /// <summary>
        /// Switches the bottom control with the session notes between shown and hidden.
        /// </summary>
        public void ShowHideBottomControl()
        {
            // A row height of exactly zero pixels counts as hidden. Any other height counts as
            // shown, so the toggle hides it.
            if (new GridLength(0) == MainGrid.RowDefinitions[1].Height)
            {
                ShowBottomControl();
            }
            else
            {
                HideBottomControl();
            }

            // Read after the toggle: the value is 0 when the notes are now hidden and 1 when they
            // are now shown.
            Tracker.Instance.TrackEvent("TOGGLE", "ShowNotes", "Show notes was (de)activated.",
                new GridLength(0) == MainGrid.RowDefinitions[1].Height ? 0 : 1,
                false,
                null);
        }
    }
}
