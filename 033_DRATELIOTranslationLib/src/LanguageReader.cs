/*
 * Looks up localized strings by StringIDEnum in the strings resource for the selected culture,
 * through one shared instance that Instance creates on first access. SetLanguage maps a language
 * value to a culture id and stores it. GetString later reads with that id, or with en-US when the
 * caller asks for the default language. The resource manager is built on the first GetString call,
 * so SetLanguage can run before any lookup.
 */
namespace DRATELIO.TranslationLib
{
    using SybeNo.Interface;
    using System;
    using System.Diagnostics;
    using System.Globalization;
    using System.Resources;

    public class LanguageReader : ITranslator<StringIDEnum>
    {
        private ResourceManager m_resourceManager;

        public LanguageEnum CurrentLanguage { get; private set; } = LanguageEnum.English;
        public CultureInfo CurrentCultureInfo { get; private set; } = CultureInfo.GetCultureInfo("en-US");
        private static LanguageReader m_instance;
        public static LanguageReader Instance => m_instance ?? (m_instance = new LanguageReader());

        /// <summary>
        /// Culture name used by GetString; it starts as en-US to match CurrentCultureInfo, and
        /// SetLanguage keeps the two in step.
        /// </summary>
        private string m_cultureId = "en-US";

        public string GetString(StringIDEnum id, bool defaultLanguage = false)
        {
            if (m_resourceManager == null)
            {
                m_resourceManager = new ResourceManager(typeof(Properties.strings));
            }

            // With defaultLanguage set, the chosen language is ignored: after SetLanguage(German),
            // GetString(id, true) still reads en-US.
            string targetLanguageId = defaultLanguage ? "en-US" : m_cultureId;

            try
            {
                // The id is null after SetLanguage threw for a language without a culture, such as
                // Korean; lookups then return an empty string unless defaultLanguage is set.
                if (targetLanguageId != null)
                    return m_resourceManager.GetString(id.ToString(), CultureInfo.GetCultureInfo(targetLanguageId));
            }
            catch (MissingSatelliteAssemblyException e)
            {
                // Only a missing satellite assembly is caught and traced, and the method then
                // falls through to the empty string.
                Trace.TraceError(e.Message);

            }
            return String.Empty;
        }

        public void SetLanguage(LanguageEnum language)
        {
            CurrentLanguage = language;
            // Cleared first so that a language with no case below leaves it null, which the check
            // at the end turns into an exception.
            m_cultureId = null;

            switch (CurrentLanguage)
            {
                case LanguageEnum.English:
                    m_cultureId = "en-US";
                    break;
                case LanguageEnum.German:
                    m_cultureId = "de-DE";
                    break;
                case LanguageEnum.French:
                    m_cultureId = "fr-FR";
                    break;
                case LanguageEnum.Spanish:
                    m_cultureId = "es";
                    break;
                case LanguageEnum.Portuguese:
                    m_cultureId = "pt";
                    break;
                case LanguageEnum.Italian:
                    m_cultureId = "it-IT";
                    break;
                case LanguageEnum.Turkish:
                    m_cultureId = "tr-TR";
                    break;
                case LanguageEnum.Korean:
                    break;
                case LanguageEnum.Polish:
                    m_cultureId = "pl-PL";
                    break;
                case LanguageEnum.Dutch:
                    m_cultureId = "nl";
                    break;
                case LanguageEnum.Mandarin:
                    break;
                case LanguageEnum.Japanese:
                    m_cultureId = "ja";
                    break;
                case LanguageEnum.Arabic:
                    break;
                case LanguageEnum.Persian:
                    break;
                case LanguageEnum.Russian:
                    m_cultureId = "ru-RU";
                    break;
                case LanguageEnum.ChineseSimplified:
                    m_cultureId = "zh-Hans";
                    break;
                case LanguageEnum.Svenska:
                    m_cultureId = "sv";
                    break;
                case LanguageEnum.Hungarian:
                    m_cultureId = "hu";
                    break;
            }

            // For Korean, Mandarin, Arabic and Persian this throws InvalidOperationException. By
            // then CurrentLanguage already holds the new language and m_cultureId is null, while
            // CurrentCultureInfo keeps its previous value.
            CurrentCultureInfo = CultureInfo.GetCultureInfo(m_cultureId ?? throw new InvalidOperationException());

        }

    }
}
