/*
 * A session for one module and side holds its XML setup and a list of test data.
 */
namespace ZALNERO.Common.GeneralHardware.DeviceSync
{
    using System.Collections.Generic;
    using System.Xml;

    public interface ISession
    {
        ModuleId ModuleId { get; }

        Side Side { get; }

        XmlElement Setup { get; }

        IList<ITestData> TestData { get; }
    }
}
