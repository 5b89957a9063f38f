/*
 * Pairs one threshold pair with an ear side for display, picking a foreground brush from the ear
 * side and appending the localized dB HL symbol to each of the pair's two intensities.
 */
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib.Class;
using System.Windows.Media;

namespace DRATELIO.Simulation.TestDataGenerator.ViewModels
{
    public class ThresholdPairViewModel
    {
        public ThresholdPairViewModel(EarSide earSide, ThresholdPair thresholdPair)
        {
            EarSide = earSide;
            ThresholdPair = thresholdPair;
        }

        public EarSide EarSide { get; }
        public ThresholdPair ThresholdPair { get; }
        /// <summary>
        /// Every ear side other than Left, including None or BDPT, falls through to the right-ear
        /// brush.
        /// </summary>
        public SolidColorBrush ForeGroundBrush => EarSide == EarSide.Left ? EarSideBrushes.Left : EarSideBrushes.Right;

        /// <summary>
        /// Rebuilt on each read; an intensity of 40 shows as 40, a space, then the localized
        /// symbol.
        /// </summary>
        public string LocalizedIntensity1 => $"{ThresholdPair.Intensity1} {LanguageReader.Instance.GetString(StringIDEnum.StringIDSymDbHL, false)}";
        public string LocalizedIntensity2 => $"{ThresholdPair.Intensity2} {LanguageReader.Instance.GetString(StringIDEnum.StringIDSymDbHL, false)}";
    }
}
