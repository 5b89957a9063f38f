/*
 * Holds the state shared by the builders: one ITestData created by Initialize, a name provider and
 * an optional logger. Derived classes supply GetBuilder so that the shared methods return the
 * derived builder type and chaining keeps its methods.
 */
using System;
using DRATELIO.Common.Logging.Interface;
using DRATELIO.Common.TestData.Interface;

namespace DRATELIO.Common.TestData.Class
{
    public abstract class BuilderBase<TBuilder, TMeasurement> : ITestDataProvider
        where TBuilder : ITestDataProvider where TMeasurement : IMeasurements
    {
        protected abstract TBuilder GetBuilder();

        /// <summary>
        /// Wraps the naming delegate in a NameProvider so both constructors end in the same state.
        /// </summary>
        protected BuilderBase(Func<ITestData, string> nameFunc, ILogger logger = null) :
            this(new NameProvider(nameFunc), logger)
        {
        }

        protected BuilderBase(INameProvider nameProvider, ILogger logger = null)
        {
            NameProvider = nameProvider;
            Logger = logger;
        }

        protected ITestData TestData { get; set; }
        protected INameProvider NameProvider { get; }
        protected ILogger Logger { get; }

        /// <summary>
        /// Replaces any earlier test data with a new object for TMeasurement; createDate, default
        /// included, is passed on unchanged.
        /// </summary>
        public TBuilder Initialize(DateTimeOffset createDate = default)
        {
            TestData = TestDataFactory.GetNew<TMeasurement>(createDate);
            return GetBuilder();
        }

        public TBuilder AddDeviceInformation(Device.DeviceInformation deviceInformation)
        {
            if (deviceInformation != null && TestData != null)
            {
                // Stores a clone, so later changes to the caller's object or to its version and
                // license parts do not reach the test data.
                TestData.DeviceInformation = deviceInformation.Clone();
            }
            else
            {
                Logger?.LogWarning(GetBuilder().GetType(), Resource.CONSTR_NO_TDATA,
                                   null, nameof(AddDeviceInformation), Resource.RES_CLASS_FILE, 121);
            }

            return GetBuilder();
        }

        /// <summary>
        /// Throws until Initialize has been called.
        /// </summary>
        public ITestData GetTestData() => TestData ?? throw new InvalidOperationException(Resource.CONSTR_NO_TDATA);
    }
}
