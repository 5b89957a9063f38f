/*
 * Serializes a session and its tests to XML bytes and reads them back. ToByteArray copies an
 * ISession into SessionWrapper and TestWrapper objects that XmlSerializer can handle and writes
 * them as UTF-8 XML. FromByteArray parses those bytes into a SessionWrapper and copies its values
 * onto an existing ISession, creating one ITest per stored test through GetInstance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using SELDAVEX.Common.DatabaseInterface;

namespace DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.SessionBytesConverter
{
    public static class SessionBytesConverter
    {
        /// <summary>
        /// Overwrites the destination's name, report, facility and description, and adds tests only
        /// through GetInstance; this method removes no existing tests. Parsing errors propagate, so
        /// true is returned only after every step has succeeded.
        /// </summary>
        public static bool FromByteArray(byte[] data, ISession destination)
        {
            var tempSession = SessionWrapper.FromByteArray(data);
            destination.Name = tempSession.Name;
            destination.Report = tempSession.Report;
            destination.Facility = tempSession.Facility;
            destination.Description = tempSession.Description;

            foreach (var tempTest in tempSession.Tests)
            {
                // Each stored test gets a fresh ITest from the destination, filled with the same
                // seven values that TestWrapper captured.
                var dest = destination.GetInstance<ITest>();
                dest.Name = tempTest.Name;
                dest.Settings = tempTest.Settings;
                dest.Data = tempTest.Data;
                dest.PublicData = tempTest.PublicData;
                dest.StatusId = tempTest.StatusId;
                dest.PathologyInfo = tempTest.PathologyInfo;
                dest.EarSideId = tempTest.EarSideId;
            }
            return true;
        }

        public static byte[] ToByteArray(ISession theSession)
        {
            var wrapper = new SessionWrapper(theSession);
            return wrapper.ToByteArray();
        }
    }

    public class SessionWrapper
    {
        public string Name { get; set; }

        public string Description { get; set; }

        public string Report { get; set; }

        public string Facility { get; set; }

        public List<TestWrapper> Tests { get; set; }

        public SessionWrapper()
        {
        }

        /// <summary>
        /// Copies the session fields and wraps every test so the whole session can be serialized as
        /// one XML document.
        /// </summary>
        public SessionWrapper(ISession session)
        {
            Name = session.Name;
            Description = session.Description;
            Report = session.Report;
            Facility = session.Facility;

            Tests = new List<TestWrapper>();
            foreach (var test in session.Tests)
            {
                Tests.Add(new TestWrapper(test));
            }
        }

        public byte[] ToByteArray()
        {
            byte[] byteData;
            using (var stream = new MemoryStream())
            {
                // XmlSerializer needs the public parameterless constructors and public settable
                // properties that these wrapper classes provide.
                var xs = new XmlSerializer(typeof(SessionWrapper));
                XmlWriter writer = new XmlTextWriter(stream, Encoding.UTF8);
                xs.Serialize(writer, this);
                byteData = new byte[stream.Length];
                // GetBuffer returns the whole internal buffer, which can be longer than the data
                // written, so only stream.Length bytes are copied out.
                Array.Copy(stream.GetBuffer(), 0, byteData, 0, (int)stream.Length);
                stream.Close();
            }
            return byteData;
        }

        public static SessionWrapper FromByteArray(byte[] byteData)
        {
            SessionWrapper wrapperSession;
            using (var stream = new MemoryStream(byteData))
            {
                var xs = new XmlSerializer(typeof(SessionWrapper));
                // DTD processing is prohibited and no resolver is set: input that contains a DTD
                // throws XmlException, and no external resources are fetched while parsing.
                XmlReader reader = new XmlTextReader(stream) { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
                wrapperSession = (SessionWrapper)xs.Deserialize(reader);
                stream.Close();
            }
            return wrapperSession;
        }
    }


    public class TestWrapper
    {
        public TestWrapper()
        {
        }

        /// <summary>
        /// Captures each ITest value that FromByteArray later writes back onto a new test.
        /// </summary>
        public TestWrapper(ITest test)
        {
            Name = test.Name;
            Settings = test.Settings;
            Data = test.Data;
            PublicData = test.PublicData;
            StatusId = test.StatusId;
            PathologyInfo = test.PathologyInfo;
            EarSideId = test.EarSideId;
        }

        /// <summary>
        /// XmlSerializer writes byte arrays as base64 text in the XML.
        /// </summary>
        public byte[] Data { get; set; }

        public int EarSideId { get; set; }

        public string Image { get; set; }

        public string Name { get; set; }

        public string PathologyInfo { get; set; }

        public string PublicData { get; set; }

        public string Settings { get; set; }

        public int StatusId { get; set; }
    }
}
