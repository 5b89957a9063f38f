/*
 * Maps each language value to that language's name written in itself, as an extension method
 * called like language.GetNativeName(). Korean, Mandarin, Arabic and Persian break out of the
 * switch and get an empty string. Any value the switch does not list throws instead.
 */
namespace DRATELIO.TranslationLib
{
    using System;


    public static class Extensions
    {
        public static string GetNativeName(this LanguageEnum language)
        {
            switch (language)
            {
                case LanguageEnum.English:
                    return "English";
                case LanguageEnum.German:
                    return "Deutsch";
                case LanguageEnum.French:
                    return "Français";
                case LanguageEnum.Spanish:
                    return "Español";
                case LanguageEnum.Portuguese:
                    return "Português";
                case LanguageEnum.Italian:
                    return "Italiano";
                case LanguageEnum.Turkish:
                    return "Türkçe";
                case LanguageEnum.Korean:
                    // Korean, like Mandarin, Arabic and Persian below, has no native name here, so
                    // the break leads to the empty-string return after the switch.
                    break;
                case LanguageEnum.Polish:
                    return "Polski";
                case LanguageEnum.Dutch:
                    return "Nederlands";
                case LanguageEnum.Mandarin:
                    break;
                case LanguageEnum.Japanese:
                    return "日本語";
                case LanguageEnum.Arabic:
                    break;
                case LanguageEnum.Persian:
                    break;
                case LanguageEnum.Russian:
                    return "Русский";
                case LanguageEnum.ChineseSimplified:
                    return "中文";
                case LanguageEnum.Svenska:
                    return "Svenska";
                case LanguageEnum.Hungarian:
                    return "Magyar";
                default:
                    // An integer cast to the enum that matches no case ends here, so callers get
                    // an exception rather than an empty name.
                    throw new ArgumentOutOfRangeException(nameof(language), language, null);

            }
            return String.Empty;
        }


    }
}
