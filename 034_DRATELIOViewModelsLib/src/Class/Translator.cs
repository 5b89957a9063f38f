/*
 * Wraps an injected translator and passes culture and string lookups straight through to it. It
 * turns error codes into messages by looking up the string ID that is named after the error.
 */
using System;
using System.Globalization;
using DRATELIO.SybeNo.Enums;
using DRATELIO.SybeNo.Interface;
using DRATELIO.TranslationLib;
using DRATELIO.Common.Logging.Interface;

namespace DRATELIO.ViewModelsLib.Class
{
    public class Translator : ITranslator<StringIDEnum>, Common.Logging.Interface.IErrorTranslator<ErrorEnum>
    {
        private readonly ITranslator<StringIDEnum> m_translator;
        private const string ErrorPrefix = "Error_";

        public Translator(ITranslator<StringIDEnum> translator)
        {
            m_translator = translator;
        }

        public CultureInfo CurrentCultureInfo => m_translator.CurrentCultureInfo;
        public string GetString(StringIDEnum id, bool defaultLanguage = false) => m_translator.GetString(id, defaultLanguage);

        public string GetErrorCodeMessage(ErrorEnum errorCode)
        {
            // Error code X becomes the name "Error_X". If no StringIDEnum member has that name,
            // the result is an empty string and no exception is thrown.
            return Enum.TryParse<StringIDEnum>($"{ErrorPrefix}{errorCode}", out var id) ? GetString(id) : string.Empty;
        }
    }
}
