/*
 * The legacy DRATELIO database: a directory of dBase tables (see DbfName). GetPatients creates a
 * target patient for each row of patient.dbf through the IPatientCreator. The patient's id is the
 * insurance number when that is chosen as the source and given, otherwise the patient number.
 * GetSessions returns the session head rows of the patient with a given id; GetRawData and
 * TryGetRawData read the rows of any table that a where clause of DbaseDbHandler.SqlStringFactory
 * selects. A table that cannot be read throws a GeneralDatabaseException.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using DBHandlers;
using DBHandlers.Interfaces;
using DratelioDatabase.Enums;
using DratelioDatabase.Extensions;
using DRATELIO.Common.TestData.Device;
using SELDAVEX.Common.DatabaseInterface;

namespace DratelioDatabase
{
    public class DratelioDb : IPatientDb
    {
        private readonly string m_dbDirPath;
        private readonly DbaseDbHandler m_dbHandler;
        private readonly bool m_insuranceNumberIsSource;
        private readonly IPatientCreator m_patientCreator;

        public DratelioDb(string dbDirPath, bool insuranceNumberIsSource, IPatientCreator patientCreator)
            : this(dbDirPath, insuranceNumberIsSource, null, patientCreator)
        {
        }

        /// <summary>
        /// dbPath is the database directory or a file in it.
        /// </summary>
        public DratelioDb(string dbPath, bool insuranceNumberIsSource, string errorText, IPatientCreator patientCreator)
        {
            if (string.IsNullOrEmpty(dbPath) || patientCreator == null)
            {
                throw new ArgumentException(string.IsNullOrEmpty(errorText) ? "Argument Exception" : errorText);
            }

            m_dbDirPath = File.Exists(dbPath) ? Path.GetDirectoryName(dbPath) : dbPath;
            m_dbHandler = new DbaseDbHandler(m_dbDirPath);
            m_insuranceNumberIsSource = insuranceNumberIsSource;
            m_patientCreator = patientCreator;
        }

        public string FriendlySourceName => "DRATELIO DB";

        /// <summary>
        /// The patient rows that failed to convert in the last call of GetPatients.
        /// </summary>
        public int NumberOfCorruptPatients { get; private set; }

        /// <summary>
        /// Reads every patient at once, so NumberOfCorruptPatients is final when it returns.
        /// </summary>
        public IEnumerable<IPatient> GetPatients()
        {
            var patients = new List<IPatient>();
            NumberOfCorruptPatients = 0;
            foreach (var row in GetRawData(DbfName.Patient, null).Tables[0].Rows.Cast<DataRow>())
            {
                try
                {
                    var patient = m_patientCreator.Create(GetPatientId(row), row.GetValue(ColumnName.PatNr).ToConvertedString());
                    patient.LastName = row.GetValue(ColumnName.Name).ToConvertedString();
                    patient.FirstName = row.GetValue(ColumnName.Vorname).ToConvertedString();
                    patient.BirthDate = row.GetValue(ColumnName.GebDat) is DateTime birthDate ? birthDate : default;
                    patient.Gender = ToGender(row.GetValue(ColumnName.Geschl).ToConvertedString());
                    patient.InsuranceNumber = row.GetValue(ColumnName.VersNr).ToConvertedString();
                    patient.IsImported = true;
                    patient.ImportSource = FriendlySourceName;
                    patients.Add(patient);
                }
                catch (Exception)
                {
                    NumberOfCorruptPatients++;
                }
            }

            return patients;
        }

        /// <summary>
        /// The head rows (table Messen) of the sessions of the patients whose id is patientId.
        /// </summary>
        public IEnumerable<DataRow> GetSessions(string patientId)
        {
            return GetRawData(DbfName.Patient, null).Tables[0].Rows.Cast<DataRow>()
                .Where(row => GetPatientId(row) == patientId)
                .Select(row => DbaseDbHandler.SqlStringFactory.Equal(ColumnName.PatNr.ToString(), row.GetValue(ColumnName.PatNr).ToConvertedString(), true))
                .SelectMany(whereClause => GetRawData(DbfName.Messen, whereClause).Tables[0].Rows.Cast<DataRow>())
                .ToList();
        }

        /// <summary>
        /// The rows of the table that the where clause selects; a null or empty clause selects all.
        /// </summary>
        public DataSet GetRawData(DbfName dbfName, string whereClause)
        {
            try
            {
                return m_dbHandler.GetData(dbfName.ToString().ToLowerInvariant(), whereClause);
            }
            catch (Exception e)
            {
                throw new GeneralDatabaseException($"The table {dbfName} of the DRATELIO database in {m_dbDirPath} cannot be read: {e.Message}");
            }
        }

        /// <summary>
        /// Like GetRawData, but null for a table that is missing or cannot be read.
        /// </summary>
        public DataSet TryGetRawData(DbfName dbfName, string whereClause)
        {
            try
            {
                return GetRawData(dbfName, whereClause);
            }
            catch (GeneralDatabaseException)
            {
                return null;
            }
        }

        /// <summary>
        /// The notes (table Notiz) of a session, one line each; empty when there are none.
        /// </summary>
        public string GetNotes(string idMessen)
        {
            var notes = TryGetRawData(DbfName.Notiz, DbaseDbHandler.SqlStringFactory.Equal(ColumnName.IdMessen.ToString(), idMessen, true));
            return notes == null
                ? string.Empty
                : string.Join(Environment.NewLine, notes.Tables[0].Rows.Cast<DataRow>().Select(row => row.GetValue(ColumnName.Bemerk).ToConvertedString()));
        }

        /// <summary>
        /// The device of a session head row, named by its MGeraet text without control characters
        /// and leading digits. Unreadable text gives an empty name.
        /// </summary>
        public DeviceInformation GetDeviceInformationFromDratelioDb(DataRow headInfoOfSession)
        {
            var deviceName = headInfoOfSession.GetValue(ColumnName.MGeraet)?.ToString() ?? string.Empty;
            return new DeviceInformation
            {
                DisplayName = deviceName.FirstOrDefault() < ' '
                    ? string.Empty
                    : Regex.Replace(deviceName, "[\\u0000-\\u001F]", string.Empty).TrimStart('0', '1', '2', '3', '4', '5', '6', '7', '8', '9')
            };
        }

        private string GetPatientId(DataRow patientRow)
        {
            var insuranceNumber = patientRow.GetValue(ColumnName.VersNr).ToConvertedString();
            return m_insuranceNumberIsSource && !string.IsNullOrEmpty(insuranceNumber)
                ? insuranceNumber
                : patientRow.GetValue(ColumnName.PatNr).ToConvertedString();
        }

        /// <summary>
        /// M is male; W (weiblich) and F are female; anything else is unknown.
        /// </summary>
        private static Gender ToGender(string gender)
        {
            switch (gender.ToUpperInvariant())
            {
                case "M":
                    return Gender.Male;
                case "W":
                case "F":
                    return Gender.Female;
                default:
                    return Gender.Unknown;
            }
        }
    }
}
