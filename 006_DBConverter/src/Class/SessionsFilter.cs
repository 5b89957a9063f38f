/*
 * Decides which legacy sessions of one patient still have to be converted. It compares them with
 * the sessions already stored for that social security number in the target database. Stored
 * sessions are loaded when FilterSessionsNotExisting is called, but the comparison runs lazily as
 * the caller enumerates.
 */
namespace DBConverter.Class {
    using System.Linq;
    using System.Collections.Generic;
    using DBHandlers.Interfaces;
    using DBConverter.ViewModels;
    using SELDAVEX.Common.DatabaseInterface;
    using DRATELIO.SybeNo.Class;
    using DRATELIO.ViewModelsLib.Interface;
    using DBConverter.Enums;
    using DRATELIO.Common.Logging.Enums;
    using System;
    using DBConverter.Properties;
    using DRATELIO.DataManagement.Class;
    using DBConverter.Settings;
    using DRATELIO.DataManagement.Interface;

    internal class SessionsFilter {

        private readonly IModuleDatabase m_db4ConvertedPatients;
        private readonly string m_socialSecurityNumber;


        // -------------------------- CONSTRUCTORS --------------------------

        public SessionsFilter(IModuleDatabase db4ConvertedPatients, string socialSecurityNumber) {
            // Both a target database and a non-empty social security number are required;
            // otherwise the error is logged and an ArgumentException is thrown.
            if (null == db4ConvertedPatients || socialSecurityNumber.IsNullOrEmpty()) {
                MessageLogger.Log(LogLevel.Error, this, Resources.ResourceManager.GetString(ErrorCodeEnum.DB10.ToString()));
                throw new ArgumentException(Resources.ResourceManager.GetString(ErrorCodeEnum.DB10.ToString()));
            }

            m_db4ConvertedPatients = db4ConvertedPatients;
            m_socialSecurityNumber = socialSecurityNumber;
        }


        // -------------------------- PUBLIC METHODS --------------------------

        public IEnumerable<SessionViewModel> FilterSessionsNotExisting(
                    IEnumerable<SessionViewModel> sessionVMsFromMAICODB) {
            var sessionsExistInDB4ConvertedPatients = m_db4ConvertedPatients.LoadSessions(m_socialSecurityNumber);

            return FilterSessionsNotInDB4ConvertedPatients(sessionVMsFromMAICODB, sessionsExistInDB4ConvertedPatients);
        }


        // -------------------------- PRIVATE METHODS --------------------------

        private IEnumerable<SessionViewModel> FilterSessionsNotInDB4ConvertedPatients(
                    IEnumerable<SessionViewModel> sessionVMsFromMAICODB,
                    IEnumerable<ISession> sessionsExistInDB4ConvertedPatients) {
            // These checks run only on first enumeration; a null list of stored sessions yields no
            // sessions at all, not all of them.
            if (null == sessionsExistInDB4ConvertedPatients) {
                yield break;
            }
            
            if (null == sessionVMsFromMAICODB) {
                yield break;
            }

            if (false == sessionsExistInDB4ConvertedPatients.Any()) {
                // When nothing is stored yet, every legacy session with tests is passed on, and
                // sessions without tests never are.
                foreach (var sessionVM in sessionVMsFromMAICODB.Where(s => s.HasTests)) {
                    yield return sessionVM;
                }
            } else {
                foreach (var sessionVMFromMAICODB in sessionVMsFromMAICODB.Where(s => s.HasTests)) {
                    var sessionFromDB = sessionsExistInDB4ConvertedPatients
                            .FirstOrDefault(s => s.CreateDate == sessionVMFromMAICODB.CreateDateTime);
                    if (null != sessionFromDB) {
                        // A match is not yielded; its view model is pointed at the stored session
                        // instead, and this side effect happens only while the result is being
                        // enumerated.
                        sessionVMFromMAICODB.ReplaceModel(sessionFromDB);
                    } else {
                        yield return sessionVMFromMAICODB;
                    }
                }
            }
        }
    }
}
