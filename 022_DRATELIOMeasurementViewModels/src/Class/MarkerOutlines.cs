/*
 * Maps an audiogram point's ear, conduction type, response status, masking flag and regional
 * symbol set to a MarkerItem. It does the same for the OAE symbols and for the small legend
 * arrows. Each private static property builds a polygon as an array of OxyPlot ScreenPoints around
 * the origin, where x grows to the right and y grows downward, as in OxyPlot screen coordinates. A
 * symbol's body spans roughly ±10, and arrowheads reach out to about ±17 or further. The public
 * methods only choose among these arrays and set Shape and IsFilled; nothing is cached and no
 * state is shared, so calls may come in any order.
 */
using DRATELIO.Common.TestData.Enums;
using DRATELIO.MeasurementViewModels.Oae;
using OxyPlot;
using System;

namespace DRATELIO.MeasurementViewModels.Class
{
    /// <summary>
    /// Holds no instance state; every member is static, so the class is reached only through its
    /// three factory methods and the public OaeNoiseFloor outline.
    /// </summary>
    public class MarkerOutlines
    {
        #region Marker item outlines
        /// <summary>
        /// Twelve-point X made of two crossing bars about 2.8 units wide, with arm ends at (±8,
        /// ±10) and (±10, ±8). GetMarkerItem uses it for unmasked left-air responses in every
        /// symbol set, and GetOaeMarkerItem uses it for the left emission symbol.
        /// </summary>
        private static ScreenPoint[] LeftAir
        {
            get
            {
                // The initializer runs on every get, so each caller receives a new array and can
                // change it without touching any other marker; the same holds for every outline
                // property in this class.
                ScreenPoint[] sp =
                    {
                        new ScreenPoint(0.0d, -1.990d),
                        new ScreenPoint(8.0, -10.0),
                        new ScreenPoint(10.0, -8.0),
                        new ScreenPoint(2.0, 0.0),
                        new ScreenPoint(10.0, 8.0),
                        new ScreenPoint(8.0, 10.0),
                        new ScreenPoint(0.0, 2.0),
                        new ScreenPoint(-8.0, 10.0),
                        new ScreenPoint(-10.0, 8.0),
                        new ScreenPoint(-1.99, 0.0),
                        new ScreenPoint(-10.0, -8.0),
                        new ScreenPoint(-8.0, -10.0)
                    };
                return sp;
            }
        }

        /// <summary>
        /// Two triangles meeting at the origin: one with its base along y ≈ 9.96 and one with its
        /// base along y = -10. The four vertices within 0.15 units of (0, 0) form the pinch where
        /// they join. Used for masked left-air responses in the Australia set.
        /// </summary>
        private static ScreenPoint[] LeftAirMaskedAustralia
        {
            get
            {
                ScreenPoint[] sp =
                {
                    new ScreenPoint(0.03, -0.03),
                    new ScreenPoint(0.11, 0.05),
                    new ScreenPoint(10.01, 9.96),
                    new ScreenPoint(-10d, 9.96),
                    new ScreenPoint(0.01, -0.03),
                    new ScreenPoint(-0.09, -0.13),
                    new ScreenPoint(-10d, -10d),
                    new ScreenPoint(10.01, -10.01)
                };
                return sp;
            }
        }

        /// <summary>
        /// Holds exactly the same points as LeftAirMaskedAustralia, so masked left-air responses
        /// get the same outline in the Hong Kong and Australia sets.
        /// </summary>
        private static ScreenPoint[] LeftAirMaskedHongkong
        {
            get
            {
                ScreenPoint[] sp =
                {
                    new ScreenPoint(0.03, -0.03),
                    new ScreenPoint(0.11, 0.05),
                    new ScreenPoint(10.01, 9.96),
                    new ScreenPoint(-10d, 9.96),
                    new ScreenPoint(0.01, -0.03),
                    new ScreenPoint(-0.09, -0.13),
                    new ScreenPoint(-10d, -10d),
                    new ScreenPoint(10.01, -10.01)
                };
                return sp;
            }
        }

        private static ScreenPoint[] LeftAirMasked
        {
            get
            {
                ScreenPoint[] sp =
                    {
                        new ScreenPoint(10.0, -9.96),
                        new ScreenPoint(10.0, 9.96),
                        new ScreenPoint(-10.0, 9.96),
                        new ScreenPoint(-10.0, -8.56),
                        new ScreenPoint(-10.0, -9.96)
                    };
                return sp;
            }
        }

        /// <summary>
        /// The Australia masked double triangle with its lower-left base corner replaced by an
        /// arrowhead, tip near (-15.6, 17.3), below and to the left of the point on screen. The
        /// shaft runs from the central pinch out to the head.
        /// </summary>
        private static ScreenPoint[] LeftAirMaskedNrAustralia
        {
            get
            {
                ScreenPoint[] sp =
                {
                    new ScreenPoint(0.04, -0.02),
                    new ScreenPoint(0.12, 0.06),
                    new ScreenPoint(10.02,9.96),
                    new ScreenPoint(-6.53,9.96),
                    new ScreenPoint(-9.21,12.63),
                    new ScreenPoint(-4.51,17.31),
                    new ScreenPoint(-15.61,17.33),
                    new ScreenPoint(-15.63,6.24),
                    new ScreenPoint(-10.95,10.89),
                    new ScreenPoint(-0.08,-0.12),
                    new ScreenPoint(-10d, -9.99),
                    new ScreenPoint(10.02,-10d)
                };
                return sp;
            }
        }

        /// <summary>
        /// The same double-triangle body, listed from a different starting vertex, with the
        /// arrowhead tip near (15.6, 17.3), down and to the right. Hong Kong's masked left-air
        /// arrow therefore points the opposite way from Australia's.
        /// </summary>
        private static ScreenPoint[] LeftAirMaskedNrHongkong
        {
            get
            {
                ScreenPoint[] sp =
                {
                    new ScreenPoint(10.01,-9.99),
                    new ScreenPoint(0.09,-0.12),
                    new ScreenPoint(0d, -0.02),
                    new ScreenPoint(10.97,10.89),
                    new ScreenPoint(15.64,6.24),
                    new ScreenPoint(15.62,17.33),
                    new ScreenPoint(4.53,17.31),
                    new ScreenPoint(9.22,12.64),
                    new ScreenPoint(6.54,9.97),
                    new ScreenPoint(-10d, 9.97),
                    new ScreenPoint(-0.1,0.06),
                    new ScreenPoint(-0.02, -0.02),
                    new ScreenPoint(-10d, -10d)
                };
                return sp;
            }
        }

        /// <summary>
        /// Point-for-point copy of LeftAir, so in the UK set masking does not change the left-air
        /// response outline.
        /// </summary>
        private static ScreenPoint[] LeftAirMaskedUk
        {
            get
            {
                ScreenPoint[] sp =
                {
                    new ScreenPoint(0.0, -1.990d),
                    new ScreenPoint(8.0, -10.0),
                    new ScreenPoint(10.0, -8.0),
                    new ScreenPoint(2.0, 0.0),
                    new ScreenPoint(10.0, 8.0),
                    new ScreenPoint(8.0, 10.0),
                    new ScreenPoint(0.0, 2.0),
                    new ScreenPoint(-8.0, 10.0),
                    new ScreenPoint(-10.0, 8.0),
                    new ScreenPoint(-1.99, 0.0),
                    new ScreenPoint(-10.0, -8.0),
                    new ScreenPoint(-8.0, -10.0)
                };
                return sp;
            }
        }

        /// <summary>
        /// The LeftAir X shifted by about 0.05 units, with its lower-left arm, (-8, 10) and (-10,
        /// 8), replaced by an arrowhead whose tip is near (-17.2, 17.3). Used for unmasked left-air
        /// points in the Australia set when the status is neither Response nor NoResponse.
        /// </summary>
        private static ScreenPoint[] LeftAirNrAustralia
        {
            get
            {
                ScreenPoint[] sp =
                {
                    new ScreenPoint(0.05,-1.93),
                    new ScreenPoint(8.07,-9.94),
                    new ScreenPoint(10.06, -7.95),
                    new ScreenPoint(2.05, 0.07),
                    new ScreenPoint(10.06, 8.07),
                    new ScreenPoint(8.07, 10.06),
                    new ScreenPoint(0.05, 2.06),
                    new ScreenPoint(-10.49,12.85),
                    new ScreenPoint(-6.06,17.26),
                    new ScreenPoint(-17.15,17.28),
                    new ScreenPoint(-17.18,6.19),
                    new ScreenPoint(-12.49,10.86),
                    new ScreenPoint(-1.94,0.07),
                    new ScreenPoint(-9.94, -7.95),
                    new ScreenPoint(-7.95, -9.94)
                };
                return sp;
            }
        }

        /// <summary>
        /// The X with its lower-right arm extended into an arrowhead whose tip is near (17.3,
        /// 17.3). The default, Hong Kong and UK sets all use it for unmasked left-air points whose
        /// status is neither Response nor NoResponse.
        /// </summary>
        private static ScreenPoint[] LeftAirNr
        {
            get
            {
                ScreenPoint[] sp =
                {
                    new ScreenPoint(10.04, -7.99),
                    new ScreenPoint(2.04, 0.03),
                    new ScreenPoint(12.59, 10.82),
                    new ScreenPoint(17.28, 6.15),
                    new ScreenPoint(17.25, 17.25),
                    new ScreenPoint(6.16, 17.22),
                    new ScreenPoint(10.59, 12.81),
                    new ScreenPoint(0.05, 2.02),
                    new ScreenPoint(-7.97, 10.02),
                    new ScreenPoint(-9.96, 8.03),
                    new ScreenPoint(-1.95, 0.03),
                    new ScreenPoint(-9.96, -7.99),
                    new ScreenPoint(-7.97, -9.98),
                    new ScreenPoint(0.05, -1.97),
                    new ScreenPoint(8.05, -9.98)
                };
                return sp;
            }
        }

        /// <summary>
        /// Only an arrowhead with a short shaft, running from about (8.3, 10.0) and (10.0, 8.2) out
        /// to a tip near (17.3, 17.2); it has no body. In the default set, GetMarkerItem pairs it
        /// with MarkerType.Square for masked left-air points that did not get a Response status.
        /// </summary>
        private static ScreenPoint[] LeftAirMaskedNr
        {
            get
            {
                ScreenPoint[] sp =
                {
                    new ScreenPoint(17.26,17.22),
                    new ScreenPoint(6.17,17.20),
                    new ScreenPoint(10.86,12.52),
                    new ScreenPoint(8.30,10.03),
                    new ScreenPoint(10.01, 8.24),
                    new ScreenPoint(12.59,10.8),
                    new ScreenPoint(17.28,6.13)
                };
                return sp;
            }
        }

        /// <summary>
        /// Matches LeftAirNr to within about 0.02 units at every vertex, so UK masked and unmasked
        /// left-air Nr points get the same arrowed X.
        /// </summary>
        private static ScreenPoint[] LeftAirMaskedNrUk
        {
            get
            {
                ScreenPoint[] sp =
                {
                    new ScreenPoint(10.03, -8.0),
                    new ScreenPoint(2.03, 0.02),
                    new ScreenPoint(12.58,10.81),
                    new ScreenPoint(17.26,6.14),
                    new ScreenPoint(17.24,17.24),
                    new ScreenPoint(6.15,17.21),
                    new ScreenPoint(10.58,12.8),
                    new ScreenPoint(0.03,2.01),
                    new ScreenPoint(-7.98, 10.01),
                    new ScreenPoint(-9.97, 8.02),
                    new ScreenPoint(-1.97, 0.02),
                    new ScreenPoint(-9.97, -8.0),
                    new ScreenPoint(-7.98, -9.99),
                    new ScreenPoint(0.03, -1.98),
                    new ScreenPoint(8.03, -9.99)
                };
                return sp;
            }
        }

        private static ScreenPoint[] RightAir
        {
            get
            {
                ScreenPoint[] sp =
                    {
                        new ScreenPoint(5.51, -10.0),
                        new ScreenPoint(10.0, -5.51),
                        new ScreenPoint(10.0, 0.0),
                        new ScreenPoint(10.0, 5.51),
                        new ScreenPoint(5.51, 10.0),
                        new ScreenPoint(0.0, 10.0),
                        new ScreenPoint(-5.51, 10.0),
                        new ScreenPoint(-10.0, 5.51),
                        new ScreenPoint(-10.0, 0.0),
                        new ScreenPoint(-10.0, -5.51),
                        new ScreenPoint(-5.51, -10.0),
                        new ScreenPoint(0.0, -10.0)
                    };
                return sp;
            }
        }

        private static ScreenPoint[] RightAirMaskedUk
        {
            get
            {
                ScreenPoint[] sp =
                    {
                        new ScreenPoint(5.51, -10.0),
                        new ScreenPoint(10.0, -5.51),
                        new ScreenPoint(10.0, 0.0),
                        new ScreenPoint(10.0, 5.51),
                        new ScreenPoint(5.51, 10.0),
                        new ScreenPoint(0.0, 10.0),
                        new ScreenPoint(-5.51, 10.0),
                        new ScreenPoint(-10.0, 5.51),
                        new ScreenPoint(-10.0, 0.0),
                        new ScreenPoint(-10.0, -5.51),
                        new ScreenPoint(-5.51, -10.0),
                        new ScreenPoint(0.0, -10.0)
                    };
                return sp;
            }
        }

        private static ScreenPoint[] RightAirMaskedAustralia
        {
            get
            {
                ScreenPoint[] sp =
                {
                    new ScreenPoint(5.13, -9.29),
                    new ScreenPoint(9.29, -5.13),
                    new ScreenPoint(9.29, 0.0),
                    new ScreenPoint(9.29, 5.13),
                    new ScreenPoint(5.13, 9.29),
                    new ScreenPoint(0.0, 9.29)
                };
                return sp;
            }
        }
        private static ScreenPoint[] RightAirMaskedHongkong
        {
            get
            {
                ScreenPoint[] sp =
                {
                    new ScreenPoint(5.13, -9.29),
                    new ScreenPoint(9.29, -5.13),
                    new ScreenPoint(9.29, 0.0),
                    new ScreenPoint(9.29, 5.13),
                    new ScreenPoint(5.13, 9.29),
                    new ScreenPoint(0.0, 9.29)
                };
                return sp;
            }
        }
        private static ScreenPoint[] RightAirMasked
        {
            get
            {
                ScreenPoint[] sp =
                    {
                        new ScreenPoint(5.0, 0.0),
                        new ScreenPoint(10.0, 8.66),
                        new ScreenPoint(0.0, 8.66),
                        new ScreenPoint(-7.58, 8.66),
                        new ScreenPoint(-10.0, 8.66),
                        new ScreenPoint(-5.0, 0.0),
                        new ScreenPoint(0.0, -8.66)
                    };
                return sp;
            }
        }

        /// <summary>
        /// A detached arrowhead whose shaft starts near (-8.0, 6.1) and (-6.3, 7.9) and whose tip
        /// is near (-17.2, 17.1), down and to the left. GetMarkerItem pairs every right-air outline
        /// with a built-in Shape: Circle, or Triangle for masked default-set points.
        /// </summary>
        private static ScreenPoint[] RightAirMaskedNr
        {
            get
            {
                ScreenPoint[] sp =
                {
                    new ScreenPoint(-12.55, 10.71),
                    new ScreenPoint(-8.04, 6.12),
                    new ScreenPoint(-6.33, 7.9),
                    new ScreenPoint(-10.82, 12.44),
                    new ScreenPoint(-6.13, 17.11),
                    new ScreenPoint(-17.22, 17.13),
                    new ScreenPoint(-17.24, 6.04)
                };
                return sp;
            }
        }

        /// <summary>
        /// Mirror image of the Hong Kong and UK masked arrows, pointing to about (17.0, 17.1), down
        /// and to the right. Its shaft starts closer in, near (4.6, 6.4) and (6.3, 4.6).
        /// </summary>
        private static ScreenPoint[] RightAirMaskedNrAustralia
        {
            get
            {
                ScreenPoint[] sp =
                {
                    new ScreenPoint(12.28,10.72),
                    new ScreenPoint(16.98,6.04),
                    new ScreenPoint(16.96,17.14),
                    new ScreenPoint(5.86,17.11),
                    new ScreenPoint(10.56,12.44),
                    new ScreenPoint(4.60,6.35),
                    new ScreenPoint(6.31,4.57)
                };
                return sp;
            }
        }

        /// <summary>
        /// Arrow toward about (-17.1, 17.2), listed from the shaft end. RightAirMaskedNrUk below
        /// differs from it by less than 0.15 units at each vertex.
        /// </summary>
        private static ScreenPoint[] RightAirMaskedNrHongkong
        {
            get
            {
                ScreenPoint[] sp =
                {
                    new ScreenPoint(-4.65,6.32),
                    new ScreenPoint(-10.64,12.48),
                    new ScreenPoint(-5.94,17.15),
                    new ScreenPoint(-17.04,17.17),
                    new ScreenPoint(-17.06,6.08),
                    new ScreenPoint(-12.36,10.75),
                    new ScreenPoint(-6.35,4.54)
                };
                return sp;
            }
        }
        /// <summary>
        /// Used only for masked right-air Nr points in the UK set; unmasked UK points take
        /// RightAirNr instead.
        /// </summary>
        private static ScreenPoint[] RightAirMaskedNrUk
        {
            get
            {
                ScreenPoint[] sp =
                {
                    new ScreenPoint(-4.67,6.34),
                    new ScreenPoint(-10.77,12.52),
                    new ScreenPoint(-6.08,17.19),
                    new ScreenPoint(-17.18,17.22),
                    new ScreenPoint(-17.2,6.12),
                    new ScreenPoint(-12.5,10.8),
                    new ScreenPoint(-6.38, 4.56)
                };
                return sp;
            }
        }
        /// <summary>
        /// Arrow toward about (17.2, 17.2), down and to the right, for unmasked right-air Nr points
        /// in the Australia set. Australia reverses both ears' arrow directions compared with the
        /// default outlines, where left arrows point toward positive x and right arrows toward
        /// negative x.
        /// </summary>
        private static ScreenPoint[] RightAirNrAustralia
        {
            get
            {
                ScreenPoint[] sp =
                {
                    new ScreenPoint(12.46, 10.75),
                    new ScreenPoint(17.16,6.08),
                    new ScreenPoint(17.14,17.17),
                    new ScreenPoint(6.04,17.15),
                    new ScreenPoint(10.74,12.47),
                    new ScreenPoint(5.31,6.94),
                    new ScreenPoint(7.02,5.16)
                };
                return sp;
            }
        }

        /// <summary>
        /// Arrow toward about (-17.2, 17.2), down and to the left, with the shaft starting near
        /// (-4.9, 6.5) and (-6.6, 4.7). The default, Hong Kong and UK sets share it for unmasked
        /// right-air Nr points.
        /// </summary>
        private static ScreenPoint[] RightAirNr
        {
            get
            {
                ScreenPoint[] sp =
                {
                    new ScreenPoint(-4.86, 6.47),
                    new ScreenPoint(-10.75, 12.48),
                    new ScreenPoint(-6.05, 17.16),
                    new ScreenPoint(-17.15, 17.18),
                    new ScreenPoint(-17.17, 6.09),
                    new ScreenPoint(-12.47, 10.76),
                    new ScreenPoint(-6.57, 4.69)
                };
                return sp;
            }
        }

        /// <summary>
        /// A '&lt;' chevron lying entirely left of the point, between x = -11 and x = -1. Its outer
        /// apex is at (-11, 0.01), its inner apex at (-7.4, 0.01), and each end is about 2.85 units
        /// thick. Used for unmasked right-bone responses in the Australia, default and Hong Kong
        /// sets.
        /// </summary>
        private static ScreenPoint[] RightBone
        {
            get
            {
                ScreenPoint[] sp =
                    {
                        new ScreenPoint(-1.0, -8.24),
                        new ScreenPoint(-7.40, 0.01),
                        new ScreenPoint(-1.0, 8.270),
                        new ScreenPoint(-3.250, 10.010),
                        new ScreenPoint(-11.0, 0.01),
                        new ScreenPoint(-3.25, -9.990)
                    };
                return sp;
            }
        }

        /// <summary>
        /// The '[' bracket of RightBoneMasked with an arrow leaving its lower-right end. The arrow
        /// crosses to the right of the point, with its tip near (6.1, 17.4), down and to the right.
        /// </summary>
        private static ScreenPoint[] RightBoneMaskedNrAustralia
        {
            get
            {
                ScreenPoint[] sp =
                    {
                        new ScreenPoint(-1.03, -9.82),
                        new ScreenPoint(-1.03, -7.05),
                        new ScreenPoint(-8.24, -7.09),
                        new ScreenPoint(-8.24, 7.18),
                        new ScreenPoint(-1.00, 7.23),
                        new ScreenPoint(-1.00, 8.24),
                        new ScreenPoint(1.57, 10.86),
                        new ScreenPoint(6.14, 6.31),
                        new ScreenPoint(6.11, 17.40),
                        new ScreenPoint(-4.98, 17.38),
                        new ScreenPoint(-0.43, 12.84),
                        new ScreenPoint(-2.98, 10.00),
                        new ScreenPoint(-11.04, 10.00),
                        new ScreenPoint(-11.04, -9.82)
                    };
                return sp;
            }
        }

        /// <summary>
        /// A '[' bracket between x = -11 and x = -1, 20 units tall, with arms 10 units long and
        /// about 2.83 units thick. The vertices at x = -2.41, -8.17 and -9.59 on the top and bottom
        /// edges lie on straight lines and add no corners. Used for masked right-bone responses in
        /// every set.
        /// </summary>
        private static ScreenPoint[] RightBoneMasked
        {
            get
            {
                ScreenPoint[] sp =
                    {
                        new ScreenPoint(-2.41, -10),
                        new ScreenPoint(-1.0, -10),
                        new ScreenPoint(-1.0, -7.17),
                        new ScreenPoint(-2.41, -7.17),
                        new ScreenPoint(-8.17, -7.17),
                        new ScreenPoint(-8.17, 7.18),
                        new ScreenPoint(-2.41, 7.18),
                        new ScreenPoint(-1.0, 7.18),
                        new ScreenPoint(-1.0, 10),
                        new ScreenPoint(-2.41, 10),
                        new ScreenPoint(-8.17, 10),
                        new ScreenPoint(-9.59, 10),
                        new ScreenPoint(-11.0, 10),
                        new ScreenPoint(-11.0, 7.18),
                        new ScreenPoint(-11.0, -10)
                    };
                return sp;
            }
        }

        /// <summary>
        /// The '&lt;' chevron with its lower end replaced by an arrow whose tip is near (5.2,
        /// 17.3), down and to the right.
        /// </summary>
        private static ScreenPoint[] RightBoneNrAustralia
        {
            get
            {
                ScreenPoint[] sp =
                {
                    new ScreenPoint(-1.01, -8.25),
                    new ScreenPoint(-7.40, 0.0),
                    new ScreenPoint(0.83,10.62),
                    new ScreenPoint(5.26,6.20),
                    new ScreenPoint(5.24,17.29),
                    new ScreenPoint(-5.85,17.27),
                    new ScreenPoint(-1.2,12.64),
                    new ScreenPoint(-11.01, 0.0),
                    new ScreenPoint(-3.26, -10.0)
                };
                return sp;
            }
        }

        /// <summary>
        /// The '&lt;' chevron with an arrow branching from its lower end toward about (-12.6,
        /// 17.2), down and to the left. Used by the default and Hong Kong sets for unmasked
        /// right-bone Nr points.
        /// </summary>
        private static ScreenPoint[] RightBoneNr
        {
            get
            {
                ScreenPoint[] sp =
                {
                    new ScreenPoint(-1.01, -8.25),
                    new ScreenPoint(-7.41, 0.0),
                    new ScreenPoint(-1.01, 8.26),
                    new ScreenPoint(-1.05, 8.290),
                    new ScreenPoint(-1.020, 8.33),
                    new ScreenPoint(-5.85, 12.94),
                    new ScreenPoint(-1.470, 17.20),
                    new ScreenPoint(-12.570, 17.22),
                    new ScreenPoint(-12.65, 6.20),
                    new ScreenPoint(-7.91, 10.94),
                    new ScreenPoint(-4.84, 7.95),
                    new ScreenPoint(-11.01, 0.0),
                    new ScreenPoint(-3.26, -10.00)
                };
                return sp;
            }
        }

        /// <summary>
        /// The '[' bracket with an arrowhead off its lower-left corner, tip near (-18.4, 17.2). The
        /// UK, default and Hong Kong sets share it for masked right-bone Nr points.
        /// </summary>
        private static ScreenPoint[] RightBoneMaskedNr
        {
            get
            {
                ScreenPoint[] sp =
                {
                    new ScreenPoint(-1, -9.98),
                    new ScreenPoint(-1, -7.15),
                    new ScreenPoint(-8.13, -7.14),
                    new ScreenPoint(-8.17, 7.2),
                    new ScreenPoint(-1, 7.2),
                    new ScreenPoint(-1, 10.02),
                    new ScreenPoint(-9.06, 10.02),
                    new ScreenPoint(-11.84,12.68),
                    new ScreenPoint(-7.30,17.20),
                    new ScreenPoint(-18.39,17.22),
                    new ScreenPoint(-18.41,6.13),
                    new ScreenPoint(-13.88,10.65),
                    new ScreenPoint(-11,7.89),
                    new ScreenPoint(-11,-9.98)
                };
                return sp;
            }
        }

        /// <summary>
        /// A detached arrow far to the left, with its shaft starting near (-20.9, 7.5) and (-17.4,
        /// 7.5) and its tip near (-28.8, 17.2). It carries no bracket or chevron body;
        /// GetMarkerItem pairs it with MarkerType.Triangle for unmasked UK right-bone Nr points.
        /// </summary>
        private static ScreenPoint[] RightBoneNrUk
        {
            get
            {
                ScreenPoint[] sp =
                {
                    new ScreenPoint(-24.13,10.81),
                    new ScreenPoint(-20.91,7.52),
                    new ScreenPoint(-17.39,7.54),
                    new ScreenPoint(-22.40, 12.53),
                    new ScreenPoint(-17.71,17.21),
                    new ScreenPoint(-28.80,17.23),
                    new ScreenPoint(-28.83,6.13)
                };
                return sp;
            }
        }

        /// <summary>
        /// Mirror of RightBone across the vertical axis: a '&gt;' chevron between x ≈ 1 and x ≈ 11,
        /// right of the point. For example, RightBone's (-7.40, 0.01) appears here as (7.37,
        /// -0.02). Used for unmasked left-bone responses outside the UK set.
        /// </summary>
        private static ScreenPoint[] LeftBone
        {
            get
            {
                ScreenPoint[] sp =
                    {
                        new ScreenPoint(10.97, -0.020),
                        new ScreenPoint(3.24, 9.96),
                        new ScreenPoint(0.990, 8.220),
                        new ScreenPoint(7.37, -0.02),
                        new ScreenPoint(0.99, -8.24),
                        new ScreenPoint(3.24, -9.99)
                    };
                return sp;
            }
        }

        /// <summary>
        /// Mirror of RightBoneMasked: a ']' bracket between x ≈ 1 and x ≈ 11. Used for masked
        /// left-bone responses in every set.
        /// </summary>
        private static ScreenPoint[] LeftBoneMasked
        {
            get
            {
                ScreenPoint[] sp =
                    {
                        new ScreenPoint(2.42, -9.99),
                        new ScreenPoint(11.01, -9.99),
                        new ScreenPoint(11.01, 7.19),
                        new ScreenPoint(11.01, 10.01),
                        new ScreenPoint(9.59, 10.01),
                        new ScreenPoint(8.18, 10.01),
                        new ScreenPoint(2.42, 10.01),
                        new ScreenPoint(1.01, 10.01),
                        new ScreenPoint(1.01, 7.19),
                        new ScreenPoint(2.42, 7.19),
                        new ScreenPoint(8.18, 7.19),
                        new ScreenPoint(8.18, -7.16),
                        new ScreenPoint(2.42, -7.16),
                        new ScreenPoint(1.01, -7.16),
                        new ScreenPoint(1.01, -9.990)
                    };
                return sp;
            }
        }

        /// <summary>
        /// The ']' bracket with an arrow from its lower-left end to a tip near (-6.2, 17.4), down
        /// and to the left, mirroring RightBoneMaskedNrAustralia.
        /// </summary>
        private static ScreenPoint[] LeftBoneMaskedNrAustralia
        {
            get
            {
                ScreenPoint[] sp =
                    {
                        new ScreenPoint(11.43,-9.82),
                        new ScreenPoint(11.43,9.99),
                        new ScreenPoint(2.92,9.99),
                        new ScreenPoint(0.37,12.83),
                        new ScreenPoint(4.92,17.37),
                        new ScreenPoint(-6.17,17.39),
                        new ScreenPoint(-6.19,6.29),
                        new ScreenPoint(-1.62,10.85),
                        new ScreenPoint(0.95,8.23),
                        new ScreenPoint(0.95,7.22),
                        new ScreenPoint(8.18,7.17),
                        new ScreenPoint(8.18,-7.10),
                        new ScreenPoint(0.96,-7.06),
                        new ScreenPoint(0.96,-9.83)
                    };
                return sp;
            }
        }

        /// <summary>
        /// The ']' bracket with an arrowhead off its lower-right corner, tip near (18.2, 17.2).
        /// Shared by the UK, default and Hong Kong sets for masked left-bone Nr points.
        /// </summary>
        private static ScreenPoint[] LeftBoneMaskedNr
        {
            get
            {
                ScreenPoint[] sp =
                {
                    new ScreenPoint(11, -9.98),
                    new ScreenPoint(11, 7.89),
                    new ScreenPoint(13.7,10.63),
                    new ScreenPoint(18.24,6.11),
                    new ScreenPoint(18.22,17.20),
                    new ScreenPoint(7.12,17.18),
                    new ScreenPoint(11.66,12.66),
                    new ScreenPoint(9.07,10.02),
                    new ScreenPoint(1, 10.02),
                    new ScreenPoint(1, 7.2),
                    new ScreenPoint(8.18, 7.2),
                    new ScreenPoint(8.18, -7.15),
                    new ScreenPoint(1, -7.15),
                    new ScreenPoint(1, -9.98)
                };
                return sp;
            }
        }

        /// <summary>
        /// The '&gt;' chevron with its lower end replaced by an arrow whose tip is near (-5.3,
        /// 17.3), down and to the left.
        /// </summary>
        private static ScreenPoint[] LeftBoneNrAustralia
        {
            get
            {
                ScreenPoint[] sp =
                {
                    new ScreenPoint(10.99, 0.01),
                    new ScreenPoint(1.19,12.65),
                    new ScreenPoint(5.84,17.29),
                    new ScreenPoint(-5.25,17.31),
                    new ScreenPoint(-5.28,6.22),
                    new ScreenPoint(-0.84,10.63),
                    new ScreenPoint(7.39, 0.01),
                    new ScreenPoint(0.99, -8.24),
                    new ScreenPoint(3.24, -9.99)
                };
                return sp;
            }
        }

        /// <summary>
        /// The '&gt;' chevron with an arrow to a tip near (13.2, 17.2), down and to the right. Used
        /// by the default and Hong Kong sets for unmasked left-bone Nr points.
        /// </summary>
        private static ScreenPoint[] LeftBoneNr
        {
            get
            {
                ScreenPoint[] sp =
                    {
                        new ScreenPoint(11.01, 0.0),
                        new ScreenPoint(4.8, 8.01),
                        new ScreenPoint(8.44,11.08),
                        new ScreenPoint(13.3,6.21),
                        new ScreenPoint(13.22,17.24),
                        new ScreenPoint(2.12,17.22),
                        new ScreenPoint(6.67,12.8),
                        new ScreenPoint(3.26,10.0),
                        new ScreenPoint(3.26,10.0),
                        new ScreenPoint(1.010, 8.26),
                        new ScreenPoint(7.41, 0.0),
                        new ScreenPoint(1.01, -8.25),
                        new ScreenPoint(3.26,-10.0),
                        new ScreenPoint(3.26,-10.0)
                    };
                return sp;
            }
        }

        /// <summary>
        /// A detached arrow far to the right, with its shaft starting near (17.6, 7.5) and (21.1,
        /// 7.5) and its tip near (29.0, 17.2). It mirrors RightBoneNrUk and is likewise paired with
        /// MarkerType.Triangle.
        /// </summary>
        private static ScreenPoint[] LeftBoneNrUk
        {
            get
            {
                ScreenPoint[] sp =
                {
                    new ScreenPoint(29, 17.15),
                    new ScreenPoint(17.91, 17.13),
                    new ScreenPoint(22.60, 12.46),
                    new ScreenPoint(17.59, 7.47),
                    new ScreenPoint(21.10, 7.45),
                    new ScreenPoint(24.33, 10.74),
                    new ScreenPoint(29.02, 6.06)
                };
                return sp;
            }
        }

        /// <summary>
        /// Equilateral triangle with its base along y = -8.66 from x = -10 to x = 10 and its apex
        /// at (0, 8.66), so on screen it points downward. A side of 20 gives a height of 20 × √3 /
        /// 2 ≈ 17.32 = 2 × 8.66. The slanted sides are split into thirds by extra vertices. Unlike
        /// the other outlines it is public; GetOaeMarkerItem uses it for the noise-floor symbol.
        /// </summary>
        public static ScreenPoint[] OaeNoiseFloor
        {
            get
            {
                ScreenPoint[] sp =
                    {
                        new ScreenPoint(0.0, -8.660),
                        new ScreenPoint(10.0, -8.66),
                        new ScreenPoint(6.67, -2.89),
                        new ScreenPoint(3.33, 2.89),
                        new ScreenPoint(0.0, 8.66),
                        new ScreenPoint(-3.33, 2.89),
                        new ScreenPoint(-6.67, -2.89),
                        new ScreenPoint(-10.0, -8.66)
                    };
                return sp;
            }
        }
        private static ScreenPoint[] LeftBoneUk
        {
            get
            {
                ScreenPoint[] sp =
                {
                    new ScreenPoint(13.0, 1.33),
                    new ScreenPoint(18.0, 10.0),
                    new ScreenPoint(8.0, 10.0),
                    new ScreenPoint(0.42, 10.0),
                    new ScreenPoint(-2.0, 10.0),
                    new ScreenPoint(3.0, 1.33),
                    new ScreenPoint(8.0, -7.32)
                };
                return sp;
            }
        }

        private static ScreenPoint[] RightBoneUk
        {
            get
            {
                ScreenPoint[] sp =
                {
                    new ScreenPoint(-3.0, 0.0),
                    new ScreenPoint(2.0, 8.66),
                    new ScreenPoint(-8.0, 8.66),
                    new ScreenPoint(-15.58, 8.66),
                    new ScreenPoint(-18.0, 8.66),
                    new ScreenPoint(-13.0, 0.0),
                    new ScreenPoint(-8.0, -8.66)
                };
                return sp;
            }
        }

        /// <summary>
        /// Small legend arrow that fits in the box from about -9.6 to -5.1 on both axes, above and
        /// to the left of the origin. Its head's corner is at about (-9.6, -5.1) and its shaft
        /// comes from the upper right, so it points down and to the left.
        /// </summary>
        private static ScreenPoint[] RightNr
        {
            get
            {
                ScreenPoint[] sp =
                {
                    new ScreenPoint(-5.1, -8.99),
                    new ScreenPoint(-7.26, -6.79),
                    new ScreenPoint(-5.54, -5.08),
                    new ScreenPoint(-9.6, -5.07),
                    new ScreenPoint(-9.61, -9.13),
                    new ScreenPoint(-7.89, -7.42),
                    new ScreenPoint(-5.73, -9.64)
                };
                return sp;
            }
        }

        /// <summary>
        /// Mirror of RightNr within the same box. Its head's corner is at about (-5.1, -5.1) and
        /// its shaft comes from the upper left, so it points down and to the right.
        /// </summary>
        private static ScreenPoint[] LeftNr
        {
            get
            {
                ScreenPoint[] sp =
                {
                    new ScreenPoint(-6.82, -7.42),
                    new ScreenPoint(-5.1, -9.13),
                    new ScreenPoint(-5.11, -5.07),
                    new ScreenPoint(-9.17, -5.08),
                    new ScreenPoint(-7.45, -6.79),
                    new ScreenPoint(-9.61, -8.99),
                    new ScreenPoint(-8.98, -9.64)
                };
                return sp;
            }
        }

        #endregion
        /// <summary>
        /// Returns a new, filled MarkerItem for an OAE symbol. The left emission reuses the LeftAir
        /// X, the right emission uses the built-in circle with an empty outline, and the noise
        /// floor uses the OaeNoiseFloor triangle.
        /// </summary>
        public static MarkerItem GetOaeMarkerItem(OaeSymbolEnum symbol)
        {
            switch (symbol)
            {
                case OaeSymbolEnum.LeftEmission:
                    return new MarkerItem { Shape = MarkerType.Custom, IsFilled = true, ScreenPoints = LeftAir };

                case OaeSymbolEnum.RightEmission:
                    return new MarkerItem { Shape = MarkerType.Circle, IsFilled = true, ScreenPoints = new ScreenPoint[0] };

                case OaeSymbolEnum.NoiseFloor:
                    return new MarkerItem { Shape = MarkerType.Custom, IsFilled = true, ScreenPoints = OaeNoiseFloor };

                default:
                    // Any other value, including an integer cast to the enum that matches no
                    // member, ends here. The parameter name is a literal string, so renaming the
                    // parameter needs this string changed too.
                    throw new ArgumentOutOfRangeException("symbol");
            }
        }

        /// <summary>
        /// Builds the filled legend arrow for one ear; only ScreenPoints and IsFilled are set, so
        /// Shape keeps MarkerItem's default. In the Australia set the ears swap arrows: left gets
        /// RightNr, pointing down-left, and right gets LeftNr, pointing down-right. This matches
        /// the reversed arrow direction of the Australia plot outlines. An EarSide value other than
        /// Left or Right leaves ScreenPoints unset.
        /// </summary>
        public static MarkerItem GetLegendNrMarkerItem(EarSide earSide, AudiogramSymbolSetEnum symbolSet)
        {
            MarkerItem marker = new MarkerItem { IsFilled = true };
            switch (earSide)
            {
                case EarSide.Left:
                    marker.ScreenPoints = (symbolSet == AudiogramSymbolSetEnum.Australia) ? RightNr : LeftNr;
                    break;
                case EarSide.Right:
                    marker.ScreenPoints = (symbolSet == AudiogramSymbolSetEnum.Australia) ? LeftNr : RightNr;
                    break;
            }
            return marker;
        }

        /// <summary>
        /// Chooses the plot symbol through nested switches on conduction type, ear and symbol set.
        /// Inside each case, two ternaries pick the outline: status == Response selects the first
        /// pair, any other status the Nr pair, and hasMask selects within the pair. Example: left
        /// ear, bone, Australia, a status that is neither Response nor NoResponse, and hasMask
        /// false give Shape Custom with LeftBoneNrAustralia. A conduction type or ear outside the
        /// listed cases returns a MarkerItem holding only its defaults.
        /// </summary>
        public static MarkerItem GetMarkerItem(EarSide earSide, ConductionTypes conductionType, ToneAudiometryStatus status, AudiogramSymbolSetEnum symbolSet, bool hasMask)
        {
            MarkerItem marker = new MarkerItem();
            // NoResponse is checked before any other argument, so ear, conduction, symbol set and
            // mask have no effect on it. The marker gets the Custom shape with an empty outline,
            // and IsFilled stays at its default.
            if (status == ToneAudiometryStatus.NoResponse)
            {
                marker.Shape = MarkerType.Custom;
                marker.ScreenPoints = new ScreenPoint[0];
                return marker;
            }

            switch (conductionType)
            {
                case ConductionTypes.Air:
                    switch (earSide)
                    {
                        case EarSide.Left:
                            switch (symbolSet)
                            {
                                // A Response picks LeftAirMaskedAustralia or the plain LeftAir X;
                                // other statuses pick the arrowed versions, whose arrows point
                                // toward negative x.
                                case AudiogramSymbolSetEnum.Australia:
                                    marker.Shape = MarkerType.Custom;
                                    marker.ScreenPoints = (status == ToneAudiometryStatus.Response) ? (hasMask ? LeftAirMaskedAustralia : LeftAir) : (hasMask ? LeftAirMaskedNrAustralia : LeftAirNrAustralia);
                                    break;
                                // Only the masked outlines are Hong Kong specific; unmasked points
                                // share LeftAir and LeftAirNr with the UK and default sets.
                                case AudiogramSymbolSetEnum.HongKong:
                                    marker.Shape = MarkerType.Custom;
                                    marker.ScreenPoints = (status == ToneAudiometryStatus.Response) ? (hasMask ? LeftAirMaskedHongkong : LeftAir) : (hasMask ? LeftAirMaskedNrHongkong : LeftAirNr);
                                    break;
                                // LeftAirMaskedUk equals LeftAir and LeftAirMaskedNrUk matches
                                // LeftAirNr to within 0.02 units, so both values of hasMask give
                                // the same point sets here.
                                case AudiogramSymbolSetEnum.Uk:
                                    marker.Shape = MarkerType.Custom;
                                    marker.ScreenPoints = (status == ToneAudiometryStatus.Response) ? (hasMask ? LeftAirMaskedUk : LeftAir) : (hasMask ? LeftAirMaskedNrUk : LeftAirNr);
                                    break;
                                default:
                                    // Masked default-set left air relies on MarkerType.Square. A
                                    // Response gets an empty outline, and other statuses get
                                    // LeftAirMaskedNr, which holds only the arrow; unmasked points
                                    // use the Custom X.
                                    marker.Shape = hasMask ? MarkerType.Square : MarkerType.Custom;
                                    marker.ScreenPoints = (status == ToneAudiometryStatus.Response) ? (hasMask ? new ScreenPoint[0] : LeftAir) : (hasMask ? LeftAirMaskedNr : LeftAirNr);
                                    break;
                            }

                            break;

                        case EarSide.Right:
                            switch (symbolSet)
                            {
                                // IsFilled follows hasMask, so masked and unmasked points differ
                                // in fill while Shape stays Circle. A Response adds no outline
                                // points to the circle.
                                case AudiogramSymbolSetEnum.Australia:
                                    marker.Shape = MarkerType.Circle;
                                    marker.IsFilled = hasMask;
                                    marker.ScreenPoints = (status == ToneAudiometryStatus.Response) ? new ScreenPoint[0] : (hasMask ? RightAirMaskedNrAustralia : RightAirNrAustralia);
                                    break;
                                // Same as the Australia case, except that unmasked Nr points use
                                // RightAirNr, so their arrow points toward negative x.
                                case AudiogramSymbolSetEnum.HongKong:
                                    marker.Shape = MarkerType.Circle;
                                    marker.IsFilled = hasMask;
                                    marker.ScreenPoints = (status == ToneAudiometryStatus.Response) ? new ScreenPoint[0] : (hasMask ? RightAirMaskedNrHongkong : RightAirNr);
                                    break;
                                case AudiogramSymbolSetEnum.Uk:
                                    // IsFilled is not set here, so it keeps MarkerItem's default
                                    // whether or not the point is masked; hasMask only selects the
                                    // Nr outline.
                                    marker.Shape = MarkerType.Circle;
                                    marker.ScreenPoints = (status == ToneAudiometryStatus.Response) ? new ScreenPoint[0] : (hasMask ? RightAirMaskedNrUk : RightAirNr);
                                    break;
                                default:
                                    // Masking switches the built-in shape from Circle to Triangle,
                                    // while the outline array carries only the Nr arrow, or
                                    // nothing for a Response.
                                    marker.Shape = hasMask ? MarkerType.Triangle : MarkerType.Circle;
                                    marker.ScreenPoints = (status == ToneAudiometryStatus.Response) ? new ScreenPoint[0] : (hasMask ? RightAirMaskedNr : RightAirNr);
                                    break;
                            }
                            break;
                    }

                    break;

                case ConductionTypes.Bone:
                    switch (earSide)
                    {
                        case EarSide.Left:
                            switch (symbolSet)
                            {
                                // Unmasked UK bone points use the built-in Triangle: a Response
                                // adds no outline, and other statuses add the detached
                                // LeftBoneNrUk arrow. Masked UK bone points switch to Custom and
                                // share the bracket outlines with the default set.
                                case AudiogramSymbolSetEnum.Uk:
                                    marker.Shape = hasMask ? MarkerType.Custom : MarkerType.Triangle;
                                    marker.ScreenPoints = (status == ToneAudiometryStatus.Response) ? (hasMask ? LeftBoneMasked : new ScreenPoint[0]) : (hasMask ? LeftBoneMaskedNr : LeftBoneNrUk);
                                    break;
                                // Responses share LeftBoneMasked and LeftBone with the default
                                // set; only the Nr outlines, whose arrows point toward negative x,
                                // are specific to Australia.
                                case AudiogramSymbolSetEnum.Australia:
                                    marker.Shape = MarkerType.Custom;
                                    marker.ScreenPoints = (status == ToneAudiometryStatus.Response) ? (hasMask ? LeftBoneMasked : LeftBone) : (hasMask ? LeftBoneMaskedNrAustralia : LeftBoneNrAustralia);
                                    break;
                                // Also reached by the Hong Kong set, which has no bone case of its
                                // own.
                                default:
                                    marker.Shape = MarkerType.Custom;
                                    marker.ScreenPoints = (status == ToneAudiometryStatus.Response) ? (hasMask ? LeftBoneMasked : LeftBone) : (hasMask ? LeftBoneMaskedNr : LeftBoneNr);
                                    break;
                            }
                            break;
                        case EarSide.Right:
                            switch (symbolSet)
                            {
                                // Mirrors the UK left-bone case: Triangle with RightBoneNrUk when
                                // unmasked, Custom with the '[' bracket outlines when masked.
                                case AudiogramSymbolSetEnum.Uk:
                                    marker.Shape = hasMask ? MarkerType.Custom : MarkerType.Triangle;
                                    marker.ScreenPoints = (status == ToneAudiometryStatus.Response) ? (hasMask ? RightBoneMasked : new ScreenPoint[0]) : (hasMask ? RightBoneMaskedNr : RightBoneNrUk);
                                    break;
                                // The Nr arrows here point toward positive x, the reverse of
                                // RightBoneNr and RightBoneMaskedNr.
                                case AudiogramSymbolSetEnum.Australia:
                                    marker.Shape = MarkerType.Custom;
                                    marker.ScreenPoints = (status == ToneAudiometryStatus.Response) ? (hasMask ? RightBoneMasked : RightBone) : (hasMask ? RightBoneMaskedNrAustralia : RightBoneNrAustralia);
                                    break;
                                // Also reached by the Hong Kong set.
                                default:
                                    marker.Shape = MarkerType.Custom;
                                    marker.ScreenPoints = (status == ToneAudiometryStatus.Response) ? (hasMask ? RightBoneMasked : RightBone) : (hasMask ? RightBoneMaskedNr : RightBoneNr);
                                    break;
                            }                           
                            break;

                    }
                    break;
            }
            // Every path except NoResponse ends here. A new MarkerItem is built on each call, so
            // changing one returned marker does not affect another.
            return marker;
        }
    }
}
