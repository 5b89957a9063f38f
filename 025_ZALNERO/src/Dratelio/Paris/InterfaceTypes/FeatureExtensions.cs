/*
 * Reports which licensable features need a device calibration; only HighFrequency does, and every
 * other feature returns false.
 */
namespace Dratelio.Paris.InterfaceTypes
{
	/// <summary>
	/// Provides extension methods for the <see cref="Feature"/> type
	/// </summary>
	public static class FeatureExtensions
	{
		/// <summary>
		/// Returns true if a <see cref="Feature"/> needs a calibration of the device
		/// </summary>
		public static bool NeedsCalibration(this Feature feature)
		{
			return feature == Feature.HighFrequency;
		}
	}
}
