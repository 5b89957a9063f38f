/*
 * Maps each OAE symbol to a plot marker description for OxyPlot. The left emission uses the
 * inherited LeftAir custom outline, the right emission a filled built-in circle, and the noise
 * floor a filled custom outline defined here.
 */
using System;
using DRATELIO.MeasurementViewModels.Class;
using DRATELIO.MeasurementViewModels.Interfaces;
using OxyPlot;

namespace DRATELIO.MeasurementViewModels.Oae.MarkerOutlines
{
    /// <summary>
    /// Collection of MarkerType used by OAE which are not already predefined in the DratelioOae.Achse class.
    /// </summary>
    internal class OaeMarkerProvider : MarkerProviderBase, IOaeMarkerProvider
    {
        #region Private Properties

        /// <summary>
        /// An eight-vertex outline, symmetric about the vertical axis. The getter allocates a new
        /// array on every access, so each marker gets its own points.
        /// </summary>
        private ScreenPoint[] OaeNoiseFloor =>
        new[]
        {
            new ScreenPoint(0, -8.66),
            new ScreenPoint(10, -8.66),
            new ScreenPoint(6.67, -2.89),
            new ScreenPoint(3.33, 2.89),
            new ScreenPoint(0, 8.66),
            new ScreenPoint(-3.33, 2.89),
            new ScreenPoint(-6.67, -2.89),
            new ScreenPoint(-10, -8.66)
        };

        #endregion

        #region Public Methods

        /// <summary>
        /// Explicit interface implementation, so this method is reachable only through an
        /// IOaeMarkerProvider reference.
        /// </summary>
        MarkerItem IOaeMarkerProvider.GetMarkerItem(OaeSymbolEnum symbol)
        {
            switch (symbol)
            {
                case OaeSymbolEnum.LeftEmission:
                    return new MarkerItem
                    {
                        Shape = MarkerType.Custom,
                        IsFilled = true,
                        ScreenPoints = LeftAir
                    };
                case OaeSymbolEnum.RightEmission:
                    // A built-in shape needs no custom points, so an empty array is passed.
                    return new MarkerItem
                    {
                        Shape = MarkerType.Circle,
                        IsFilled = true,
                        ScreenPoints = new ScreenPoint[0]
                    };
                case OaeSymbolEnum.NoiseFloor:
                    return new MarkerItem
                    {
                        Shape = MarkerType.Custom,
                        IsFilled = true,
                        ScreenPoints = OaeNoiseFloor
                    };
                default:
                    // Any other symbol value throws.
                    throw new ArgumentOutOfRangeException(nameof(symbol));
            }
        }

        #endregion
    }
}
