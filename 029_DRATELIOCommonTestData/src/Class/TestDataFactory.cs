/*
 * Builds test data objects in three ways: empty ones for a measurement interface type, a
 * not-screened record with a reason, and parsed objects from UTF-8 XML bytes. Parsing reads the
 * first tag of the text: its name must be the root test data tag, otherwise the result is null.
 * Then attributes found after the Dratelio attribute choose which measurement type to deserialize
 * into. Without that attribute the text falls back to the audiometry format when it contains the
 * V2 start marker and to impedance otherwise. GetCopy makes a copy by serializing to bytes and
 * parsing them again.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml;
using DRATELIO.Common.Logging.Interface;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Impedance.Screenings.XML;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.Common.TestData.XML;
using DRATELIO.Common.TestData.XML.Migration;
using DRATELIO.Common.TestData.XML.Structure;
using static System.String;
using DRATELIO.Common.TestData.Properties;

namespace DRATELIO.Common.TestData.Class
{
  public class TestDataFactory
  {
    /// <summary>
    /// The empty object uses the bare IMeasurements type argument and is also the result for
    /// unknown types.
    /// </summary>
    public static ITestData GetNull()
    {
      return new TestData<IMeasurements>();
    }

    /// <summary>
    /// Maps each measurement interface to its concrete measurements class and stamps it with
    /// createDate, which defaults to the default DateTimeOffset value.
    /// </summary>
    public static ITestData GetNew<T>(DateTimeOffset createDate = new DateTimeOffset()) where T : IMeasurements
    {
      if(typeof (T) == typeof (IImpedanceMeasurements))
      {
        return new TestData<ImpedanceMeasurements>
        {
          Measurements = new ImpedanceMeasurements() {CreateDate = createDate}
        };
      }
      else if(typeof (T) == typeof (IAudiometryMeasurements))
      {
        return new TestData<AudiometryMeasurements>
        {
          Measurements = new AudiometryMeasurements() {CreateDate = createDate}
        };
      }
      else if(typeof (T) == typeof (ILaermMeasurements))
      {
        return new TestData<LaermMeasurements>
        {
          Measurements = new LaermMeasurements() {CreateDate = createDate}
        };
      }
      else if(typeof (T) == typeof (IOaeMeasurements))
      {
        return new TestData<OaeMeasurements>
        {
          Measurements = new OaeMeasurements() { CreateDate = createDate }
        };
      }
      else if(typeof (T) == typeof (IAbrMeasurements))
      {
        return new TestData<AbrMeasurements>
        {
          Measurements = new AbrMeasurements() { CreateDate = createDate }
        };
      }
      else if(typeof(T) == typeof(INotScreenedMeasurements))
      {
        // Not-screened data needs a reason, which only GetNotScreened takes, so asking for it here
        // throws.
        throw new InvalidOperationException(DRATELIO.Common.TestData.Properties.Resources.IITD_TDF_MissingReason);
      }

      // Any type argument not listed above gives the empty object instead of throwing.
      return GetNull();
    }

    /// <summary>
    /// Comment may be null; both it and the reason are stored on the new NotScreenedMeasurements as
    /// given.
    /// </summary>
    public static ITestData GetNotScreened(ReasonNotScreened reason, string comment = null,
                                           DateTimeOffset createDate = new DateTimeOffset())
    {
      return new TestData<NotScreenedMeasurements>
      {
        Measurements = new NotScreenedMeasurements() {Reason = reason, Comment = comment, CreateDate = createDate}
      };
    }

    public static ITestData GetCopy(ITestData testData, ILogger logger)
    {
      // A null input gives null; otherwise the copy shares no objects with the source because it
      // is rebuilt from serialized bytes, and a failed parse gives whatever GetFromBytes returns.
      return testData == null ? null : GetFromBytes(testData.ToBytes(logger), logger);
    }

    /// <summary>Create a TestData object from the specified byte array</summary>
    /// <param name="data">ByteArray containing the TestData specific XML</param>
    public static ITestData GetFromBytes(byte[] data, ILogger logger = null)
    {
      // The signature result is discarded; use the overload with the out parameter when it
      // matters.
      bool hasValidSignature;
      return GetFromBytes(data, out hasValidSignature, logger);
    }

    /// <summary>Create a TestData object from the specified byte array</summary>
    /// <param name="data">Byte array containing the TestData specific XML</param>
    /// <param name="hasValidSignature">True if a signature has been provided and is valid, false if not or error</param>
    public static ITestData GetFromBytes(byte[] data, out bool hasValidSignature, ILogger logger = null)
    {
      // Find type indicator tag
      string str = Encoding.UTF8.GetString(data);
      // Takes the text between the first '<' and the next '>', whatever that first '<' opens. For
      // a first tag such as <Root a="1">, the indicator is Root a="1".
      string testDataIndicator  = new string(str.SkipWhile(c => !('<' == c)).Skip(1).TakeWhile(c => !('>' == c)).ToArray());
      // The tag name runs up to the first space, slash or '>', so Root a="1" gives Root.
      string testDataIndicator2 = new string(testDataIndicator.TakeWhile(c => !new[] {' ', '/', '>'}.Contains(c)).ToArray());

      // Set before any branch so the early null return still reports no valid signature.
      hasValidSignature = false;
      // Text whose first tag is not the test data root is logged and rejected with null, not with
      // an empty object.
      if(testDataIndicator2 != EnumConfiguration.RootTagTestData)
      {
        logger?.LogError(typeof(TestDataFactory), Resources.IITD_TDF_ErrorMsg_003_01 + testDataIndicator2);
        return null;
      }

      // A position greater than zero counts as found; each later attribute search starts at this
      // position, so only the text from the Dratelio attribute onward is examined.
      int idxDratelio = testDataIndicator.IndexOf(EnumConfiguration.AttributeDratelio, StringComparison.Ordinal);
      if(idxDratelio > 0)
      {
        // The checks run in a fixed order and the first attribute found wins, so when several are
        // present the earlier branch decides the measurement type.
        int idxPmf = testDataIndicator.IndexOf(EnumConfiguration.AttributePmUid, idxDratelio, StringComparison.Ordinal);
        if(idxPmf > 0) //new naming
        {
          return new TestDataSerializer<TestData<ImpedanceMeasurements>>(logger).XmlStringToTestData(str, out hasValidSignature);
        }

        int idxPta = testDataIndicator.IndexOf(EnumConfiguration.AttributePta, idxDratelio, StringComparison.Ordinal);
        if(idxPta > 0) //new naming
        {
          return new TestDataSerializer<TestData<AudiometryMeasurements>>(logger).XmlStringToTestData(str, out hasValidSignature);
        }

        int idxAdks = testDataIndicator.IndexOf(EnumConfiguration.AttributeAdks, idxDratelio, StringComparison.Ordinal);
        if(idxAdks > 0) //new naming
        {
          return new TestDataSerializer<TestData<LaermMeasurements>>(logger).XmlStringToTestData(str, out hasValidSignature);
        }

        int idxOaea = testDataIndicator.IndexOf(EnumConfiguration.AttributeOaeA, idxDratelio, StringComparison.Ordinal);
        if(idxOaea > 0) //new naming
        {
          return new TestDataSerializer<TestData<OaeMeasurements>>(logger).XmlStringToTestData(str, out hasValidSignature);
        }

        int idxAbra = testDataIndicator.IndexOf(EnumConfiguration.AttributeAbrA, idxDratelio, StringComparison.Ordinal);
        if(idxAbra > 0) //new naming
        {
          return new TestDataSerializer<TestData<AbrMeasurements>>(logger).XmlStringToTestData(str, out hasValidSignature);
        }

        int idxNotScreened = testDataIndicator.IndexOf(EnumConfiguration.AttributeNotScreened, idxDratelio, StringComparison.Ordinal);
        if(idxNotScreened > 0) //new naming
        {
          return new TestDataSerializer<TestData<NotScreenedMeasurements>>(logger).XmlStringToTestData(str, out hasValidSignature);
        }

        // A Dratelio root without any known type attribute is logged and gives the empty object,
        // not null.
        logger?.LogError(typeof(TestDataFactory), Resources.IITD_TDF_ErrorMsg_003_02 + testDataIndicator);
        return GetNull();
      }
      else if(str.Contains(EnumConfiguration.XmlAudiometryV2Start))
      {
        // Without the Dratelio attribute, the V2 start marker is searched in the whole text, not
        // just the first tag.
        return new TestDataSerializer<TestData<AudiometryMeasurements>>(logger).XmlStringToTestData(str, out hasValidSignature);
      }
      else //legacy 
      {
        // Anything else is parsed as impedance data.
        return  new TestDataSerializer<TestData<ImpedanceMeasurements>>(logger).XmlStringToTestData(str, out hasValidSignature);
      }
    }
  }

  /// <summary>
  /// Creates XmlDocument instances with the resolver switched off.
  /// </summary>
  internal static class XmlDocumentFactory
  {
    public static XmlDocument Create(string xmlString)
    {
      var xmlDocument = new XmlDocument();
      // With no resolver, external resources that the XML refers to are not fetched while it
      // loads.
      xmlDocument.XmlResolver = null;

      // Null or empty input skips loading and returns an empty document instead of throwing.
      if(!IsNullOrEmpty(xmlString)) 
        xmlDocument.LoadXml(xmlString); 

      return xmlDocument;
    }
  }
}
