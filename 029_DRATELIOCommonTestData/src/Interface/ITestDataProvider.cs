namespace DRATELIO.Common.TestData.Interface
{
    /// <summary>
    /// Interface for building test data.
    /// <para>
    /// The underlying idea is that the Builder params (input data) can vary within the Build()
    /// method implementation – but all will have some common steps.
    /// For example, say the Builder params can vary by device
    /// (BuilderInstM20 : ITestDataBuilder; BuilderInstM22 : ITestDataBuilder)
    /// Each of those will have some things specific to it's own type as well as things input
    /// generic across them. They'll all share the same Build() method signature.
    /// As long as we are just building result sets, we're fine with no additional persistence
    /// methods on the interface. We can map our data to async or streams, etc.
    /// </para>
    /// </summary>
    public interface ITestDataProvider
    {
        /// <summary>
        /// Returns an instance of <see cref="T:ITestData"/>"
        /// </summary>
        ITestData GetTestData();
    }
}
