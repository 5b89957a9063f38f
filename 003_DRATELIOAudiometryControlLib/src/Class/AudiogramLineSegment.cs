using System;
using System.Windows;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.MeasurementViewModels.Interfaces;
using DRATELIO.ViewModelsLib.Interface;
using OxyPlot;
using Color = System.Windows.Media.Color;

namespace DRATELIO.AudiometryControlLib.Class
{
    /// <summary>
    /// Encapsulates a line segment between two audiogram points, represented by <see cref="AudiogramData"/> objects.
    /// </summary>
    public class AudiogramLineSegment
    {
        /// <summary>
        /// Internal property for simplifying the rendering of the line between two audiogram items.
        /// </summary>
        private readonly AudiogramData m_startData;

        /// <summary>
        /// Internal property for simplifying the rendering of the line between two audiogram items.
        /// </summary>
        private readonly AudiogramData m_endData;

        /// <summary>
        /// Internal property for simplifying the rendering of the line between two audiogram items.
        /// </summary>
        private readonly int m_startIndex;

        /// <summary>
        /// Internal property for simplifying the rendering of the line between two audiogram items.
        /// </summary>
        private readonly int m_endIndex;

        /// <summary>
        /// The strategy for determining if two items in the series are connected.
        /// </summary>
        private readonly IConnectionStrategy<(AudiogramData Data, int Index)> m_connectionStrategy;

        private AudiogramLineSegment(
            AudiogramData startData,
            int startIndex,
            AudiogramData endData,
            int endIndex,
            IConnectionStrategy<(AudiogramData Data, int Index)> connectionStrategy)
        {
            m_startData = startData;
            m_endData = endData;
            m_startIndex = startIndex;
            m_endIndex = endIndex;
            m_connectionStrategy = connectionStrategy;

            Start = startData.ScreenPoints[startIndex];
            End = endData.ScreenPoints[endIndex];

            StartDisplacement = startData.Displacements[startIndex];
            EndDisplacement = endData.Displacements[endIndex];

            LeftStartExtent = startData.LeftExtents[startIndex];

            LeftBcStartExtent = startData.LeftBcExtent;
            RightStartExtent = startData.RightExtents[startIndex];
            RightBcStartExtent = startData.RightBcExtent;
            BinauralStartExtent = startData.BinauralExtents[startIndex];

            LeftEndExtent = endData.LeftExtents[endIndex];
            LeftBcEndExtent = endData.LeftBcExtent;
            RightEndExtent = endData.RightExtents[endIndex];
            RightBcEndExtent = endData.RightBcExtent;
            BinauralEndExtent = endData.BinauralExtents[endIndex];

            StartHasMask = startData.AudiogramItems[startIndex].HasMask;
            EndHasMask = endData.AudiogramItems[endIndex].HasMask;

            EarSide = startData.AudiogramItems[startIndex].EarSide;
            IsBoneConduction = ConductionTypes.BoneConduction == startData.AudiogramItems[startIndex].ConductionType;

            IsStartMarkerCentered = startData.AudiogramItems[startIndex] is ScoreItem ||
                                    ConductionTypes.BoneConduction != startData.AudiogramItems[startIndex].ConductionType;

            IsEndMarkerCentered = endData.AudiogramItems[endIndex] is ScoreItem ||
                                  ConductionTypes.BoneConduction != endData.AudiogramItems[endIndex].ConductionType;

            Color = m_startData.AudiogramItems[m_startIndex].Color;
        }

        /// <summary>
        /// Gets the start point of the line segment.
        /// </summary>
        public ScreenPoint Start { get; private set; }

        /// <summary>
        /// Gets the end point of the line segment.
        /// </summary>
        public ScreenPoint End { get; private set; }

        /// <summary>
        /// Gets the start possible shift of this line segment as defined by its symbol. This shift should be applied to the x value of <see cref="Start"/>
        /// </summary>
        public double StartDisplacement { get; }

        /// <summary>
        /// Gets the end possible shift of this line segment as defined by its symbol. This shift should be applied to the x value of <see cref="End"/>
        /// </summary>
        public double EndDisplacement { get; }

        /// <summary>
        /// Gets the valid interval for air conduction markers after a shift.
        /// </summary>
        public Thickness LeftStartExtent { get; }

        /// <summary>
        /// Gets the valid interval for bone conduction markers after a shift.
        /// </summary>
        public Thickness LeftBcStartExtent { get; }

        /// <summary>
        /// Gets the valid interval for right-side markers after a shift.
        /// </summary>
        public Thickness RightStartExtent { get; }

        /// <summary>
        /// Gets the valid interval for bone conduction markers after a shift.
        /// </summary>
        public Thickness RightBcStartExtent { get; }

        /// <summary>
        /// Gets the valid interval for air conduction markers after a shift.
        /// </summary>
        public Thickness LeftEndExtent { get; }

        /// <summary>
        /// Gets the valid interval for bone conduction markers after a shift.
        /// </summary>
        public Thickness LeftBcEndExtent { get; }

        /// <summary>
        /// Gets the valid interval for right-side markers after a shift.
        /// </summary>
        public Thickness RightEndExtent { get; }

        /// <summary>
        /// Gets the valid interval for bone conduction markers after a shift.
        /// </summary>
        public Thickness RightBcEndExtent { get; }

        /// <summary>
        /// Gets the valid interval for binaural markers after shift.
        /// </summary>
        public Thickness BinauralStartExtent { get; }

        /// <summary>
        /// Gets the valid interval for binaural markers after shift.
        /// </summary>
        public Thickness BinauralEndExtent { get; }

        /// <summary>
        /// Gets the EarSide of this line segment.
        /// </summary>
        public EarSide EarSide { get; }

        /// <summary>
        /// Gets a value indicating whether this line segment connects bone conduction items.
        /// </summary>
        public bool IsBoneConduction { get; }

        /// <summary>
        /// Gets whether the start item has a mask.
        /// </summary>
        public bool StartHasMask { get; }

        /// <summary>
        /// Gets whether the end item has a mask.
        /// </summary>
        public bool EndHasMask { get; }

        /// <summary>
        /// Gets whether the marker symbol of the start item is centered.
        /// </summary>
        public bool IsStartMarkerCentered { get; }

        /// <summary>
        /// Gets whether the marker symbol of the end item is centered.
        /// </summary>
        public bool IsEndMarkerCentered { get; }

        /// <summary>
        /// Gets the length of this line segment.
        /// </summary>
        public double Length => (new ScreenVector(End.X, End.Y) - new ScreenVector(Start.X, Start.Y)).Length;

        /// <summary>
        /// Gets a value indicating whether this <see cref="AudiogramLineSegment" /> is visible.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this <see cref="AudiogramLineSegment" /> is visible; otherwise, <c>false</c>.
        /// </value>
        public bool IsVisible => m_connectionStrategy.AreItemsConnected((m_startData, m_startIndex), (m_endData, m_endIndex));

        /// <summary>
        /// Gets the color of this line segment.
        /// </summary>
        /// <value>
        /// The color of this line segment.
        /// </value>
        public Color Color { get; }

        internal static AudiogramLineSegment Create(
            (AudiogramData, int) startData,
            (AudiogramData, int) endData,
            IConnectionStrategy<(AudiogramData Data, int Index)> connectionStrategy)
        {
            return new AudiogramLineSegment(
                startData.Item1,
                startData.Item2,
                endData.Item1,
                endData.Item2,
                connectionStrategy);
        }

        internal void DrawStartMarker(RenderContext rc, IAudiometryMarkerProvider markerProvider)
        {
            DrawMarker(m_startData, m_startIndex, rc, markerProvider);
        }

        internal void DrawEndMarker(RenderContext rc, IAudiometryMarkerProvider markerProvider)
        {
            DrawMarker(m_endData, m_endIndex, rc, markerProvider);
        }

        private void DrawMarker(AudiogramData data, int index, RenderContext rc, IAudiometryMarkerProvider markerProvider)
        {
            IAudiogramItem item = data.AudiogramItems[index];

            var markerItem = markerProvider.GetMarkerItem(
                item.EarSide,
                item.ConductionType,
                item.Condition,
                item.SubMeasurementType,
                item.Status,
                item.HasMask);

            // Standard markers need to be transformed
            if (markerItem.Shape != MarkerType.Custom)
            {
                data.ApplyStandardMarkerTransformation(index, markerItem.Shape, markerProvider.AudiogramSymbolSet, EarSide);

                rc.DrawMarker(
                    markerItem.Shape,
                    data.ScreenPoints[index],
                    data.MarkerSizes[index],
                    markerItem.IsFilled);

                data.RevertStandardMarkerTransformation(index, markerItem.Shape, markerProvider.AudiogramSymbolSet, EarSide);
            }

            // Some points need an additional marker
            if (markerItem.Shape == MarkerType.Custom || item.Status != ToneAudiometryStatus.OriginalValue)
            {
                data.ApplyCustomMarkerOffset(index);

                rc.DrawMarker(
                    markerItem.ScreenPoints,
                    data.ScreenPoints[index],
                    data.MarkerSizes[index]);

                data.RevertCustomMarkerOffset(index);
            }
        }

        internal void DrawLineSegment(
            RenderContext rc,
            double markerSize,
            AudiogramSymbolSetEnum symbolSet)
        {
            if (!IsVisible)
            {
                return;
            }

            // First, offset both ends of the line segment
            OffsetLineSegment(5.0 * markerSize, symbolSet);

            // The size of the marker is non-linear as BC symbols need more space
            var lineTrim = 12.0 * Math.Pow(markerSize, 0.9);

            // Clip according to space taken by each marker
            TrimLineSegment(lineTrim, symbolSet);

            // Don't draw the line segment if it's too short
            if (End.X < Start.X || Length < 6.0 * markerSize)
            {
                return;
            }

            rc.DrawLine(Start, End);
        }

        private void OffsetLineSegment(double baseBcCenterShift, AudiogramSymbolSetEnum symbolSet)
        {
            // Apply the default base displacement - the line will not overdraw the masking bracket
            Start = Start + new ScreenVector(this.StartDisplacement, 0);
            End = End + new ScreenVector(this.EndDisplacement, 0);

            // Apply the possible extra center displacement for BC only
            if (IsBoneConduction)
            {
                // The center shift is enlarged further if not masked 
                var doubleCenterShift = EarSide.Left == EarSide ? baseBcCenterShift : -baseBcCenterShift;

                // If the start/end point has no mask, it needs a bigger shift
                Start = Start + new ScreenVector(doubleCenterShift * (StartHasMask || AudiogramSymbolSetEnum.PTB != symbolSet ? 1 : 2), 0);
                End = End + new ScreenVector(doubleCenterShift * (EndHasMask || AudiogramSymbolSetEnum.PTB != symbolSet ? 1 : 2), 0);
            }
        }

        private void TrimLineSegment(
            double baseOffset,
            AudiogramSymbolSetEnum symbolSet)
        {
            var gradient = (End.Y - Start.Y) / (End.X - Start.X);

            TrimLineSegmentStart(baseOffset, gradient, symbolSet);
            TrimLineSegmentEnd(baseOffset, gradient, symbolSet);
        }

        private void TrimLineSegmentStart(
            double baseOffset,
            double gradient,
            AudiogramSymbolSetEnum symbolSet)
        {
            var horizontalOffset = baseOffset;
            var verticalOffset = baseOffset;

            Thickness extent;
            bool isMask;
            double maskOffsetFactor;

            if (EarSide.Right == EarSide)
            {
                extent = IsBoneConduction ? RightBcStartExtent : RightStartExtent;

                if (IsBoneConduction)
                {
                    isMask = !IsStartMarkerCentered && extent.Right > 0;
                    maskOffsetFactor = isMask ? 0.3 : 1.0;
                }
                else
                {
                    isMask = !IsStartMarkerCentered && extent.Right > 1;
                    maskOffsetFactor = isMask ? 0.5 : 1.0;
                }
            }
            else if (EarSide.Left == EarSide)
            {
                extent = IsBoneConduction ? LeftBcStartExtent : LeftStartExtent;
                isMask = !IsStartMarkerCentered && !IsBoneConduction && extent.Right > 1;
                maskOffsetFactor = isMask ? 0.5 : 1.0;
            }
            else
            {
                extent = IsBoneConduction ? LeftBcStartExtent : BinauralStartExtent;
                isMask = !IsStartMarkerCentered && !IsBoneConduction && extent.Right > 1;
                maskOffsetFactor = isMask ? 0.5 : 1.0;
            }

            if (Math.Abs(gradient) > maskOffsetFactor)
            {
                horizontalOffset /= Math.Abs(gradient);
                verticalOffset *= Math.Sign(gradient);
                Start += new ScreenVector(horizontalOffset, verticalOffset);
            }
            else
            {
                var maskExtend = !StartHasMask && AudiogramSymbolSetEnum.PTB == symbolSet ? 1.8 : 1;

                verticalOffset *= gradient;

                if (IsStartMarkerCentered)
                {
                    Start += new ScreenVector(extent.Right * horizontalOffset, extent.Right * verticalOffset);
                }
                else if (EarSide.Left == EarSide || (extent.Right.Equals(0)))
                {
                    Start += new ScreenVector(0.6 * maskExtend * horizontalOffset, 0.6 * maskExtend * verticalOffset);
                }
                else
                {
                    Start += new ScreenVector((extent.Left + extent.Right - 0.6 * maskExtend) * horizontalOffset,
                                              (extent.Left + extent.Right - 0.6 * maskExtend) * verticalOffset);
                }
            }
        }

        private void TrimLineSegmentEnd(
            double baseOffset,
            double gradient,
            AudiogramSymbolSetEnum symbolSet)
        {
            var horizontalOffset = baseOffset;
            var verticalOffset = baseOffset;

            Thickness extent;
            bool isMask;
            double maskOffsetFactor;

            if (EarSide.Right == EarSide)
            {
                extent = IsBoneConduction ? RightBcEndExtent : RightEndExtent;
                isMask = !IsEndMarkerCentered && !IsBoneConduction && extent.Left > 1;
                maskOffsetFactor = isMask ? 0.5 : 1.0;
            }
            else if (EarSide.Left == EarSide)
            {
                extent = IsBoneConduction ? LeftBcEndExtent : LeftEndExtent;

                if (IsBoneConduction)
                {
                    isMask = !IsEndMarkerCentered && extent.Left > 0;
                    maskOffsetFactor = isMask ? 0.3 : 1.0;
                }
                else
                {
                    isMask = !IsEndMarkerCentered && extent.Left > 1;
                    maskOffsetFactor = isMask ? 0.5 : 1.0;
                }
            }
            else
            {
                extent = IsBoneConduction ? LeftBcEndExtent : BinauralEndExtent;
                isMask = !IsEndMarkerCentered && extent.Left > (IsBoneConduction ? 0 : 1);
                maskOffsetFactor = isMask ? 0.5 : 1.0;
            }

            if (Math.Abs(gradient) > maskOffsetFactor)
            {
                horizontalOffset /= Math.Abs(gradient);
                verticalOffset *= Math.Sign(gradient);
                End -= new ScreenVector(horizontalOffset, verticalOffset);
            }
            else
            {
                var maskExtend = !EndHasMask && AudiogramSymbolSetEnum.PTB == symbolSet ? 1.8 : 1;

                verticalOffset *= gradient;

                if (IsEndMarkerCentered)
                {
                    End -= new ScreenVector(extent.Left * horizontalOffset, extent.Left * verticalOffset);
                }
                else if (EarSide.Right == EarSide || (extent.Left.Equals(0)))
                {
                    End -= new ScreenVector(0.6 * maskExtend * horizontalOffset, 0.6 * maskExtend * verticalOffset);
                }
                else
                {
                    End -= new ScreenVector((extent.Left + extent.Right - 0.6 * maskExtend) * horizontalOffset,
                                            (extent.Left + extent.Right - 0.6 * maskExtend) * verticalOffset);
                }
            }
        }
    }
}
