/*
 * Produces noisy simulated reflex curves as WPF point arrays, with time on X and response on Y.
 * Time is sampled evenly, and Math.Max keeps the step finite when only one point is asked for.
 * Each value gets uniform noise of up to 0.002.
 */
using System;
using System.Windows;

namespace DRATELIO.Simulation.TestDataGenerator.Class
{
    public static class ReflexCurveGenerator
    {
        private const double ReflexDurationMs = 1500;
        private const double StimulusStartMs = 200;
        private const double StimulusEndMs = 900;

        public static double NextDouble(Random random, double min, double max)
        {
            // Maps NextDouble's [0, 1) onto [min, max); for min 2, max 6 and a draw of 0.25 the
            // result is 3.
            return min + (random.NextDouble() * (max - min));
        }

        /// <summary>
        /// Reflex response over 1500 ms: the compliance drops while the stimulus is on and returns after it.
        /// </summary>
        public static Point[] Curve(int numberOfPoints)
        {
            var amplitude = Randomizer.GetRandomDouble(0.02, 0.1);
            var points = new Point[numberOfPoints];
            for (int i = 0; i < numberOfPoints; i++)
            {
                var time = i * ReflexDurationMs / Math.Max(numberOfPoints - 1, 1);
                // The response is zero before 200 ms and rises with a 60 ms time constant while
                // the stimulus is on. From the value reached at 900 ms (1 - e^-11.7, almost 1) it
                // falls back with an 80 ms constant, and the sign is flipped below.
                var change = time < StimulusStartMs ? 0
                    : time < StimulusEndMs ? 1 - Math.Exp(-(time - StimulusStartMs) / 60)
                    : (1 - Math.Exp(-(StimulusEndMs - StimulusStartMs) / 60)) * Math.Exp(-(time - StimulusEndMs) / 80);
                points[i] = new Point(time, -(amplitude * change) + Randomizer.GetRandomDouble(-0.002, 0.002));
            }

            return points;
        }

        /// <summary>
        /// Reflex decay over the given duration in seconds: the response rises to the compliance and then decays.
        /// </summary>
        public static Point[] Curve(double duration, double compliance, int numberOfPoints)
        {
            var decayTime = Randomizer.GetRandomDouble(duration / 4, duration * 2);
            var points = new Point[numberOfPoints];
            for (int i = 0; i < numberOfPoints; i++)
            {
                var time = i * duration / Math.Max(numberOfPoints - 1, 1);
                // The rise uses a 0.3 time constant and the decay a random constant between a
                // quarter of the duration and twice the duration. At time 0 the response is 0, so
                // the curve starts at the noise level.
                var response = compliance * (1 - Math.Exp(-time / 0.3)) * Math.Exp(-time / decayTime);
                points[i] = new Point(time, response + Randomizer.GetRandomDouble(-0.002, 0.002));
            }

            return points;
        }
    }
}
