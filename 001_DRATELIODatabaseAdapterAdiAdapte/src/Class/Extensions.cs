/*
 * Helpers for registration: one turns a bitmap into PNG bytes, and the other writes an
 * ApplicationRegistration to an XML file. Save stamps the running executable's path into the
 * object before serializing, so callers' values for that field are overwritten.
 */
namespace DRATELIO.Database.Adapter.AdiAdapter.Class
{
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Reflection;
    using System.Xml.Serialization;
    using DRATELIO.Common.Logging.Interface;
    using OtoAccess.Echo.Private.Registration;

    internal static class Extensions
    {
        /// <summary>
        /// Created on first use and then reused; the lazy initialisation has no locking, so
        /// concurrent first calls may each build a serializer.
        /// </summary>
        private static XmlSerializer m_applicationRegistrationSerializer;

        internal static XmlSerializer ApplicationRegistrationSerializer => 
            m_applicationRegistrationSerializer ?? (m_applicationRegistrationSerializer = new XmlSerializer(typeof(ApplicationRegistration)));

        public static byte[] GetBytes(this Bitmap bitmap)
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                // A null bitmap writes nothing, so the method returns an empty array.
                bitmap?.Save(memoryStream, ImageFormat.Png);
                return memoryStream.ToArray();
            }
        }

        public static void Save(this ApplicationRegistration applicationRegistration, string filename, ILogger logger = null)
        {
            try
            {
                // Serializes object to memorystream.
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    // A filename with no directory part fails here: a null path throws the
                    // InvalidOperationException below, and an empty path makes CreateDirectory
                    // throw.
                    string path = Path.GetDirectoryName(filename);
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path ?? throw new InvalidOperationException("no Directory found!"));
                    }
                    // Replaces whatever ExecutablePath the caller set with the entry assembly's
                    // location.
                    applicationRegistration.ExecutablePath = Assembly.GetEntryAssembly().Location;
                    // Serializing fully into memory first means the file is written in one call
                    // only after serialization succeeds, so a serializer error leaves any existing
                    // file unchanged.
                    ApplicationRegistrationSerializer.Serialize(memoryStream, applicationRegistration);
                    File.WriteAllBytes(filename, memoryStream.ToArray());
                }
            }
            catch (Exception error)
            {
                logger?.LogError(typeof(Extensions), "an error is occurred on ADI registration process", error);
                // The error is logged and then rethrown, so callers still see the failure.
                throw;
            }
        }
    }
}
