/*
 * Creates new patient records in the target database and fills in their two identifiers. Each
 * public Create first gets an empty patient from the database and stamps its creation time. It
 * then assigns the identifiers according to the database type. A null from the database is logged
 * and handed to the caller as null.
 */
namespace DBConverter.Class {
    using DRATELIO.DataManagement.Class;
    using DBHandlers.Interfaces;
    using DRATELIO.SybeNo.Class;
    using DRATELIO.SybeNo.Enums;
    using System;
    using DRATELIO.Common.Logging.Enums;
    using DBConverter.Enums;
    using DBConverter.Properties;
    using DRATELIO.DataManagement.Interface;
    using SELDAVEX.Common.DatabaseInterface;

    public class PatientCreator : IPatientCreator {

        // ------------------------ MEMBERS -------------------------
        
        private readonly IModuleDatabase m_database;

        // -------------------------- CONSTRUCTORS --------------------------
        public PatientCreator(IModuleDatabase database) {
            // A null database is refused at construction, so later uses of m_database can rely on
            // it being set.
            if (null == database) {
                MessageLogger.Log(LogLevel.Error, this, Resources.ResourceManager.GetString(ErrorCodeEnum.DB10.ToString()));
                throw new ArgumentException(Resources.ResourceManager.GetString(ErrorCodeEnum.DB10.ToString()));
            }
            m_database = database;
        }


        // -------------------------- PUBLIC METHODS --------------------------

        private IPatient Create() {
            var patient = m_database?.GetInstance<IPatient>();
            if (null == patient) {
                MessageLogger.Log(typeof(CommonDbExtensions), ErrorEnum.Im02);
                return null;
            }
            // Local time of the call, not a time taken from the legacy record.
            patient.CreateDate = DateTime.Now;
            return patient;
        }

        public IPatient Create(
                    string patientId,
                    string alternateId) {
            var patient = Create();
            if (null != patient) {
                // For a NOAH database the patient ID becomes PatientNo and the alternate ID
                // becomes the social security number; for any other type the two are swapped.
                patient.PatientNo = SELDAVEX.Common.DatabaseInterface.DatabaseType.NOAH == m_database.DatabaseType
                        ? patientId
                        : alternateId;
                patient.SocialSecurityNumber = SELDAVEX.Common.DatabaseInterface.DatabaseType.NOAH == m_database.DatabaseType
                        ? alternateId
                        : patientId;
            }
            return patient;
        }

        public IPatient Create(string patientId) {
            var patient = Create();
            if (null != patient) {
                // Only the social security number is set; PatientNo stays as the database instance
                // left it.
                patient.SocialSecurityNumber = patientId;
            }
            return patient;
        }
    }
}
