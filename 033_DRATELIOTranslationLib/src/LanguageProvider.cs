/*
 * Holds the fixed list of languages offered for sessions, each wrapped as a LanguageItem.
 */
namespace DRATELIO.TranslationLib
{
    public static class LanguageProvider
    {
        /// <summary>
        /// Every entry here has both a non-empty native name in GetNativeName and a culture id in
        /// LanguageReader.SetLanguage, so none of them yields an empty name or throws when
        /// selected.
        /// </summary>
        public static readonly LanguageItem[] SessionsLanguages =
        {
            new LanguageItem(LanguageEnum.German),
            new LanguageItem(LanguageEnum.English),
            new LanguageItem(LanguageEnum.Spanish),
            new LanguageItem(LanguageEnum.French),
            new LanguageItem(LanguageEnum.Italian),
            new LanguageItem(LanguageEnum.Hungarian),
            new LanguageItem(LanguageEnum.Dutch),
            new LanguageItem(LanguageEnum.Polish),
            new LanguageItem(LanguageEnum.Portuguese),
            new LanguageItem(LanguageEnum.Svenska),
            new LanguageItem(LanguageEnum.Turkish),
            new LanguageItem(LanguageEnum.Russian),
            new LanguageItem(LanguageEnum.ChineseSimplified),
        };

    }
}
