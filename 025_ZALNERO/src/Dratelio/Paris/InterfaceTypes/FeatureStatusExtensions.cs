/*
 * Classifies a feature status as licensed or as optional; the wrapper overload unwraps and reuses
 * the plain check.
 */
using Dratelio.Common.Communication;

namespace Dratelio.Paris.InterfaceTypes
{
	/// <summary>
	/// Provides extension methods for the <see cref="FeatureStatus"/> type
	/// </summary>
	public static class FeatureStatusExtensions
	{
		/// <summary>
		/// Returns <c>true</c> if the given <paramref name="featureStatus"/> is active, meaning the user may use this feature
		/// </summary>
		public static bool IsLicensed(this FeatureStatus featureStatus)
		{
			// Enabled and Upgraded count as licensed, while Disabled and Upgradable count as
			// optional below, so no status is both and a status outside these four is neither.
			return featureStatus == FeatureStatus.Enabled ||
				featureStatus == FeatureStatus.Upgraded;
		}

		/// <summary>
		/// Returns <c>true</c> if the given <paramref name="featureStatus"/> is active, meaning the user may use this feature
		/// </summary>
		public static bool IsLicensed(this AppLibEnum<FeatureStatus> featureStatus)
		{
			return featureStatus.Unwrap().IsLicensed();
		}

		/// <summary>
		/// Returns <c>true</c> if the given <paramref name="featureStatus"/> is not active, but can be activated
		/// </summary>
		public static bool IsOptional(this FeatureStatus featureStatus)
		{
			// Product.License relies on this check: only an optional status may be turned into
			// Upgraded.
			switch (featureStatus)
			{
				case FeatureStatus.Disabled:
				case FeatureStatus.Upgradable:
				{
					return true;
				}
				default:
				{
					return false;
				}
			}
		}
	}
}
