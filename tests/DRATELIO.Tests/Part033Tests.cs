/*
 * Checks the LanguageReader singleton: the English text of chosen ids, that every id has text, and
 * that every error code except Undefined has an Error_ id. It also checks that switching the
 * language sets the culture and still gives English text for an id.
 */
using System;
using DRATELIO.SybeNo.Enums;
using DRATELIO.TranslationLib;
using Xunit;

namespace DRATELIO.Tests
{
    // LanguageReader is a singleton: every test that switches its language lives in this class
    // and switches back to English when done.
    public class Part033Tests
    {
        [Fact]
        public void GetStringReturnsTheEnglishTextOfAnId()
        {
            Assert.Equal("Audiogram legend", LanguageReader.Instance.GetString(StringIDEnum.IDS_AUDIOGRAM_LEGEND));
            // The {0} placeholder is returned as it stands, so the caller fills it in.
            Assert.Equal("Select a patient on the device {0}.", LanguageReader.Instance.GetString(StringIDEnum.DEVICE_MUST_SELECT_PATIENT));
        }

        [Fact]
        public void EveryIdHasAText()
        {
            foreach (StringIDEnum id in Enum.GetValues(typeof(StringIDEnum)))
                Assert.False(string.IsNullOrEmpty(LanguageReader.Instance.GetString(id, true)), id.ToString());
        }

        [Fact]
        public void ErrorCodesHaveAnErrorId()
        {
            // Translator.GetErrorCodeMessage looks up "Error_" + the error code's name.
            foreach (string name in Enum.GetNames(typeof(ErrorEnum)))
                Assert.True(name == nameof(ErrorEnum.Undefined) || Enum.TryParse<StringIDEnum>("Error_" + name, out _), name);
        }

        [Theory]
        [InlineData(LanguageEnum.German, "de-DE")]
        [InlineData(LanguageEnum.Spanish, "es")]
        [InlineData(LanguageEnum.ChineseSimplified, "zh-Hans")]
        public void SetLanguageMapsToCultureAndFallsBackToEnglish(LanguageEnum language, string culture)
        {
            try
            {
                // Each case switches the singleton's language; the finally block below restores
                // English, so tests running afterwards see English again.
                LanguageReader.Instance.SetLanguage(language);

                Assert.Equal(language, LanguageReader.Instance.CurrentLanguage);
                Assert.Equal(culture, LanguageReader.Instance.CurrentCultureInfo.Name);
                // The same English text is expected in German, Spanish and Simplified Chinese.
                Assert.Equal("Tone audiometry", LanguageReader.Instance.GetString(StringIDEnum.Common_ToneAudiometry));
            }
            finally
            {
                LanguageReader.Instance.SetLanguage(LanguageEnum.English);
            }
        }
    }
}
