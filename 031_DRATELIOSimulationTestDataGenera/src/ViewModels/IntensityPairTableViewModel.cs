/*
 * Wraps an IntensityPair for one table row. It maps the pair's left and right ear intensities onto
 * the Rhs and Lhs columns, and swaps them when ShowEarSidesInterchanged is true; each column's
 * text and brush follow the same ear as its value.
 */
using System.Windows;
using System.Windows.Media;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.TranslationLib;

namespace DRATELIO.Simulation.TestDataGenerator.ViewModels
{
    public class IntensityPairTableViewModel
    {
        public IntensityPairTableViewModel(IntensityPair intensityPair, bool showEarSidesInterchanged)
        {
            Model = intensityPair;
            ShowEarSidesInterchanged = showEarSidesInterchanged;
        }

        internal IntensityPair Model { get; }

        public bool ShowEarSidesInterchanged { get; }
        /// <summary>
        /// Unswapped, the Rhs column shows the left ear and the Lhs column the right ear;
        /// interchanging reverses this, so the two columns always show different ears.
        /// </summary>
        public int RhsEarIntensity => ShowEarSidesInterchanged ? Model.RightEarIntensity : Model.LeftEarIntensity;
        public int LhsEarIntensity => ShowEarSidesInterchanged ? Model.LeftEarIntensity : Model.RightEarIntensity;

        public string LocalizedRhsEarIntensity =>
            string.Format("{0} {1}", RhsEarIntensity, LanguageReader.Instance.GetString(StringIDEnum.AudiometryUnitHearingLevel));

        public string LocalizedLhsEarIntensity =>
            string.Format("{0} {1}", LhsEarIntensity, LanguageReader.Instance.GetString(StringIDEnum.AudiometryUnitHearingLevel));

        /// <summary>
        /// Brushes are looked up in the application resources on every read; a missing key, or a
        /// resource that is not a SolidColorBrush, falls back to red for the right ear and blue for
        /// the left.
        /// </summary>
        public SolidColorBrush RhsEarBrush =>
            ShowEarSidesInterchanged
                ? Application.Current.Resources["RightBrush"] as SolidColorBrush ?? Brushes.Red
                : Application.Current.Resources["LeftBrush"] as SolidColorBrush ?? Brushes.Blue;

        public SolidColorBrush LhsEarBrush =>
            ShowEarSidesInterchanged
                ? Application.Current.Resources["LeftBrush"] as SolidColorBrush ?? Brushes.Blue
                : Application.Current.Resources["RightBrush"] as SolidColorBrush ?? Brushes.Red;
    }
}
