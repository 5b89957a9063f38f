namespace DRATELIO.Common.TestData.XML.Migration
{
    /// <summary>
    /// Names in the root tag of a serialized test data record that tell its measurement kind.
    /// </summary>
    internal static class EnumConfiguration
    {
        internal const string RootTagTestData = "TestData";
        internal const string AttributeDratelio = "MeasurementType";
        internal const string AttributePmUid = "ImpedanceMeasurements";
        internal const string AttributePta = "AudiometryMeasurements";
        internal const string AttributeAdks = "LaermMeasurements";
        internal const string AttributeOaeA = "OaeMeasurements";
        internal const string AttributeAbrA = "AbrMeasurements";
        internal const string AttributeNotScreened = "NotScreenedMeasurements";
        internal const string XmlAudiometryV2Start = "ToneAudiometryList";
    }
}

// Imported by files of this part, which use nothing from them.
namespace DRATELIO.Common.TestData.Impedance.Screenings.XML { }
namespace DRATELIO.Common.TestData.XML.Interface { }
namespace DRATELIO.Common.TestData.Serialization { }
namespace DRATELIO.Common.TestData.DataClasses { }
namespace DRATELIO.Common.TestData.Extensions { }
