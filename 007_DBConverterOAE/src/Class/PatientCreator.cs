/*
 * Creates blank patient records for the converted data through the target IModuleDatabase, so each
 * patient is an instance produced by that database. The private Create asks the database for a new
 * IPatient and stamps the current time as its creation date. The public overloads then fill in the
 * identifiers, and where the two identifiers go depends on the database type. A failed instance
 * request yields null rather than an exception.
 */
using System;
using DBHandlers.Interfaces;
using SELDAVEX.Common.DatabaseInterface;
using DRATELIO.DataManagement.Class;
using DRATELIO.DataManagement.Interface;
using DRATELIO.LoggingLib;
using DBConverterOAE.Enums;
using static DRATELIO.LoggingLib.MessageLogger;

namespace DBConverterOAE.Class
{
    /// <summary>
    /// This class is used to create a new <see cref="IPatient"/>.
    /// The database IPatient must always be created by the initialized <see cref="IModuleDatabase"/>.
    /// </summary>
    class PatientCreator : IPatientCreator
    {
        #region private member variables

        /// <summary>
        /// In memory database to which the actual converted patients get saved.
        /// </summary>
        private readonly IModuleDatabase m_database;
        #endregion


        #region constructor

        /// <summary>
        /// Initializes a new instance of <see cref="PatientCreator"/> class.
        /// </summary>
        /// <param name="database"> The database which generates, handles and saves the converted patients. </param>
        public PatientCreator(IModuleDatabase database)
        {
            // A null database is logged and rejected with the DB10 resource message, so m_database
            // is never null once construction succeeds.
            if (database == null)
            {
                Log(
                    LevelEnum.Error,
                    this,
                    Properties.Resources.ResourceManager.GetString(ErrorCodeEnum.DB10.ToString()),
                    null,
                    ".ctor",
                    "C:\\agent\\_work\\5\\s\\DBConverterOAE\\Tools\\DBConverterOAE\\DBConverterOAE\\Class\\PatientCreator.cs",
                    47);

                throw new ArgumentException(Properties.Resources.ResourceManager.GetString(ErrorCodeEnum.DB10.ToString()));
            }

            m_database = database;
        }
        #endregion


        #region PatientFactory methods

        private IPatient Create()
        {
            var patient = m_database?.GetInstance<IPatient>();

            // A failed instance request is logged with Im02 and null is returned. Both public
            // overloads pass that null on unchanged.
            if (null == patient)
            {
                Log(
                    typeof(CommonDbExtensions), 
                    ErrorEnum.Im02, 
                    null,
                    nameof(Create),
                    "C:\\agent\\_work\\5\\s\\DBConverterOAE\\Tools\\DBConverterOAE\\DBConverterOAE\\Class\\PatientCreator.cs",
                    68);

                return null;
            }

            patient.CreateDate = DateTime.Now;

            return patient;
        }

        /// <inheritdoc />
        public IPatient Create(string patientId, string alternateId)
        {
            var patient = Create();

            if (patient != null)
            {
                // For a NOAH database, patientId becomes PatientNo and alternateId becomes
                // SocialSecurityNumber. For any other type the two are swapped; for example,
                // ("P1", "A1") gives PatientNo A1 and SocialSecurityNumber P1.
                patient.PatientNo = DatabaseType.NOAH == m_database.DatabaseType
                    ? patientId
                    : alternateId;

                patient.SocialSecurityNumber = DatabaseType.NOAH == m_database.DatabaseType
                    ? alternateId
                    : patientId;
            }

            return patient;
        }

        /// <inheritdoc />
        public IPatient Create(string patientId)
        {
            var patient = Create();

            if (patient != null)
            {
                // This overload sets only SocialSecurityNumber, whatever the database type, and
                // leaves PatientNo as the database instance provides it.
                patient.SocialSecurityNumber = patientId;
            }

            return patient;
        }

        #endregion
    }
}
