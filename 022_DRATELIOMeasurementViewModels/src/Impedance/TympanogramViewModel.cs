/*
 * Base view model for a tympanogram plot, holding up to three curves, a normative box and the
 * y-axis settings, with each axis value worked out from the zoom state and a shared data range.
 * ZoomY is never changed by the view model itself: CheckZoomY and the toggle command only raise
 * ZoomStateChangeRequested, and the state changes when UpdateZoomY is called, which also sends
 * change notifications for all three axis properties. In Auto zoom with auto-zoom support, the
 * axis follows SharedDataRange, which a derived class fills in. Label positions for the Y, B and G
 * curves come from the five points at one end of each curve.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Impedance.AdvancedData;
using DRATELIO.Common.TestData.Impedance.Measurements;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib.Class;
using DRATELIO.ViewModelsLib.Commands;
using DRATELIO.ViewModelsLib.Enums;
using OxyPlot;

namespace DRATELIO.MeasurementViewModels.Impedance
{
    public abstract class TympanogramViewModel : ImpedanceViewModel
    {
        /// <summary>
        /// Number of points at the start or end of a curve that are searched when placing that
        /// curve's label.
        /// </summary>
        private const int m_aggregationCount = 5;
        /// <summary>
        /// Fixed y-axis maximum used for zoom in, and also as the limit that CheckZoomY tests each
        /// point against.
        /// </summary>
        private const double m_zoomInYAxisMax = 3;
        /// <summary>
        /// Fixed y-axis maximum used for zoom out, and for uncompensated data when auto zoom is
        /// supported.
        /// </summary>
        private const double m_zoomOutYAxisMax = 6;

        private ZoomEnum m_zoomY = ZoomEnum.Auto;

        /// <summary>
        /// Raised with the zoom state wanted; ZoomY stays unchanged until UpdateZoomY is called.
        /// </summary>
        public event Action<ZoomEnum> ZoomStateChangeRequested;

        /// <summary>
        /// Closed five-point outline of the normative box, rebuilt by UpdateNormativeBoxData and
        /// left empty when there is no box.
        /// </summary>
        public ObservableCollection<DataPoint> NormativeBoxData { get; } = new ObservableCollection<DataPoint>();

        protected TympanogramViewModel(bool supportsAutoZoom = false)
        {
            SupportsAutoZoom = supportsAutoZoom;
        }

        /// <summary>
        /// Null means unknown, and YAxisMax treats it the same as false.
        /// </summary>
        public virtual bool? IsUncompensated => null;

        protected virtual NormativeBox ModelNormativeBox { get; }

        public System.Windows.Media.Color NormativeBoxColor
        {
            get
            {
                switch (EarSide)
                {
                    case EarSide.LEFT:
                        return EarSideBrushes.Left.Color;
                    case EarSide.RIGHT:
                        return EarSideBrushes.Right.Color;
                    default:
                        return System.Windows.Media.Colors.Transparent;
                }
            }
        }

        public System.Windows.Media.Color NormativeBoxFill
        {
            get
            {
                var normativeBoxFill = NormativeBoxColor;
                // Scales the ear colour's alpha by 17/255 with integer division, so opaque 255
                // becomes 17 and any alpha below 15 becomes 0.
                normativeBoxFill.A = (byte)(normativeBoxFill.A * 17 / 255);
                return normativeBoxFill;
            }
        }

        public virtual System.Windows.Media.Color ValsalvaLineColor => System.Windows.Media.Colors.Pink;

        /// <summary>
        /// Lowest and highest plotted values. Only the Auto zoom paths read them: YAxisMin,
        /// YAxisMax and YAxisMinorStep.
        /// </summary>
        internal (double Min, double Max) SharedDataRange { get; set; }

        public bool SupportsAutoZoom { get; }

        /// <summary>
        ///     Switches the axis-scaling of the y-axis between <see cref="ZoomEnum.Auto" />, <see cref="ZoomEnum.ZoomIn" />,
        ///     <see cref="ZoomEnum.ZoomOut" />.
        /// </summary>
        protected ZoomEnum ZoomY
        {
            get { return m_zoomY; }
            private set
            {
                // Skips the notification when the value does not change.
                if (value == m_zoomY)
                {
                    return;
                }

                m_zoomY = value;
                OnPropertyChanged(nameof(ZoomY));
            }
        }

        public double YAxisMin
        {
            get
            {
                // Auto zoom keeps the floor at -0.2 or lower, so a data minimum of -0.5 gives -0.5
                // and a minimum of 0.1 gives -0.2.
                if (SupportsAutoZoom && ZoomEnum.Auto == ZoomY)
                {
                    return Math.Min(-0.2, SharedDataRange.Min);
                }

                return -0.2;
            }
        }

        public double YAxisMax
        {
            get
            {
                // With auto-zoom support, ZoomIn and ZoomOut give the same maximum, 6 when
                // uncompensated and 3 otherwise. Without that support, only ZoomOut gives 6, and
                // both Auto and ZoomIn give 3.
                if (SupportsAutoZoom)
                {
                    switch (ZoomY)
                    {
                        case ZoomEnum.Auto:
                            return SharedDataRange.Max;
                        case ZoomEnum.ZoomOut:
                        case ZoomEnum.ZoomIn:
                            return IsUncompensated ?? false ? m_zoomOutYAxisMax : m_zoomInYAxisMax;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }

                return ZoomY == ZoomEnum.ZoomOut ? m_zoomOutYAxisMax : m_zoomInYAxisMax;
            }
        }

        public double YAxisMinorStep
        {
            get
            {
                switch (ZoomY)
                {
                    case ZoomEnum.Auto:
                        // Reads SharedDataRange even when auto zoom is not supported: a data
                        // maximum of 2.4 gives steps of 0.5, and 3 or more gives steps of 1.
                        return SharedDataRange.Max < 3 ? 0.5 : 1;
                    case ZoomEnum.ZoomOut:
                    case ZoomEnum.ZoomIn:
                        return 1;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        public string XAxisTitle => LocalizedPressureTitle + " [" + LocalizedPressureUnit + "]";

        public string YAxisTitle => LocalizedComplianceTitle + " [" + LocalizedComplianceUnit + "]";

        public string LocalizedFrequency => Frequency.GetValidatedDoubleString(IsRoundingDown) + " " + LocalizedFrequencyUnit;

        protected string LocalizedGradientTitle => LanguageReader.Instance.GetString(StringIDEnum.STR_PDAGRAPH_ADMITTANCESLOPE);

        protected string LocalizedGradientUnit => LocalizedPressureUnit;

        public virtual string LocalizedY => string.Empty;

        public virtual string LocalizedB => string.Empty;

        public virtual string LocalizedG => string.Empty;

        /// <summary>
        /// X is that of the first point of curve 1. Y is the highest of its first five points plus
        /// 1% of YAxisMax, so with Y values 0.2, 0.5 and 0.4 and a maximum of 3 it gives 0.53. An
        /// Undefined seed is replaced by the next point, ties keep the earlier point, and an empty
        /// curve yields Undefined rather than throwing.
        /// </summary>
        public DataPoint YLabelPosition => new DataPoint(PointsCurve1.DefaultIfEmpty(DataPoint.Undefined).FirstOrDefault().X, PointsCurve1.DefaultIfEmpty(DataPoint.Undefined).Take(m_aggregationCount).Aggregate((topmost, p) => topmost.IsDefined() && !(topmost.Y < p.Y) ? topmost : p).Y + YAxisMax / 100);

        /// <summary>
        /// Mirrors the Y label at the end of curve 2: x of its last point, and the lowest of its
        /// last five points minus 1% of YAxisMax, so the label sits below the curve.
        /// </summary>
        public DataPoint BLabelPosition => new DataPoint(PointsCurve2.DefaultIfEmpty(DataPoint.Undefined).LastOrDefault().X, PointsCurve2.DefaultIfEmpty(DataPoint.Undefined).Reverse().Take(m_aggregationCount).Aggregate((lowest, p) => lowest.IsDefined() && !(lowest.Y > p.Y) ? lowest : p).Y - YAxisMax / 100);

        /// <summary>
        /// Same as the Y label but for the last five points of curve 3, placed above the highest of
        /// them.
        /// </summary>
        public DataPoint GLabelPosition => new DataPoint(PointsCurve3.DefaultIfEmpty(DataPoint.Undefined).LastOrDefault().X, PointsCurve3.DefaultIfEmpty(DataPoint.Undefined).Reverse().Take(m_aggregationCount).Aggregate((topmost, p) => topmost.IsDefined() && !(topmost.Y < p.Y) ? topmost : p).Y + YAxisMax / 100);

        /// <summary>
        /// Creates a new command object each time the property is read.
        /// </summary>
        public SimpleCommand ToggleZoomYCommand => new SimpleCommand(ToggleZoomY);

        /// <summary>
        /// Does nothing once zoomed out. With auto-zoom support it always requests Auto. Otherwise
        /// it requests ZoomOut as soon as any point on any curve is above 3, and requests nothing
        /// when all points are at or below 3.
        /// </summary>
        internal void CheckZoomY()
        {
            if (ZoomEnum.ZoomOut == ZoomY)
            {
                return;
            }

            if (SupportsAutoZoom)
            {
                ZoomStateChangeRequested?.Invoke(ZoomEnum.Auto);
            }
            else if (PointsCurve1.Any(x => x.Y > m_zoomInYAxisMax))
            {
                ZoomStateChangeRequested?.Invoke(ZoomEnum.ZoomOut);
            }
            else if (PointsCurve2.Any(x => x.Y > m_zoomInYAxisMax))
            {
                ZoomStateChangeRequested?.Invoke(ZoomEnum.ZoomOut);
            }
            else if (PointsCurve3.Any(x => x.Y > m_zoomInYAxisMax))
            {
                ZoomStateChangeRequested?.Invoke(ZoomEnum.ZoomOut);
            }
        }

        /// <summary>
        ///     Toggles the axis-scaling of the y-axis between <see cref="ZoomEnum.Auto" /> and
        ///     <see cref="ZoomEnum.ZoomOut" />.
        /// </summary>
        private void ToggleZoomY()
        {
            // Requests Auto from ZoomOut, and ZoomOut from Auto or ZoomIn. The tracked number is
            // ZoomY as read after the event is raised.
            ZoomStateChangeRequested?.Invoke(ZoomEnum.ZoomOut == ZoomY ? ZoomEnum.Auto : ZoomEnum.ZoomOut);
            Tracker.Instance.TrackEvent("TOGGLE", nameof(ZoomY), $"{ "Tympanogram"} zoom was toggled.", (int)ZoomY);
        }

        internal void UpdateZoomY(ZoomEnum zoom)
        {
            // Axis values are computed properties, so they get explicit notifications here even
            // when ZoomY itself was already equal and sent none.
            ZoomY = zoom;
            OnPropertyChanged(nameof(YAxisMin));
            OnPropertyChanged(nameof(YAxisMax));
            OnPropertyChanged(nameof(YAxisMinorStep));
        }

        protected void UpdateNormativeBoxData(double offset = 0)
        {
            // Clearing first keeps repeated calls from adding points.
            NormativeBoxData.Clear();

            if (ModelNormativeBox != null)
            {
                // Only the volume axis is shifted by offset, so pressures -100..50 with volumes
                // 0.3..1.5 and offset 0.2 give a box spanning y 0.5..1.7.
                var min = new DataPoint(ModelNormativeBox.MinPressure, ModelNormativeBox.MinVolume + offset);
                var max = new DataPoint(ModelNormativeBox.MaxPressure, ModelNormativeBox.MaxVolume + offset);
                // The corners go bottom-left, top-left, top-right, bottom-right and back to
                // bottom-left, which closes the outline; index 0 holds the lower volume and index
                // 1 the upper.
                NormativeBoxData.Add(min);
                NormativeBoxData.Add(new DataPoint(min.X, max.Y));
                NormativeBoxData.Add(max);
                NormativeBoxData.Add(new DataPoint(max.X, min.Y));
                NormativeBoxData.Add(min);
            }
        }
    }
}
