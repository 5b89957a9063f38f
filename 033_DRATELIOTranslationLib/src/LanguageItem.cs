/*
 * Pairs a language value with its native name, which GetNativeName recomputes on every read.
 */
namespace DRATELIO.TranslationLib
{


    public class LanguageItem
    {
        public LanguageItem(LanguageEnum language)
        {
            Language = language;
        }

        public LanguageEnum Language { get; }
        public string NativeName => Language.GetNativeName();
    }
}
