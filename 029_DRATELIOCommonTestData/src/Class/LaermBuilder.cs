/*
 * Builds Laerm test data on top of the audiometry builder, so one chain can add device
 * information, tone audiometry and a Laerm object. Initialize replaces TestData with a new Laerm
 * measurements object from the factory. AddLaerm writes only when the test data holds the XML
 * Laerm structure and otherwise logs a warning.
 */
namespace DRATELIO.Common.TestData.Class;

using Audiometry;
using Device;
using Interface;
using Laerm;
using Logging.Interface;
using System;

[Serializable]
public class LaermBuilder : AudiometryBuilderBase<ILaermBuilder>, ILaermBuilder
{
    #region Constructors

    public LaermBuilder(Func<ITestData, string> nameFunc, ILogger logger = null) : base(nameFunc, logger) { }

    public LaermBuilder(INameProvider nameProvider, ILogger logger = null) : base(nameProvider, logger) { }

    #endregion

    /// <inheritdoc />
    public new ILaermBuilder Initialize(DateTimeOffset createDate = default)
    {
        // This hides the base Initialize, and any data built before the call is discarded.
        TestData = TestDataFactory.GetNew<ILaermMeasurements>(createDate);
        return GetBuilder();
    }

    protected override ILaermBuilder GetBuilder() => this;

    public new ILaermBuilder AddDeviceInformation(DeviceInformation deviceInformation)
        => base.AddDeviceInformation(deviceInformation);

    public new ILaermBuilder AddToneAudiometryItems(Tone[] toneAudiometryItems)
        => (ILaermBuilder)base.AddToneAudiometryItems(toneAudiometryItems);

    public ILaermBuilder AddLaerm(LaermBase laerm)
    {
        if (laerm != null)
        {
            var laermMeasurement = TestData.Get<ILaermMeasurements>() as XML.Structure.LaermMeasurements;

            if (laermMeasurement != null)
            {
                // A later call replaces the earlier Laerm object.
                laermMeasurement.Laerm = laerm;
                TestData.Name = NameProvider?.GetName(TestData);
                return GetBuilder();
            }
        }

        Logger?.LogWarning(GetType(), "Tried to add a malformed Laerm or to a null reference of 'LaermMeasurements'!");
        return GetBuilder();
    }
}
