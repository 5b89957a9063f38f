/*
 * Turns an OaeProtocolType into display text in two styles: ToProtocolName adds a DP or TE prefix,
 * while ToProtocolTitle gives only the count or the frequency range. The fixed-count types
 * (DP2008, DP2000, TE2008, TE2000) append the localized TEXT_HS string and ignore
 * protocolModified. The range types mark a modified protocol with an asterisk. Any value not
 * listed yields an empty string.
 */
using DRATELIO.Common.TestData.Enums;
using DRATELIO.TranslationLib;
using System.Text;

namespace DRATELIO.ViewModelsLib.Class
{
	public static class OaeExtensionMethods
	{
		public static string ToProtocolName(this OaeProtocolType protocolType, bool protocolModified)
		{
			switch (protocolType)
			{
				case OaeProtocolType.DP2008:
					return "DP 4" + LanguageReader.Instance.GetString(StringIDEnum.TEXT_HS);
				case OaeProtocolType.DP2000:
					return "DP 2" + LanguageReader.Instance.GetString(StringIDEnum.TEXT_HS);
				case OaeProtocolType.DP:
					// For range types the asterisk takes the place of the space after the prefix,
					// so a modified DP gives "DP*2.0 - 5.0" and an unmodified one gives "DP 2.0 -
					// 5.0".
					return protocolModified ? "DP*2.0 - 5.0" : "DP 2.0 - 5.0";
				case OaeProtocolType.DPHigh:
					return protocolModified ? "DP*1.5 - 6.0" : "DP 1.5 - 6.0";
				case OaeProtocolType.DPHigh2:
					return protocolModified ? "DP*1.6 - 8.0" : "DP 1.6 - 8.0";
				case OaeProtocolType.DPHigh3:
					return protocolModified ? "DP*1.5 - 12.0" : "DP 1.5 - 12.0";
				case OaeProtocolType.TE2008:
					return "TE 64" + LanguageReader.Instance.GetString(StringIDEnum.TEXT_HS);
				case OaeProtocolType.TE2000:
					return "TE 32" + LanguageReader.Instance.GetString(StringIDEnum.TEXT_HS);
				case OaeProtocolType.TE:
					return protocolModified ? "TE*1.5 - 4.0" : "TE 1.5 - 4.0";
				case OaeProtocolType.TELow:
					return protocolModified ? "TE*0.7 - 4.0" : "TE 0.7 - 4.0";
			}
			return string.Empty;
		}
		public static string ToProtocolTitle(this OaeProtocolType protocolType, bool protocolModified)
		{
			// Only the range cases use this symbol, and it leads the text: a modified DPHigh gives
			// "*1.5 - 6.0" followed by the localized TEXT_KHZ string.
			var modifiedSymbol = protocolModified ? "*" : string.Empty;
			switch (protocolType)
			{
				case OaeProtocolType.DP2008:
					return "4 " + LanguageReader.Instance.GetString(StringIDEnum.TEXT_HS);
				case OaeProtocolType.DP2000:
					return "2 " + LanguageReader.Instance.GetString(StringIDEnum.TEXT_HS);
				case OaeProtocolType.DP:
					// Interpolation formats with the current culture, so F1 writes one decimal
					// digit with that culture's separator: 2 becomes "2.0", or "2,0" under a
					// comma-decimal culture.
					return $"{modifiedSymbol}{2:F1} - {5:F1} {LanguageReader.Instance.GetString(StringIDEnum.TEXT_KHZ)}";
				case OaeProtocolType.DPHigh:
					return $"{modifiedSymbol}{1.5:F1} - {6:F1} {LanguageReader.Instance.GetString(StringIDEnum.TEXT_KHZ)}";
				case OaeProtocolType.DPHigh2:
					return $"{modifiedSymbol}{1.6:F1} - {8:F1} {LanguageReader.Instance.GetString(StringIDEnum.TEXT_KHZ)}";
				case OaeProtocolType.DPHigh3:
					return $"{modifiedSymbol}{1.5:F1} - {12:F1} {LanguageReader.Instance.GetString(StringIDEnum.TEXT_KHZ)}";
				case OaeProtocolType.TE2008:
					return "64 " + LanguageReader.Instance.GetString(StringIDEnum.TEXT_HS);
				case OaeProtocolType.TE2000:
					return "32 " + LanguageReader.Instance.GetString(StringIDEnum.TEXT_HS);
				case OaeProtocolType.TE:
					return $"{modifiedSymbol}{1.5:F1} - {4:F1} {LanguageReader.Instance.GetString(StringIDEnum.TEXT_KHZ)}";
				case OaeProtocolType.TELow:
					return $"{modifiedSymbol}{0.7:F1} - {4:F1} {LanguageReader.Instance.GetString(StringIDEnum.TEXT_KHZ)}";
			}
			return string.Empty;
		}
	}
}
