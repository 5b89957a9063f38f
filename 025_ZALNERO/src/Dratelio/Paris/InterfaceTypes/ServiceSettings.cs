/*
 * Creates the service settings for a region, optionally carrying the dealer details over from an
 * existing settings object.
 */
using Dratelio.Common.Communication;

namespace Dratelio.Paris.InterfaceTypes
{
	/// <summary>
	/// Container containing the different ranges and values for the settings in Settings/Basic Settings
	/// </summary>
	public class ServiceSettings : IServiceSettings
	{
		/// <summary>
		/// Initializes the object to its default state.
		/// </summary>
		/// <remarks>
		/// This is required for the XML serailzation, so don't use it. Always use the constructor with initial values.
		/// </remarks>
		public ServiceSettings()
		{
			
		}

		/// <summary>
		/// Dealer strings are copied from the template when it is present, and a missing template
		/// or a null field falls back to an empty string. ShowCalibrationReminder is never copied
		/// but always recomputed: true everywhere except Japan. For example, a Japanese device
		/// rebuilt from a template keeps its dealer name but has the reminder switched off.
		/// </summary>
		internal ServiceSettings(Region region, IServiceSettings template = null)
		{
			ShowCalibrationReminder = true;
			DealerName = template?.DealerName ?? string.Empty; // these should be set to empty after a nuvo hard reset
			DealerAddress1 = template?.DealerAddress1 ?? string.Empty;
			DealerAddress2 = template?.DealerAddress2 ?? string.Empty;
			DealerContactInformation = template?.DealerContactInformation ?? string.Empty;

			if (region == Region.Japan)
			{
				ShowCalibrationReminder = false;
			}
		}

		// XML read/writable
		public bool ShowCalibrationReminder { get; set; }           // Some region's may deprecate this calibration reminder
		[StringValidation(30)] public string DealerName { get; set; }            // Name of the dealer
		[StringValidation(30)] public string DealerAddress1 { get; set; }        // Address of the dealer
		[StringValidation(30)] public string DealerAddress2 { get; set; }        // Address of the dealer
		[StringValidation(30)] public string DealerContactInformation { get; set; } // Contact information of the dealer
	}
}
