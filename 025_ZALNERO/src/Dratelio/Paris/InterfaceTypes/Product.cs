/*
 * Holds a device's region, marketed name and the licence status of three features. The three
 * status properties are thin views over one per-instance dictionary, so setting PcConnection and
 * then calling GetFeatureStatus(Feature.PcConnection) sees the same value. A new instance starts
 * as International with every feature Upgradable.
 */
using Dratelio.Common.Communication;
using System.Collections.Generic;

namespace Dratelio.Paris.InterfaceTypes
{
	/// <summary>
	/// Contains information about the type of the Paris device, it's region, the features enabled on the device and information about the build of the software and firmware.
	/// </summary>
	public class Product : IProduct
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="Product"/> class.
		/// </summary>
		public Product()
		{
			Region = Paris.InterfaceTypes.Region.International;
			MarketingName = Paris.InterfaceTypes.MarketingName.MA42;
		}

		/// <summary>
		/// The Region where the device is released
		/// </summary>
		public AppLibEnum<Region> Region { get; set; }

		/// <summary>
		/// The name marketed name of the Paris device
		/// </summary>
		public AppLibEnum<MarketingName> MarketingName { get; set; }

		/// <summary>
		/// status of the Pc Connection feature
		/// </summary>
		public AppLibEnum<FeatureStatus> PcConnection { get { return Features[Feature.PcConnection]; } set { Features[Feature.PcConnection] = (FeatureStatus)value; } }
		/// <summary>
		/// status of the High Frequency feature
		/// </summary>
		public AppLibEnum<FeatureStatus> HighFrequency { get { return Features[Feature.HighFrequency]; } set { Features[Feature.HighFrequency] = (FeatureStatus)value; } }
		/// <summary>
		/// status of the Extended Special Tests feature
		/// </summary>
		public AppLibEnum<FeatureStatus> ExtendedSpecialTests { get { return Features[Feature.ExtendedSpecialTests]; } set { Features[Feature.ExtendedSpecialTests] = (FeatureStatus)value; } }

		/// <summary>
		/// Each instance gets its own dictionary; readonly fixes only the reference, and entries
		/// still change through the properties and License. A feature outside these three keys
		/// makes the indexer throw KeyNotFoundException.
		/// </summary>
		internal readonly Dictionary<Feature, FeatureStatus> Features = new Dictionary<Feature, FeatureStatus>
		{
			{ Feature.PcConnection, FeatureStatus.Upgradable },
			{ Feature.HighFrequency, FeatureStatus.Upgradable },
			{ Feature.ExtendedSpecialTests, FeatureStatus.Upgradable },
		};

		/// <summary>
		/// Gets the status of the specified <paramref name="feature"/>
		/// </summary>
		/// <param name="feature">Feature that needs to be checked for presence</param>
		public FeatureStatus GetFeatureStatus(Feature feature)
		{
			return Features[feature];
		}

		/// <summary>
		/// Upgrades a feature and returns true only when its status is Disabled or Upgradable. An
		/// Upgradable feature becomes Upgraded; a second call then returns false, because Upgraded
		/// is licensed, not optional.
		/// </summary>
		internal bool License(Feature feature)
		{
			if (Features[feature].IsOptional())
			{
				Features[feature] = FeatureStatus.Upgraded;
				return true;
			}
			return false;
		}
	}
}
