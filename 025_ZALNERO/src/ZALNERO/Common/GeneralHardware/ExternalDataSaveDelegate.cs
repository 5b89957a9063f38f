using System.Xml;

namespace ZALNERO.Common.GeneralHardware
{
    /// <summary>
    /// This delegate is used to save any external calibration settings on the PC.
    /// </summary>
    public delegate void ExternalDataSaveDelegate(XmlElement root);
}
