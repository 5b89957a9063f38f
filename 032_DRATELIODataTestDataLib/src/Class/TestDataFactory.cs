/*
 * Creates test records: empty ones for each measurement interface, and ones read back from UTF-8
 * XML bytes, where the root start tag decides which TestData type the serializer builds. A copy is
 * made by turning a record into bytes and reading them back.
 */
using System;
using System.Text;
using System.Linq;
using DRATELIO.Data.TestDataLib.Interface;
using DRATELIO.Data.TestDataLib.XML;
using DRATELIO.Data.TestDataLib.XML.Structure;

namespace DRATELIO.Data.TestDataLib.Class
{
    public class TestDataFactory
    {
        #region public functions

        public static ITestData GetNull()
        {
            return new TestData<IMeasurements>();
        }

        /// <summary>
        /// Only the exact interface types match; a concrete class such as ImpedanceMeasurements
        /// falls through to GetNull.
        /// </summary>
        public static ITestData GetNew<T>(DateTime createDate = new DateTime()) where T : IMeasurements
        {
            if (typeof(T) == typeof(IImpedanceMeasurements))
            {
                return new TestData<ImpedanceMeasurements>
                {
                    Measurements = new ImpedanceMeasurements {CreateDate = createDate}
                };
            }
            
            if (typeof(T) == typeof(IAudiometryMeasurements))
            {
                return new TestData<AudiometryMeasurements>
                {
                    Measurements = new AudiometryMeasurements {CreateDate = createDate}
                };
            }
            
            if (typeof(T) == typeof(IOaeMeasurements))
            {
                return new TestData<OaeMeasurements>
                {
                    Measurements = new OaeMeasurements {CreateDate = createDate}
                };
            }

            return GetNull();
        }

        public static ITestData GetCopy(ITestData testData, SybeNo.Interface.ILogger logger)
        {
            // The copy holds only what the XML round trip keeps; a null record passes null bytes
            // on, and GetString then throws ArgumentNullException.
            return GetFromBytes(testData?.ToBytes(logger), logger);
        }

        public static ITestData GetFromBytes(byte[] data, SybeNo.Interface.ILogger logger = null)
        {
            var dataAsText = Encoding.UTF8.GetString(data);

            // Takes the text after the first character up to the first '>', so the bytes must
            // start with the root tag itself. Example: a tag <TestData
            // MeasurementType="AudiometryMeasurements"> gives TestData
            // MeasurementType="AudiometryMeasurements", while a leading <?xml ...?> declaration
            // gives the name ?xml and a null result.
            var substring = new string(dataAsText.Skip(1).TakeWhile(dat => dat != '>').ToArray());
            var childName = new string(substring.TakeWhile(p => !" />".Contains(p)).ToArray());

            if (childName != "TestData")
            {
                logger?.LogError(typeof(TestDataFactory), $"TestData not supported: {childName}");
                return null;
            }

            // Searching for the kind names from this position keeps earlier text of the tag out of
            // the match; a found position is never 0, since the tag starts with TestData.
            var measurementTypePos = substring.IndexOf("MeasurementType", StringComparison.Ordinal);

            if (measurementTypePos > 0)
            {
                var xmlMeasurementSubstring = substring;
                
                if (xmlMeasurementSubstring.IndexOf("ImpedanceMeasurements", measurementTypePos,
                    StringComparison.Ordinal) > 0)
                {
                    return new TestDataSerializer<TestData<ImpedanceMeasurements>>(logger)
                        .XmlStringToTestData(dataAsText);
                }

                if (xmlMeasurementSubstring.IndexOf("AudiometryMeasurements", measurementTypePos,
                    StringComparison.Ordinal) > 0)
                {
                    return new TestDataSerializer<TestData<AudiometryMeasurements>>(logger)
                        .XmlStringToTestData(dataAsText);
                }

                if (xmlMeasurementSubstring.IndexOf("OaeMeasurements", measurementTypePos,
                    StringComparison.Ordinal) > 0)
                {
                    return new TestDataSerializer<TestData<OaeMeasurements>>(logger)
                        .XmlStringToTestData(dataAsText);
                }
                
                logger?.LogError(typeof(TestDataFactory), $"MeasurementType of TestData not supported: {xmlMeasurementSubstring}");
                // An unknown kind returns an empty record, while a wrong root returns null, so
                // callers must handle both.
                return GetNull();
            }
            else // support old version
            {
                // Tags without MeasurementType are read as the older format: the whole text is
                // searched for ToneAudiometryList, and any other record is read as impedance data.
                if (dataAsText.Contains("ToneAudiometryList"))
                {
                    return new TestDataSerializer<TestData<AudiometryMeasurements>>(logger)
                        .XmlStringToTestData(dataAsText);
                }
                
                return new TestDataSerializer<TestData<ImpedanceMeasurements>>(logger)
                    .XmlStringToTestData(dataAsText);
            }
        }
        #endregion

    }
}
