/*
 * Loads calibration from XML and saves it to XML under an XPath, filtered by ImportExportOption
 * values. Load can clear existing values first when clearExisting is true.
 */
namespace ZALNERO.Common.GeneralHardware.Calibration
{
    using System.Xml.Linq;

    public interface ICalibrationNode2
    {
        string XPath { get; }

        ImportExportOption Options { get; }

        void Load(XElement root, ImportExportOption values, bool clearExisting);

        XElement Save(ImportExportOption values);
    }
}
