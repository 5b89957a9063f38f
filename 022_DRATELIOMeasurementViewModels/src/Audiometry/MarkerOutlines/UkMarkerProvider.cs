/*
 * Supplies the UK audiogram symbol set as fixed marker outlines, each an array of OxyPlot
 * ScreenPoint offsets. It covers air, bone, sound field, aided, UCL and binaural markers, with a
 * separate Nr outline beside most of them. The protected getters override MarkerProviderBase
 * members and hold no state, and every read builds a new array, so a caller can change what it
 * receives without affecting later reads. GetMarkerItem hands each request unchanged to the
 * inherited GetDefaultMarkerItem. GetAcMarkerItem and GetBcMarkerItem override base hooks: each
 * starts from NewEmptyMarker and sets a MarkerType and an outline from the ear side, whether
 * status is Responded, and whether a mask is present.
 */
using OxyPlot;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.MeasurementViewModels.Class;
using DRATELIO.MeasurementViewModels.Interfaces;

namespace DRATELIO.MeasurementViewModels.Audiometry.MarkerOutlines
{
    /// <summary>
    /// Has no fields, so its members can be read in any order and as often as needed. Many Nr
    /// arrays here are the matching plain outline, sometimes moved by a small offset, with a spur
    /// about 20 units long spliced into one edge. A few Nr arrays hold only a spur and nothing
    /// around the origin; each case is traced on its property below.
    /// </summary>
    class UkMarkerProvider : MarkerProviderBase, IAudiometryMarkerProvider
    {
        #region Types

        #region Air Conduction

        /// <summary>
        /// Traces the same cross as LeftAirMasked, moved by about (+0.03, +0.02), except that the
        /// arm running (2, 0) to (10, 8) to (8, 10) to (0, 2) is stretched into a longer arm. That
        /// arm runs from (2.03, 0.02) out to a square head with far corner (17.24, 17.24) and
        /// returns at (0.03, 2.01). GetAcMarkerItem picks it for a masked left air result whose
        /// status is anything other than Responded.
        /// </summary>
        protected override ScreenPoint[] LeftAirMaskedNr
        {
            get
            {
                // The list starts at (10.03, -8.00), while LeftAirMasked starts at (0, -1.99), so
                // matching corners of the two crosses sit at different indexes. Anything that
                // pairs the arrays by position would be comparing different corners.
                return new ScreenPoint[]
                {
                    new ScreenPoint(10.03, -8.00),
                    new ScreenPoint(2.03, 0.02),
                    new ScreenPoint(12.58, 10.81),
                    new ScreenPoint(17.26, 6.14),
                    new ScreenPoint(17.24, 17.24),
                    new ScreenPoint(6.15, 17.21),
                    new ScreenPoint(10.58, 12.80),
                    new ScreenPoint(0.03, 2.01),
                    new ScreenPoint(-7.98, 10.01),
                    new ScreenPoint(-9.97, 8.02),
                    new ScreenPoint(-1.97, 0.02),
                    new ScreenPoint(-9.97, -8.00),
                    new ScreenPoint(-7.98, -9.99),
                    new ScreenPoint(0.03, -1.98),
                    new ScreenPoint(8.03, -9.99)
                };
            }            
        }

        /// <summary>
        /// Twelve corners of an X-shaped cross centred on the origin. The notches sit at (0, ±2)
        /// and (±2, 0), and each arm ends in a pair of tips such as (8, -10) and (10, -8), which
        /// are sqrt(8) ≈ 2.83 apart, so every arm is that wide along its diagonal. GetAcMarkerItem
        /// uses it, with MarkerType.Custom, for a masked left air result whose status is Responded.
        /// </summary>
        protected override ScreenPoint[] LeftAirMasked
        {
            get
            {
                return new ScreenPoint[]
                {
                    new ScreenPoint(0, -1.99),
                    new ScreenPoint(8, -10),
                    new ScreenPoint(10, -8),
                    new ScreenPoint(2, 0),
                    new ScreenPoint(10, 8),
                    new ScreenPoint(8, 10),
                    new ScreenPoint(0, 2),
                    new ScreenPoint(-8, 10),
                    new ScreenPoint(-10, 8),
                    new ScreenPoint(-1.99, 0),
                    new ScreenPoint(-10, -8),
                    new ScreenPoint(-8, -10)
                };
            }            
        }

        #endregion // Air Conduction

        #region Bone Conduction

        /// <summary>
        /// All seven points lie between x 17.59 and 29.02 and between y 6.06 and 17.15, well away
        /// from the origin, so the array holds only a detached spur with a three-corner head at
        /// (29, 17.15), (17.91, 17.13) and (29.02, 6.06). GetBcMarkerItem returns it for an
        /// unmasked left bone result that is not Responded, and pairs it with MarkerType.Triangle
        /// rather than Custom.
        /// </summary>
        protected override ScreenPoint[] LeftBoneNr
        {
            get
            {
                return new ScreenPoint[]
                {
                    new ScreenPoint(29, 17.15),
                    new ScreenPoint(17.91, 17.13),
                    new ScreenPoint(22.6, 12.46),
                    new ScreenPoint(17.59, 7.47),
                    new ScreenPoint(21.1, 7.45),
                    new ScreenPoint(24.33, 10.74),
                    new ScreenPoint(29.02, 6.06)
                };
            }
        }

        /// <summary>
        /// An equilateral triangle with corners (18, 10), (-2, 10) and (8, -7.32): its base is 20
        /// wide and its height is 10 - (-7.32) = 17.32 ≈ 20 × 0.866. It is centred on x = 8, not on
        /// the origin. The other points add no corners: (13, 1.33) and (3, 1.33) are the midpoints
        /// of the slanted sides, and (8, 10) and (0.42, 10) lie on the base. GetBcMarkerItem does
        /// not read this property.
        /// </summary>
        protected override ScreenPoint[] LeftBone
        {
            get
            {
                return new ScreenPoint[]
                {
                    new ScreenPoint(13, 1.33),
                    new ScreenPoint(18, 10),
                    new ScreenPoint(8, 10),
                    new ScreenPoint(0.42, 10),
                    new ScreenPoint(-2, 10),
                    new ScreenPoint(3, 1.33),
                    new ScreenPoint(8, -7.32)
                };
            }            
        }

        #endregion // Bone Conduction

        #region Right Side

        /// <summary>
        /// Only seven points, forming a spur. It leaves at (-4.67, 6.34), reaches a triangular head
        /// with corners (-6.08, 17.19), (-17.18, 17.22) and (-17.20, 6.12), and comes back at
        /// (-6.38, 4.56). Nothing in the array lies near the origin. GetAcMarkerItem sets it on a
        /// marker whose Shape is MarkerType.Circle, for a masked right air result that is not
        /// Responded.
        /// </summary>
        protected override ScreenPoint[] RightAirMaskedNr
        {
            get
            {
                return new ScreenPoint[]
                {
                    new ScreenPoint(-4.67,6.34),
                    new ScreenPoint(-10.77,12.52),
                    new ScreenPoint(-6.08,17.19),
                    new ScreenPoint(-17.18,17.22),
                    new ScreenPoint(-17.20,6.12),
                    new ScreenPoint(-12.50,10.8),
                    new ScreenPoint(-6.38,4.56)
                    
                };
            }            
        }
        /// <summary>
        /// Twelve points on the border of the square where x and y each run from -10 to 10. They
        /// are the four edge midpoints such as (10, 0), plus eight points such as (5.51, -10) and
        /// (10, -5.51) that cut off each corner. The result is an eight-sided ring centred on the
        /// origin, and the midpoints add no extra corners. GetAcMarkerItem does not read this
        /// property.
        /// </summary>
        protected override ScreenPoint[] RightAirMasked
        {
            get
            {
                return new ScreenPoint[]
                {
                    new ScreenPoint(5.51, -10),
                    new ScreenPoint(10, -5.51),
                    new ScreenPoint(10, 0),
                    new ScreenPoint(10, 5.51),
                    new ScreenPoint(5.51, 10),
                    new ScreenPoint(0, 10),
                    new ScreenPoint(-5.51, 10),
                    new ScreenPoint(-10, 5.51),
                    new ScreenPoint(-10, 0),
                    new ScreenPoint(-10, -5.51),
                    new ScreenPoint(-5.51, -10),
                    new ScreenPoint(0, -10)
                };
            }            
        }

        /// <summary>
        /// Mirrors LeftBoneNr across x = 0 to within about 0.2 units; for example (29, 17.15) there
        /// matches (-28.8, 17.23) here, and (17.59, 7.47) matches (-17.39, 7.54). Every x lies
        /// between -28.83 and -17.39, so this too is only a detached spur. GetBcMarkerItem pairs it
        /// with MarkerType.Triangle for an unmasked right bone result that is not Responded.
        /// </summary>
        protected override ScreenPoint[] RightBoneNr
        {
            get
            {
                return new ScreenPoint[]
                {
                    new ScreenPoint(-24.13, 10.81),
                    new ScreenPoint(-20.91, 7.52),
                    new ScreenPoint(-17.39, 7.54),
                    new ScreenPoint(-22.4, 12.53),
                    new ScreenPoint(-17.71, 17.21),
                    new ScreenPoint(-28.8, 17.23),
                    new ScreenPoint(-28.83, 6.13)
                };

            }
        }

        /// <summary>
        /// Same equilateral triangle as LeftBone, but centred on x = -8 and on y = 0. Its corners
        /// are (2, 8.66), (-18, 8.66) and (-8, -8.66), so its y range is -8.66 to 8.66, while
        /// LeftBone's is -7.32 to 10. (-3, 0) and (-13, 0) are the midpoints of the slanted sides,
        /// and (-8, 8.66) and (-15.58, 8.66) lie on the base. GetBcMarkerItem does not read this
        /// property.
        /// </summary>
        protected override ScreenPoint[] RightBone
        {
            get
            {
                return new ScreenPoint[]
                {
                    new ScreenPoint(-3, 0),
                    new ScreenPoint(2, 8.66),
                    new ScreenPoint(-8, 8.66),
                    new ScreenPoint(-15.58, 8.66),
                    new ScreenPoint(-18, 8.66),
                    new ScreenPoint(-13, 0),
                    new ScreenPoint(-8, -8.66)
                };
            }            
        }

        #endregion // Right Side

        #region Sound Field

        /// <summary>
        /// About ninety points trace one path that starts at (-4.87, -9.84) and stays between x
        /// -7.43 and 7.43 and between y -9.84 and 9.84. Short steps on the positive-x side, such as
        /// (3.91, -4.50), (3.91, -5.15), (3.76, -5.72), approximate curves with straight segments.
        /// Runs that go back along x = -4.83 link the two inner openings to the outer edge, so
        /// everything fits in one list. Repeated points such as (-4.83, -7.30) and (-4.83, 9.84)
        /// only add zero-length edges.
        /// </summary>
        protected override ScreenPoint[] RightSoundField
        {
            get
            {
                // The last two points, (-7.43, 9.84) and (-7.43, -9.84), form the straight outer
                // edge at x = -7.43, which ends on the same y = -9.84 line as the start point.
                // Moving only one of those two points would slant that edge.
                return new ScreenPoint[] {
                    new ScreenPoint(-4.87, -9.84),
                    new ScreenPoint(-4.86, -7.51),
                    new ScreenPoint(-4.83, -7.51),
                    new ScreenPoint(-4.83, -7.30),
                    new ScreenPoint(-4.83, -7.30),
                    new ScreenPoint(-4.83, -1.57),
                    new ScreenPoint(-0.57,-1.57),
                    new ScreenPoint(0.58, -1.57),
                    new ScreenPoint(1.41, -1.65),
                    new ScreenPoint(1.91,-1.80),
                    new ScreenPoint(2.58,-2.00),
                    new ScreenPoint(3.07,-2.32),
                    new ScreenPoint(3.40,-2.78),
                    new ScreenPoint(3.74,-3.24),
                    new ScreenPoint(3.91,-3.81),
                    new ScreenPoint(3.91,-4.50),
                    new ScreenPoint(3.91,-5.15),
                    new ScreenPoint(3.76,-5.72),
                    new ScreenPoint(3.44,-6.22),
                    new ScreenPoint(3.13,-6.72),
                    new ScreenPoint(2.68,-7.06),
                    new ScreenPoint(2.10, -7.24),
                    new ScreenPoint(1.52, -7.43),
                    new ScreenPoint(0.52, -7.52),
                    new ScreenPoint(-0.89, -7.52),
                    new ScreenPoint(-4.83, -7.51),
                    new ScreenPoint(-4.83, -9.84),
                    new ScreenPoint(-0.05, -9.84),
                    new ScreenPoint(1.46,-9.84),
                    new ScreenPoint(2.66,-9.64),
                    new ScreenPoint(3.56,-9.24),
                    new ScreenPoint(4.48,-8.84),
                    new ScreenPoint(5.19,-8.23),
                    new ScreenPoint(5.7,-7.40),
                    new ScreenPoint(6.22,-6.57),
                    new ScreenPoint(6.48,-5.71),
                    new ScreenPoint(6.48,-4.81),
                    new ScreenPoint(6.48,-3.97),
                    new ScreenPoint(6.25,-3.17),
                    new ScreenPoint(5.79,-2.43),
                    new ScreenPoint(5.34,-1.69),
                    new ScreenPoint(4.65,-1.09),
                    new ScreenPoint(3.73,-0.63),
                    new ScreenPoint(4.92,-0.28),
                    new ScreenPoint(5.83, 0.31),
                    new ScreenPoint(6.46, 1.15),
                    new ScreenPoint(7.11, 2.00),
                    new ScreenPoint(7.43, 2.99),
                    new ScreenPoint(7.43, 4.13),
                    new ScreenPoint(7.43, 5.06),
                    new ScreenPoint(7.24, 5.92),
                    new ScreenPoint(6.84, 6.71),
                    new ScreenPoint(6.46, 7.50),
                    new ScreenPoint(5.98, 8.11),
                    new ScreenPoint(5.40, 8.54),
                    new ScreenPoint(4.83, 8.97),
                    new ScreenPoint(4.11, 9.30),
                    new ScreenPoint(3.24, 9.52),
                    new ScreenPoint(2.38, 9.73),
                    new ScreenPoint(1.33, 9.84),
                    new ScreenPoint(0.07, 9.84),
                    new ScreenPoint(-4.83, 9.84),
                    new ScreenPoint(-4.83, 7.52),
                    new ScreenPoint(0.07,7.52),
                    new ScreenPoint(0.92,7.52),
                    new ScreenPoint(1.51,7.49),
                    new ScreenPoint(1.85,7.43),
                    new ScreenPoint(2.45,7.32),
                    new ScreenPoint(2.95,7.14),
                    new ScreenPoint(3.35,6.89),
                    new ScreenPoint(3.75,6.64),
                    new ScreenPoint(4.08,6.28),
                    new ScreenPoint(4.34,5.80),
                    new ScreenPoint(4.60,5.32),
                    new ScreenPoint(4.73,4.76),
                    new ScreenPoint(4.73,4.13),
                    new ScreenPoint(4.73,3.40),
                    new ScreenPoint(4.55,2.77),
                    new ScreenPoint(4.17,2.23),
                    new ScreenPoint(3.79,1.68),
                    new ScreenPoint(3.27,1.30),
                    new ScreenPoint(2.60,1.09),
                    new ScreenPoint(1.94,0.86),
                    new ScreenPoint(0.98,0.75),
                    new ScreenPoint(-0.28,0.75),
                    new ScreenPoint(-4.83,0.75),
                    new ScreenPoint(-4.83,7.52),
                    new ScreenPoint(-4.91,7.52),
                    new ScreenPoint(-4.89,9.84),
                    new ScreenPoint(-4.83,9.84),
                    new ScreenPoint(-4.83,9.84),
                    new ScreenPoint(-7.43,9.84),
                    new ScreenPoint(-7.43,-9.84)
                };
            }
        }

        /// <summary>
        /// RightSoundField moved by (+1.24, +0.04): (-7.43, -9.84) becomes (-6.19, -9.8), and
        /// (7.43, 4.13) becomes (8.67, 4.17). A spur is spliced into the outer edge: after (-6.19,
        /// 8.94) the path goes out to a head with corners (-9.04, 20.04), (-19.04, 20.04) and
        /// (-19.04, 10.04), then rejoins at (-6.19, 6.11). Some repeated points of the unshifted
        /// list are left out, so the two arrays differ in length and index positions don't line up.
        /// </summary>
        protected override ScreenPoint[] RightSoundFieldNr
        {
            get
            {
                //NR
                return new ScreenPoint[]
                {
                    new ScreenPoint(-3.73, -9.8),
                    new ScreenPoint(-3.73, -7.48),
                    new ScreenPoint(-3.68, -7.48),
                    new ScreenPoint(-3.59, -1.53),
                    new ScreenPoint(0.67, -1.53),
                    new ScreenPoint(1.82, -1.53),
                    new ScreenPoint(2.65, -1.61),
                    new ScreenPoint(3.15, -1.76),
                    new ScreenPoint(3.82, -1.96),
                    new ScreenPoint(4.31, -2.29),
                    new ScreenPoint(4.64, -2.74),
                    new ScreenPoint(4.98, -3.20),
                    new ScreenPoint(5.15, -3.77),
                    new ScreenPoint(5.15, -4.46),
                    new ScreenPoint(5.15, -5.11),
                    new ScreenPoint(5.00, -5.69),
                    new ScreenPoint(4.68, -6.18),
                    new ScreenPoint(4.37, -6.68),
                    new ScreenPoint(3.92, -7.02),
                    new ScreenPoint(3.34, -7.20),
                    new ScreenPoint(2.76, -7.39),
                    new ScreenPoint(1.76, -7.48),
                    new ScreenPoint(0.35, -7.48),
                    new ScreenPoint(-3.68, -7.48),
                    new ScreenPoint(-3.68, -9.8),
                    new ScreenPoint(1.19, -9.8),
                    new ScreenPoint(2.70, -9.8),
                    new ScreenPoint(3.90, -9.6),
                    new ScreenPoint(4.8, -9.2),
                    new ScreenPoint(5.72, -8.81),
                    new ScreenPoint(6.43, -8.19),
                    new ScreenPoint(6.94, -7.36),
                    new ScreenPoint(7.46, -6.54),
                    new ScreenPoint(7.72, -5.67),
                    new ScreenPoint(7.72, -4.77),
                    new ScreenPoint(7.72, -3.93),
                    new ScreenPoint(7.49, -3.14),
                    new ScreenPoint(7.04, -2.39),
                    new ScreenPoint(6.58, -1.65),
                    new ScreenPoint(5.89, -1.05),
                    new ScreenPoint(4.97, -0.59),
                    new ScreenPoint(6.16, -0.24),
                    new ScreenPoint(7.07, 0.35),
                    new ScreenPoint(7.71, 1.19),
                    new ScreenPoint(8.35, 2.03),
                    new ScreenPoint(8.67, 3.03),
                    new ScreenPoint(8.67, 4.17),
                    new ScreenPoint(8.67, 5.09),
                    new ScreenPoint(8.48, 5.95),
                    new ScreenPoint(8.08, 6.75),
                    new ScreenPoint(7.7, 7.54),
                    new ScreenPoint(7.22, 8.15),
                    new ScreenPoint(6.64, 8.58),
                    new ScreenPoint(6.07, 9.01),
                    new ScreenPoint(5.35, 9.33),
                    new ScreenPoint(4.48, 9.56),
                    new ScreenPoint(3.62, 9.77),
                    new ScreenPoint(2.57, 9.88),
                    new ScreenPoint(1.31, 9.88),
                    new ScreenPoint(-3.57, 9.88),
                    new ScreenPoint(-3.59, 7.56),
                    new ScreenPoint(1.31, 7.56),
                    new ScreenPoint(2.16, 7.56),
                    new ScreenPoint(2.75, 7.53),
                    new ScreenPoint(3.09, 7.46),
                    new ScreenPoint(3.69, 7.36),
                    new ScreenPoint(4.19, 7.18),
                    new ScreenPoint(4.59, 6.93),
                    new ScreenPoint(4.99, 6.68),
                    new ScreenPoint(5.32, 6.31),
                    new ScreenPoint(5.58, 5.84),
                    new ScreenPoint(5.84, 5.35),
                    new ScreenPoint(5.97, 4.8),
                    new ScreenPoint(5.97, 4.17),
                    new ScreenPoint(5.97, 3.44),
                    new ScreenPoint(5.79, 2.8),
                    new ScreenPoint(5.41, 2.27),
                    new ScreenPoint(5.03, 1.72),
                    new ScreenPoint(4.51, 1.34),
                    new ScreenPoint(3.84, 1.12),
                    new ScreenPoint(3.18, 0.9),
                    new ScreenPoint(2.22, 0.79),
                    new ScreenPoint(0.96, 0.79),
                    new ScreenPoint(-3.59, 0.79),
                    new ScreenPoint(-3.59, 7.56),
                    new ScreenPoint(-3.63, 7.56),
                    new ScreenPoint(-3.68, 9.88),
                    new ScreenPoint(-6.19, 9.88),
                    new ScreenPoint(-6.19, 8.94),
                    new ScreenPoint(-13.16, 15.91),
                    new ScreenPoint(-9.04, 20.04),
                    new ScreenPoint(-19.04, 20.04),
                    new ScreenPoint(-19.04, 10.04),
                    new ScreenPoint(-14.58, 14.49),
                    new ScreenPoint(-6.19, 6.11),
                    new ScreenPoint(-6.19, -9.8)
                };
            }
        }

        /// <summary>
        /// Reads the RightSoundField getter, so left and right sound field markers get the same
        /// points. Each read still returns a new array, because that getter builds one. Any edit to
        /// RightSoundField's list changes both sides, while LeftSoundFieldNr keeps its own separate
        /// list.
        /// </summary>
        protected override ScreenPoint[] LeftSoundField
        {
            get
            {
                return RightSoundField;
            }
        }

        /// <summary>
        /// A separate copy of the RightSoundField outline, moved by about (+1.05, +0.04): (-7.43,
        /// -9.84) becomes (-6.38, -9.8), and (7.43, 2.99) becomes (8.48, 3.03). The spur sits on
        /// the curved positive-x side instead of the straight edge. After (8.06, 6.37) the path
        /// goes out to a head with corners (20.73, 10.12), (20.73, 20.12) and (10.73, 20.12), and
        /// rejoins at (6.97, 8.11). The edge at x = -6.38 stays a plain line.
        /// </summary>
        protected override ScreenPoint[] LeftSoundFieldNr
        {
            get
            {
                // NR
                return new ScreenPoint[]
                {
                    new ScreenPoint(-3.75, -9.8),
                    new ScreenPoint(-3.75, -7.48),
                    new ScreenPoint(-3.75, -7.48),
                    new ScreenPoint(-3.75, -7.48),
                    new ScreenPoint(-3.73, -3.37),
                    new ScreenPoint(-3.78, -1.53),
                    new ScreenPoint(0.48, -1.53),
                    new ScreenPoint(1.63, -1.53),
                    new ScreenPoint(2.46, -1.6),
                    new ScreenPoint(2.96, -1.76),
                    new ScreenPoint(3.63, -1.95),
                    new ScreenPoint(4.12, -2.28),
                    new ScreenPoint(4.45, -2.74),
                    new ScreenPoint(4.79, -3.19),
                    new ScreenPoint(4.96, -3.77),
                    new ScreenPoint(4.96, -4.46),
                    new ScreenPoint(4.96, -5.11),
                    new ScreenPoint(4.81, -5.68),
                    new ScreenPoint(4.49, -6.17),
                    new ScreenPoint(4.18, -6.68),
                    new ScreenPoint(3.73, -7.02),
                    new ScreenPoint(3.15, -7.20),
                    new ScreenPoint(2.57, -7.38),
                    new ScreenPoint(1.57, -7.48),
                    new ScreenPoint(0.16, -7.48),
                    new ScreenPoint(-3.75, -7.48),
                    new ScreenPoint(-3.73, -9.8),
                    new ScreenPoint(1, -9.8),
                    new ScreenPoint(2.51, -9.8),
                    new ScreenPoint(3.71, -9.6),
                    new ScreenPoint(4.61, -9.2),
                    new ScreenPoint(5.53, -8.8),
                    new ScreenPoint(6.24, -8.19),
                    new ScreenPoint(6.75, -7.36),
                    new ScreenPoint(7.27, -6.53),
                    new ScreenPoint(7.53, -5.67),
                    new ScreenPoint(7.53, -4.76),
                    new ScreenPoint(7.53, -3.92),
                    new ScreenPoint(7.30, -3.13),
                    new ScreenPoint(6.84, -2.39),
                    new ScreenPoint(6.39, -1.64),
                    new ScreenPoint(5.70, -1.04),
                    new ScreenPoint(4.78, -0.59),
                    new ScreenPoint(5.97, -0.24),
                    new ScreenPoint(6.88, 0.36),
                    new ScreenPoint(7.51, 1.20),
                    new ScreenPoint(8.16, 2.04),
                    new ScreenPoint(8.48, 3.03),
                    new ScreenPoint(8.48, 4.18),
                    new ScreenPoint(8.48, 4.95),
                    new ScreenPoint(8.33, 5.68),
                    new ScreenPoint(8.06, 6.37),
                    
                    new ScreenPoint(16.27, 14.58),
                    new ScreenPoint(20.73, 10.12),
                    new ScreenPoint(20.73, 20.12),
                    new ScreenPoint(10.73, 20.12),
                    new ScreenPoint(14.86, 15.99),
                    new ScreenPoint(6.97, 8.11),
                    
                    new ScreenPoint(6.81, 8.28),
                    new ScreenPoint(6.64, 8.44),
                    new ScreenPoint(6.45, 8.58),
                    new ScreenPoint(5.88, 9.01),
                    new ScreenPoint(5.16, 9.34),
                    new ScreenPoint(4.29, 9.56),
                    new ScreenPoint(3.43, 9.78),
                    new ScreenPoint(2.38, 9.88),
                    new ScreenPoint(1.12, 9.88),
                    new ScreenPoint(-3.8, 9.88),
                    new ScreenPoint(-3.78, 9.14),
                    new ScreenPoint(-3.78, 7.56),
                    new ScreenPoint(-3.78, 7.56),
                    new ScreenPoint(1.12, 7.56),
                    new ScreenPoint(1.96, 7.56),
                    new ScreenPoint(2.55, 7.53),
                    new ScreenPoint(2.89, 7.47),
                    new ScreenPoint(3.49, 7.36),
                    new ScreenPoint(4.00, 7.18),
                    new ScreenPoint(4.4, 6.93),
                    new ScreenPoint(4.8, 6.68),
                    new ScreenPoint(5.13, 6.32),
                    new ScreenPoint(5.39, 5.84),
                    new ScreenPoint(5.65, 5.36),
                    new ScreenPoint(5.78, 4.8),
                    new ScreenPoint(5.78, 4.18),
                    new ScreenPoint(5.78, 3.44),
                    new ScreenPoint(5.59, 2.81),
                    new ScreenPoint(5.22, 2.27),
                    new ScreenPoint(4.84, 1.73),
                    new ScreenPoint(4.32, 1.35),
                    new ScreenPoint(3.65, 1.13),
                    new ScreenPoint(2.98, 0.91),
                    new ScreenPoint(2.03, 0.79),
                    new ScreenPoint(0.77, 0.79),
                    new ScreenPoint(-3.78, 0.79),
                    new ScreenPoint(-3.78, 7.56),
                    new ScreenPoint(-3.83, 7.56),
                    new ScreenPoint(-3.85, 9.88),
                    new ScreenPoint(-6.38, 9.88),
                    new ScreenPoint(-6.38, -9.8)
                };
            }
        }

        #endregion // Sound Field

        #region Aided Thresholds

        /// <summary>
        /// Forty-one points making nested rings around the origin: an outer diamond with tips 11.07
        /// out on the axes, an inner diamond at 8.46, and a band whose outer edge reaches 4.30 and
        /// inner edge 2.46, rounded through points such as (2.36, -4.30) and (1.37, 2.46). Bridges
        /// along x = 0, from (0, -8.46) to (0, -4.30), and along y = 0, from (-4.30, 0) to (-2.46,
        /// 0), are each traced out and back. This joins all the rings into one list.
        /// </summary>
        protected override ScreenPoint[] RightAided
        {
            get
            {
                return new ScreenPoint[]
                {
                    new ScreenPoint(11.07, 0),
                    new ScreenPoint(0, 11.07),
                    new ScreenPoint(-11.06, 0),
                    new ScreenPoint(-8.46, 0),
                    new ScreenPoint(0, 8.46),
                    new ScreenPoint(8.46, 0),
                    new ScreenPoint(0, -8.46),
                    new ScreenPoint(0, -8.46),
                    new ScreenPoint(0, -4.30),
                    new ScreenPoint(2.36, -4.30),
                    new ScreenPoint(4.30, -2.36),
                    new ScreenPoint(4.30, 0),
                    new ScreenPoint(4.30, 2.37),
                    new ScreenPoint(2.36, 4.30),
                    new ScreenPoint(0, 4.30),
                    new ScreenPoint(-2.37, 4.30),
                    new ScreenPoint(-4.30, 2.37),
                    new ScreenPoint(-4.30, 0),
                    new ScreenPoint(-2.46, 0),
                    new ScreenPoint(-2.46, 1.37),
                    new ScreenPoint(-1.37, 2.46),
                    new ScreenPoint(0, 2.46),
                    new ScreenPoint(1.37, 2.46),
                    new ScreenPoint(2.46, 1.37),
                    new ScreenPoint(2.46, 0),
                    new ScreenPoint(2.46, -1.37),
                    new ScreenPoint(1.37, -2.46),
                    new ScreenPoint(0, -2.46),
                    new ScreenPoint(-1.37, -2.46),
                    new ScreenPoint(-2.46, -1.37),
                    new ScreenPoint(-2.46, 0),
                    new ScreenPoint(-4.30, 0),
                    new ScreenPoint(-4.30, -2.36),
                    new ScreenPoint(-2.37, -4.30),
                    new ScreenPoint(0, -4.30),
                    new ScreenPoint(0, -8.45),
                    new ScreenPoint(-8.46, 0),
                    new ScreenPoint(-11.07, 0),
                    new ScreenPoint(-11.07, 0),
                    new ScreenPoint(-0.65, -10.42),
                    new ScreenPoint(0, -11.07)
                };
            }            
        }

        /// <summary>
        /// Centred near (0.12, 0.47), with outer tips about 11.33 and inner tips about 8.66 from
        /// that centre, slightly wider than RightAided's 11.07 and 8.46. A spur is spliced in
        /// between the tips (0.12, 11.81) and (-11.21, 0.47). It leaves at (-4.88, 6.81), reaches a
        /// head with corners (-10.54, 22.48), (-21.56, 22.15) and (-21.88, 11.14), and returns at
        /// (-6.21, 5.47). The band rings are then traced as in RightAided.
        /// </summary>
        protected override ScreenPoint[] RightAidedNr
        {
            get
            {
                return new ScreenPoint[]
                {
                    new ScreenPoint(11.46, 0.48),
                    new ScreenPoint(0.12, 11.81),
                    new ScreenPoint(-4.88, 6.81),
                    new ScreenPoint(-15.54, 17.48),
                    new ScreenPoint(-10.54, 22.48),
                    new ScreenPoint(-16.05, 22.32),
                    new ScreenPoint(-21.56, 22.15),
                    new ScreenPoint(-21.72, 16.65),
                    new ScreenPoint(-21.88, 11.14),
                    new ScreenPoint(-16.88, 16.14),
                    new ScreenPoint(-6.21, 5.47),
                    new ScreenPoint(-11.21, 0.47),
                    new ScreenPoint(-8.54, 0.47),
                    new ScreenPoint(-8.54, 0.48),
                    new ScreenPoint(0.12, 9.14),
                    new ScreenPoint(8.79, 0.47),
                    new ScreenPoint(0.13, -8.19),
                    new ScreenPoint(0.13, -3.93),
                    new ScreenPoint(2.55, -3.93),
                    new ScreenPoint(4.53, -1.95),
                    new ScreenPoint(4.53, 0.47),
                    new ScreenPoint(4.53, 2.90),
                    new ScreenPoint(2.55, 4.88),
                    new ScreenPoint(0.12, 4.88),
                    new ScreenPoint(-2.30, 4.88),
                    new ScreenPoint(-4.28, 2.90),
                    new ScreenPoint(-4.28, 0.47),
                    new ScreenPoint(-2.39, 0.47),
                    new ScreenPoint(-2.39, 1.88),
                    new ScreenPoint(-1.28, 2.99),
                    new ScreenPoint(0.12, 2.99),
                    new ScreenPoint(1.53, 2.99),
                    new ScreenPoint(2.64, 1.88),
                    new ScreenPoint(2.64, 0.47),
                    new ScreenPoint(2.64, -0.93),
                    new ScreenPoint(1.53, -2.04),
                    new ScreenPoint(0.12, -2.04),
                    new ScreenPoint(-1.28, -2.04),
                    new ScreenPoint(-2.39, -0.93),
                    new ScreenPoint(-2.39, 0.47),
                    new ScreenPoint(-4.28, 0.47),
                    new ScreenPoint(-4.28, -1.95),
                    new ScreenPoint(-2.30, -3.93),
                    new ScreenPoint(0.12, -3.93),
                    new ScreenPoint(0.12, -8.19),
                    new ScreenPoint(-8.53, 0.47),
                    new ScreenPoint(-11.21, 0.47),
                    new ScreenPoint(-0.54, -10.20),
                    new ScreenPoint(0.12, -10.86)
                };
            }
        }

        /// <summary>
        /// Twenty-nine points: an outer diamond with tips 10.99 out, an inner diamond at 8.40, and
        /// inside it an X-shaped cross. The cross's notches sit 1.29 to 1.30 from the centre on the
        /// axes, and its arm tips come in pairs such as (2.38, -3.67) and (3.67, -2.37). The path
        /// goes from (0, -8.40) to (0, -1.30), traces the cross, and returns the same way, so one
        /// bridge on x = 0 joins the cross to the diamonds.
        /// </summary>
        protected override ScreenPoint[] LeftAided
        {
            get
            {
                return new ScreenPoint[]
                {
                    new ScreenPoint(10.99, 0),
                    new ScreenPoint(0, 10.99),
                    new ScreenPoint(-10.99, 0),
                    new ScreenPoint(-10.99, 0),
                    new ScreenPoint(-8.40, 0),
                    new ScreenPoint(-8.40, 0),
                    new ScreenPoint(0, 8.40),
                    new ScreenPoint(8.40, 0),
                    new ScreenPoint(0, -8.40),
                    new ScreenPoint(0, -8.40),
                    new ScreenPoint(0, -1.30),
                    new ScreenPoint(0, -1.29),
                    new ScreenPoint(2.38, -3.67),
                    new ScreenPoint(3.67, -2.37),
                    new ScreenPoint(1.29, 0),
                    new ScreenPoint(3.67, 2.38),
                    new ScreenPoint(2.38, 3.67),
                    new ScreenPoint(0, 1.30),
                    new ScreenPoint(-2.38, 3.67),
                    new ScreenPoint(-3.67, 2.38),
                    new ScreenPoint(-1.29, 0),
                    new ScreenPoint(-3.67, -2.37),
                    new ScreenPoint(-2.38, -3.67),
                    new ScreenPoint(0, -1.30),
                    new ScreenPoint(0, -8.40),
                    new ScreenPoint(-8.40, 0),
                    new ScreenPoint(-10.99, 0),
                    new ScreenPoint(-0.65, -10.34),
                    new ScreenPoint(0, -10.99)
                };
            }            
        }
        

        /// <summary>
        /// Centred near (0.10, 0.63), with outer tips about 11.31 and inner tips about 8.65 from
        /// it, larger than LeftAided's 10.99 and 8.40. The spur branches between (11.41, 0.63) and
        /// (0.10, 11.95). It leaves at (6.42, 5.62), reaches a head with corners (22.06, 11.28),
        /// (21.74, 22.27) and (10.75, 22.59), and returns at (5.09, 6.96). So it extends toward
        /// positive x, while RightAidedNr's spur extends toward negative x.
        /// </summary>
        protected override ScreenPoint[] LeftAidedNr
        {
            get
            {
                return new ScreenPoint[]
                {
                    new ScreenPoint(11.41,0.63),
                    new ScreenPoint(6.42,5.62),
                    new ScreenPoint(17.07,16.27),
                    new ScreenPoint(22.06,11.28),
                    new ScreenPoint(21.90,16.78),
                    new ScreenPoint(21.74,22.27),
                    new ScreenPoint(16.24,22.43),
                    new ScreenPoint(10.75,22.59),
                    new ScreenPoint(15.73,17.60),
                    new ScreenPoint(5.09,6.96),
                    new ScreenPoint(0.10,11.95),
                    new ScreenPoint(-11.21,0.64),
                    new ScreenPoint(-8.54,0.64),
                    new ScreenPoint(0.10,9.28),
                    new ScreenPoint(8.75,0.63),
                    new ScreenPoint(0.10,-8.01),
                    new ScreenPoint(0.10,-0.70),
                    new ScreenPoint(2.54,-3.14),
                    new ScreenPoint(3.88,-1.81),
                    new ScreenPoint(1.43,0.63),
                    new ScreenPoint(3.88,3.08),
                    new ScreenPoint(2.54,4.41),
                    new ScreenPoint(0.10,1.97),
                    new ScreenPoint(-2.35,4.41),
                    new ScreenPoint(-3.68,3.08),
                    new ScreenPoint(-1.23,0.63),
                    new ScreenPoint(-3.68,-1.81),
                    new ScreenPoint(-2.35,-3.14),
                    new ScreenPoint(0.10,-0.70),
                    new ScreenPoint(0.10,-8.01),
                    new ScreenPoint(-8.55,0.63),
                    new ScreenPoint(-8.54,0.64),
                    new ScreenPoint(-11.21,0.64),
                    new ScreenPoint(-11.21,0.63),
                    new ScreenPoint(-0.57,-10.01),
                    new ScreenPoint(0.10,-10.68)
                };
            }
        }

        #endregion // Aided Thresholds

        #region UCL

        /// <summary>
        /// LeftUcl moved by about (-0.84, -0.05), so (5.02, -10) becomes (4.18, -10.05) and (-5.02,
        /// 7.21) becomes (-5.86, 7.17). A spur is spliced into the edge at x = 4.18 between y 3.91
        /// and 6.74. It reaches a head with corners (19.14, 9.95), (19.14, 19.95) and (9.14,
        /// 19.95), so the array spans x from -5.86 to 19.14.
        /// </summary>
        protected override ScreenPoint[] LeftUclNr
        {
            get
            {
                return new ScreenPoint[]
                {
                    new ScreenPoint(4.18,-10.05),
                    new ScreenPoint(4.18,-8.65),
                    new ScreenPoint(4.18,3.91),
                    new ScreenPoint(14.68,14.41),
                    new ScreenPoint(19.14,9.95),
                    new ScreenPoint(19.14,19.95),
                    new ScreenPoint(9.14,19.95),
                    new ScreenPoint(13.27,15.82),
                    new ScreenPoint(4.18,6.74),
                    new ScreenPoint(4.18,9.95),
                    new ScreenPoint(-4.46,9.95),
                    new ScreenPoint(-5.86,9.95),
                    new ScreenPoint(-5.86,7.17),
                    new ScreenPoint(-4.46,7.17),
                    new ScreenPoint(1.39,7.17),
                    new ScreenPoint(1.39,-8.65),
                    new ScreenPoint(1.39,-10.05)

                };
            }
        }

        /// <summary>
        /// A vertical bar from x 2.23 to 5.02, running from y -10 to 7.21, joined to a horizontal
        /// bar between y 7.21 and 10 that reaches x = -5.02. The drawn shape has six corners.
        /// Points such as (5.02, -8.60), (-3.62, 10) and (-3.62, 7.21) lie along straight edges and
        /// add none.
        /// </summary>
        protected override ScreenPoint[] LeftUcl
        {
            get
            {
                return new ScreenPoint[]
                {
                    new ScreenPoint(5.02,-10),
                    new ScreenPoint(5.02,-8.60),
                    new ScreenPoint(5.02,10),
                    new ScreenPoint(-3.62,10),
                    new ScreenPoint(-5.02,10),
                    new ScreenPoint(-5.02,7.21),
                    new ScreenPoint(-3.62,7.21),
                    new ScreenPoint(2.23,7.21),
                    new ScreenPoint(2.23,-8.60),
                    new ScreenPoint(2.23,-10)

                };
            }            
        }

        /// <summary>
        /// RightUcl moved by (+1.39, +0.02), so (-2.23, -10) becomes (-0.84, -9.98) and (-5.02, 10)
        /// becomes (-3.63, 10.02). A spur is spliced into the edge at x = -3.63 between y 6.52 and
        /// 3.69. It reaches a head with corners (-8.61, 20.02), (-18.61, 20.02) and (-18.61,
        /// 10.02), mirroring the direction of LeftUclNr's spur.
        /// </summary>
        protected override ScreenPoint[] RightUclNr
        {
            get
            {
                return new ScreenPoint[]
                {
                    new ScreenPoint(-0.84,-9.98),
                    new ScreenPoint(-0.84,-8.59),
                    new ScreenPoint(-0.84,7.23),
                    new ScreenPoint(5.02,7.23),
                    new ScreenPoint(6.41,7.23),
                    new ScreenPoint(6.41,10.02),
                    new ScreenPoint(5.02,10.02),
                    new ScreenPoint(-3.63,10.02),
                    new ScreenPoint(-3.63,6.52),
                    new ScreenPoint(-12.87,15.76),
                    new ScreenPoint(-8.61,20.02),
                    new ScreenPoint(-18.61,20.02),
                    new ScreenPoint(-18.61,10.02),
                    new ScreenPoint(-14.28,14.34),
                    new ScreenPoint(-3.63,3.69),
                    new ScreenPoint(-3.63,-8.59),
                    new ScreenPoint(-3.63,-9.98)
                };
            }
        }

        /// <summary>
        /// LeftUcl mirrored across x = 0, point for point: LeftUcl's (5.02, -10) and (2.23, 7.21)
        /// appear here as (-5.02, -10) and (-2.23, 7.21). The vertical bar spans x -5.02 to -2.23,
        /// and the bar between y 7.21 and 10 reaches x = 5.02. BinauralUcl returns this same list.
        /// </summary>
        protected override ScreenPoint[] RightUcl
        {
            get
            {
                return new ScreenPoint[]
                {
                    new ScreenPoint(-2.23,-10),
                    new ScreenPoint(-2.23,-8.60),
                    new ScreenPoint(-2.23,7.21),
                    new ScreenPoint(3.62,7.21),
                    new ScreenPoint(5.02,7.21),
                    new ScreenPoint(5.02,10),
                    new ScreenPoint(3.62,10),
                    new ScreenPoint(-5.02,10),
                    new ScreenPoint(-5.02,-8.60),
                    new ScreenPoint(-5.02,-10)

                };
            }            
        }

        #endregion // UCL

        #region Binaural

        /// <summary>
        /// The two diamonds match RightAidedNr's: outer tips (11.46, 0.48), (0.12, 11.80), (-11.21,
        /// 0.47), and the last four points equal RightAidedNr's last four. Inside, a contour
        /// centred nearer the origin spans x -2.7 to 4.22 and y -4.77 to 5.76. Its curved
        /// positive-x side is built from short steps, and it has two inner openings linked to its
        /// edge by runs along x = -1.36 and x = -2.7.
        /// </summary>
        protected override ScreenPoint[] BinauralAided
        {
            get
            {
                // The inner contour is entered and left through the bridge along x = 0, from (0,
                // -8.06) to (0, -4.77). The bridge starts at x = 0, not at the diamond's (0.12,
                // -8.19) tip, so it meets the inner diamond slightly off its corner. Editing
                // either end without the other would leave a gap or a crossing in the path.
                return new ScreenPoint[]
                {
                    new ScreenPoint(11.46, 0.48),
                    new ScreenPoint(0.12, 11.80),
                    new ScreenPoint(-11.21, 0.47),
                    new ScreenPoint(-8.54, 0.47),
                    new ScreenPoint(-8.54, 0.48),
                    new ScreenPoint(0.12, 9.14),
                    new ScreenPoint(8.79, 0.47),
                    new ScreenPoint(0.12, -8.19),
                    new ScreenPoint(0, -8.06),
                    new ScreenPoint(0, -4.77),
                    new ScreenPoint(0.09, -4.77),
                    new ScreenPoint(0.18, -4.77),
                    new ScreenPoint(0.48, -4.77),
                    new ScreenPoint(0.77, -4.76),
                    new ScreenPoint(1.04, -4.74),
                    new ScreenPoint(1.31, -4.71),
                    new ScreenPoint(1.56, -4.67),
                    new ScreenPoint(1.8, -4.63),
                    new ScreenPoint(2.03, -4.58),
                    new ScreenPoint(2.25, -4.52),
                    new ScreenPoint(2.44, -4.45),
                    new ScreenPoint(2.64, -4.37),
                    new ScreenPoint(2.82, -4.28),
                    new ScreenPoint(2.97, -4.17),
                    new ScreenPoint(3.13, -4.07),
                    new ScreenPoint(3.27, -3.95),
                    new ScreenPoint(3.39, -3.81),
                    new ScreenPoint(3.51, -3.68),
                    new ScreenPoint(3.61, -3.52),
                    new ScreenPoint(3.69, -3.35),
                    new ScreenPoint(3.76, -3.18),
                    new ScreenPoint(3.82, -3),
                    new ScreenPoint(3.86, -2.79),
                    new ScreenPoint(3.9, -2.58),
                    new ScreenPoint(3.92, -2.35),
                    new ScreenPoint(3.92, -2.11),
                    new ScreenPoint(3.92, -1.96),
                    new ScreenPoint(3.91, -1.81),
                    new ScreenPoint(3.89, -1.67),
                    new ScreenPoint(3.86, -1.53),
                    new ScreenPoint(3.83, -1.4),
                    new ScreenPoint(3.78, -1.27),
                    new ScreenPoint(3.73, -1.14),
                    new ScreenPoint(3.68, -1.02),
                    new ScreenPoint(3.61, -0.9),
                    new ScreenPoint(3.54, -0.79),
                    new ScreenPoint(3.46, -0.68),
                    new ScreenPoint(3.37, -0.59),
                    new ScreenPoint(3.29, -0.49),
                    new ScreenPoint(3.19, -0.4),
                    new ScreenPoint(3.08, -0.31),
                    new ScreenPoint(2.97, -0.23),
                    new ScreenPoint(2.84, -0.16),
                    new ScreenPoint(2.71, -0.09),
                    new ScreenPoint(2.58, -0.02),
                    new ScreenPoint(2.44, 0.03),
                    new ScreenPoint(2.3, 0.07),
                    new ScreenPoint(2.15, 0.12),
                    new ScreenPoint(1.99, 0.15),
                    new ScreenPoint(1.83, 0.17),
                    new ScreenPoint(1.83, 0.21),
                    new ScreenPoint(1.83, 0.24),
                    new ScreenPoint(1.99, 0.27),
                    new ScreenPoint(2.15, 0.31),
                    new ScreenPoint(2.31, 0.35),
                    new ScreenPoint(2.46, 0.39),
                    new ScreenPoint(2.61, 0.44),
                    new ScreenPoint(2.76, 0.5),
                    new ScreenPoint(2.9, 0.55),
                    new ScreenPoint(3.04, 0.61),
                    new ScreenPoint(3.17, 0.69),
                    new ScreenPoint(3.29, 0.76),
                    new ScreenPoint(3.41, 0.85),
                    new ScreenPoint(3.52, 0.94),
                    new ScreenPoint(3.63, 1.04),
                    new ScreenPoint(3.72, 1.14),
                    new ScreenPoint(3.81, 1.26),
                    new ScreenPoint(3.89, 1.38),
                    new ScreenPoint(3.97, 1.51),
                    new ScreenPoint(4.03, 1.66),
                    new ScreenPoint(4.09, 1.8),
                    new ScreenPoint(4.14, 1.96),
                    new ScreenPoint(4.17, 2.13),
                    new ScreenPoint(4.2, 2.31),
                    new ScreenPoint(4.22, 2.5),
                    new ScreenPoint(4.22, 2.71),
                    new ScreenPoint(4.22, 2.95),
                    new ScreenPoint(4.2, 3.18),
                    new ScreenPoint(4.16, 3.39),
                    new ScreenPoint(4.12, 3.61),
                    new ScreenPoint(4.06, 3.81),
                    new ScreenPoint(3.98, 4),
                    new ScreenPoint(3.9, 4.19),
                    new ScreenPoint(3.81, 4.36),
                    new ScreenPoint(3.7, 4.52),
                    new ScreenPoint(3.58, 4.68),
                    new ScreenPoint(3.45, 4.82),
                    new ScreenPoint(3.3, 4.96),
                    new ScreenPoint(3.16, 5.08),
                    new ScreenPoint(2.99, 5.2),
                    new ScreenPoint(2.82, 5.3),
                    new ScreenPoint(2.64, 5.4),
                    new ScreenPoint(2.44, 5.48),
                    new ScreenPoint(2.23, 5.55),
                    new ScreenPoint(2.02, 5.62),
                    new ScreenPoint(1.79, 5.67),
                    new ScreenPoint(1.56, 5.71),
                    new ScreenPoint(1.32, 5.74),
                    new ScreenPoint(1.06, 5.76),
                    new ScreenPoint(0.8, 5.76),
                    new ScreenPoint(-2.7, 5.76),
                    new ScreenPoint(-2.7, 2.56),
                    new ScreenPoint(-1.36, 2.56),
                    new ScreenPoint(-1.36, 4.63),
                    new ScreenPoint(0.56, 4.63),
                    new ScreenPoint(0.77, 4.63),
                    new ScreenPoint(0.96, 4.61),
                    new ScreenPoint(1.14, 4.59),
                    new ScreenPoint(1.32, 4.56),
                    new ScreenPoint(1.48, 4.53),
                    new ScreenPoint(1.62, 4.48),
                    new ScreenPoint(1.76, 4.43),
                    new ScreenPoint(1.89, 4.37),
                    new ScreenPoint(2.01, 4.31),
                    new ScreenPoint(2.12, 4.24),
                    new ScreenPoint(2.22, 4.16),
                    new ScreenPoint(2.31, 4.08),
                    new ScreenPoint(2.4, 3.99),
                    new ScreenPoint(2.47, 3.89),
                    new ScreenPoint(2.54, 3.79),
                    new ScreenPoint(2.6, 3.69),
                    new ScreenPoint(2.65, 3.58),
                    new ScreenPoint(2.69, 3.46),
                    new ScreenPoint(2.73, 3.33),
                    new ScreenPoint(2.76, 3.21),
                    new ScreenPoint(2.78, 3.07),
                    new ScreenPoint(2.8, 2.94),
                    new ScreenPoint(2.81, 2.8),
                    new ScreenPoint(2.81, 2.65),
                    new ScreenPoint(2.81, 2.52),
                    new ScreenPoint(2.8, 2.39),
                    new ScreenPoint(2.78, 2.26),
                    new ScreenPoint(2.76, 2.14),
                    new ScreenPoint(2.72, 2.02),
                    new ScreenPoint(2.68, 1.91),
                    new ScreenPoint(2.65, 1.8),
                    new ScreenPoint(2.59, 1.69),
                    new ScreenPoint(2.53, 1.59),
                    new ScreenPoint(2.46, 1.5),
                    new ScreenPoint(2.39, 1.41),
                    new ScreenPoint(2.29, 1.33),
                    new ScreenPoint(2.21, 1.25),
                    new ScreenPoint(2.1, 1.18),
                    new ScreenPoint(1.98, 1.12),
                    new ScreenPoint(1.86, 1.05),
                    new ScreenPoint(1.73, 1),
                    new ScreenPoint(1.58, 0.96),
                    new ScreenPoint(1.43, 0.91),
                    new ScreenPoint(1.27, 0.88),
                    new ScreenPoint(1.08, 0.85),
                    new ScreenPoint(0.9, 0.83),
                    new ScreenPoint(0.69, 0.82),
                    new ScreenPoint(0.47, 0.82),
                    new ScreenPoint(-1.36, 0.82),
                    new ScreenPoint(-1.36, 2.56),
                    new ScreenPoint(-2.7, 2.56),
                    new ScreenPoint(-2.7, -1.89),
                    new ScreenPoint(-1.36, -1.89),
                    new ScreenPoint(-1.36, -0.3),
                    new ScreenPoint(0.40, -0.3),
                    new ScreenPoint(0.6, -0.3),
                    new ScreenPoint(0.79, -0.31),
                    new ScreenPoint(0.96, -0.33),
                    new ScreenPoint(1.13, -0.35),
                    new ScreenPoint(1.28, -0.38),
                    new ScreenPoint(1.42, -0.41),
                    new ScreenPoint(1.55, -0.45),
                    new ScreenPoint(1.68, -0.49),
                    new ScreenPoint(1.79, -0.55),
                    new ScreenPoint(1.9, -0.6),
                    new ScreenPoint(1.99, -0.66),
                    new ScreenPoint(2.08, -0.73),
                    new ScreenPoint(2.16, -0.8),
                    new ScreenPoint(2.23, -0.88),
                    new ScreenPoint(2.29, -0.97),
                    new ScreenPoint(2.36, -1.06),
                    new ScreenPoint(2.4, -1.16),
                    new ScreenPoint(2.44, -1.26),
                    new ScreenPoint(2.48, -1.37),
                    new ScreenPoint(2.51, -1.49),
                    new ScreenPoint(2.53, -1.61),
                    new ScreenPoint(2.55, -1.74),
                    new ScreenPoint(2.55, -1.87),
                    new ScreenPoint(2.55, -2.01),
                    new ScreenPoint(2.55, -2.3),
                    new ScreenPoint(2.51, -2.55),
                    new ScreenPoint(2.42, -2.75),
                    new ScreenPoint(2.32, -2.96),
                    new ScreenPoint(2.18, -3.13),
                    new ScreenPoint(2, -3.25),
                    new ScreenPoint(1.82, -3.38),
                    new ScreenPoint(1.58, -3.47),
                    new ScreenPoint(1.28, -3.53),
                    new ScreenPoint(0.99, -3.6),
                    new ScreenPoint(0.65, -3.63),
                    new ScreenPoint(0.25, -3.63),
                    new ScreenPoint(-1.36, -3.63),
                    new ScreenPoint(-1.36, -1.89),
                    new ScreenPoint(-2.7, -1.89),
                    new ScreenPoint(-2.7, -4.77),
                    new ScreenPoint(0, -4.77),
                    new ScreenPoint(0, -8.06),
                    new ScreenPoint(-8.53, 0.47),
                    new ScreenPoint(-11.21, 0.47),
                    new ScreenPoint(-0.54, -10.2),
                    new ScreenPoint(0.12, -10.86)
                };
            }            
        }

        /// <summary>
        /// The same as BinauralAided except at the top tip. Instead of passing (0.12, 11.80), the
        /// path leaves at (1.24, 10.69) and runs along x ≈ 1.3 to y = 16.07. It crosses to (7.31,
        /// 16.07), rises to the tip (0.19, 23.21), comes back through (-6.94, 16.08) and (-0.92,
        /// 16.08), and rejoins at (-0.99, 10.7). From (-11.21, 0.47) onward the list repeats
        /// BinauralAided, so an edit to the inner contour must be made in both arrays.
        /// </summary>
        protected override ScreenPoint[] BinauralAidedNr
        {
            get
            {
                return new ScreenPoint[]
                {
                    new ScreenPoint(11.46, 0.48),
                    new ScreenPoint(1.24, 10.69),
                    new ScreenPoint(1.29, 16.07),
                    new ScreenPoint(7.31, 16.07),
                    new ScreenPoint(0.19, 23.21),
                    new ScreenPoint(-6.94, 16.08),
                    new ScreenPoint(-0.92, 16.08),
                    new ScreenPoint(-0.99, 10.7),
                    new ScreenPoint(-11.21, 0.47),
                    new ScreenPoint(-8.54, 0.47),
                    new ScreenPoint(-8.54, 0.48),
                    new ScreenPoint(0.12, 9.14),
                    new ScreenPoint(8.79, 0.47),
                    new ScreenPoint(0.12, -8.19),
                    new ScreenPoint(0, -8.06),
                    new ScreenPoint(0, -4.77),
                    new ScreenPoint(0.09, -4.77),
                    new ScreenPoint(0.18, -4.77),
                    new ScreenPoint(0.48, -4.77),
                    new ScreenPoint(0.77, -4.76),
                    new ScreenPoint(1.04, -4.74),
                    new ScreenPoint(1.31, -4.71),
                    new ScreenPoint(1.56, -4.67),
                    new ScreenPoint(1.8, -4.63),
                    new ScreenPoint(2.03, -4.58),
                    new ScreenPoint(2.25, -4.52),
                    new ScreenPoint(2.44, -4.45),
                    new ScreenPoint(2.64, -4.37),
                    new ScreenPoint(2.82, -4.28),
                    new ScreenPoint(2.97, -4.17),
                    new ScreenPoint(3.13, -4.07),
                    new ScreenPoint(3.27, -3.95),
                    new ScreenPoint(3.39, -3.81),
                    new ScreenPoint(3.51, -3.68),
                    new ScreenPoint(3.61, -3.52),
                    new ScreenPoint(3.69, -3.35),
                    new ScreenPoint(3.76, -3.18),
                    new ScreenPoint(3.82, -3),
                    new ScreenPoint(3.86, -2.79),
                    new ScreenPoint(3.9, -2.58),
                    new ScreenPoint(3.92, -2.35),
                    new ScreenPoint(3.92, -2.11),
                    new ScreenPoint(3.92, -1.96),
                    new ScreenPoint(3.91, -1.81),
                    new ScreenPoint(3.89, -1.67),
                    new ScreenPoint(3.86, -1.53),
                    new ScreenPoint(3.83, -1.4),
                    new ScreenPoint(3.78, -1.27),
                    new ScreenPoint(3.73, -1.14),
                    new ScreenPoint(3.68, -1.02),
                    new ScreenPoint(3.61, -0.9),
                    new ScreenPoint(3.54, -0.79),
                    new ScreenPoint(3.46, -0.68),
                    new ScreenPoint(3.37, -0.59),
                    new ScreenPoint(3.29, -0.49),
                    new ScreenPoint(3.19, -0.4),
                    new ScreenPoint(3.08, -0.31),
                    new ScreenPoint(2.97, -0.23),
                    new ScreenPoint(2.84, -0.16),
                    new ScreenPoint(2.71, -0.09),
                    new ScreenPoint(2.58, -0.02),
                    new ScreenPoint(2.44, 0.03),
                    new ScreenPoint(2.3, 0.07),
                    new ScreenPoint(2.15, 0.12),
                    new ScreenPoint(1.99, 0.15),
                    new ScreenPoint(1.83, 0.17),
                    new ScreenPoint(1.83, 0.21),
                    new ScreenPoint(1.83, 0.24),
                    new ScreenPoint(1.99, 0.27),
                    new ScreenPoint(2.15, 0.31),
                    new ScreenPoint(2.31, 0.35),
                    new ScreenPoint(2.46, 0.39),
                    new ScreenPoint(2.61, 0.44),
                    new ScreenPoint(2.76, 0.5),
                    new ScreenPoint(2.9, 0.55),
                    new ScreenPoint(3.04, 0.61),
                    new ScreenPoint(3.17, 0.69),
                    new ScreenPoint(3.29, 0.76),
                    new ScreenPoint(3.41, 0.85),
                    new ScreenPoint(3.52, 0.94),
                    new ScreenPoint(3.63, 1.04),
                    new ScreenPoint(3.72, 1.14),
                    new ScreenPoint(3.81, 1.26),
                    new ScreenPoint(3.89, 1.38),
                    new ScreenPoint(3.97, 1.51),
                    new ScreenPoint(4.03, 1.66),
                    new ScreenPoint(4.09, 1.8),
                    new ScreenPoint(4.14, 1.96),
                    new ScreenPoint(4.17, 2.13),
                    new ScreenPoint(4.2, 2.31),
                    new ScreenPoint(4.22, 2.5),
                    new ScreenPoint(4.22, 2.71),
                    new ScreenPoint(4.22, 2.95),
                    new ScreenPoint(4.2, 3.18),
                    new ScreenPoint(4.16, 3.39),
                    new ScreenPoint(4.12, 3.61),
                    new ScreenPoint(4.06, 3.81),
                    new ScreenPoint(3.98, 4),
                    new ScreenPoint(3.9, 4.19),
                    new ScreenPoint(3.81, 4.36),
                    new ScreenPoint(3.7, 4.52),
                    new ScreenPoint(3.58, 4.68),
                    new ScreenPoint(3.45, 4.82),
                    new ScreenPoint(3.3, 4.96),
                    new ScreenPoint(3.16, 5.08),
                    new ScreenPoint(2.99, 5.2),
                    new ScreenPoint(2.82, 5.3),
                    new ScreenPoint(2.64, 5.4),
                    new ScreenPoint(2.44, 5.48),
                    new ScreenPoint(2.23, 5.55),
                    new ScreenPoint(2.02, 5.62),
                    new ScreenPoint(1.79, 5.67),
                    new ScreenPoint(1.56, 5.71),
                    new ScreenPoint(1.32, 5.74),
                    new ScreenPoint(1.06, 5.76),
                    new ScreenPoint(0.8, 5.76),
                    new ScreenPoint(-2.7, 5.76),
                    new ScreenPoint(-2.7, 2.56),
                    new ScreenPoint(-1.36, 2.56),
                    new ScreenPoint(-1.36, 4.63),
                    new ScreenPoint(0.56, 4.63),
                    new ScreenPoint(0.77, 4.63),
                    new ScreenPoint(0.96, 4.61),
                    new ScreenPoint(1.14, 4.59),
                    new ScreenPoint(1.32, 4.56),
                    new ScreenPoint(1.48, 4.53),
                    new ScreenPoint(1.62, 4.48),
                    new ScreenPoint(1.76, 4.43),
                    new ScreenPoint(1.89, 4.37),
                    new ScreenPoint(2.01, 4.31),
                    new ScreenPoint(2.12, 4.24),
                    new ScreenPoint(2.22, 4.16),
                    new ScreenPoint(2.31, 4.08),
                    new ScreenPoint(2.4, 3.99),
                    new ScreenPoint(2.47, 3.89),
                    new ScreenPoint(2.54, 3.79),
                    new ScreenPoint(2.6, 3.69),
                    new ScreenPoint(2.65, 3.58),
                    new ScreenPoint(2.69, 3.46),
                    new ScreenPoint(2.73, 3.33),
                    new ScreenPoint(2.76, 3.21),
                    new ScreenPoint(2.78, 3.07),
                    new ScreenPoint(2.8, 2.94),
                    new ScreenPoint(2.81, 2.8),
                    new ScreenPoint(2.81, 2.65),
                    new ScreenPoint(2.81, 2.52),
                    new ScreenPoint(2.8, 2.39),
                    new ScreenPoint(2.78, 2.26),
                    new ScreenPoint(2.76, 2.14),
                    new ScreenPoint(2.72, 2.02),
                    new ScreenPoint(2.68, 1.91),
                    new ScreenPoint(2.65, 1.8),
                    new ScreenPoint(2.59, 1.69),
                    new ScreenPoint(2.53, 1.59),
                    new ScreenPoint(2.46, 1.5),
                    new ScreenPoint(2.39, 1.41),
                    new ScreenPoint(2.29, 1.33),
                    new ScreenPoint(2.21, 1.25),
                    new ScreenPoint(2.1, 1.18),
                    new ScreenPoint(1.98, 1.12),
                    new ScreenPoint(1.86, 1.05),
                    new ScreenPoint(1.73, 1),
                    new ScreenPoint(1.58, 0.96),
                    new ScreenPoint(1.43, 0.91),
                    new ScreenPoint(1.27, 0.88),
                    new ScreenPoint(1.08, 0.85),
                    new ScreenPoint(0.9, 0.83),
                    new ScreenPoint(0.69, 0.82),
                    new ScreenPoint(0.47, 0.82),
                    new ScreenPoint(-1.36, 0.82),
                    new ScreenPoint(-1.36, 2.56),
                    new ScreenPoint(-2.7, 2.56),
                    new ScreenPoint(-2.7, -1.89),
                    new ScreenPoint(-1.36, -1.89),
                    new ScreenPoint(-1.36, -0.3),
                    new ScreenPoint(0.40, -0.3),
                    new ScreenPoint(0.6, -0.3),
                    new ScreenPoint(0.79, -0.31),
                    new ScreenPoint(0.96, -0.33),
                    new ScreenPoint(1.13, -0.35),
                    new ScreenPoint(1.28, -0.38),
                    new ScreenPoint(1.42, -0.41),
                    new ScreenPoint(1.55, -0.45),
                    new ScreenPoint(1.68, -0.49),
                    new ScreenPoint(1.79, -0.55),
                    new ScreenPoint(1.9, -0.6),
                    new ScreenPoint(1.99, -0.66),
                    new ScreenPoint(2.08, -0.73),
                    new ScreenPoint(2.16, -0.8),
                    new ScreenPoint(2.23, -0.88),
                    new ScreenPoint(2.29, -0.97),
                    new ScreenPoint(2.36, -1.06),
                    new ScreenPoint(2.4, -1.16),
                    new ScreenPoint(2.44, -1.26),
                    new ScreenPoint(2.48, -1.37),
                    new ScreenPoint(2.51, -1.49),
                    new ScreenPoint(2.53, -1.61),
                    new ScreenPoint(2.55, -1.74),
                    new ScreenPoint(2.55, -1.87),
                    new ScreenPoint(2.55, -2.01),
                    new ScreenPoint(2.55, -2.3),
                    new ScreenPoint(2.51, -2.55),
                    new ScreenPoint(2.42, -2.75),
                    new ScreenPoint(2.32, -2.96),
                    new ScreenPoint(2.18, -3.13),
                    new ScreenPoint(2, -3.25),
                    new ScreenPoint(1.82, -3.38),
                    new ScreenPoint(1.58, -3.47),
                    new ScreenPoint(1.28, -3.53),
                    new ScreenPoint(0.99, -3.6),
                    new ScreenPoint(0.65, -3.63),
                    new ScreenPoint(0.25, -3.63),
                    new ScreenPoint(-1.36, -3.63),
                    new ScreenPoint(-1.36, -1.89),
                    new ScreenPoint(-2.7, -1.89),
                    new ScreenPoint(-2.7, -4.77),
                    new ScreenPoint(0, -4.77),
                    new ScreenPoint(0, -8.06),
                    new ScreenPoint(-8.53, 0.47),
                    new ScreenPoint(-11.21, 0.47),
                    new ScreenPoint(-0.54, -10.2),
                    new ScreenPoint(0.12, -10.86)
                };
            }
        }

        /// <summary>
        /// Binaural Sound Field and Air are the same in UK.
        /// </summary>
        protected override ScreenPoint[] BinauralSoundField
        {
            // BinauralAir is not overridden in this class, so the binaural sound field gets the
            // inherited outline. GetAcMarkerItem reads the same BinauralAir for an unmasked
            // binaural air result that is Responded, so both marker kinds change together.
            get
            {
                return BinauralAir;
            }
        }

        /// <summary>
        /// Binaural Sound Field and Air are the same in UK.
        /// </summary>
        protected override ScreenPoint[] BinauralSoundFieldNr
        {
            // Returns the inherited BinauralAirNr, which is also what GetAcMarkerItem picks for an
            // unmasked binaural air result that is not Responded. It does not use BinauralAidedNr,
            // which is overridden above.
            get
            {
                return BinauralAirNr;
            }
        }

        /// <summary>
        /// Binaural UCL and Right UCL are the same in UK.
        /// </summary>
        protected override ScreenPoint[] BinauralUcl
        {
            // RightUcl builds a new array on each read, so binaural and right UCL markers get
            // matching points but never the same array instance. BinauralUclNr keeps its own list
            // rather than reading RightUclNr.
            get
            {
                return RightUcl;
            }
        }

        /// <summary>
        /// Starts with RightUcl's first seven points unchanged, not shifted as RightUclNr is. Where
        /// RightUcl goes straight from (3.62, 10) to (-5.02, 10), this list detours: to (1.06, 10),
        /// out along x ≈ 1.1 to y = 15.44, across to (7.13, 15.44), to the tip (0, 22.57), back
        /// through (-7.13, 15.45) and (-1.11, 15.45), and in to (-1.17, 10). It then ends with
        /// RightUcl's last three points.
        /// </summary>
        protected override ScreenPoint[] BinauralUclNr
        {
            get
            {
                return new ScreenPoint[]
                {
                    new ScreenPoint(-2.23,-10),
                    new ScreenPoint(-2.23,-8.60),
                    new ScreenPoint(-2.23,7.21),
                    new ScreenPoint(3.62,7.21),
                    new ScreenPoint(5.02,7.21),
                    new ScreenPoint(5.02,10),
                    new ScreenPoint(3.62,10),
                    new ScreenPoint(1.06,10),
                    new ScreenPoint(1.11,15.44),
                    new ScreenPoint(7.13,15.44),
                    new ScreenPoint(0,22.57),
                    new ScreenPoint(-7.13,15.45),
                    new ScreenPoint(-1.11,15.45),
                    new ScreenPoint(-1.17,10),
                    new ScreenPoint(-5.02,10),
                    new ScreenPoint(-5.02,-8.60),
                    new ScreenPoint(-5.02,-10)
                };
            }
        }

        #endregion // Binaural

        #endregion // Types

        #region Interface Implementation

        #region IAudiometryMarkerProvider

        /// <summary>
        /// Always returns AudiogramSymbolSetEnum.UK, since there is no state to consult; this is
        /// the only value here that tells callers which symbol set these outlines belong to.
        /// </summary>
        public AudiogramSymbolSetEnum AudiogramSymbolSet
        {
            get { return AudiogramSymbolSetEnum.UK; }
        }

        /// <summary>
        /// Passes all six arguments, in the same order, to the inherited GetDefaultMarkerItem and
        /// returns its result without checks of its own. So what happens for a given conduction
        /// type, condition, sub-measurement type or status is decided in that base method, not
        /// here.
        /// </summary>
        public MarkerItem GetMarkerItem(
            EarSide earSide,
            ConductionTypes conductionType,
            ConditionEnum conditionEnum,
            SubMeasurementTypesEnum subMeasurementTypes,
            ToneAudiometryStatus status,
            bool hasMask)
        {
            return GetDefaultMarkerItem(earSide,
                conductionType,
                conditionEnum,
                subMeasurementTypes,
                status,
                hasMask);
        }

        /// <summary>
        /// Any status other than Responded takes the Nr branches. Example: Left with Responded and
        /// hasMask true gives MarkerType.Custom with LeftAirMasked's cross, and Left with any other
        /// status and no mask gives Custom with LeftAirNr. For Right, hasMask matters only when
        /// status is not Responded.
        /// </summary>
        protected override MarkerItem GetAcMarkerItem(EarSide earSide,ToneAudiometryStatus status, bool hasMask)
        {
            // NewEmptyMarker is read once, and that one object is filled in and returned. For a
            // masked binaural request, or an ear side the switch does not list, the caller gets it
            // back exactly as NewEmptyMarker produced it.
            var emptyOutline = NewEmptyMarker;

            switch (earSide)
            {
                case EarSide.Left:
                    // Shape is Custom for every left air result, whatever the status or mask. That
                    // way the points chosen next are drawn as the whole marker.
                    emptyOutline.Shape = MarkerType.Custom;
                    // LeftAir and LeftAirNr are not overridden in this class, so unmasked left air
                    // markers use the inherited outlines. Only the two masked variants use the
                    // arrays defined above.
                    if (status == ToneAudiometryStatus.Responded)
                        emptyOutline.ScreenPoints = hasMask == false ? LeftAir : LeftAirMasked;
                    else
                        emptyOutline.ScreenPoints = hasMask == false ? LeftAirNr : LeftAirMaskedNr;
                    break;
                case EarSide.Right:
                    // A right air result with status Responded gets a zero-length array, masked or
                    // not, so its look rests on MarkerType.Circle alone. Other statuses keep the
                    // Circle shape and add RightAirNr, or else RightAirMaskedNr, which holds only
                    // a spur clear of the origin.
                    emptyOutline.ScreenPoints = status == ToneAudiometryStatus.Responded ? new ScreenPoint[0] :
                        (hasMask == false ? RightAirNr : RightAirMaskedNr);
                    emptyOutline.Shape = MarkerType.Circle;
                    break;
                case EarSide.Binaural:
                    // Returning here skips both the Custom shape and the points. So a masked
                    // binaural air request yields NewEmptyMarker's defaults, whatever its status.
                    if (hasMask) return emptyOutline; // Binaural masked does not exist in UK.
                    emptyOutline.Shape = MarkerType.Custom;
                    // BinauralAir and BinauralAirNr are both inherited here. The BinauralAided and
                    // BinauralAidedNr lists defined above are not read by this method.
                    emptyOutline.ScreenPoints = status == ToneAudiometryStatus.Responded ? BinauralAir : BinauralAirNr;
                    break;
                // Ear side values other than Left, Right and Binaural fall through, and the marker
                // is returned untouched.
                default:
                    break;
            }

            return emptyOutline;
        }

        /// <summary>
        /// Shape depends only on hasMask: Custom when masked, MarkerType.Triangle when not,
        /// whatever the status. There is no Binaural case, so a binaural bone request returns
        /// NewEmptyMarker unchanged. Only the Nr and masked bone outlines are read; LeftBone and
        /// RightBone, overridden above, are not.
        /// </summary>
        protected override MarkerItem GetBcMarkerItem(EarSide earSide, ToneAudiometryStatus status, bool hasMask)
        {
            MarkerItem emptyOutline = NewEmptyMarker;

            switch (earSide)
            {
                case EarSide.Left:
                    // Example: Left, Responded, no mask gives an empty array and Triangle. Left,
                    // any other status, no mask gives LeftBoneNr, whose points all have x of 17.59
                    // or more, still with Triangle. Masked results pick LeftBoneMasked or
                    // LeftBoneMaskedNr, neither of which is overridden in this class.
                    emptyOutline.ScreenPoints = status == ToneAudiometryStatus.Responded ? (hasMask ? LeftBoneMasked : new ScreenPoint[0]) :
                        (hasMask == false ? LeftBoneNr : LeftBoneMaskedNr);
                    // Set after the points and taken only from hasMask, so an unmasked no-response
                    // result keeps the Triangle shape even though it also carries LeftBoneNr's
                    // spur points.
                    emptyOutline.Shape = hasMask ? MarkerType.Custom : MarkerType.Triangle;
                    break;
                case EarSide.Right:
                    // Mirrors the left branch. An unmasked right result with status Responded gets
                    // an empty array and Triangle; an unmasked one with another status gets
                    // RightBoneNr, whose points all have x of -17.39 or less. Masked results use
                    // the inherited RightBoneMasked or RightBoneMaskedNr.
                    emptyOutline.ScreenPoints = status == ToneAudiometryStatus.Responded ? (hasMask ? RightBoneMasked : new ScreenPoint[0]) :
                        (hasMask == false ? RightBoneNr : RightBoneMaskedNr);
                    emptyOutline.Shape = hasMask ? MarkerType.Custom : MarkerType.Triangle;
                    break;
            }

            // Reached by every path through the switch. An ear side with no case here, such as
            // Binaural, reaches this line with NewEmptyMarker's object unchanged.
            return emptyOutline;
        }

        #endregion // IAudiometryMarkerProvider

        #endregion // Interface Implementation
    }
}
