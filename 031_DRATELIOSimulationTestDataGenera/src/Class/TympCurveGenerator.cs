using System;
using System.Windows;

namespace DRATELIO.Simulation.TestDataGenerator.Class
{
    public static class TympCurveGenerator
    {
        /// <summary>
        /// Tympanogram from start to stop pressure with its peak (the compliance) midway, where the form puts the pressure.
        /// </summary>
        public static Point[] Curve(double startPressure, double stopPressure, double compliance, int numberOfPoints)
        {
            var peakPressure = (startPressure + stopPressure) / 2.0;
            var width = Randomizer.GetRandomDouble(40, 100);
            var points = new Point[numberOfPoints];
            for (int i = 0; i < numberOfPoints; i++)
            {
                var pressure = startPressure + (i * (stopPressure - startPressure) / Math.Max(numberOfPoints - 1, 1));
                var deviation = (pressure - peakPressure) / width;
                points[i] = new Point(pressure, compliance * Math.Exp(-deviation * deviation));
            }

            return points;
        }
    }
}
