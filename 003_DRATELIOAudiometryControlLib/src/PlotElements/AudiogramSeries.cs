/*
 * Render groups the items by position in ascending order and builds one AudiogramData from the
 * screen points of each position. It passes that data, together with each item's index within the
 * position, to the line keyed by ear side, conduction type, condition and sub measurement type. A
 * line is created the first time its key appears. After all positions are handled, the lines are
 * drawn through one shared render context.
 */
using System.Collections.Generic;
using System.Linq;
using DRATELIO.AudiometryControlLib.Class;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.MeasurementViewModels.Class;
using DRATELIO.MeasurementViewModels.Interfaces;
using OxyPlot;
using OxyPlot.Series;

namespace DRATELIO.AudiometryControlLib.PlotElements
{
    /// <summary>
    /// Draws audiogram items as the markers of the symbol set, joined into one line per ear side, conduction type,
    /// condition and sub measurement type. The lines of the foreground ear side are drawn last.
    /// </summary>
    public class AudiogramSeries : DataPointSeries
    {
        private readonly AudiogramSymbolSetEnum m_symbolSet;

        public AudiogramSeries(AudiogramSymbolSetEnum symbolSet)
        {
            m_symbolSet = symbolSet;
        }

        public BCLineStyleEnum BcLineStyle { get; set; }

        public EarSide ForegroundEarSide { get; set; }

        public double MarkerSize { get; set; } = 1;

        public double MarkerStrokeThickness { get; set; } = 2;

        public override void Render(IRenderContext rc)
        {
            // Items that are not IAudiogramItem are dropped. A null source, or nothing left after
            // the filter, draws nothing.
            var items = ItemsSource?.OfType<IAudiogramItem>().ToList();
            if (items == null || items.Count == 0)
            {
                return;
            }

            // True when more than one ear side is present. For example, left and right items
            // together give true, while left items alone give false.
            var mergeEarSides = items.Select(i => i.EarSide).Distinct().Count() > 1;
            var lines = new Dictionary<(EarSide, ConductionTypes, ConditionEnum, SubMeasurementTypesEnum), AudiogramLine>();
            foreach (var positionItems in items.GroupBy(i => i.Position).OrderBy(g => g.Key).Select(g => g.ToList()))
            {
                // One AudiogramData is shared by every line that has an item at this position.
                // Each item there gets the same MarkerSize.
                var audiogramData = new AudiogramData(positionItems[0].Position,
                    positionItems.Select(i => Transform(Mapping(i))).ToList(),
                    positionItems.Select(i => MarkerSize).ToList(),
                    positionItems, mergeEarSides, m_symbolSet, SubMeasurementTypesEnum.Tone, InputTypesEnum.Tone);

                for (var index = 0; index < positionItems.Count; index++)
                {
                    var item = positionItems[index];
                    var key = (item.EarSide, item.ConductionType, item.Condition, item.SubMeasurementType);
                    if (!lines.TryGetValue(key, out var line))
                    {
                        // The connection strategy of a line knows left and right ears only.
                        line = EarSide.Binaural == item.EarSide
                            ? new AudiogramLine(AudiogramConnectionStrategy.NotConnected)
                            : new AudiogramLine(item.EarSide, ConductionTypes.BoneConduction == item.ConductionType);
                        lines.Add(key, line);
                    }
                    // The line gets the shared data plus this item's index, which points it to its
                    // own point and item.
                    line.AddData((audiogramData, index));
                }
            }

            var markerProvider = MarkerProviderFactory.GetAudiometryMarkerProvider(m_symbolSet);
            using (var renderContext = new RenderContext(rc, GetClippingRect()) { StrokeThickness = MarkerStrokeThickness })
            {
                // Ordering by a bool puts false first, so lines of the other ear sides are drawn
                // before, and therefore under, the foreground side. OrderBy keeps the relative
                // order within each group.
                foreach (var line in lines.OrderBy(l => ForegroundEarSide == l.Key.Item1).Select(l => l.Value))
                {
                    line.DrawLine(renderContext, MarkerSize, BcLineStyle, markerProvider);
                }
            }
        }
    }
}
