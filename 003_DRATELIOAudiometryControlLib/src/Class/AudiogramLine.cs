/*
 * Collects (data set, item index) pairs for one curve and draws them with OxyPlot as consecutive
 * segments. Points are added in order with AddData. On the first draw, the pairs are turned into
 * segments through the connection strategy and cached, so every AddData call must come before the
 * first DrawLine. A draw sets one color and line style, draws the start marker once, draws an end
 * marker and a line per segment, then labels the last point with a letter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using OxyPlot;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.MeasurementViewModels.Interfaces;
using DRATELIO.ViewModelsLib.Interface;

namespace DRATELIO.AudiometryControlLib.Class
{
    internal class AudiogramLine
    {
        /// <summary>
        /// Passed to every segment that is created, and decides how consecutive points are joined.
        /// </summary>
        private readonly IConnectionStrategy<(AudiogramData AudiogramData, int ItemIndex)> m_connectionStrategy;
        internal AudiogramLine(EarSide earSide, bool boneConduction)
           : this (new AudiogramConnectionStrategy(earSide, boneConduction))
        {
        }
        private readonly List<(AudiogramData AudiogramData, int ItemIndex)> m_dataTuples = new List<(AudiogramData AudiogramData, int ItemIndex)>();
        private readonly List<AudiogramLineSegment> m_segments = new List<AudiogramLineSegment>();

        public AudiogramLine(IConnectionStrategy<(AudiogramData AudiogramData, int ItemIndex)> connectionStrategy)
        {
            m_connectionStrategy = connectionStrategy;
        }

        /// <summary>
        /// Built on first access and kept; an empty list means the segments have not been built
        /// yet.
        /// </summary>
        private IEnumerable<AudiogramLineSegment> Segments => m_segments.Count > 0 ? m_segments : CreateSegments();

        public virtual bool IsVisible => m_dataTuples.Count > 0;

        internal void AddData((AudiogramData AudiogramData, int ItemIndex) data)
        {
            m_dataTuples.Add(data);
        }

        private IEnumerable<AudiogramLineSegment> CreateSegments()
        {
            // n points give n - 1 segments, but a single point still needs one segment, so the
            // capacity is at least 1.
            m_segments.Capacity = Math.Max(1, m_dataTuples.Count - 1);
            if (m_dataTuples.Count == 1)
            {
                // A lone point becomes a segment from the point to itself, so its markers are
                // still drawn.
                AddSegment(m_dataTuples[0], m_dataTuples[0]);
                return m_segments;
            }
            for (int index = 1; index < m_dataTuples.Count; index++)
            {
                AddSegment(m_dataTuples[index - 1], m_dataTuples[index]);
            }

            return m_segments;
        }

        private void AddSegment((AudiogramData AudiogramData, int ItemIndex) startData, (AudiogramData AudiogramData, int ItemIndex) endData)
        {
            m_segments.Add(AudiogramLineSegment.Create(startData, endData, m_connectionStrategy));
        }

        public virtual void DrawLine(RenderContext rc, double markerSize, BCLineStyleEnum bcLineStyle, IAudiometryMarkerProvider markerProvider)
        {
            if (!IsVisible)
                return;

            // Only the first segment's RGB is used, so the whole line is drawn in one opaque
            // color.
            rc.FillColor = OxyColor.FromRgb(Segments.First().Color.R, Segments.First().Color.G, Segments.First().Color.B);
            rc.StrokeColor = rc.FillColor;

            // Only the first segment draws its start marker; each later segment starts at the
            // tuple where the previous one ended, and that marker is drawn in the loop.
            Segments.First().DrawStartMarker(rc, markerProvider);

            // Chosen from the first segment alone. Air conduction is always solid, while bone
            // conduction is solid, hidden or dashed depending on the style setting.
            if (Segments.First().IsBoneConduction)
            {
                switch (bcLineStyle)
                {
                    case (BCLineStyleEnum.AllLeft):
                        rc.LineStyle = OxyPlot.LineStyle.Solid;
                        break;
                    case (BCLineStyleEnum.AllRight):
                        rc.LineStyle = OxyPlot.LineStyle.None;
                        break;
                    default:
                        rc.LineStyle = OxyPlot.LineStyle.Dash;
                        break;
                }
            }
            else rc.LineStyle = OxyPlot.LineStyle.Solid;

            foreach (AudiogramLineSegment segment in Segments)
            {
                segment.DrawEndMarker(rc, markerProvider);
                segment.DrawLineSegment(rc, markerSize, markerProvider.AudiogramSymbolSet);
            }

            DrawMarkerSubscript(rc, markerSize);
        }

        private void DrawMarkerSubscript(RenderContext rc, double markerSize)
        {
            AudiogramData audiogramData = m_dataTuples.Last().AudiogramData;
            int itemIndex = m_dataTuples.Last().ItemIndex;
            IAudiogramItem lastItem = audiogramData.AudiogramItems[itemIndex];

            double fontSize = markerSize * 15;

            // The letter shifts left by half the magnitude of the last displacement. Right-ear
            // air, left-ear air and binaural markers shift further left by 4, 1 and 3 marker
            // sizes.
            double offset = -Math.Abs(audiogramData.Displacements.Last()) / 2;

            switch (lastItem.EarSide)
            {
                case (EarSide.Right):
                    if (ConductionTypes.Air == lastItem.ConductionType)
                        offset -= 4 * markerSize;
                    break;
                case (EarSide.Left):
                    if (ConductionTypes.Air == lastItem.ConductionType)
                        offset -= 1 * markerSize;
                    break;
                case (EarSide.Binaural):
                    offset -= 3 * markerSize;
                    break;
                case (EarSide.None):
                case (EarSide.Both):
                    throw new InvalidEnumArgumentException();
            }

            // Example: markerSize 1, a last displacement of -6 and right-ear air give an offset of
            // -3 - 4 = -7, so the letter sits 13 - 7 = 6 units right of the point, at font size
            // 15.
            double subScriptOffset = (markerSize * 13) + offset;
            double screenPointX = audiogramData.ScreenPoints[itemIndex].X + subScriptOffset;
            double screenPointY = audiogramData.ScreenPoints[itemIndex].Y;

            ScreenPoint subScriptLeftPosition = new ScreenPoint(screenPointX, screenPointY);

            // Only masked and uncomfortable-level items get a letter; other sub-measurement types
            // draw nothing.
            switch (lastItem.SubMeasurementType)
            {
                case (SubMeasurementTypesEnum.Masking):
                    rc.DrawText("Z", subScriptLeftPosition, fontSize);
                    break;
                case (SubMeasurementTypesEnum.Uncomfortable):
                    rc.DrawText("W", subScriptLeftPosition, fontSize);
                    break;
            }
        }
    }
}
