/*
 * Supplies the Japan audiogram symbol set by replacing the base class's marker outlines with its
 * own point lists while keeping the base class's marker selection logic. Each outline property is
 * an array of OxyPlot ScreenPoint offsets spread roughly ±10 around the origin; the Nr variants
 * extend this to about ±20. GetMarkerItem passes its arguments unchanged to the inherited
 * GetDefaultMarkerItem. The overridden outlines are the only thing that can make this provider's
 * markers differ from StandardMarkerProvider's.
 */
using DRATELIO.MeasurementViewModels.Interfaces;
using DRATELIO.MeasurementViewModels.Class;
using DRATELIO.Common.TestData.Enums;
using OxyPlot;


namespace DRATELIO.MeasurementViewModels.Audiometry.MarkerOutlines
{
    /// <summary>
    /// The aided outlines are three corners of a 20-by-20 square: (10,10), (-10,10), and then
    /// (-10,-10) for the left ear or (10,-10) for the right ear. The Nr versions keep those corners
    /// and insert extra vertices between x 10 and 20 (left) or -10 and -20 (right), for example
    /// (15.45,14.55), (20,10), (20,20), (10,20). Each property is expression-bodied with new, so
    /// every read builds a fresh array and changing one result cannot affect another.
    /// BinauralSoundField instead returns whatever the base RightAirMasked property returns.
    /// AudiogramSymbolSet is implemented explicitly, so it is reachable only through an
    /// IAudiometryMarkerProvider reference.
    /// </summary>
    internal class JapanMarkerProvider : MarkerProviderBase, IAudiometryMarkerProvider
    {
        #region Properties

        /// <summary>
        /// Represents the AudiogramSymbolSet property.
        /// </summary>
        AudiogramSymbolSetEnum IAudiometryMarkerProvider.AudiogramSymbolSet => AudiogramSymbolSetEnum.Japan;

        /// <summary>
        /// Gets the LeftAided property
        /// </summary>
        protected override ScreenPoint[] LeftAided => new ScreenPoint[]
        {
            new ScreenPoint(10, 10),
            new ScreenPoint(-10,10),
            new ScreenPoint(-10, -10)
        };

        /// <summary>
        /// Gets the LeftAidedNr property
        /// </summary>
        protected override ScreenPoint[] LeftAidedNr => new ScreenPoint[]
        {
            new ScreenPoint(10, 10),
            new ScreenPoint(15.45, 14.55),
            new ScreenPoint(20, 10),
            new ScreenPoint(20, 20),
            new ScreenPoint(10, 20),
            new ScreenPoint(13.65, 16.35),
            new ScreenPoint(6, 10),
            new ScreenPoint(-10,10),
            new ScreenPoint(-10, -10)
        };

        /// <summary>
        /// Gets the RightAided property
        /// </summary>
        protected override ScreenPoint[] RightAided => new ScreenPoint[]
        {
            new ScreenPoint(10, 10),
            new ScreenPoint(-10,10),
            new ScreenPoint(10, -10)
        };

        /// <summary>
        /// Gets the RightAidedNr property
        /// </summary>
        protected override ScreenPoint[] RightAidedNr => new ScreenPoint[]
        {
            new ScreenPoint(9.18, 10.08),
            new ScreenPoint(-6.82, 10.08),
            new ScreenPoint(-14.47, 16.43),
            new ScreenPoint(-10.82, 20.08),
            new ScreenPoint(-20.82, 20.08),
            new ScreenPoint(-20.82, 10.08),
            new ScreenPoint(-16.27, 14.63),
            new ScreenPoint(-10.82, 10.08),
            new ScreenPoint(9.18, -9.92)
        };

        /// <summary>
        /// Gets the LeftSoundField property
        /// </summary>
        protected override ScreenPoint[] LeftSoundField => new ScreenPoint[]
        {
            new ScreenPoint(10, 10),
            new ScreenPoint( -7.17, 10),
            new ScreenPoint( -7.17, 7.2),
            new ScreenPoint( 3.2, 7.2),
            new ScreenPoint( -7.2, -3.2),
            new ScreenPoint( -7.2, 7.2),
            new ScreenPoint( -7.18, 7.2),
            new ScreenPoint( -7.18, 10),
            new ScreenPoint( -10, 10),
            new ScreenPoint( -10, -10)
        };

        /// <summary>
        /// Gets the LeftSoundFieldNr property
        /// </summary>
        protected override ScreenPoint[] LeftSoundFieldNr => new ScreenPoint[]
        {
            new ScreenPoint( 9.88,  9.94 ),
            new ScreenPoint( 15.3,  14.46 ),
            new ScreenPoint( 19.83,  9.94 ),
            new ScreenPoint( 19.83,  19.88 ),
            new ScreenPoint( 9.88,  19.88 ),
            new ScreenPoint( 13.51,  16.25 ),
            new ScreenPoint( 5.91, 9.94 ),
            new ScreenPoint( -7.21, 9.94 ),
            new ScreenPoint( -7.21, 7.15 ),
            new ScreenPoint( 3.12, 7.15 ),
            new ScreenPoint( -7.22, -3.19 ),
            new ScreenPoint( -7.22, 7.15 ),
            new ScreenPoint( -7.21, 7.15 ),
            new ScreenPoint( -7.21,  9.94 ),
            new ScreenPoint( -10, 9.94 ),
            new ScreenPoint( -10, -9.95 )
        };


        /// <summary>
        /// Gets the RightSoundField property
        /// </summary>
        protected override ScreenPoint[] RightSoundField => new ScreenPoint[]
        {
            new ScreenPoint( 10, 10),
            new ScreenPoint( 7.19, 10),
            new ScreenPoint( 7.19, 7.2),
            new ScreenPoint( 7.2, 7.2),
            new ScreenPoint( 7.2, -3.2),
            new ScreenPoint( -3.2, 7.2),
            new ScreenPoint( 7.18, 7.2),
            new ScreenPoint( 7.18, 10),
            new ScreenPoint( -10, 10),
            new ScreenPoint( 10, -10)
        };

        /// <summary>
        /// Gets the RightSoundFieldNr property
        /// </summary>
        protected override ScreenPoint[] RightSoundFieldNr => new ScreenPoint[]
        {
           new ScreenPoint( 10,  10 ),
           new ScreenPoint( 7.17,  10 ),
           new ScreenPoint( 7.17,  7.2 ),
           new ScreenPoint( 7.2,  7.2 ),
           new ScreenPoint( 7.2,  -3.2 ),
           new ScreenPoint( -3.2,  7.2 ),
           new ScreenPoint( 7.15,  7.2 ),
           new ScreenPoint( 7.15,  10 ),
           new ScreenPoint( -6, 10 ),
           new ScreenPoint( -13.65, 16.35),
           new ScreenPoint( -10, 20),
           new ScreenPoint( -20, 20),
           new ScreenPoint( -20, 10 ),
           new ScreenPoint( -15.45, 14.55 ),
           new ScreenPoint( -10, 10 ),
           new ScreenPoint( 10, -10   )
        };

        /// <summary>
        /// Gets the RightUcl property
        /// </summary>
        protected override ScreenPoint[] RightUcl => new[]
        {
                new ScreenPoint( 10, 8.5 ),
                new ScreenPoint( 7.5, 10 ),
                new ScreenPoint( 0, -3.9 ),
                new ScreenPoint( -7.5, 10 ),
                new ScreenPoint( -10, 8.5 ),
                new ScreenPoint( 0, -10 )
        };

        /// <summary>
        /// Gets the RightUclNr property
        /// </summary>
        protected override ScreenPoint[] RightUclNr => new[]
        {
                new ScreenPoint( 9.91, 8.52 ),
                new ScreenPoint( 7.41, 10.02 ),
                new ScreenPoint( -0.09, -3.88 ),
                new ScreenPoint( -7.59, 10.02 ),
                new ScreenPoint( -7.92, 9.85 ),
                new ScreenPoint( -14.09, 16.02 ),
                new ScreenPoint( -10.09, 20.02 ),
                new ScreenPoint( -20.09, 20.02 ),
                new ScreenPoint( -20.09, 10.02 ),
                new ScreenPoint( -16.09, 14.02 ),
                new ScreenPoint( -9.49, 7.42 ),
                new ScreenPoint( -0.09, -9.98 ),
        };

        /// <summary>
        /// Gets the LeftUcl property
        /// </summary>
        protected override ScreenPoint[] LeftUcl => new[]
        {
                 new ScreenPoint( 0, 3.9 ),
                 new ScreenPoint( 7.5, -10 ),
                 new ScreenPoint( 10, -8.5 ),
                 new ScreenPoint( 0, 10 ),
                 new ScreenPoint( -10, -8.5 ),
                 new ScreenPoint( -7.5, -10 )
        };

        /// <summary>
        /// Gets the LeftUclNr property
        /// </summary>
        protected override ScreenPoint[] LeftUclNr => new[]
        {
                new ScreenPoint( 0, 4.4 ),
                new ScreenPoint( 7.5, -9.5 ),
                new ScreenPoint( 10, -8 ),
                new ScreenPoint( 4.2, 2.7 ),
                new ScreenPoint( 16, 14.5 ),
                new ScreenPoint( 20, 10.5 ),
                new ScreenPoint( 20, 20.5 ),
                new ScreenPoint( 10, 20.5 ),
                new ScreenPoint( 14, 16.5 ),
                new ScreenPoint( 2.8, 5.3 ),
                new ScreenPoint( 0, 10.5 ),
                new ScreenPoint( -10, -8 ),
                new ScreenPoint( -7.5, -9.5 ),
        };


        /// <summary>
        /// Gets the BinauralSoundField property
        /// </summary>
        protected override ScreenPoint[] BinauralSoundField => this.RightAirMasked;

        /// <summary>
        /// Gets the BinauralSoundFieldNr property
        /// </summary>
        protected override ScreenPoint[] BinauralSoundFieldNr => new ScreenPoint[]
        {
                    new ScreenPoint( 5, 0 ),
                    new ScreenPoint( 10, 8.66),
                    new ScreenPoint( 1.06, 8.66 ),
                    new ScreenPoint( 1.11, 14.2 ),
                    new ScreenPoint( 7.13, 14.2 ),
                    new ScreenPoint( 0, 21.33 ),
                    new ScreenPoint( -7.13, 14.2 ),
                    new ScreenPoint( -1.11, 14.2 ),
                    new ScreenPoint( -1.18, 8.66 ),
                    new ScreenPoint( -7.58, 8.66 ),
                    new ScreenPoint( -10, 8.66),
                    new ScreenPoint( -6.23, 2.13 ),
                    new ScreenPoint( -3, 2.13 ),
                    new ScreenPoint( -5.15, 5.86 ),
                    new ScreenPoint( 0, 5.86 ),
                    new ScreenPoint( 5.15, 5.86 ),
                    new ScreenPoint( 2.58, 1.4 ),
                    new ScreenPoint( 0, -3.06 ),
                    new ScreenPoint( -2.58, 1.4 ),
                    new ScreenPoint( -2.99, 2.12 ),
                    new ScreenPoint( -6.22, 2.12 ),
                    new ScreenPoint( -5, 0),
                    new ScreenPoint( 0, -8.66)
       };


        /// <summary>
        /// Gets the BinauralAided property
        /// </summary>
        protected override ScreenPoint[] BinauralAided => new ScreenPoint[]
        {
            new ScreenPoint( 9.98 ,5.6 ),
            new ScreenPoint( -9.98,  5.67 ),
            new ScreenPoint(   -0.03, -6.73 )
        };

        /// <summary>
        /// Gets the BinauralAidedNr property
        /// </summary>
        protected override ScreenPoint[] BinauralAidedNr => new ScreenPoint[]
        {
            new ScreenPoint( 9.98 ,5.6 ),
            new ScreenPoint( 1.06, 5.63 ),
            new ScreenPoint( 1.11, 11.08 ),
            new ScreenPoint( 7.13, 11.07 ),
            new ScreenPoint( 0, 18.21 ),
            new ScreenPoint( -7.13, 11.08 ),
            new ScreenPoint( -1.11, 11.08 ),
            new ScreenPoint( -1.17, 5.64 ),
            new ScreenPoint( -9.98, 5.67 ),
            new ScreenPoint( -0.03, -6.73 )
        };

        #endregion

        #region Public Methods

        /// <summary>
        /// Gets a MarkerItem 
        /// </summary>
        /// <param name="earSide">The ear side.</param>
        /// <param name="conductionType">The conduction type (e.g. Air).</param>
        /// <param name="subMeasurementTypes">The submeasurement type (e.g. Binaural)</param>
        /// <param name="status">The status of the tone (e.g. InLevelSelection)</param>
        /// <param name="hasMask"><c>True</c> when a masked should be displayed, <c>false</c> otherwise.</param>
        /// <returns>The markeritem representing the given parameters.</returns>
        public MarkerItem GetMarkerItem(EarSide earSide, ConductionTypes conductionType,
            Common.TestData.Enums.ConditionEnum conditionEnum, SubMeasurementTypesEnum subMeasurementTypes, ToneAudiometryStatus status, bool hasMask)
        {
            // All six arguments, including conditionEnum, pass through untouched, so choosing an
            // outline for an ear side, conduction type, condition, submeasurement, status and mask
            // flag happens entirely in GetDefaultMarkerItem. StandardMarkerProvider makes the
            // identical call.
            return GetDefaultMarkerItem(earSide, conductionType, conditionEnum, subMeasurementTypes, status, hasMask);
        }

        #endregion
    }
}
