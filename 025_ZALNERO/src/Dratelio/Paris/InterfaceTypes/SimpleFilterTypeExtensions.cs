/*
 * Reduces the audiometer filter setting to two cases: EquivalentFreeField is kept, and every other
 * filter type becomes AutoLinear.
 */
using ZALNERO.Common.GeneralHardware.Audiometer;

namespace Dratelio.Paris.InterfaceTypes
{
    public static class SimpleFilterTypeExtensions
    {
        public static SimpleFilterType ToSimpleFilterType(this FilterType filterType)
        {
            return FilterType.EquivalentFreeField == filterType
                ? SimpleFilterType.EquivalentFreeField
                : SimpleFilterType.AutoLinear;
        }
    }
}
