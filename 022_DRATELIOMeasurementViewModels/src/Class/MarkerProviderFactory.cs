/*
 * Maps an audiogram symbol set to the object that supplies its audiometry markers, and hands out
 * the single OAE marker provider. Every provider is created once in a static property. The same
 * instance is returned to all callers, so providers are shared by every view that asks for one.
 */
using DRATELIO.Common.TestData.Enums;
using DRATELIO.MeasurementViewModels.Audiometry.MarkerOutlines;
using DRATELIO.MeasurementViewModels.Interfaces;
using DRATELIO.MeasurementViewModels.Oae.MarkerOutlines;
using System;

namespace DRATELIO.MeasurementViewModels.Class
{
    public static class MarkerProviderFactory
    {
        #region Properties

        /// <summary>
        /// Static auto-property initializers run once, before the class is first used, so no
        /// provider is built per call.
        /// </summary>
        private static IAudiometryMarkerProvider StandardMarkerProvider { get; } = new StandardMarkerProvider();
        private static IAudiometryMarkerProvider UkMarkerProvider { get; } = new UkMarkerProvider();
        private static IAudiometryMarkerProvider AustraliaMarkerProvider { get; } = new AustraliaMarkerProvider();
        private static IAudiometryMarkerProvider HongKongMarkerProvider { get; } = new HongKongMarkerProvider();
        private static IAudiometryMarkerProvider JapanMarkerProvider { get; } = new JapanMarkerProvider();
        private static IAudiometryMarkerProvider NullMarkerProvider { get; } = new NullMarkerProvider();

        private static IOaeMarkerProvider OaeMarkerProvider { get; } = new OaeMarkerProvider();

        #endregion

        #region Methods
        public static IAudiometryMarkerProvider GetAudiometryMarkerProvider(AudiogramSymbolSetEnum symbolSet)
        {
            switch (symbolSet)
            {
                case AudiogramSymbolSetEnum.International:
                // International and Standard share one provider, so both draw the same markers.
                case AudiogramSymbolSetEnum.Standard:
                    return StandardMarkerProvider;
                case AudiogramSymbolSetEnum.UK:
                    return UkMarkerProvider;
                case AudiogramSymbolSetEnum.Australia:
                    return AustraliaMarkerProvider;
                case AudiogramSymbolSetEnum.HongKong:
                    return HongKongMarkerProvider;
                case AudiogramSymbolSetEnum.Japan:
                    return JapanMarkerProvider;
                // None still returns a provider object rather than null, so callers need no null
                // check.
                case AudiogramSymbolSetEnum.None:
                    return NullMarkerProvider;
                default:
                    // Any value not listed, including an integer cast to the enum outside its
                    // defined names, throws rather than falling back to a default.
                    throw new ArgumentOutOfRangeException(nameof(symbolSet), symbolSet, null);
            }
        }

        public static IOaeMarkerProvider GetOaeMarkerProvider()
        {
            return OaeMarkerProvider;
        }

        #endregion
    }
}
