/*
 * Produces a name string for a given ITestData instance.
 */
namespace DRATELIO.Common.TestData.Interface
{
    public interface INameProvider
    {
        string GetName(ITestData testData);
    }
}
