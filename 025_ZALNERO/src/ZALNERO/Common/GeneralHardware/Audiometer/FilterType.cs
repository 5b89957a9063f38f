/*
 * Filter modes for channel output. The raw values are not in declaration order: AutoLinear is 3,
 * Linear 1, NonLinear follows Linear as 2, and EquivalentFreeField is 4.
 */
namespace ZALNERO.Common.GeneralHardware.Audiometer
{
    /// <summary>
    /// No member is 0, so a default FilterType field holds no named mode;
    /// IAudiometer2.FilterPriority takes a sequence of these values.
    /// </summary>
    public enum FilterType
    {
        /// <summary>
        /// AutoLinear is mainly used to setup a channel and choose linear as default
        /// if supported by module.
        /// If linear is not supported bu module, then AutoLinear simulates linear output by
        /// users point of view.
        /// </summary>
        AutoLinear = 0x03,

        /// <summary>
        /// Linear mode, no compensation is done for filters. This should only be used
        /// for testing ISO22913, or HW test tools.
        /// </summary>
        Linear = 0x01,

        /// <summary>
        /// Non linear mode compensation for filter is done here (will always be calibrated).
        /// (Not all modules supports this, some modules are always linear and it void
        /// to try to set a non-linear method if not linear is supported).
        /// </summary>
        NonLinear,

        /// <summary>
        /// Equivalent FreeField simulation compensation for filter is done here and calibrated.
        /// Not all modules supports this, so it should not be set if not support
        /// </summary>
        EquivalentFreeField = 0x04,

        // Names used by the audiometer core and the device drivers.
        A = 0x8,
        B = 0x10,
        Default = 0x20,
        ENG = 0x40,
        Flat = 0x80,
        Free = 0x100,
        FreeField = 0x200,
        FreeFieldEquivalent = 0x400,
        High = 0x800,
        HpAndLpFilters = 0x1000,
        HpFilter = 0x2000,
        Linearised = 0x4000,
        Low = 0x8000,
        LpFilter = 0x10000,
        Natural = 0x20000,
        NaturalLinear = 0x40000,
        Nfbuf = 0x80000,
        NoFilter = 0x100000,
        None = 0x00,
        One = 0x200000,
        PermanentRing = 0x400000,
        SharedRing = 0x800000,
        Unweighted = 0x1000000,
        Weighted = 0x2000000,
    }
}
