/*
 * Supplies the factory settings for one region as a flat set of properties that XML serialization
 * reads and writes. The internal constructor assigns a common baseline to every property. A switch
 * on the region then overwrites only the values that differ, so a region without a case, such as
 * International, keeps the baseline. The public parameterless constructor assigns nothing, leaving
 * strings null, numbers zero and flags false until deserialization fills them.
 */
using Dratelio.Common.Communication;

namespace Dratelio.Paris.InterfaceTypes
{
	/// <summary>
	/// Container containing the different ranges and values for the settings in Settings/Basic Settings
	/// </summary>
	public class BasicSettings : IBasicSettings
	{
		/// <summary>
		/// Initializes the object to its default state.
		/// </summary>
		/// <remarks>
		/// This is required for the XML serailzation, so don't use it. Always use the constructor with initial values.
		/// </remarks>
		public BasicSettings()
		{
		}

		/// <summary>
		/// Every property gets its baseline before the switch runs. The cases list only their
		/// differences, so reversing this order would wipe out the regional values.
		/// </summary>
		internal BasicSettings(Region region)
		{
			Channel1DefaultEarSide = EarSide.Right;
			StartScreen = Paris.InterfaceTypes.StartScreen.Tone;
			DefaultTransducer = Transducer.Phone;
			TurnOffNoiseAfterStore = false;
			Microphone = Paris.InterfaceTypes.Microphone.Internal;
			SymbolSet = Paris.InterfaceTypes.SymbolSet.Standard;
			DialUpIncreasesLevel = true;
			LevelSteps = 5;
			TalkForwardDefaultLevel = 65;
			TalkBackDefaultLevel = 0;
			DisplayBrightness = 85;
			Language = "en";
			TimeFormatIs12h = false;
			DateFormat = Paris.InterfaceTypes.DateFormat.Date_dd_SLASH_MM_SLASH_yyyy;
			FacilityName = string.Empty;
			FacilityAddress1 = string.Empty;
			FacilityAddress2 = string.Empty;
			FacilityContactInformation = string.Empty;
			FacilityLogo = string.Empty;
			ShowLastCalibrationOnPrintout = true;
			ShowSerialNumberOnPrintout = true;
			PrinterType = Paris.InterfaceTypes.PrinterType.PrintToPDF;
			PaperFormat = Paris.InterfaceTypes.PaperFormat.A4;

			// Worked example for USA: starting from the baseline, noise is turned off after store,
			// the external microphone is chosen and turning the dial prompts for the level instead
			// of changing it. The clock becomes 12 hour, dates read month/day/year, the
			// calibration line is dropped from printouts and paper becomes Letter, while language
			// stays "en" and the printer stays print to PDF.
			switch (region)
			{
				// North America
				case Region.USA:
				{
					TurnOffNoiseAfterStore = true;
					Microphone = Paris.InterfaceTypes.Microphone.External;
					DialUpIncreasesLevel = false;
					TimeFormatIs12h = true;
					DateFormat = Paris.InterfaceTypes.DateFormat.Date_MM_SLASH_dd_SLASH_yyyy;
					ShowLastCalibrationOnPrintout = false;
					PaperFormat = Paris.InterfaceTypes.PaperFormat.Letter;
					break;
				}

				// Europe
				case Region.Germany:
				{
					// Germany changes only noise-off after store, the language and a dotted
					// day.month.year date. Microphone, clock, paper and printer stay at the
					// baseline.
					TurnOffNoiseAfterStore = true;
					Language = "de";
					DateFormat = Paris.InterfaceTypes.DateFormat.Date_dd_DOT_MM_DOT_yyyy;
					break;
				}

				// Asia/pacific
				case Region.Japan:
				{
					// Japan leaves TurnOffNoiseAfterStore false but switches the symbol set, the
					// language, year/month/day dates and the printer, and drops calibration from
					// printouts.
					SymbolSet = Paris.InterfaceTypes.SymbolSet.Japan;
					DialUpIncreasesLevel = false;
					Language = "ja";
					DateFormat = Paris.InterfaceTypes.DateFormat.Date_yyyy_SLASH_MM_SLASH_dd;
					ShowLastCalibrationOnPrintout = false;
					PrinterType = Paris.InterfaceTypes.PrinterType.ThermalPrinter;
					break;
				}

				// Asia/pacific
				case Region.China:
				{
					// China changes only the language, keeping the baseline date format and A4
					// paper.
					Language = "zh";
					break;
				}
			}
		}

		// XML read/writable
		public AppLibEnum<Transducer> DefaultTransducer { get; set; }                             // user may adjust the default transducer
		[StringValidation(2, 2)] public string Language { get; set; }                                          // user may adjust the language
		public AppLibEnum<EarSide> Channel1DefaultEarSide { get; set; }                                          // user may adjust the default ear side
		public AppLibEnum<DateFormat> DateFormat { get; set; }                                                   // user may adjust the calender date format
		public bool TimeFormatIs12h { get; set; }                   // user may adjust the clock date format
		/// <summary>
		/// The baseline 85 lies inside the attribute's 10 to 100, while an instance from the
		/// parameterless constructor holds 0 until it is deserialized.
		/// </summary>
		[RangeValidation(10, 100)] public int DisplayBrightness { get; set; }       // user may adjust display brightness (light sensor will adjust afterwards)
		public bool DialUpIncreasesLevel { get; set; }              // Turning the dial gives output level (instead of prompting the level setting)
		/// <summary>
		/// The baseline 5 is one of the three listed values 1, 2 and 5.
		/// </summary>
		[ValuesValidation(1, 2, 5)] public int LevelSteps { get; set; }            // level steps of output adjustment
		public AppLibEnum<StartScreen> StartScreen { get; set; }                                  // Defines the start screen after switching ON
		/// <summary>
		/// The baseline 65 lies between 10 and 100 and is a multiple of 5. Talk back's baseline 0
		/// fits its own 0 to 100 range the same way.
		/// </summary>
		[RangeValidation(10, 100, 5)] public int TalkForwardDefaultLevel { get; set; } // Default level of talk forward
		[RangeValidation(0, 100, 5)] public int TalkBackDefaultLevel { get; set; }     // Default level of talk back 
		public bool ShowLastCalibrationOnPrintout { get; set; } // User may want to print the last calibration
		public bool ShowSerialNumberOnPrintout { get; set; }    // User may want to print a serialnumber
		public AppLibEnum<PrinterType> PrinterType { get; set; }                                  // Type of the printer connected to DiagnoseXP
		public AppLibEnum<PaperFormat> PaperFormat { get; set; }                                  
		public AppLibEnum<SymbolSet> SymbolSet { get; set; }                                     // Symbol set in audiogram
		[StringValidation(30)] public string FacilityName { get; set; }                   // Name of the facility using DiagnoseXP
		[StringValidation(30)] public string FacilityAddress1 { get; set; }               // Address of the facility using DiagnoseXP
		[StringValidation(30)] public string FacilityAddress2 { get; set; }
		[StringValidation(30)] public string FacilityContactInformation { get; set; }     // Contact information of the facility using DiagnoseXP
		[StringValidation(260)] public string FacilityLogo { get; set; }                 // Logo to put on the printout

		// Legacy
		public AppLibEnum<Microphone> Microphone { get; set; }                                   // user may adjust microphone
		public bool TurnOffNoiseAfterStore { get; set; }            // Turn-off noise automatically after store
	}
}
