/*
 * Writes one patient's session as a NOAH export file. The patient and session are fixed when the
 * writer is constructed. Each Write call serializes them afresh through a private NoahSerializer
 * and overwrites the target file.
 */
using System.IO;
using System;
using DRATELIO.SybeNo.Class;
using DRATELIO.Common.Logging.Enums;
using SELDAVEX.Common.DatabaseInterface;

namespace DRATELIO.Database.Xml.Noah.Export
{
    public class NoahWriter : SybeNo.Interface.IWriter<string>
    {
        private readonly NoahSerializer m_noahSerializer;

        /// <summary>
        /// Creates an instance of <see cref="NoahWriter"/>
        /// </summary>
        public NoahWriter(IPatient patient, ISession session)
        {
            Patient = patient;
            Session = session;

            m_noahSerializer = new NoahSerializer();
        }

        /// <summary>
        /// Gets the patient
        /// </summary>
        protected IPatient Patient { get; }

        /// <summary>
        /// Gets the session
        /// </summary>
        protected ISession Session { get; }

        ///<inheritdoc/>
        public bool Write(string filePath)
        {
            // File.WriteAllBytes replaces any existing file at the path. Because every failure is
            // rethrown, Write returns true on success and never returns false.
            try
            {
                var data = m_noahSerializer.GetData(Patient, Session);

                File.WriteAllBytes(filePath, data);

                return true;
            }
            catch (Exception e)
            {
                // The error is logged before it is rethrown, so it is recorded even if a caller
                // swallows the exception.
                MessageLogger.Log(LogLevel.Error, this, e);

                throw;
            }
        }
    }
}
