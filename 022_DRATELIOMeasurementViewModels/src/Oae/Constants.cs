/*
 * Holds the punctuation used to build OAE info text (label separator, entry divider, modification
 * marker) and the resource keys of the colors used for SNR bars.
 */
namespace DRATELIO.MeasurementViewModels.Oae
{
    public class Constants
    {
        internal const char Separator = ':';
        internal const char Divider = ';';
        internal const char ModificationIndicator = '*';

        public const string CompareOrangeColorKey = "CompareOrangeColor";
        public const string PassColorKey = "PassColor";
        public const string ComparePurpleColorKey = "ComparePurpleColor";
    }
}
