/*
 * Declares a void callback whose handlers receive a session's ITestData instance.
 */
using DRATELIO.Data.TestDataLib.Interface;

namespace DRATELIO.GuiViewModels
{
#pragma warning disable CAC001 // ClassName
    public delegate void NewSessionDataReceivedDelegate(ITestData testData);
#pragma warning restore CAC001 // ClassName

}
