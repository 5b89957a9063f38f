/*
 * Holds, as constants, the PatientExport XML namespace URI and the schema file name.
 */
namespace DRATELIO.Database.Xml.Noah.Class
{
    public class XmlNamespace
    {
        #region Public Fields

        public const string PatientExport = "http://www.himsa.com/Measurement/PatientExport.xsd";

        public const string NoNamespaceSchemaLocation = "PatientExport.xsd";

        #endregion Public Fields
    }
}
