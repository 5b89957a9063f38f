/*
 * Keeps a square cursor annotation in step with the tone, ear side and presentation state reported
 * by an attached audiometer adapter. It turns key and wheel input into tones sent to that adapter,
 * and turns clicks into the AudiogramClicked event. Tone steps and click snapping come from a
 * ToneChangeStrategy, which is built at attach time when the device view model offers an
 * audiometer controller. Without that strategy, keys and the wheel do nothing and clicks report
 * the raw axis point. Each state change goes through UpdateCursor, which restyles the cursor,
 * shows it only while it is both active and enabled, and redraws the plot.
 */
using System;
using System.Windows.Input;
using DRATELIO.AudiometryControlLib.Class;
using DRATELIO.AudiometryControlLib.Enums;
using DRATELIO.AudiometryControlLib.Interfaces;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.ViewModelsLib.Class;
using DRATELIO.ViewModelsLib.Interface;
using OxyPlot;
using OxyPlot.Annotations;

namespace DRATELIO.AudiometryControlLib.ViewModels
{
    /// <summary>
    /// Audiogram of a live measurement: a cursor shows the tone the audiometer presents, arrow keys and the mouse
    /// wheel move it, and clicks are reported to the audiometer controller.
    /// </summary>
    public class ActiveAudiogramViewModel : AudiogramViewModel
    {
        /// <summary>
        /// One instance is reused. UpdateCursor removes it and adds it back instead of creating a
        /// new annotation.
        /// </summary>
        private readonly PointAnnotation m_cursor = new PointAnnotation { Shape = MarkerType.Square, Size = 9, Fill = OxyColors.Transparent };
        private IAudiometerAdapter m_audiometerAdapter;
        private ToneChangeStrategy m_toneChangeStrategy;
        /// <summary>
        /// Until the adapter first reports a tone, the cursor sits at 1000 Hz, 0 dB HL.
        /// </summary>
        private (int frequency, double hearingLevel) m_tone = CursorDefaultLocation;
        private bool m_isActive;
        private bool m_isCursorEnabled;
        private bool m_isPresenting;

        public ActiveAudiogramViewModel(FrequencyRange frequencyRange) : base(frequencyRange)
        {
            MouseDown += OnPlotMouseDown;
        }

        public static (int frequency, double hearingLevel) CursorDefaultLocation { get; } = (1000, 0);

        public event Action<ActiveAudiogramViewModel, MouseButton, (int frequency, double hearingLevel)?> AudiogramClicked;

        /// <summary>
        /// Gets or sets whether the audiometer presents on the ear side of this audiogram.
        /// </summary>
        public bool IsActive
        {
            get => m_isActive;
            set
            {
                m_isActive = value;
                UpdateCursor();
            }
        }

        public double MarkerSize { get; set; } = 1;

        public double MarkerStrokeThickness { get; set; } = 2;

        public void EnableCursor(bool enable)
        {
            m_isCursorEnabled = enable;
            UpdateCursor();
        }

        /// <summary>
        /// Each call adds new handlers and removes none, so the handlers on an earlier adapter keep
        /// updating this view model.
        /// </summary>
        public void AttachAudiometerAdapter(IAudiometerAdapter audiometerAdapter)
        {
            m_audiometerAdapter = audiometerAdapter;
            // If DeviceViewModel is null or offers no controller, m_toneChangeStrategy keeps its
            // previous value, which is null on a first call.
            var audiometerController = DeviceViewModel?.GetInterface<IAudiometerController>();
            if (audiometerController != null)
            {
                m_toneChangeStrategy = new ToneChangeStrategy(this.GetModelAxes(), audiometerController);
            }

            audiometerAdapter.ToneChanged += (sender, tone) =>
            {
                m_tone = tone;
                UpdateCursor();
            };
            // An audiogram whose EarSide is Mixed is active for any reported side. Otherwise it is
            // active only when the reported side matches its own.
            audiometerAdapter.EarSideChanged += (sender, earSide) => IsActive = EarSide.Mixed == EarSide || earSide == EarSide;
            audiometerAdapter.PresentationChanged += (sender, presentation) =>
            {
                // The pair counts as presenting when its two values differ, and presenting fills
                // the cursor with the ear colour.
                m_isPresenting = presentation.Item1 != presentation.Item2;
                UpdateCursor();
            };
        }

        public void OnKeyUp(object sender, KeyEventArgs args)
        {
            // The strategy is only set in AttachAudiometerAdapter, after the adapter has been
            // stored. A non-null strategy therefore means m_audiometerAdapter is set as well.
            if (!IsActive || m_toneChangeStrategy == null)
            {
                return;
            }

            switch (args.Key)
            {
                case Key.Left:
                    m_audiometerAdapter.SetTone(m_toneChangeStrategy.GetLeftTone(m_tone.frequency, m_tone.hearingLevel));
                    break;
                case Key.Right:
                    m_audiometerAdapter.SetTone(m_toneChangeStrategy.GetRightTone(m_tone.frequency, m_tone.hearingLevel));
                    break;
                case Key.Up:
                    m_audiometerAdapter.SetTone(m_toneChangeStrategy.GetUpTone(m_tone.frequency, m_tone.hearingLevel));
                    break;
                case Key.Down:
                    m_audiometerAdapter.SetTone(m_toneChangeStrategy.GetDownTone(m_tone.frequency, m_tone.hearingLevel));
                    break;
                // Other keys return without setting Handled, so they stay available to other
                // handlers.
                default:
                    return;
            }
            args.Handled = true;
        }

        public void OnMouseWheel(object sender, MouseWheelEventArgs args)
        {
            if (!IsActive || m_toneChangeStrategy == null)
            {
                return;
            }

            // Any positive delta is one step up, and zero or negative is one step down, whatever
            // the size. A delta of 240 still moves a single step.
            m_audiometerAdapter.SetTone(args.Delta > 0
                ? m_toneChangeStrategy.GetUpTone(m_tone.frequency, m_tone.hearingLevel)
                : m_toneChangeStrategy.GetDownTone(m_tone.frequency, m_tone.hearingLevel));
            args.Handled = true;
        }

        private void OnPlotMouseDown(object sender, OxyMouseDownEventArgs args)
        {
            var (xAxis, yAxis) = this.GetModelAxes();
            (int frequency, double hearingLevel)? tone = null;
            if (xAxis != null && yAxis != null && PlotArea.Contains(args.Position))
            {
                // The frequency is truncated to an int, so a click at 1499.7 Hz gives 1499.
                var clicked = ((int)xAxis.InverseTransform(args.Position.X), yAxis.InverseTransform(args.Position.Y));
                // Outside the plot area, or with either axis missing, tone stays null, but the
                // event is still raised and the click still counts as handled.
                tone = m_toneChangeStrategy?.GetClosestTone(clicked, m_tone.frequency, m_tone.hearingLevel) ?? clicked;
            }
            // Right and Middle are passed through, and every other button is reported as Left.
            AudiogramClicked?.Invoke(this, args.ChangedButton == OxyMouseButton.Right ? MouseButton.Right
                : args.ChangedButton == OxyMouseButton.Middle ? MouseButton.Middle : MouseButton.Left, tone);
            args.Handled = true;
        }

        private void UpdateCursor()
        {
            // Annotations are changed under the plot model's SyncRoot, so a render holding that
            // lock never sees the list halfway through a change.
            lock (SyncRoot)
            {
                // Mixed has no brush of its own here and is drawn in the colour of Both.
                var color = EarSideBrushes.Get(EarSide.Mixed == EarSide ? EarSide.Both : EarSide).Color.ToOxyColor();
                m_cursor.X = m_tone.frequency;
                m_cursor.Y = m_tone.hearingLevel;
                // The size scales from a base of 9. For example, a MarkerSize of 1.5 gives 13.5.
                m_cursor.Size = 9 * MarkerSize;
                m_cursor.StrokeThickness = MarkerStrokeThickness;
                m_cursor.Stroke = color;
                m_cursor.Fill = m_isPresenting ? color : OxyColors.Transparent;

                // Removing before adding keeps the cursor in the list at most once. When it is not
                // shown, this removal alone hides it.
                Annotations.Remove(m_cursor);
                if (IsActive && m_isCursorEnabled)
                {
                    Annotations.Add(m_cursor);
                }
            }
            // Passing false redraws without updating the series data.
            InvalidatePlot(false);
        }
    }
}
