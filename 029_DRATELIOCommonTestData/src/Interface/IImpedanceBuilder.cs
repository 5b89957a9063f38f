/*
 * Builder contract for impedance data; each Add returns IImpedanceBuilder for chaining, and
 * GetTestData from ITestDataProvider returns the built ITestData.
 */
using DRATELIO.Common.TestData.Device;
using DRATELIO.Common.TestData.Impedance.Measurements;
using Tympanogram = DRATELIO.Common.TestData.Impedance.Measurements.Tympanogram;

namespace DRATELIO.Common.TestData.Interface
{
    /// <summary>
    /// Interface for building impedance/tympanometry test data.
    /// </summary>
    public interface IImpedanceBuilder : ITestDataProvider
    {
        IImpedanceBuilder AddDeviceInformation(DeviceInformation deviceInformation);

        IImpedanceBuilder AddETF1Items(ETF1[] etf1Items);

        IImpedanceBuilder AddETF2Items(ETF2[] etf2Items);

        IImpedanceBuilder AddReflexDecayItems(ReflexDecay[] reflexDecay);

        IImpedanceBuilder AddReflexItems(Reflex[] reflexItems);

        /// <summary>
        /// Tympanogram here resolves through the using alias to the Impedance.Measurements type.
        /// </summary>
        IImpedanceBuilder AddTympanogramItems(Tympanogram[] tympanogramItems);
    }
}
