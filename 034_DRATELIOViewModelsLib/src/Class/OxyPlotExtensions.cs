/*
 * Converts between OxyPlot and WPF point and colour types, and refills an
 * ObservableCollection<DataPoint> with curve data. The public array overloads of SetPoints pair x
 * and y values by index into WPF Points. They then route through the Point[] overload, which
 * converts to DataPoints and replaces the collection's contents. A null Point[] leaves the
 * collection untouched, but a null x or y array empties it.
 */
using OxyPlot;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Point = System.Windows.Point;

namespace DRATELIO.ViewModelsLib.Class
{
	public static class OxyPlotExtensions
	{
		public static PointCollection ToPointCollection(this ScreenPoint[] source)
		{
			var resultCollection = new PointCollection();
			foreach (var point in source)
			{
				resultCollection.Add(new Point(point.X, point.Y));
			}

			return resultCollection;
		}

		public static void SetPoints(this ObservableCollection<DataPoint> collection, double[] xValues, double[] yValues, Func<Point, Point> scalingFunc = null)
		{
			if (yValues == null || xValues == null)
			{
				SetPoints(collection, new Point[] { });
				return;
			}

			// Pairs values only up to the shorter array: x of length 5 with y of length 3 yields
			// three points, and the extra x values are dropped.
			var lowerXBorder = Math.Min(xValues.Length, yValues.Length);
			var curvePoints = new Point[lowerXBorder];
			for (var i = 0; i < lowerXBorder; i++)
			{
				curvePoints[i] = scalingFunc != null ? scalingFunc(new Point(xValues[i], yValues[i])) : new Point(xValues[i], yValues[i]);
			}

			SetPoints(collection, curvePoints);
		}

		public static void SetPoints(this ObservableCollection<DataPoint> collection, double[] xValues, double[] yValues, double offset)
		{
			if (yValues == null || xValues == null)
			{
				SetPoints(collection, Array.Empty<Point>());
				return;
			}

			var lowerXBorder = Math.Min(xValues.Length, yValues.Length);
			var curvePoints = new Point[lowerXBorder];
			for (var i = 0; i < lowerXBorder; i++)
			{
				// The offset shifts y only, so y 10 with offset 5 becomes 15. Afterwards the array
				// is reversed if its first x is greater than its second, so data with descending x
				// is stored in ascending order.
				curvePoints[i] = new Point(xValues[i], yValues[i] + offset);
			}

			// reverse if descending
			SetPoints(collection, (curvePoints.ElementAtOrDefault(0).X > curvePoints.ElementAtOrDefault(1).X ? curvePoints.Reverse().ToArray() : curvePoints));
		}

		private static Array GetLargestArray(this Array firstArray, Array secondArray) => (firstArray.Length >= secondArray.Length) ? firstArray : secondArray;

		public static void SetPoints(this ObservableCollection<DataPoint> collection, Point[] curvePoints)
		{
			if (curvePoints == null)
			{
				return;
			}

			var dataPoints = curvePoints.ToDataPoints();
			SetPoints(collection, dataPoints);
		}

		private static void SetPoints(this ObservableCollection<DataPoint> collection, DataPoint[] dataPoints)
		{
			if (dataPoints == null)
			{
				return;
			}

			// Clears and then adds one by one, so observers see a reset followed by one Add
			// notification per point.
			collection.Clear();
			foreach (var point in dataPoints)
			{
				collection.Add(point);
			}
		}

		private static DataPoint[] ToDataPoints(this Point[] points)
		{
			var dataPoints = new DataPoint[points.Length];
			for (var i = 0; i < points.Length; i++)
			{
				dataPoints[i] = new DataPoint(points[i].X, points[i].Y);
			}
			return dataPoints;
		}

		public static OxyColor ToOxyColor(this Color color) => OxyColor.FromArgb(color.A, color.R, color.G, color.B);

		/// <summary>
		/// Looks the key up in the application resources. A missing key gives Pink, while a
		/// resource that is not a Color throws on the cast.
		/// </summary>
		public static OxyColor ToOxyColorOrDefault(this string resourceName)
		{
			var resource = Application.Current.Resources[resourceName];
			if (resource == null)
			{
				return OxyColors.Pink;
			}

			return ((Color)resource).ToOxyColor();
		}
	}
}
