/*
 * Wraps a naming function as an INameProvider, and with a null function every name is null.
 */
namespace DRATELIO.Common.TestData.Class;

using Interface;
using System;

public class NameProvider : INameProvider
{
    private readonly Func<ITestData, string> m_nameFunc;

    public NameProvider(Func<ITestData, string> nameFunc) => m_nameFunc = nameFunc;

    /// <inheritdoc />
    public string GetName(ITestData testData) => m_nameFunc?.Invoke(testData);
}
