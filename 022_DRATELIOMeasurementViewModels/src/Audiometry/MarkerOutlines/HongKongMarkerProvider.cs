/*
 * Supplies the HongKong audiogram symbol set: fixed marker outlines as OxyPlot screen-point
 * arrays, plus the choice of marker for the air-conduction case. Every overridden outline property
 * is expression-bodied with `new[]`, so each read builds a fresh array, and editing a returned
 * array never changes what the next read returns. GetMarkerItem passes each request unchanged to
 * the base GetDefaultMarkerItem. GetAcMarkerItem picks a shape and outline from ear side, response
 * status and masking. The class declares no fields, so it holds no state of its own.
 */
using DRATELIO.Common.TestData.Enums;
using DRATELIO.MeasurementViewModels.Class;
using DRATELIO.MeasurementViewModels.Interfaces;

// ReSharper disable once CheckNamespace
namespace DRATELIO.MeasurementViewModels.Audiometry.MarkerOutlines
{
    /// <summary>
    /// AS-108082：Added a class to control the shape of marked points in HongKong audiogram.
    /// </summary>
    class HongKongMarkerProvider : MarkerProviderBase, IAudiometryMarkerProvider
    {
        /// <summary>
        /// Two triangles that meet near the origin: the path goes from the origin out to the
        /// (+x,+y) and (-x,+y) corners of a 20-by-20 square, back near the origin, then to the
        /// (-x,-y) and (+x,-y) corners. The near-duplicate origin points differ only by offsets of
        /// about 0.1.
        /// </summary>
        protected override OxyPlot.ScreenPoint[] LeftAirMasked => new[]
        {
            new OxyPlot.ScreenPoint(0.03, -0.03), new OxyPlot.ScreenPoint(0.11, 0.05), new OxyPlot.ScreenPoint(10.01, 9.96), new OxyPlot.ScreenPoint(-10d, 9.96), new OxyPlot.ScreenPoint(0.01, -0.03), new OxyPlot.ScreenPoint(-0.09, -0.13), new OxyPlot.ScreenPoint(-10, -10),
            new OxyPlot.ScreenPoint(10.01, -10.01)
        };

        /// <summary>
        /// The same corner-and-origin path as LeftAirMasked, with a detour after the (10.97, 10.89)
        /// point that reaches out to about x 15.6 and y 17.3, beyond the square.
        /// </summary>
        protected override OxyPlot.ScreenPoint[] LeftAirMaskedNr => new[]
        {
            new OxyPlot.ScreenPoint(10.01, -9.99), new OxyPlot.ScreenPoint(0.09, -0.12), new OxyPlot.ScreenPoint(0, -0.02), new OxyPlot.ScreenPoint(10.97, 10.89), new OxyPlot.ScreenPoint(15.64, 6.24), new OxyPlot.ScreenPoint(15.62, 17.33), new OxyPlot.ScreenPoint(4.53, 17.31), new OxyPlot.ScreenPoint(9.22, 12.64), new OxyPlot.ScreenPoint(6.54, 9.97), new OxyPlot.ScreenPoint(-10, 9.97),new OxyPlot.ScreenPoint(-0.1, 0.06), new OxyPlot.ScreenPoint(-0.02, -0.02), new OxyPlot.ScreenPoint(-10, -10), 
        };
        /// <summary>
        /// All seven points lie at negative x and positive y, from about x -17 to -4.6 and y 4.5 to
        /// 17.2. GetAcMarkerItem pairs this list with the built-in Circle shape rather than a
        /// Custom outline.
        /// </summary>
        protected override OxyPlot.ScreenPoint[] RightAirMaskedNr => new[]
        {
            new OxyPlot.ScreenPoint(-4.65, 6.32), new OxyPlot.ScreenPoint(-10.64, 12.48), new OxyPlot.ScreenPoint(-5.94, 17.15), new OxyPlot.ScreenPoint(-17.04, 17.17), new OxyPlot.ScreenPoint(-17.06, 6.08), new OxyPlot.ScreenPoint(-12.36, 10.75),new OxyPlot.ScreenPoint(-6.35, 4.54)
        };

        /// <summary>
        /// LeftUcl moved about 0.84 toward negative x (5.02 − 0.84 = 4.18, 2.23 − 0.84 = 1.39),
        /// with extra points inserted after (4.18, 3.91) that reach out to (19.14, 19.95).
        /// </summary>
        protected override OxyPlot.ScreenPoint[] LeftUclNr => new[]
        {
            new OxyPlot.ScreenPoint(4.18,-10.05), new OxyPlot.ScreenPoint(4.18,-8.65), new OxyPlot.ScreenPoint(4.18, 3.91), new OxyPlot.ScreenPoint(14.68, 14.41), new OxyPlot.ScreenPoint(19.14, 9.95), new OxyPlot.ScreenPoint(19.14, 19.95), new OxyPlot.ScreenPoint(9.14, 19.95), new OxyPlot.ScreenPoint(13.27, 15.82), new OxyPlot.ScreenPoint(4.18, 6.74), new OxyPlot.ScreenPoint(4.18, 9.95),new OxyPlot.ScreenPoint(-4.46, 9.95), new OxyPlot.ScreenPoint(-5.86, 9.95), new OxyPlot.ScreenPoint(-5.86, 7.17), new OxyPlot.ScreenPoint(-4.46, 7.17), new OxyPlot.ScreenPoint(1.39, 7.17),new OxyPlot.ScreenPoint(1.39, -8.65), new OxyPlot.ScreenPoint(1.39, -10.05)
        };
        /// <summary>
        /// Ten points inside x -5.02 to 5.02 and y -10 to 10; RightUcl is this outline with every x
        /// negated.
        /// </summary>
        protected override OxyPlot.ScreenPoint[] LeftUcl => new[]
        {
            new OxyPlot.ScreenPoint(5.02, -10), new OxyPlot.ScreenPoint(5.02, -8.6), new OxyPlot.ScreenPoint(5.02, 10), new OxyPlot.ScreenPoint(-3.62, 10), new OxyPlot.ScreenPoint(-5.02, 10), new OxyPlot.ScreenPoint(-5.02, 7.21),
            new OxyPlot.ScreenPoint(-3.62, 7.21), new OxyPlot.ScreenPoint(2.23, 7.21), new OxyPlot.ScreenPoint(2.23, -8.6), new OxyPlot.ScreenPoint(2.23, -10),
        };
        /// <summary>
        /// RightUcl moved about 1.39 toward positive x (-2.23 + 1.39 = -0.84, 5.02 + 1.39 = 6.41),
        /// with y nudged by 0.02, and a detour on the negative-x side that reaches (-18.61, 20.02).
        /// </summary>
        protected override OxyPlot.ScreenPoint[] RightUclNr => new[]
        {
            new OxyPlot.ScreenPoint(-0.84, -9.98), new OxyPlot.ScreenPoint(-0.84, -8.59), new OxyPlot.ScreenPoint(-0.84, 7.23), new OxyPlot.ScreenPoint(5.02, 7.23), new OxyPlot.ScreenPoint(6.41, 7.23), new OxyPlot.ScreenPoint(6.41, 10.02),
            new OxyPlot.ScreenPoint(5.02,10.02), new OxyPlot.ScreenPoint(-3.63, 10.02), new OxyPlot.ScreenPoint(-3.63, 6.52), new OxyPlot.ScreenPoint(-12.87, 15.76), new OxyPlot.ScreenPoint(-8.61, 20.02), new OxyPlot.ScreenPoint(-18.61, 20.02),
            new OxyPlot.ScreenPoint(-18.61, 10.02), new OxyPlot.ScreenPoint(-14.28, 14.34), new OxyPlot.ScreenPoint(-3.63, 3.69), new OxyPlot.ScreenPoint(-3.63, -8.59), new OxyPlot.ScreenPoint(-3.63, -9.98)
        };
        /// <summary>
        /// Mirror of LeftUcl across the y axis: LeftUcl's (2.23, -10) becomes (-2.23, -10) here,
        /// listed in a different order. BinauralUcl returns this same outline, so editing these
        /// points changes both markers.
        /// </summary>
        protected override OxyPlot.ScreenPoint[] RightUcl => new[]
        {
            new OxyPlot.ScreenPoint(-2.23, -10), new OxyPlot.ScreenPoint(-2.23, -8.6), new OxyPlot.ScreenPoint(-2.23, 7.21), new OxyPlot.ScreenPoint(3.62, 7.21), new OxyPlot.ScreenPoint(5.02, 7.21), new OxyPlot.ScreenPoint(5.02, 10),
            new OxyPlot.ScreenPoint(3.62, 10), new OxyPlot.ScreenPoint(-5.02, 10), new OxyPlot.ScreenPoint(-5.02, -8.6), new OxyPlot.ScreenPoint(-5.02, -10)
        };

        /// <summary>
        /// Ten points within about x ±4 and y ±9.6; RightAided is this outline with x negated, e.g.
        /// (-3.13, 8.1) here and (3.13, 8.1) there.
        /// </summary>
        protected override OxyPlot.ScreenPoint[] LeftAided => new[]
        {
            new OxyPlot.ScreenPoint(3.96, -4.42), new OxyPlot.ScreenPoint(-0.97, 0), new OxyPlot.ScreenPoint(3.96, 4.42),
            new OxyPlot.ScreenPoint(-1.8, 9.59), new OxyPlot.ScreenPoint(-3.13, 8.1), new OxyPlot.ScreenPoint(0.97, 4.42), new OxyPlot.ScreenPoint(-3.96, 0), new OxyPlot.ScreenPoint(0.97, -4.42),
            new OxyPlot.ScreenPoint(-3.13, -8.11), new OxyPlot.ScreenPoint(-1.8, -9.59)
        };
        /// <summary>
        /// LeftAided moved about 0.23 toward positive x (3.96 → 4.19, -0.97 → -0.74), with a detour
        /// from (1.32, 6.98) that reaches out to (12.3, 19.04).
        /// </summary>
        protected override OxyPlot.ScreenPoint[] LeftAidedNr => new[]
        {
            new OxyPlot.ScreenPoint(4.19, -4.44), new OxyPlot.ScreenPoint(-0.74, -0.02), new OxyPlot.ScreenPoint(4.19, 4.41), new OxyPlot.ScreenPoint(1.32, 6.98), new OxyPlot.ScreenPoint(7.84, 13.50), new OxyPlot.ScreenPoint(12.3, 9.04),
            new OxyPlot.ScreenPoint(12.3, 19.04), new OxyPlot.ScreenPoint(2.3, 19.04), new OxyPlot.ScreenPoint(6.43, 14.92), new OxyPlot.ScreenPoint(-0.17, 8.32), new OxyPlot.ScreenPoint(-1.56, 9.57), new OxyPlot.ScreenPoint(-2.9, 8.09),
            new OxyPlot.ScreenPoint(1.2, 4.41), new OxyPlot.ScreenPoint(-3.73, -0.02), new OxyPlot.ScreenPoint(1.2, -4.44), new OxyPlot.ScreenPoint(-2.9, -8.12), new OxyPlot.ScreenPoint(-1.56, -9.61)
        };
        /// <summary>
        /// Mirror of LeftAided across the y axis: LeftAided's (3.96, -4.42) appears here as (-3.96,
        /// -4.42).
        /// </summary>
        protected override OxyPlot.ScreenPoint[] RightAided => new[]
        {
            new OxyPlot.ScreenPoint(3.13, -8.11), new OxyPlot.ScreenPoint(-0.97, -4.42), new OxyPlot.ScreenPoint(3.96, 0), new OxyPlot.ScreenPoint(-0.97, 4.42),
            new OxyPlot.ScreenPoint(3.13, 8.1), new OxyPlot.ScreenPoint(1.8, 9.59), new OxyPlot.ScreenPoint(-3.96, 4.42), new OxyPlot.ScreenPoint(0.97, 0), new OxyPlot.ScreenPoint(-3.96, -4.42), new OxyPlot.ScreenPoint(1.8, -9.59)
        };

        /// <summary>
        /// RightAided moved about -0.12 in x and +0.10 in y (3.13, -8.11 → 3.01, -8.01), with a
        /// detour on the negative-x side that reaches (-12.64, 19.23).
        /// </summary>
        protected override OxyPlot.ScreenPoint[] RightAidedNr => new[]
        {
            new OxyPlot.ScreenPoint(3.01,-8.01), new OxyPlot.ScreenPoint(-1.09, -4.33), new OxyPlot.ScreenPoint(3.84, 0.10), new OxyPlot.ScreenPoint(-1.09, 4.52), new OxyPlot.ScreenPoint(3.01, 8.20), new OxyPlot.ScreenPoint(1.68, 9.69),
            new OxyPlot.ScreenPoint(0.08, 8.25), new OxyPlot.ScreenPoint(-6.77, 15.10), new OxyPlot.ScreenPoint(-2.64, 19.23), new OxyPlot.ScreenPoint(-12.64, 19.23), new OxyPlot.ScreenPoint(-12.64, 9.23), new OxyPlot.ScreenPoint(-8.18, 13.69),
            new OxyPlot.ScreenPoint(-1.41, 6.92), new OxyPlot.ScreenPoint(-4.08, 4.52), new OxyPlot.ScreenPoint(0.85, 0.10), new OxyPlot.ScreenPoint(-4.08, -4.33), new OxyPlot.ScreenPoint(1.68, -9.49)
        };

        /// <summary>
        /// Seventeen points spanning about x ±8.68 and y ±10.01; the path visits (-6.02, 8.49) and
        /// the nearby (-6.02, 5.47) twice, so it retraces part of its own edge.
        /// </summary>
        protected override OxyPlot.ScreenPoint[] LeftSoundField => new[]
        {
            new OxyPlot.ScreenPoint(0, -5.02), new OxyPlot.ScreenPoint(8.68, -0.04), new OxyPlot.ScreenPoint(0.02, 4.99), new OxyPlot.ScreenPoint(-6.02, 8.49), new OxyPlot.ScreenPoint(-6.02, 5.46), new OxyPlot.ScreenPoint(-1.29, 2.72),
            new OxyPlot.ScreenPoint(3.44, -0.02), new OxyPlot.ScreenPoint(-1.3, -2.75), new OxyPlot.ScreenPoint(-6.05, -5.48), new OxyPlot.ScreenPoint(-6.04, -0.01), new OxyPlot.ScreenPoint(-6.03, 5.47),
            new OxyPlot.ScreenPoint(-6.02, 5.47), new OxyPlot.ScreenPoint(-6.02, 8.49), new OxyPlot.ScreenPoint(-8.64, 10.01), new OxyPlot.ScreenPoint(-8.64, 7.74), new OxyPlot.ScreenPoint(-8.66, 0),
            new OxyPlot.ScreenPoint(-8.68, -10.01)
        };

        /// <summary>
        /// LeftSoundField moved about -0.16 in x and -0.02 in y (0, -5.02 → -0.16, -5.04), with a
        /// detour from (3.81, 2.67) that reaches out to (19.2, 19.36).
        /// </summary>
        protected override OxyPlot.ScreenPoint[] LeftSoundFieldNr => new[]
        {
            new OxyPlot.ScreenPoint(-0.16, -5.04), new OxyPlot.ScreenPoint(8.51, -0.06), new OxyPlot.ScreenPoint(3.81, 2.67), new OxyPlot.ScreenPoint(15.01, 13.86),new OxyPlot.ScreenPoint(19.2, 9.67), new OxyPlot.ScreenPoint(19.2, 19.36), new OxyPlot.ScreenPoint(9.51, 19.36), new OxyPlot.ScreenPoint(13.64, 15.23),new OxyPlot.ScreenPoint(2.08, 3.67), new OxyPlot.ScreenPoint(-0.14, 4.96), new OxyPlot.ScreenPoint(-6.16, 8.45), new OxyPlot.ScreenPoint(-6.16, 5.43),
            new OxyPlot.ScreenPoint(-1.45, 2.7), new OxyPlot.ScreenPoint(3.28, -0.05), new OxyPlot.ScreenPoint(-1.46, -2.77), new OxyPlot.ScreenPoint(-6.21, -5.5),new OxyPlot.ScreenPoint(-6.2, -0.03), new OxyPlot.ScreenPoint(-6.18, 5.44), new OxyPlot.ScreenPoint(-6.17, 5.44), new OxyPlot.ScreenPoint(-6.17, 8.46), new OxyPlot.ScreenPoint(-8.79, 9.98), new OxyPlot.ScreenPoint(-8.8, 7.71),
            new OxyPlot.ScreenPoint(-8.81, -0.02), new OxyPlot.ScreenPoint(-8.83, -10.02),
        };

        /// <summary>
        /// LeftSoundField with x negated and the points in a different order; LeftSoundField's
        /// (8.68, -0.04) appears here as (-8.69, -0.04).
        /// </summary>
        protected override OxyPlot.ScreenPoint[] RightSoundField => new[]
        {
            new OxyPlot.ScreenPoint(8.67, 0),new OxyPlot.ScreenPoint(8.65, 7.75), new OxyPlot.ScreenPoint(8.65, 10.02), new OxyPlot.ScreenPoint(6.03, 8.5), new OxyPlot.ScreenPoint(6.03, 5.47), new OxyPlot.ScreenPoint(6.04, 5.48),
            new OxyPlot.ScreenPoint(6.05, -0.01), new OxyPlot.ScreenPoint(6.06, -5.49), new OxyPlot.ScreenPoint(1.3, -2.76), new OxyPlot.ScreenPoint(-3.45, -0.02), new OxyPlot.ScreenPoint(1.3, 2.73), new OxyPlot.ScreenPoint(6.02, 5.47),
            new OxyPlot.ScreenPoint(6.02, 8.5), new OxyPlot.ScreenPoint(-0.02, 4.99), new OxyPlot.ScreenPoint(-8.69, -0.04),new OxyPlot.ScreenPoint(0, -5.03), new OxyPlot.ScreenPoint(8.69, -10.02)
        };

        /// <summary>
        /// RightSoundField moved about 1.34 toward positive x (8.65 → 9.99, 6.03 → 7.37), with a
        /// detour on the negative-x side that reaches (-17.99, 19.4).
        /// </summary>
        protected override OxyPlot.ScreenPoint[] RightSoundFieldNr => new[]
        {
            new OxyPlot.ScreenPoint(10.01, 0.05), new OxyPlot.ScreenPoint(9.99, 7.77),new OxyPlot.ScreenPoint(9.99, 10.03), new OxyPlot.ScreenPoint(7.37, 8.51), new OxyPlot.ScreenPoint(7.37, 5.5), new OxyPlot.ScreenPoint(7.38, 5.51), new OxyPlot.ScreenPoint(7.4, 0.04),
            new OxyPlot.ScreenPoint(7.41, -5.42), new OxyPlot.ScreenPoint(2.67, -2.7), new OxyPlot.ScreenPoint(-2.07, 0.02), new OxyPlot.ScreenPoint(2.66, 2.76), new OxyPlot.ScreenPoint(7.35, 5.49),new OxyPlot.ScreenPoint(7.35, 8.51), new OxyPlot.ScreenPoint(1.35, 5.02), new OxyPlot.ScreenPoint(-1.21, 3.54), new OxyPlot.ScreenPoint(-12.42, 15.29),
            new OxyPlot.ScreenPoint(-8.31, 19.4), new OxyPlot.ScreenPoint(-17.99, 19.4), new OxyPlot.ScreenPoint(-17.99, 9.72), new OxyPlot.ScreenPoint(-13.79, 13.92), new OxyPlot.ScreenPoint(-2.93, 2.54), new OxyPlot.ScreenPoint(-7.29, 0.01),new OxyPlot.ScreenPoint(1.37, -4.96), new OxyPlot.ScreenPoint(10.03, -9.94)
        };

        /// <summary>
        /// Twenty-seven points spanning about x -9.88 to 9.96 and y ±5.47, with matching parts on
        /// the left and right of the y axis.
        /// </summary>
        protected override OxyPlot.ScreenPoint[] BinauralSoundField => new[]
        {
            new OxyPlot.ScreenPoint(-7.66, -5.47), new OxyPlot.ScreenPoint(0.06, -1.26), new OxyPlot.ScreenPoint(7.74, -5.46), new OxyPlot.ScreenPoint(7.74, -5.47), new OxyPlot.ScreenPoint(9.96, -5.47), new OxyPlot.ScreenPoint(9.96, -0.04), new OxyPlot.ScreenPoint(7.74, -0.04), new OxyPlot.ScreenPoint(7.74, -2.96), new OxyPlot.ScreenPoint(2.36, -0.01),
            new OxyPlot.ScreenPoint(7.74, 2.93), new OxyPlot.ScreenPoint(7.74, -0.03), new OxyPlot.ScreenPoint(9.96, -0.03), new OxyPlot.ScreenPoint(9.96, 5.47), new OxyPlot.ScreenPoint(8.24, 5.47), new OxyPlot.ScreenPoint(7.73, 5.47), new OxyPlot.ScreenPoint(0.03, 1.26), new OxyPlot.ScreenPoint(-7.66, 5.47), new OxyPlot.ScreenPoint(-7.78, 5.47), new OxyPlot.ScreenPoint(-9.88, 5.47),
            new OxyPlot.ScreenPoint(-9.88, -0.07), new OxyPlot.ScreenPoint(-7.66, -0.07), new OxyPlot.ScreenPoint(-7.66, 2.95), new OxyPlot.ScreenPoint(-2.27, 0), new OxyPlot.ScreenPoint(-7.66, -2.95), new OxyPlot.ScreenPoint(-7.66, -0.08), new OxyPlot.ScreenPoint(-9.88, -0.08), new OxyPlot.ScreenPoint(-9.88, -5.47)
        };

        /// <summary>
        /// Follows BinauralSoundField's path and, at y 5.47, adds a detour that is centred on x 0
        /// and runs out to (0.01, 18.06) along positive y, not toward a corner as the one-ear
        /// variants do.
        /// </summary>
        protected override OxyPlot.ScreenPoint[] BinauralSoundFieldNr => new[]
        {
            new OxyPlot.ScreenPoint(-7.66, -5.47), new OxyPlot.ScreenPoint(0.06, -1.26), new OxyPlot.ScreenPoint(7.74, -5.46), new OxyPlot.ScreenPoint(7.74, -5.47), new OxyPlot.ScreenPoint(9.96, -5.47), new OxyPlot.ScreenPoint(9.96, -0.04), new OxyPlot.ScreenPoint(7.74, -0.04), new OxyPlot.ScreenPoint(7.74, -2.96),
            new OxyPlot.ScreenPoint(2.36, -0.01), new OxyPlot.ScreenPoint(7.74, 2.93), new OxyPlot.ScreenPoint(7.74, -0.03), new OxyPlot.ScreenPoint(9.96, -0.03), new OxyPlot.ScreenPoint(9.96, 5.47), new OxyPlot.ScreenPoint(8.24, 5.47), new OxyPlot.ScreenPoint(7.74, 5.47), new OxyPlot.ScreenPoint(1.07, 5.47), new OxyPlot.ScreenPoint(1.12, 10.93), new OxyPlot.ScreenPoint(7.13, 10.93), new OxyPlot.ScreenPoint(0.01, 18.06),
            new OxyPlot.ScreenPoint(-7.12, 10.93), new OxyPlot.ScreenPoint(-1.1, 10.93), new OxyPlot.ScreenPoint(-1.17, 5.47), new OxyPlot.ScreenPoint(-3.47, 5.47), new OxyPlot.ScreenPoint(-3.47, 5.47), new OxyPlot.ScreenPoint(7.73, 5.47), new OxyPlot.ScreenPoint(0.03, 1.26), new OxyPlot.ScreenPoint(-7.65, 5.47), new OxyPlot.ScreenPoint(-3.48, 5.47), new OxyPlot.ScreenPoint(-3.48, 5.47),
            new OxyPlot.ScreenPoint(-7.66, 5.47), new OxyPlot.ScreenPoint(-7.78, 5.47), new OxyPlot.ScreenPoint(-9.88, 5.47), new OxyPlot.ScreenPoint(-9.88, -0.07), new OxyPlot.ScreenPoint(-7.66, -0.07), new OxyPlot.ScreenPoint(-7.66, 2.95), new OxyPlot.ScreenPoint(-2.27, 0), new OxyPlot.ScreenPoint(-7.66, -2.95), new OxyPlot.ScreenPoint(-7.66, -0.08), new OxyPlot.ScreenPoint(-9.88, -0.08),
            new OxyPlot.ScreenPoint(-9.88, -5.47)
        };

        /// <summary>
        /// Eleven points within about x ±9.59 and y -3.96 to 3.96.
        /// </summary>
        protected override OxyPlot.ScreenPoint[] BinauralAided => new[]
        {
            new OxyPlot.ScreenPoint(4.42, 0.97), new OxyPlot.ScreenPoint(8.11, -3.12), new OxyPlot.ScreenPoint(9.59, -1.79), new OxyPlot.ScreenPoint(4.42, 3.96), new OxyPlot.ScreenPoint(4.41, 3.96), new OxyPlot.ScreenPoint(0, -0.97), new OxyPlot.ScreenPoint(-4.43, 3.96), new OxyPlot.ScreenPoint(-9.59, -1.8), new OxyPlot.ScreenPoint(-8.1, -3.14), new OxyPlot.ScreenPoint(-4.43, 0.96), new OxyPlot.ScreenPoint(0, -3.96)

        };
        /// <summary>
        /// BinauralAided's path with a detour between (4.42, 3.96) and (4.41, 3.96) that runs out
        /// to (-0.2, 16.54) around x 0.
        /// </summary>
        protected override OxyPlot.ScreenPoint[] BinauralAidedNr => new[]
        {
            new OxyPlot.ScreenPoint(4.42, 0.97), new OxyPlot.ScreenPoint(8.11, -3.12), new OxyPlot.ScreenPoint(9.59, -1.79), new OxyPlot.ScreenPoint(4.42, 3.96), new OxyPlot.ScreenPoint(0.86, 3.96), new OxyPlot.ScreenPoint(0.9, 9.41), new OxyPlot.ScreenPoint(6.92, 9.41), new OxyPlot.ScreenPoint(-0.2, 16.54), new OxyPlot.ScreenPoint(-7.33, 9.42), new OxyPlot.ScreenPoint(-1.31, 9.41), new OxyPlot.ScreenPoint(-1.38, 3.96), new OxyPlot.ScreenPoint(-2.78, 3.96), new OxyPlot.ScreenPoint(-2.78, 3.96), new OxyPlot.ScreenPoint(-1.38, 3.96), new OxyPlot.ScreenPoint(-1.38, 3.96), new OxyPlot.ScreenPoint(0.86, 3.96), new OxyPlot.ScreenPoint(0.86, 3.96), new OxyPlot.ScreenPoint(4.41, 3.96), new OxyPlot.ScreenPoint(0, -0.97), new OxyPlot.ScreenPoint(-4.43, 3.96), new OxyPlot.ScreenPoint(-9.59, -1.8), new OxyPlot.ScreenPoint(-8.1, -3.14), new OxyPlot.ScreenPoint(-4.43, 0.96), new OxyPlot.ScreenPoint(0, -3.96)

        };
        /// <summary>
        /// Reuses the RightUcl outline; each read still gets a new array, because RightUcl builds
        /// one on every access.
        /// </summary>
        protected override OxyPlot.ScreenPoint[] BinauralUcl => RightUcl;

        /// <summary>
        /// Starts with RightUcl's first seven points. At y 10 it adds a detour out to (0, 22.57),
        /// then ends with RightUcl's last three points.
        /// </summary>
        protected override OxyPlot.ScreenPoint[] BinauralUclNr => new[]
        {
            new OxyPlot.ScreenPoint(-2.23, -10), new OxyPlot.ScreenPoint(-2.23, -8.6), new OxyPlot.ScreenPoint(-2.23, 7.21), new OxyPlot.ScreenPoint(3.62, 7.21), new OxyPlot.ScreenPoint(5.02, 7.21), new OxyPlot.ScreenPoint(5.02, 10), new OxyPlot.ScreenPoint(3.62, 10), new OxyPlot.ScreenPoint(1.06, 10),
            new OxyPlot.ScreenPoint(1.11, 15.44), new OxyPlot.ScreenPoint(7.13, 15.44), new OxyPlot.ScreenPoint(0, 22.57), new OxyPlot.ScreenPoint(-7.13, 15.45), new OxyPlot.ScreenPoint(-1.11, 15.45), new OxyPlot.ScreenPoint(-1.17, 10),
            new OxyPlot.ScreenPoint(-5.02, 10), new OxyPlot.ScreenPoint(-5.02, -8.6), new OxyPlot.ScreenPoint(-5.02, -10)
        };

        /// <summary>
        /// Reports the HongKong symbol set through IAudiometryMarkerProvider; it is fixed and does
        /// not depend on any argument.
        /// </summary>
        public AudiogramSymbolSetEnum AudiogramSymbolSet => AudiogramSymbolSetEnum.HongKong;

        /// <summary>
        /// All six arguments are passed to the base GetDefaultMarkerItem as they are; this method
        /// adds no choice of its own.
        /// </summary>
        public MarkerItem GetMarkerItem(EarSide earSide, ConductionTypes conductionType,
            ConditionEnum conditionEnum,
            SubMeasurementTypesEnum subMeasurementTypes, ToneAudiometryStatus status, bool hasMask)
        {
            return GetDefaultMarkerItem(earSide, conductionType, conditionEnum, subMeasurementTypes, status, hasMask);        
        }

        /// <summary>
        /// Picks the marker from earSide, status and hasMask. Any status other than Responded takes
        /// the no-response branch. An earSide other than Left, Right or BinauralSound matches no
        /// case, and the marker comes back as NewEmptyMarker gave it.
        /// </summary>
        protected override MarkerItem GetAcMarkerItem(EarSide earSide, ToneAudiometryStatus status,
            bool hasMask)
        {
            // Each case sets only the fields it needs, so any other field keeps the value
            // NewEmptyMarker gave it.
            var data = NewEmptyMarker;

            switch (earSide)
            {
                case EarSide.Left:
                    data.Shape = OxyPlot.MarkerType.Custom;
                    // Example: Left, a status other than Responded, hasMask true →
                    // LeftAirMaskedNr. LeftAir and LeftAirNr are not overridden in this class, so
                    // those two outlines come from the base.
                    data.ScreenPoints = status == ToneAudiometryStatus.Responded
                        ? (hasMask ? LeftAirMasked : LeftAir)
                        : (hasMask ? LeftAirMaskedNr : LeftAirNr);
                    break;

                case EarSide.Right:
                    // The right ear uses OxyPlot's built-in circle, not a Custom outline.
                    data.Shape = OxyPlot.MarkerType.Circle;
                    // Masked markers are filled circles and unmasked ones are hollow, so masking
                    // shows in the fill rather than in a separate outline.
                    data.IsFilled = hasMask;
                    // A responded marker gets an empty point array, leaving only the circle. A
                    // no-response marker gets RightAirMaskedNr (negative-x points only) or the
                    // base's RightAirNr.
                    data.ScreenPoints = status == ToneAudiometryStatus.Responded
                        ? new OxyPlot.ScreenPoint[] { }
                        : (hasMask ? RightAirMaskedNr : RightAirNr);
                    break;

                case EarSide.BinauralSound:
                    // A masked binaural request leaves Shape and ScreenPoints as NewEmptyMarker
                    // set them.
                    if (hasMask)
                        break;

                    data.Shape = OxyPlot.MarkerType.Custom;
                    // BinauralAir and BinauralAirNr are not overridden here, so the binaural air
                    // outlines come from the base.
                    data.ScreenPoints = status == ToneAudiometryStatus.Responded
                        ? BinauralAir
                        : BinauralAirNr;
                    break;
            }
            // The same marker object is returned whether or not a case changed it.
            return data;
        }
    }
}
