/*
 * Builds one MLB ladder diagram from an Mlb record. Each threshold pair becomes a sloped line in
 * the ear colour plus a marker at each end, and the axes are labelled from the first pair's
 * frequencies.
 */
using DRATELIO.AudiometryControlLib.Class;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.MeasurementViewModels.Class;
using DRATELIO.ViewModelsLib.Class;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;
using System.Linq;
using DRATELIO.SybeNo.Class;

namespace DRATELIO.AudiometryControlLib.ViewModels
{
	public class MlbLadderDiagramViewModel : LadderDiagramViewModelBase
	{
		public MlbLadderDiagramViewModel(Mlb mlb, bool showYAxis)
		{
			var startValues = CreateEmptyScatterSeries(mlb.EarSide, mlb.SymbolSet);
			var endValues = CreateEmptyScatterSeries(mlb.EarSide, mlb.SymbolSet);

			foreach (var thresholdPair in mlb.ThresholdPairs)
			{
				var valuePair = (thresholdPair.Intensity1, thresholdPair.Intensity2);
				AddLineSeries(valuePair, EarSideBrushes.Get(mlb.EarSide).Color);

				// The markers of all pairs are collected in two shared series that are added after
				// the lines, so OxyPlot draws them over the lines.
				startValues.Points.Add(new ScatterPoint(StartX, valuePair.Item1));
				endValues.Points.Add(new ScatterPoint(EndX, valuePair.Item2));
			}

			Series.Add(startValues);
			Series.Add(endValues);


			// With no pairs, as for the placeholder Mlb that fills empty slots, the axes are
			// created with null frequencies.
			var firstThresholdPair = mlb.ThresholdPairs.FirstOrDefault();
			Axes.AddRange(firstThresholdPair != null
				? AxisFactory.CreateMlbDiagramAxes((firstThresholdPair.Frequency1, firstThresholdPair.Frequency2), showYAxis)
				: AxisFactory.CreateMlbDiagramAxes(null, showYAxis));
		}
	}
}
