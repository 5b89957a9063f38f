/*
 * Base OxyPlot model for one ladder diagram. Each value pair becomes a line from x = StartX to x =
 * EndX, shortened at both ends by an offset that depends on its slope. Ear-specific scatter series
 * mark the end values. Subclasses fill the series in their constructors through
 * CreateEmptyScatterSeries and AddLineSeries. UpdateScaling then sizes the markers and lines for
 * the current rendering.
 */
using System.Collections.Generic;
using DRATELIO.AudiometryControlLib.Class;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.MeasurementViewModels.Class;
using DRATELIO.ViewModelsLib.Class;
using OxyPlot;
using OxyPlot.Series;
using System;
using System.Windows.Media;

namespace DRATELIO.AudiometryControlLib.ViewModels
{
	public class LadderDiagramViewModelBase : PlotModel
	{
		/// <summary>
		/// Fixed x positions of the left and right value columns; GetGradient divides by their
		/// distance, EndX − StartX = 4/3.
		/// </summary>
		public const double StartX = 100.0 / 300;
		public const double EndX = 500.0 / 300;

		protected LadderDiagramViewModelBase()
		{
			PlotType = PlotType.XY;
			PlotAreaBackground = OxyColors.White;
		}


		protected ScatterSeries CreateEmptyScatterSeries(EarSide earSide,
			AudiogramSymbolSetEnum symbolSet)
		{
			var scatterSeries = new ScatterSeries();
			var markerShape =
				MarkerProviderFactory.GetAudiometryMarkerProvider(symbolSet).GetMarkerItem(
					earSide, ConductionTypes.Undefined, ConditionEnum.Undefined,
					SubMeasurementTypesEnum.Undefined, ToneAudiometryStatus.Aborted, false);
			scatterSeries.MarkerType = markerShape.Shape;
			// Left markers are filled with the ear colour and take the provider's screen points as
			// their outline. Right markers are hollow with an ear-coloured stroke. Any other ear
			// side keeps the series defaults.
			switch (earSide)
			{
				case EarSide.Left:
					scatterSeries.MarkerFill = EarSideBrushes.Get(earSide).Color.ToOxyColor();
					scatterSeries.MarkerOutline = markerShape.ScreenPoints;
					break;
				case EarSide.Right:
					scatterSeries.MarkerFill = OxyColors.Transparent;
					scatterSeries.MarkerStroke = EarSideBrushes.Get(earSide).Color.ToOxyColor();
					break;
			}

			return scatterSeries;
		}

		protected void AddLineSeries((int Item1, int Item2) valuePair, Color lineColor)
		{
			var lineSeries = new LineSeries()
			{
				Color = lineColor.ToOxyColor(),
			};

			foreach (var dataPoint in GetDataPoints(valuePair))
			{
				lineSeries.Points.Add(dataPoint);
			}

			Series.Add(lineSeries);
		}

		private IEnumerable<DataPoint> GetDataPoints((int Item1, int Item2) valuePair)
		{
			var startPoint = new DataPoint(StartX, valuePair.Item1);
			var endPoint = new DataPoint(EndX, valuePair.Item2);

			// The start point moves forward by the offset and the end point back by it, so the
			// line is trimmed equally at both ends.
			var lineOffset = CalculateLineOffsets(GetGradient(startPoint, endPoint));

			yield return CalculateStartPoint(startPoint, lineOffset);
			yield return CalculateEndPoint(endPoint, lineOffset);
		}

		protected double GetGradient(DataPoint startPoint, DataPoint endPoint)
		{
			return (endPoint.Y - startPoint.Y) / (endPoint.X - startPoint.X);
		}

		protected (double X, double Y) CalculateLineOffsets(double gradient)
		{
			var xOffset = 16.0 / 100;
			var yOffset = -24.0 / 10;
			// The offset always lies along the line. Its x part is 0.16 unless that would shift y
			// by more than 2.4; in that case y is 2.4 and x shrinks. Example: gradient 15 gives
			// (0.16, 2.4); gradient 30 gives scaled −2 and so (0.08, 2.4); gradient 0 gives (0.16,
			// 0).
			var adjustedGradient = -1.0 / 15 * gradient;

			if (Math.Abs(adjustedGradient) > 1)
				return (xOffset / Math.Abs(adjustedGradient), yOffset * Math.Sign(adjustedGradient));
			return (xOffset, yOffset * adjustedGradient);
		}

		protected DataPoint CalculateStartPoint(DataPoint startPoint, (double X, double Y) offset)
		{
			return new DataPoint(startPoint.X + offset.X, startPoint.Y + offset.Y);
		}

		protected DataPoint CalculateEndPoint(DataPoint endPoint, (double X, double Y) offset)
		{
			return new DataPoint(endPoint.X - offset.X, endPoint.Y - offset.Y);
		}


		public void UpdateScaling(double size, double strokeThickness)
		{
			foreach (var series in Series)
			{
				if (series is ScatterSeries scatterSeries)
				{
					if (MarkerType.Custom == scatterSeries.MarkerType)
					{
						scatterSeries.MarkerSize = size;
					}
					else
					{
						scatterSeries.MarkerStrokeThickness = strokeThickness;
						scatterSeries.MarkerSize = size * 8;
					}
				}

				if (series is LineSeries lineSeries)
				{
					lineSeries.StrokeThickness = size * 1.6;
				}
			}
		}
	}
}
