/*
 * Builds a synthetic pressure-over-time curve. The first rows hold the start pressure, and later
 * rows decay from it toward an offset that shrinks in steps, with random noise subtracted. On rare
 * random rows it also records up to three open/close point pairs into the OpenClose returned
 * through the out parameter.
 */
namespace DRATELIO.Simulation.TestDataGenerator.Class
{
	using System;
	using System.Linq;
	using System.Windows;

	public class ETF2CurveGenerator
	{
		/// <summary>
		/// Generates a random ETF2 pressure curve.
		/// </summary>
		/// <param name="inStartPressure">The start pressure.</param>
		/// <param name="inMaxTimeSeconds">The max time seconds.</param>
		/// <param name="numberOfPoints">The number of points.</param>
		/// <param name="outOpenClose"> returns the open and close values.</param>
		/// <returns>The generated points ordered by time.</returns>
		public static Point[] RandomETF2Curve(double inStartPressure, int inMaxTimeSeconds, int numberOfPoints, out OpenClose outOpenClose)
		{
			const int cHZ = 4;
			Point[] values = new Point[numberOfPoints];
			// Time runs at cHZ steps per second; for example, 30 s and 60 points give 120 / 60 =
			// 2.0 per row.
			inMaxTimeSeconds *= cHZ;
			double timeIntervalMs = inMaxTimeSeconds / (double)numberOfPoints;
			Random randomizer = new Random();
			double startDelay = (5 > inStartPressure) ? randomizer.Next((int)inStartPressure, 5) : randomizer.Next(5, (int)inStartPressure);
			double lastTime = 0;
			outOpenClose = new OpenClose();
			OpenClose.OpenCloseIndex openCloseIndex = OpenClose.OpenCloseIndex.first;
			double offset = inStartPressure / 2.0;
			double time = 0;

			for (int row = 0; row < numberOfPoints; row++)
			{
				bool lowOrHightOffset = (randomizer.Next(0, 70) == 0) && (Math.Abs(offset) > 0.0001);
				double pressure;

				// Next(0, 5) yields 0 to 4, so row 0 always holds the start pressure, rows from 5
				// on always decay, and rows 1 to 4 go either way.
				if (randomizer.Next(0, 5) < row)
				{
					if (lowOrHightOffset)
					{
						offset -= inStartPressure / 11;
						offset = (0.0 < inStartPressure) ? Math.Max(0.0, offset) : Math.Min(0.0, offset);
					}

					// The curve decays with time since the last held row; for example, startDelay
					// 3 and 6 elapsed give 30 / 6 = 5, plus offset.
					pressure = ((10 * (startDelay / Math.Max(time - lastTime, 1.0))) + offset);
					if (Math.Abs(pressure) > Math.Abs(inStartPressure))
					{
						pressure = inStartPressure;
					}
				}
				else
				{
					pressure = inStartPressure;
					lastTime = time;
				}

				// Stores the current point as open and the previous stored point as close.
				if (lowOrHightOffset && (row > 0) && (OpenClose.OpenCloseIndex.maximum != openCloseIndex))
				{
					int prevIndex = Math.Max(row - 1, 0);
					outOpenClose.SetOpenValue(openCloseIndex, time, pressure);
					outOpenClose.SetCloseValue(openCloseIndex, values[prevIndex].X, values[prevIndex].Y);
					openCloseIndex = OpenClose.NextIndex(openCloseIndex);
				}


				// noise
				double grave = Math.Min(Math.Abs(randomizer.NextDouble() * 2), Math.Abs(pressure));
				pressure -= grave;

				values[row].Y = pressure;
				values[row].X = time;

				time += timeIntervalMs;
			}

			var ordered = values.OrderBy(p => p.X);
			return ordered.ToArray();
		}
	}
}
