/*
 * Exposes the product's region, marketing name and feature states; GetFeatureStatus answers for
 * any Feature value, while PcConnection and HighFrequency give two of them directly.
 */
using Dratelio.Common.Communication;
using Dratelio.Paris.InterfaceTypes;

namespace Dratelio.Paris
{
  public interface IProduct
  {
    AppLibEnum<Region>          Region            { get; }
    AppLibEnum<MarketingName>   MarketingName     { get; }
    AppLibEnum<FeatureStatus>   PcConnection      { get; }
    AppLibEnum<FeatureStatus>   HighFrequency     { get; }

    FeatureStatus GetFeatureStatus(Feature feature);
  }
}
