/*
 * A protocol for one module holds its XML setup element and a list of test setups, and AddTest
 * returns an ITestSetup for a given id.
 */
namespace ZALNERO.Common.GeneralHardware.DeviceSync
{
    using System.Collections.Generic;
    using System.Xml;

    public interface IProtocol
    {
        ModuleId ModuleId { get; }

        XmlElement Setup { get; }

        ITestSetup AddTest(int id);

        IList<ITestSetup> TestSetups { get; }
    }
}
