/*
 * Supplies the outline points and shape choices for audiogram markers in the Australia symbol set.
 * It returns fresh ScreenPoint arrays from overridden base properties and chooses among them by
 * ear side, response status and masking. GetMarkerItem passes its arguments unchanged to the
 * inherited GetDefaultMarkerItem. The three protected overrides each start from NewEmptyMarker and
 * fill in Shape, ScreenPoints and, for right air conduction, IsFilled. Outlines not overridden
 * here, such as LeftAir, LeftBone, RightBone and BinauralAir, come from MarkerProviderBase, and
 * LeftNr and RightNr reuse the base outlines with the sides swapped.
 */
using DRATELIO.Common.TestData.Enums;
using DRATELIO.MeasurementViewModels.Class;
using DRATELIO.MeasurementViewModels.Interfaces;
using OxyPlot;

namespace DRATELIO.MeasurementViewModels.Audiometry.MarkerOutlines
{
    /// <summary>
    ///     Marker provider for Australia
    /// </summary>
    /// <seealso cref="DRATELIO.MeasurementViewModels.Class.MarkerProviderBase" />
    /// <seealso cref="DRATELIO.MeasurementViewModels.Interfaces.IAudiometryMarkerProvider" />
    internal class AustraliaMarkerProvider : MarkerProviderBase, IAudiometryMarkerProvider
    {
        #region Induvidual ear side markers

        /// <summary>
        /// Two triangles whose tips meet near the origin: the upper one spans x -10 to 10.01 at y
        /// 9.96, and the lower one spans x -10 to 10.01 at about y -10. Each read builds a new
        /// array, so a caller that edits the returned points does not change later reads.
        /// </summary>
        protected override ScreenPoint[] LeftAirMasked
        {
            get
            {
                return new[]
                {
                    new ScreenPoint(0.03, -0.03), new ScreenPoint(0.11, 0.05),
                    new ScreenPoint(10.01, 9.96), new ScreenPoint(-10.0, 9.96),
                    new ScreenPoint(0.01, -0.03), new ScreenPoint(-0.09, -0.13),
                    new ScreenPoint(-10.0, -10.0), new ScreenPoint(10.01, -10.01)
                };
            }
        }

        /// <summary>
        /// Returns the base class's RightNr outline for the left side. The call goes through base,
        /// so it reaches MarkerProviderBase's getter rather than the RightNr override below, and
        /// the two swapped properties cannot call each other in a loop.
        /// </summary>
        protected override ScreenPoint[] LeftNr => base.RightNr;

        /// <summary>
        /// Starts from nearly the same points as LeftAirMasked, shifted by about 0.01. It replaces
        /// the upper-left corner (-10, 9.96) with a detour through (-15.63, 6.24) and (-15.61,
        /// 17.33), so the outline reaches beyond the ±10 box toward the upper left. Vertices shared
        /// with LeftAirMasked should be edited in step.
        /// </summary>
        protected override ScreenPoint[] LeftAirMaskedNr
        {
            get
            {
                return new[]
                {
                    new ScreenPoint(0.04, -0.02), new ScreenPoint(0.12, 0.06), new ScreenPoint(10.02, 9.96),
                    new ScreenPoint(-6.53, 9.96), new ScreenPoint(-9.21, 12.63), new ScreenPoint(-4.51, 17.31),
                    new ScreenPoint(-15.61, 17.33), new ScreenPoint(-15.63, 6.24), new ScreenPoint(-10.95, 10.89),
                    new ScreenPoint(-0.08, -0.12), new ScreenPoint(-10, -9.99), new ScreenPoint(10.02, -10)
                };
            }
        }

        /// <summary>
        /// One closed outline of 15 points inside about ±10, plus an upper-left extension out to
        /// (-17.18, 6.19) and (-17.15, 17.28). GetAcMarkerItem picks it for the left ear when the
        /// status is not Responded and hasMask is false.
        /// </summary>
        protected override ScreenPoint[] LeftAirNr
        {
            get
            {
                return new[]
                {
                    new ScreenPoint(0.05, -1.93), new ScreenPoint(8.07, -9.94), new ScreenPoint(10.06, -7.95),
                    new ScreenPoint(2.05, 0.07), new ScreenPoint(10.06, 8.07), new ScreenPoint(8.07, 10.06),
                    new ScreenPoint(0.05, 2.06), new ScreenPoint(-10.49, 12.85), new ScreenPoint(-6.06, 17.26),
                    new ScreenPoint(-17.15, 17.28), new ScreenPoint(-17.18, 6.19), new ScreenPoint(-12.49, 10.86),
                    new ScreenPoint(-1.94, 0.07), new ScreenPoint(-9.94, -7.95), new ScreenPoint(-7.95, -9.94)
                };
            }
        }


        /// <summary>
        /// Bracket-like outline lying right of x ≈ 0.95, with an outer edge at x 11.43 from y -9.82
        /// to 9.99 and an inner edge at x 8.18. An extension above the top edge spans from (-6.19,
        /// 6.29) to (4.92, 17.37). GetBcMarkerItem chooses it for a masked left ear that is not
        /// Responded.
        /// </summary>
        protected override ScreenPoint[] LeftBoneMaskedNr
        {
            get
            {
                return new[]
                {
                    new ScreenPoint(11.43, -9.82), new ScreenPoint(11.43, 9.99),
                    new ScreenPoint(2.92, 9.99), new ScreenPoint(0.37, 12.83),
                    new ScreenPoint(4.92, 17.37), new ScreenPoint(-6.17, 17.39),
                    new ScreenPoint(-6.19, 6.29), new ScreenPoint(-1.62, 10.85),
                    new ScreenPoint(0.95, 8.23), new ScreenPoint(0.95, 7.22),
                    new ScreenPoint(8.18, 7.17), new ScreenPoint(8.18, -7.1),
                    new ScreenPoint(0.96, -7.06), new ScreenPoint(0.96, -9.83)
                };
            }
        }


        /// <summary>
        /// Angled outline right of the origin with its point at (10.99, 0.01), plus the same kind
        /// of upward extension as LeftBoneMaskedNr, reaching y 17.31. It is used for an unmasked
        /// left bone marker that is not Responded.
        /// </summary>
        protected override ScreenPoint[] LeftBoneNr
        {
            get
            {
                return new[]
                {
                    new ScreenPoint(10.99, 0.01), new ScreenPoint(1.19, 12.65),
                    new ScreenPoint(5.84, 17.29), new ScreenPoint(-5.25, 17.31),
                    new ScreenPoint(-5.28, 6.22), new ScreenPoint(-0.84, 10.63),
                    new ScreenPoint(7.39, 0.01), new ScreenPoint(0.99, -8.24),
                    new ScreenPoint(3.24, -9.99)
                };
            }
        }

        /// <summary>
        /// Six points, all with x of 0 or more, running from (5.13, -9.29) round to (0.0, 9.29).
        /// </summary>
        protected override ScreenPoint[] RightAirMasked
        {
            get
            {
                return new[]
                {
                    new ScreenPoint(5.13, -9.29), new ScreenPoint(9.29, -5.13),
                    new ScreenPoint(9.29, 0.0), new ScreenPoint(9.29, 5.13),
                    new ScreenPoint(5.13, 9.29), new ScreenPoint(0.0, 9.29)
                };
            }
        }

        /// <summary>
        /// Counterpart of LeftNr: the right side gets the base class's LeftNr outline, read through
        /// base so the LeftNr override above is not involved.
        /// </summary>
        protected override ScreenPoint[] RightNr => base.LeftNr;

        /// <summary>
        /// Seven-point figure in the upper-right quadrant, running from (4.6, 6.35) out to (16.96,
        /// 17.14). The right air marker is a circle, so this list holds only the extra figure that
        /// GetAcMarkerItem attaches for a masked right ear that is not Responded.
        /// </summary>
        protected override ScreenPoint[] RightAirMaskedNr
        {
            get
            {
                return new[]
                {
                    new ScreenPoint(12.28, 10.72), new ScreenPoint(16.98, 6.04),
                    new ScreenPoint(16.96, 17.14), new ScreenPoint(5.86, 17.11),
                    new ScreenPoint(10.56, 12.44), new ScreenPoint(4.6, 6.35), new ScreenPoint(6.31, 4.57)
                };
            }
        }

        /// <summary>
        /// Same figure as RightAirMaskedNr with its inner points moved outward, for example (5.31,
        /// 6.94) instead of (4.6, 6.35). It goes with an unfilled circle when hasMask is false.
        /// </summary>
        protected override ScreenPoint[] RightAirNr
        {
            get
            {
                return new[]
                {
                    new ScreenPoint(12.46, 10.75), new ScreenPoint(17.16, 6.08),
                    new ScreenPoint(17.14, 17.17), new ScreenPoint(6.04, 17.15),
                    new ScreenPoint(10.74, 12.47), new ScreenPoint(5.31, 6.94), new ScreenPoint(7.02, 5.16)
                };
            }
        }

        /// <summary>
        /// Bracket-like outline left of x ≈ -1, with its outer edge at x -11.04 and its inner edge
        /// at x -8.24. An extension rises to y 17.4 between x -4.98 and 6.14, so this is the
        /// right-side counterpart of LeftBoneMaskedNr.
        /// </summary>
        protected override ScreenPoint[] RightBoneMaskedNr
        {
            get
            {
                return new[]
                {
                    new ScreenPoint(-1.03, -9.82), new ScreenPoint(-1.03, -7.05),
                    new ScreenPoint(-8.24, -7.09), new ScreenPoint(-8.24, 7.18),
                    new ScreenPoint(-1.0, 7.23), new ScreenPoint(-1.0, 8.24),
                    new ScreenPoint(1.57, 10.86), new ScreenPoint(6.14, 6.31),
                    new ScreenPoint(6.11, 17.4), new ScreenPoint(-4.98, 17.38),
                    new ScreenPoint(-0.43, 12.84), new ScreenPoint(-2.98, 10),
                    new ScreenPoint(-11.04, 10), new ScreenPoint(-11.04, -9.82)
                };
            }
        }


        /// <summary>
        /// Angled outline left of the origin with its point at (-11.01, 0.0), the counterpart of
        /// LeftBoneNr, with an extension reaching (5.24, 17.29).
        /// </summary>
        protected override ScreenPoint[] RightBoneNr
        {
            get
            {
                return new[]
                {
                    new ScreenPoint(-1.01, -8.25), new ScreenPoint(-7.4, 0.0),
                    new ScreenPoint(0.83, 10.62), new ScreenPoint(5.26, 6.2),
                    new ScreenPoint(5.24, 17.29), new ScreenPoint(-5.85, 17.27),
                    new ScreenPoint(-1.2, 12.64), new ScreenPoint(-11.01, 0.0),
                    new ScreenPoint(-3.26, -10.0)
                };
            }
        }

        /// <summary>
        /// Five points form a figure in the square x 10..20, y 9.93..19.93, and two more run in to
        /// (8.45, 9.93) and (10.0, 8.38). The same corner figure recurs, shifted slightly, in
        /// RightAidedNr, RightUclNr and RightMclNr, so changes here usually belong there too.
        /// </summary>
        protected override ScreenPoint[] RightSoundFieldNr
        {
            get
            {
                return new[]
                {
                    new ScreenPoint(15.78, 14.15), new ScreenPoint(20.0, 9.93),
                    new ScreenPoint(20.0, 19.93), new ScreenPoint(10.0, 19.93),
                    new ScreenPoint(14.22, 15.71), new ScreenPoint(8.45, 9.93), new ScreenPoint(10.0, 8.38)
                };
            }
        }

        /// <summary>
        /// Mirror of RightSoundFieldNr across the y axis with y values about 0.04 higher, for
        /// example (-15.78, 14.19) against (15.78, 14.15). Only the left-side, not-Responded branch
        /// of GetSoundFieldMarkerItem uses it.
        /// </summary>
        protected override ScreenPoint[] LeftSoundFieldNr
        {
            get
            {
                return new[]
                {
                    new ScreenPoint(-8.44, 9.97), new ScreenPoint(-14.22, 15.75),
                    new ScreenPoint(-10.0, 19.97), new ScreenPoint(-20.0, 19.97),
                    new ScreenPoint(-20.0, 9.97), new ScreenPoint(-15.78, 14.19),
                    new ScreenPoint(-10.0, 8.42)
                };
            }
        }

        /// <summary>
        /// Rectilinear outline within x ±7.72 and y ±9.84, built from twelve corners. It forms two
        /// vertical bars, each 2.6 wide, joined by a band between y -1.76 and 0.56.
        /// </summary>
        protected override ScreenPoint[] RightAided
        {
            get
            {
                return new[]
                {
                    new ScreenPoint(-5.12, -9.84), new ScreenPoint(-5.12, -1.76),
                    new ScreenPoint(5.12, -1.76), new ScreenPoint(5.12, -9.84),
                    new ScreenPoint(7.72, -9.84), new ScreenPoint(7.72, 9.84),
                    new ScreenPoint(5.12, 9.84), new ScreenPoint(5.12, 0.56),
                    new ScreenPoint(-5.12, 0.56), new ScreenPoint(-5.12, 9.84),
                    new ScreenPoint(-7.72, 9.84), new ScreenPoint(-7.72, -9.84)
                };
            }
        }

        /// <summary>
        /// The RightAided outline shifted about 0.28 to the right, with the corner figure from
        /// RightSoundFieldNr spliced into the right bar between (8.0, 6.52) and (8.0, 9.35). Keep
        /// the shared corners in step with RightAided when editing.
        /// </summary>
        protected override ScreenPoint[] RightAidedNr
        {
            get
            {
                return new[]
                {
                    new ScreenPoint(-4.83, -9.76), new ScreenPoint(-4.83, -1.68),
                    new ScreenPoint(5.4, -1.68), new ScreenPoint(5.4, -9.76),
                    new ScreenPoint(8.0, -9.76), new ScreenPoint(8.0, 6.52),
                    new ScreenPoint(15.92, 14.44), new ScreenPoint(20.27, 10.08),
                    new ScreenPoint(20.27, 20.08), new ScreenPoint(10.27, 20.08),
                    new ScreenPoint(14.5, 15.85), new ScreenPoint(8.0, 9.35),
                    new ScreenPoint(8.0, 9.92), new ScreenPoint(5.4, 9.92),
                    new ScreenPoint(5.4, 0.64), new ScreenPoint(-4.83, 0.64),
                    new ScreenPoint(-4.83, 9.92), new ScreenPoint(-7.44, 9.92),
                    new ScreenPoint(-7.44, -9.76)
                };
            }
        }

        /// <summary>
        /// Thirteen points within x ±9 and y ±9.84. They form two slanted strokes meeting under a
        /// top edge from (-1.38, 9.84) to (1.3, 9.84), with an inner apex near (-0.03, 7.68) shaped
        /// by short steps such as (-1.07, 4.46) and (1.03, 4.46).
        /// </summary>
        protected override ScreenPoint[] LeftAided
        {
            get
            {
                return new[]
                {
                    new ScreenPoint(-6.18, -9.84), new ScreenPoint(-1.07, 4.46),
                    new ScreenPoint(-0.66, 5.6), new ScreenPoint(-0.31, 6.68),
                    new ScreenPoint(-0.03, 7.68), new ScreenPoint(0.27, 6.61),
                    new ScreenPoint(0.62, 5.53), new ScreenPoint(1.03, 4.46),
                    new ScreenPoint(6.34, -9.84), new ScreenPoint(9.0, -9.84),
                    new ScreenPoint(1.3, 9.84), new ScreenPoint(-1.38, 9.84),
                    new ScreenPoint(-9.0, -9.84)
                };
            }
        }

        /// <summary>
        /// The LeftAided outline moved about 0.08 right and 0.03 down. After (-1.29, 9.81) it
        /// inserts an extension that runs out to the corner square x -19.87..-9.87, y 9.97..19.97
        /// and comes back in at (-3.98, 2.89).
        /// </summary>
        protected override ScreenPoint[] LeftAidedNr
        {
            get
            {
                return new[]
                {
                    new ScreenPoint(-6.1, -9.87), new ScreenPoint(-0.98, 4.43),
                    new ScreenPoint(-0.57, 5.57), new ScreenPoint(-0.23, 6.65),
                    new ScreenPoint(0.05, 7.65), new ScreenPoint(0.36, 6.58),
                    new ScreenPoint(0.71, 5.5), new ScreenPoint(1.11, 4.43),
                    new ScreenPoint(6.43, -9.87), new ScreenPoint(9.09, -9.87),
                    new ScreenPoint(1.38, 9.81), new ScreenPoint(-1.29, 9.81),
                    new ScreenPoint(-3.19, 4.93), new ScreenPoint(-14.05, 15.79),
                    new ScreenPoint(-9.87, 19.97), new ScreenPoint(-19.87, 19.97),
                    new ScreenPoint(-19.87, 9.97), new ScreenPoint(-15.46, 14.38),
                    new ScreenPoint(-3.98, 2.89), new ScreenPoint(-8.92, -9.87)
                };
            }
        }

        /// <summary>
        ///     Gets the left marker for UCL
        /// </summary>
        /// <value>
        ///     The left marker
        /// </value>
        protected override ScreenPoint[] LeftUclNr
        {
            // Two uprights, at x -7.32..-4.78 and 5.26..7.8, rise from y -9.67 and are joined by a
            // rounded top traced with closely spaced points. An extension leaves at (-5.75, 7.64),
            // reaches the corner square at x -19.76..-9.76, and returns at (-6.75, 5.81).
            get
            {
                return new[]
                {
                    new ScreenPoint(-4.78, -9.67), new ScreenPoint(-4.78, 1.43),
                    new ScreenPoint(-4.78, 3.1), new ScreenPoint(-4.63, 4.34),
                    new ScreenPoint(-4.32, 5.13), new ScreenPoint(-4.01, 5.92),
                    new ScreenPoint(-3.47, 6.53), new ScreenPoint(-2.72, 6.96),
                    new ScreenPoint(-1.96, 7.39), new ScreenPoint(-1.03, 7.6),
                    new ScreenPoint(0.06, 7.6), new ScreenPoint(1.93, 7.6),
                    new ScreenPoint(3.27, 7.18), new ScreenPoint(4.07, 6.33),
                    new ScreenPoint(4.86, 5.48), new ScreenPoint(5.26, 3.85),
                    new ScreenPoint(5.26, 1.43), new ScreenPoint(5.26, -9.67),
                    new ScreenPoint(7.8, -9.67), new ScreenPoint(7.8, 1.45),
                    new ScreenPoint(7.8, 3.38), new ScreenPoint(7.59, 4.91),
                    new ScreenPoint(7.15, 6.05), new ScreenPoint(6.71, 7.19),
                    new ScreenPoint(5.92, 8.12), new ScreenPoint(4.77, 8.84),
                    new ScreenPoint(3.64, 9.54), new ScreenPoint(2.14, 9.9),
                    new ScreenPoint(0.29, 9.9), new ScreenPoint(-1.52, 9.9),
                    new ScreenPoint(-2.99, 9.59), new ScreenPoint(-4.14, 8.97),
                    new ScreenPoint(-4.78, 8.62), new ScreenPoint(-5.31, 8.17),
                    new ScreenPoint(-5.75, 7.64), new ScreenPoint(-13.99, 15.88),
                    new ScreenPoint(-9.76, 20.11), new ScreenPoint(-19.76, 20.11),
                    new ScreenPoint(-19.76, 10.11), new ScreenPoint(-15.41, 14.47),
                    new ScreenPoint(-6.75, 5.81), new ScreenPoint(-7.13, 4.68),
                    new ScreenPoint(-7.32, 3.24), new ScreenPoint(-7.32, 1.45),
                    new ScreenPoint(-7.32, -9.67)
                };
            }
        }

        /// <summary>
        /// Built like LeftUclNr with slightly different coordinates. Here the corner extension
        /// leaves the right upright at (6.81, 5.69), reaches the square x 9.82..19.82, y 10..20,
        /// and rejoins at (5.82, 7.52).
        /// </summary>
        protected override ScreenPoint[] RightUclNr
        {
            get
            {
                return new[]
                {
                    new ScreenPoint(-5.2, -9.79), new ScreenPoint(-5.2, 1.31),
                    new ScreenPoint(-5.2, 3.73), new ScreenPoint(-4.8, 5.36),
                    new ScreenPoint(-4.0, 6.21), new ScreenPoint(-3.21, 7.06),
                    new ScreenPoint(-1.87, 7.48), new ScreenPoint(0.0, 7.48),
                    new ScreenPoint(1.1, 7.48), new ScreenPoint(2.02, 7.27),
                    new ScreenPoint(2.78, 6.84), new ScreenPoint(3.54, 6.41),
                    new ScreenPoint(4.07, 5.8), new ScreenPoint(4.38, 5.02),
                    new ScreenPoint(4.69, 4.22), new ScreenPoint(4.84, 2.99),
                    new ScreenPoint(4.84, 1.31), new ScreenPoint(4.84, -9.79),
                    new ScreenPoint(7.39, -9.79), new ScreenPoint(7.39, 1.33),
                    new ScreenPoint(7.39, 3.12), new ScreenPoint(7.19, 4.56),
                    new ScreenPoint(6.81, 5.69), new ScreenPoint(15.47, 14.35),
                    new ScreenPoint(19.82, 10.0), new ScreenPoint(19.82, 20.0),
                    new ScreenPoint(9.82, 20.0), new ScreenPoint(14.06, 15.76),
                    new ScreenPoint(5.82, 7.52), new ScreenPoint(5.38, 8.05),
                    new ScreenPoint(4.85, 8.5), new ScreenPoint(4.2, 8.85),
                    new ScreenPoint(3.06, 9.47), new ScreenPoint(1.58, 9.78),
                    new ScreenPoint(-0.22, 9.78), new ScreenPoint(-2.08, 9.78),
                    new ScreenPoint(-3.57, 9.43), new ScreenPoint(-4.71, 8.72),
                    new ScreenPoint(-5.85, 8.0), new ScreenPoint(-6.65, 7.07),
                    new ScreenPoint(-7.08, 5.93), new ScreenPoint(-7.52, 4.8),
                    new ScreenPoint(-7.74, 3.26), new ScreenPoint(-7.74, 1.33),
                    new ScreenPoint(-7.74, -9.79)
                };
            }
        }

        /// <summary>
        /// Outer uprights at x -9.42 and 9.36 enclose slanted strokes with an inner peak near
        /// (0.09, 7.03). An extension between (-8.37, 9.86) and (-9.42, 8.09) reaches the
        /// upper-left corner square out to (-20.03, 20.02).
        /// </summary>
        protected override ScreenPoint[] LeftMclNr
        {
            get
            {
                return new[]
                {
                    new ScreenPoint(-5.51, -9.82), new ScreenPoint(-0.84, 4.12),
                    new ScreenPoint(-0.42, 5.41), new ScreenPoint(-0.1, 6.39),
                    new ScreenPoint(0.09, 7.03), new ScreenPoint(0.32, 6.31),
                    new ScreenPoint(0.67, 5.26), new ScreenPoint(1.14, 3.87),
                    new ScreenPoint(5.86, -9.82), new ScreenPoint(9.36, -9.82),
                    new ScreenPoint(9.36, 9.86), new ScreenPoint(6.85, 9.86),
                    new ScreenPoint(6.85, -6.61), new ScreenPoint(1.13, 9.86),
                    new ScreenPoint(-1.22, 9.86), new ScreenPoint(-6.91, -6.89),
                    new ScreenPoint(-6.91, 9.86), new ScreenPoint(-8.37, 9.86),
                    new ScreenPoint(-14.28, 15.77), new ScreenPoint(-10.03, 20.02),
                    new ScreenPoint(-20.03, 20.02), new ScreenPoint(-20.03, 10.02),
                    new ScreenPoint(-15.69, 14.36), new ScreenPoint(-9.42, 8.09), new ScreenPoint(-9.42, -9.82)
                };
            }
        }

        /// <summary>
        /// Nearly a mirror of LeftMclNr across the y axis. The corner extension sits on the right
        /// upright between (9.42, 8.05) and (8.37, 9.82) and reaches (20.03, 19.98).
        /// </summary>
        protected override ScreenPoint[] RightMclNr
        {
            get
            {
                return new[]
                {
                    new ScreenPoint(-5.86, -9.86), new ScreenPoint(-1.14, 3.83),
                    new ScreenPoint(-0.67, 5.22), new ScreenPoint(-0.32, 6.27),
                    new ScreenPoint(-0.09, 6.99), new ScreenPoint(0.1, 6.34),
                    new ScreenPoint(0.41, 5.37), new ScreenPoint(0.84, 4.08),
                    new ScreenPoint(5.5, -9.86), new ScreenPoint(9.42, -9.86),
                    new ScreenPoint(9.42, 8.05), new ScreenPoint(15.69, 14.32),
                    new ScreenPoint(20.03, 9.98), new ScreenPoint(20.03, 19.98),
                    new ScreenPoint(10.03, 19.98), new ScreenPoint(14.28, 15.73),
                    new ScreenPoint(8.37, 9.82), new ScreenPoint(6.91, 9.82),
                    new ScreenPoint(6.91, -6.94), new ScreenPoint(1.22, 9.82),
                    new ScreenPoint(-1.13, 9.82), new ScreenPoint(-6.85, -6.65),
                    new ScreenPoint(-6.85, 9.82), new ScreenPoint(-9.36, 9.82), new ScreenPoint(-9.36, -9.86)
                };
            }
        }

        /// <summary>
        /// Outer box x ±10, y ±9.96, with a peaked extension above the top edge rising to (0.0,
        /// 22.54). An inner square at ±7.2 is traced in the same list: the path leaves the left
        /// edge at (-10.0, -7.14), goes round the inner square, and comes back through (-7.2,
        /// -7.14) and (-10.0, -7.14). It then finishes down the left edge to (-10.0, -9.96). The
        /// repeated pair marks the cut that joins both outlines into one point list.
        /// </summary>
        protected override ScreenPoint[] BinauralSoundFieldNr
        {
            get
            {
                return new[]
                {
                    new ScreenPoint(10.0, -9.96), new ScreenPoint(10.0, 9.96),
                    new ScreenPoint(1.06, 9.96), new ScreenPoint(1.11, 15.41),
                    new ScreenPoint(7.13, 15.41), new ScreenPoint(0.0, 22.54),
                    new ScreenPoint(-7.13, 15.42), new ScreenPoint(-1.11, 15.42),
                    new ScreenPoint(-1.17, 9.96), new ScreenPoint(-10.0, 9.96),
                    new ScreenPoint(-10.0, -7.14), new ScreenPoint(-7.2, -7.14),
                    new ScreenPoint(-7.2, 7.16), new ScreenPoint(7.2, 7.16),
                    new ScreenPoint(7.2, -7.16), new ScreenPoint(-7.2, -7.16),
                    new ScreenPoint(-7.2, -7.14), new ScreenPoint(-10.0, -7.14),
                    new ScreenPoint(-10.0, -8.56), new ScreenPoint(-10.0, -9.96)
                };
            }
        }

        /// <summary>
        /// (9.99, 8.65), (-9.99, 8.65) and (0.0, -8.66) are the corners of a triangle with sides of
        /// about 20, and (0.0, -3.06) with (±5.15, 5.86) outline an inner triangle. The path starts
        /// at (5.0, 0.0), the midpoint of the right side. It reaches the inner triangle through a
        /// cut along y ≈ 2.13 and ends at (0.0, -8.66).
        /// </summary>
        protected override ScreenPoint[] BinauralAided
        {
            get
            {
                return new[]
                {
                    new ScreenPoint(5.0, 0.0), new ScreenPoint(9.99, 8.65),
                    new ScreenPoint(-9.99, 8.65), new ScreenPoint(-6.23, 2.13),
                    new ScreenPoint(-3.0, 2.13), new ScreenPoint(-5.15, 5.86),
                    new ScreenPoint(0.0, 5.86), new ScreenPoint(5.15, 5.86),
                    new ScreenPoint(2.58, 1.4), new ScreenPoint(0.0, -3.06),
                    new ScreenPoint(-2.58, 1.4), new ScreenPoint(-2.99, 2.12),
                    new ScreenPoint(-6.22, 2.12), new ScreenPoint(-5.0, 0.0),
                    new ScreenPoint(0.0, -8.66)
                };
            }
        }

        /// <summary>
        /// The BinauralAided path with a peaked extension spliced into the top edge between (1.06,
        /// 8.66) and (-1.18, 8.66), rising to (0.0, 21.33). The peak has the same 7.13 rise above
        /// its base as the one in BinauralSoundFieldNr.
        /// </summary>
        protected override ScreenPoint[] BinauralAidedNr
        {
            get
            {
                return new[]
                {
                    new ScreenPoint(5.0, 0.0), new ScreenPoint(10.0, 8.66),
                    new ScreenPoint(1.06, 8.66), new ScreenPoint(1.11, 14.2),
                    new ScreenPoint(7.13, 14.2), new ScreenPoint(0.0, 21.33),
                    new ScreenPoint(-7.13, 14.2), new ScreenPoint(-1.11, 14.2),
                    new ScreenPoint(-1.18, 8.66), new ScreenPoint(-7.58, 8.66),
                    new ScreenPoint(-10.0, 8.66), new ScreenPoint(-6.23, 2.13),
                    new ScreenPoint(-3.0, 2.13), new ScreenPoint(-5.15, 5.86),
                    new ScreenPoint(0.0, 5.86), new ScreenPoint(5.15, 5.86),
                    new ScreenPoint(2.58, 1.4), new ScreenPoint(0.0, -3.06),
                    new ScreenPoint(-2.58, 1.4), new ScreenPoint(-2.99, 2.12),
                    new ScreenPoint(-6.22, 2.12), new ScreenPoint(-5.0, 0.0),
                    new ScreenPoint(0.0, -8.66)
                };
            }
        }

        #endregion

        #region IAudiometryMarkerProvider Members

        #region Properties

        /// <summary>
        ///     Gets the audiogram symbol set.
        /// </summary>
        public AudiogramSymbolSetEnum AudiogramSymbolSet => AudiogramSymbolSetEnum.Australia;

        #endregion

        #region Marker methods

        /// <summary>
        ///     Gets the marker item.
        /// </summary>
        /// <param name="earSide">The ear side <see cref="EarSide" />.</param>
        /// <param name="conductionType">The conduction type <see cref="ConductionTypes" />.</param>
        /// <param name="conditionEnum">Enum for defining display condition.</param>
        /// <param name="subMeasurementTypes">Measurement type <see cref="SubMeasurementTypesEnum"/>.</param>
        /// <param name="status">The status <see cref="ToneAudiometryStatus"/>.</param>
        /// <param name="hasMask">The has mask flag.</param>
        /// <returns>
        ///     MarkerItem <see cref="MarkerItem" />.
        /// </returns>
        public MarkerItem GetMarkerItem(EarSide earSide, ConductionTypes conductionType, ConditionEnum conditionEnum,
            SubMeasurementTypesEnum subMeasurementTypes, ToneAudiometryStatus status, bool hasMask)
        {
            // Every argument goes unchanged to the inherited GetDefaultMarkerItem; this method
            // adds no choices of its own.
            return GetDefaultMarkerItem(earSide, conductionType, conditionEnum, subMeasurementTypes, status, hasMask);
        }

        #region Individual Marker getters

        /// <summary>
        ///     Gets the air conduction marker.
        /// </summary>
        /// <param name="earSide">Ear side <see cref="EarSide" />.</param>
        /// <param name="status">The status <see cref="ToneAudiometryStatus"/>.</param>
        /// <param name="hasMask">if set to <c>true</c> masked.</param>
        /// <returns>The marker item</returns>
        protected override MarkerItem GetAcMarkerItem(EarSide earSide, ToneAudiometryStatus status, bool hasMask)
        {
            // Each handled ear side sets Shape and ScreenPoints on the marker taken from
            // NewEmptyMarker. A side not handled below, or a masked EarSide.None, returns that
            // marker as it came.
            var marker = NewEmptyMarker;

            switch (earSide)
            {
                case EarSide.Left:
                    marker.Shape = MarkerType.Custom;
                    // The nested ternary tests status first, then mask. For example, Left with a
                    // status other than Responded and hasMask true gives LeftAirMaskedNr, while
                    // Left, Responded and hasMask false gives the inherited LeftAir.
                    marker.ScreenPoints = status == ToneAudiometryStatus.Responded ?
                        hasMask ? LeftAirMasked : LeftAir :
                        hasMask ? LeftAirMaskedNr : LeftAirNr;
                    break;
                case EarSide.Right:
                    // Right air uses the built-in circle, so masking shows through IsFilled rather
                    // than through a separate outline.
                    marker.Shape = MarkerType.Circle;
                    marker.IsFilled = hasMask;
                    // A Responded right marker gets an empty array, leaving the plain circle. Any
                    // other status attaches an Nr figure; for example, hasMask false gives
                    // RightAirNr on an unfilled circle.
                    marker.ScreenPoints = status == ToneAudiometryStatus.Responded ?
                        new ScreenPoint[0] :
                        hasMask ? RightAirMaskedNr : RightAirNr;
                    break;
                case EarSide.None:
                    // There is no masked binaural outline here, so a masked None request breaks
                    // out early and returns the marker exactly as NewEmptyMarker supplied it.
                    if (hasMask) break;
                    marker.Shape = MarkerType.Custom;
                    // BinauralAir and BinauralAirNr are not overridden in this class and come from
                    // MarkerProviderBase.
                    marker.ScreenPoints = status == ToneAudiometryStatus.Responded ? BinauralAir : BinauralAirNr;
                    break;
            }

            return marker;
        }

        /// <summary>
        ///     Gets the bone conduction marker.
        /// </summary>
        /// <param name="earSide">Ear side <see cref="EarSide" />.</param>
        /// <param name="status">The status <see cref="ToneAudiometryStatus"/>.</param>
        /// <param name="hasMask">if set to <c>true</c> masked.</param>
        /// <returns>The marker item</returns>
        protected override MarkerItem GetBcMarkerItem(EarSide earSide, ToneAudiometryStatus status, bool hasMask)
        {
            // Bone conduction handles only Left and Right. EarSide.None and any other value fall
            // out of the switch and return the NewEmptyMarker result unchanged.
            var marker = NewEmptyMarker;

            switch (earSide)
            {
                case EarSide.Left:
                    marker.Shape = MarkerType.Custom;
                    // Responded picks the inherited LeftBone or LeftBoneMasked. Any other status
                    // picks the overrides above: LeftBoneMaskedNr when masked and LeftBoneNr
                    // otherwise.
                    marker.ScreenPoints = status == ToneAudiometryStatus.Responded ?
                        (hasMask ? LeftBoneMasked : LeftBone) :
                        (hasMask ? LeftBoneMaskedNr : LeftBoneNr);
                    break;
                case EarSide.Right:
                    marker.Shape = MarkerType.Custom;
                    // Same choice for the right side: the Responded outlines RightBone and
                    // RightBoneMasked are inherited, and the Nr ones are defined in this class.
                    marker.ScreenPoints = status == ToneAudiometryStatus.Responded ?
                        (hasMask ? RightBoneMasked : RightBone) :
                        (hasMask ? RightBoneMaskedNr : RightBoneNr);
                    break;
            }

            return marker;
        }

        /// <summary>
        ///     Gets the sound field marker.
        /// </summary>
        /// <param name="earSide">Ear side <see cref="EarSide" />.</param>
        /// <param name="status">The status <see cref="ToneAudiometryStatus"/>.</param>
        /// <returns>The marker item</returns>
        protected override MarkerItem GetSoundFieldMarkerItem(EarSide earSide, ToneAudiometryStatus status)
        {
            // Sound field markers take no mask flag. Each handled side uses the built-in square
            // and differs only in the points attached when the status is not Responded.
            var marker = NewEmptyMarker;

            switch (earSide)
            {
                case EarSide.Left:
                    marker.Shape = MarkerType.Square;
                    // A Responded left marker gets an empty point array, leaving the plain square;
                    // any other status attaches LeftSoundFieldNr.
                    marker.ScreenPoints = status == ToneAudiometryStatus.Responded ?
                        new ScreenPoint[0] :
                        LeftSoundFieldNr;
                    break;
                case EarSide.Right:
                    marker.Shape = MarkerType.Square;
                    marker.ScreenPoints = status == ToneAudiometryStatus.Responded ?
                        new ScreenPoint[0] :
                        RightSoundFieldNr;
                    break;
                case EarSide.None:
                    marker.Shape = MarkerType.Square;
                    // Unlike GetBcMarkerItem, this method handles EarSide.None and attaches
                    // BinauralSoundFieldNr when the status is not Responded.
                    marker.ScreenPoints = status == ToneAudiometryStatus.Responded ?
                        new ScreenPoint[0] :
                        BinauralSoundFieldNr;
                    break;
            }

            // An EarSide value outside the three cases above returns the untouched NewEmptyMarker
            // result.
            return marker;
        }


        #endregion

        #endregion

        #endregion
    }
}
