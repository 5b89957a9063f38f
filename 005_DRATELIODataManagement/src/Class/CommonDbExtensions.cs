using DRATELIO.DataManagement.Enums;
using DRATELIO.DataManagement.Interface;
using DRATELIO.SybeNo.Class;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Documents;
using SELDAVEX.Common.DatabaseInterface;
using DRATELIO.Common.Logging.Enums;

namespace DRATELIO.DataManagement.Class
{
    /// <summary>
    /// Provides static extension methods for the <see cref="IModuleDatabase"/> class.
    /// </summary>
    public static class CommonDbExtensions
    {
        /// <summary>
        /// Gets or sets a predicate function that determines if a session object is valid.
        /// </summary>
        /// <returns><c>true</c> if the session object is valid, otherwise <c>false</c>.</returns>
        public static Predicate<ISession> IsSessionValid { get; set; }
        
        static CommonDbExtensions()
        {
            IsSessionValid = s =>
            {
                var protocol = s?.Tests?.FirstOrDefault();
                var protocolData = protocol?.Data;
                if (protocolData == null)
                {
                    return false;
                }
                
                var substring = Encoding.UTF8.GetString(protocolData.Take(20).ToArray());
                return substring.StartsWith("<TestData");
            };
        }

        /// <summary>
        /// Gets the name of the database.
        /// </summary>
        /// <param name="database">The database instance.</param>
        /// <returns>The name of the database based on its database type.</returns>
        public static string GetName(this IModuleDatabase database)
        {
            return database.DatabaseType switch
            {
                DatabaseType.HIMSA => "Standalone",
                DatabaseType.Otobase => "OtoAccess",
                DatabaseType.Noah => "Noah",
                DatabaseType.Mia => "MIA",
                DatabaseType.Adi => "ADI",
                DatabaseType.Atlas => "Atlas",
                DatabaseType.Volatile => "Volatile",
                _ => throw new ArgumentOutOfRangeException(),
            };
        }

        /// <summary>
        /// Gets the full name of a patient.
        /// </summary>
        /// <param name="patient">The patient.</param>
        /// <returns>The full name of the patient in the format "LastName, FirstName".</returns>
        public static string GetName(this IPatient patient)
        {
            return (!string.IsNullOrEmpty(patient.LastName) && !string.IsNullOrEmpty(patient.FirstName)) ? patient.LastName + ", " + patient.FirstName : patient.LastName + patient.FirstName;
        }

        /// <summary>
        /// Determines if a database supports multi patient transfer.
        /// </summary>
        /// <param name="database">The database instance.</param>
        /// <returns><c>true</c> if the database supports multi-patient transfer, <c>false</c> otherwise.</returns>
        public static bool SupportsMultiPatientTransfer(this IModuleDatabase database)
        {
            return database.DatabaseType switch
            {
                DatabaseType.HIMSA or DatabaseType.Noah or DatabaseType.Mia or DatabaseType.Adi or DatabaseType.Volatile => false,
                DatabaseType.Otobase or DatabaseType.Atlas => !database.IsReadOnly && database.ExtraData == null,
                _ => throw new ArgumentOutOfRangeException(),
            };
        }

        /// <summary>
        /// Determines if the database supports transferring sessions.
        /// </summary>
        /// <param name="database">The database instance.</param>
        /// <returns><c>true</c> if the database supports session transfer, otherwise <c>false</c>.</returns>
        public static bool SupportsSessionTransfer(this IModuleDatabase database)
        {
            return database.DatabaseType switch
            {
                DatabaseType.HIMSA or DatabaseType.Mia or DatabaseType.Adi or DatabaseType.Volatile => false,
                DatabaseType.Otobase or DatabaseType.Noah or DatabaseType.Atlas => !database.IsReadOnly && database.ExtraData == null,
                _ => throw new ArgumentOutOfRangeException(),
            };
        }

        /// <summary>
        /// Determines if the specified patient is currently selected in the given database.
        /// </summary>
        /// <param name="database">The database in which to check for patient selection.</param>
        /// <param name="patient">The patient to check for selection.</param>
        /// <returns><c>true</c> if the specified patient is currently selected in the database, otherwise <c>false</c>.</returns>
        public static bool IsPatientSelected(this IModuleDatabase database, IPatient patient)
        {
            return database.SelectedPatient?.UniqueId == patient.UniqueId;
        }
        
        /// <summary>
        /// Searches for a patient in the database based on the provided last name, first name, and date of birth.
        /// </summary>
        /// <param name="database">The database instance.</param>
        /// <param name="lastName">The last name of the patient.</param>
        /// <param name="firstName">The first name of the patient.</param>
        /// <param name="dateOfBirth">The date of birth of the patient.</param>
        /// <returns>The patient object, or null if not found.</returns>
        public static IPatient SearchPatient(this IModuleDatabase database, string lastName, string firstName, DateTime? dateOfBirth)
        {
            return database?.SearchPatients(lastName, firstName, dateOfBirth)?.FirstOrDefault();
        }

        /// <summary>
        /// Searches for patients based on the specified last name, first name, and date of birth.
        /// </summary>
        /// <param name="database">The database instance.</param>
        /// <param name="lastName">The last name of the patient.</param>
        /// <param name="firstName">The first name of the patient.</param>
        /// <param name="dateOfBirth">The date of birth of the patient.</param>
        /// <returns>A collection of patients that match the search criteria, or null if no patients are found or if the database instance is null.</returns>
        public static IEnumerable<IPatient> SearchPatients(this IModuleDatabase database, string lastName, string firstName, DateTime? dateOfBirth)
        {
            if (string.IsNullOrEmpty(firstName) || string.IsNullOrEmpty(lastName))
            {
                return null;
            }

            var list = database?.Find<IPatient>(lastName, 0, 100, out _, p => p.LastName);
            return list?.Where(p => firstName == p.FirstName && p.BirthDate == dateOfBirth.GetValueOrDefault(p.BirthDate));
        }

        /// <summary>
        /// Searches for a patient based on the provided social security number.
        /// </summary>
        /// <param name="database">The database instance.</param>
        /// <param name="socialSecurityNumber">The social security number of the patient to search for.</param>
        /// <returns>The patient object if found, otherwise null.</returns>
        public static IPatient SearchPatient(this IModuleDatabase database, string socialSecurityNumber)
        {
            return database?.SearchPatients(socialSecurityNumber)?.FirstOrDefault();
        }

        /// <summary>
        /// Searches for a patient in the database with an exact match for the specified social security number.
        /// </summary>
        /// <param name="database">The database instance.</param>
        /// <param name="socialSecurityNumber">The social security number to search for.</param>
        /// <returns>The patient that matches the specified social security number, or null if no patient is found.</returns>
        public static IPatient SearchPatientExact(this IModuleDatabase database, string socialSecurityNumber)
        {
            return database?.SearchPatients(socialSecurityNumber)?
                .Where(p => p.SocialSecurityNumber == socialSecurityNumber)
                .FirstOrDefault();
        }

        /// <summary>
        /// Searches for patients based on their social security number.
        /// </summary>
        /// <param name="database">The module database.</param>
        /// <param name="socialSecurityNumber">The social security number to search for.</param>
        /// <returns>A collection of patients with the specified social security number. If no patients are found, an empty collection is returned.</returns>
        public static IEnumerable<IPatient> SearchPatients(this IModuleDatabase database, string socialSecurityNumber)
        {
            return string.IsNullOrEmpty(socialSecurityNumber)
                ? Enumerable.Empty<IPatient>()
                : database?.Find<IPatient>(socialSecurityNumber, 0, 100, out _, p => p.SocialSecurityNumber);
        }

        /// <summary>
        /// Searches for a patient in the database.
        /// </summary>
        /// <param name="database">The module database.</param>
        /// <param name="id">The ID of the patient to search for.</param>
        /// <returns>The patient that matches the specified ID, or null if no patient is found.</returns>
        public static IPatient SearchPatient(this IModuleDatabase database, int id)
        {
            return database?.SearchPatients(id)?.FirstOrDefault();
        }

        /// <summary>
        /// Searches for a patient in the database by their unique ID.
        /// </summary>
        /// <param name="database">The database instance.</param>
        /// <param name="uniqueId">The unique ID of the patient to search for.</param>
        /// <returns>The patient object if found, or null if not found.</returns>
        public static IPatient SearchPatient(this IModuleDatabase database, Guid uniqueId)
        {
            return database
                .Find<IPatient>(uniqueId.ToString(), 0, 1, out _, p => p.UniqueId)
                .FirstOrDefault();
        }

        /// <summary>
        /// Searches for patients with the specified ID in the given module database.
        /// </summary>
        /// <param name="database">The module database to search in.</param>
        /// <param name="id">The ID to search for.</param>
        /// <returns>An enumerable collection of patients with the specified ID, or null if the database is null.</returns>
        public static IEnumerable<IPatient> SearchPatients(this IModuleDatabase database, int id)
        {
            return database?.Find<IPatient>(id.ToString(), 0, 100, out _, p => p.Id);
        }

        /// <summary>
        /// Determines if a patient matches a given search term.
        /// </summary>
        /// <param name="patient">The patient to check.</param>
        /// <param name="searchTerm">The search term to match.</param>
        /// <returns>True if the patient matches the search term, otherwise false.</returns>
        public static bool MatchesSearchTerm(this IPatient patient, string searchTerm)
        {
            return !string.IsNullOrEmpty(searchTerm) &&
                   (patient.FirstName?.StartsWith(searchTerm, StringComparison.CurrentCultureIgnoreCase) == true ||
                    patient.LastName?.StartsWith(searchTerm, StringComparison.CurrentCultureIgnoreCase) == true ||
                    patient.SocialSecurityNumber?.StartsWith(searchTerm, StringComparison.CurrentCultureIgnoreCase) == true ||
                    patient.BirthDate.ToString("yyyy").StartsWith(searchTerm, StringComparison.CurrentCultureIgnoreCase));
        }

        /// <summary>
        /// Retrieves all patients from the specified database.
        /// </summary>
        /// <param name="database">The database to retrieve patients from.</param>
        /// <returns>A read-only collection of all patients.</returns>
        internal static IEnumerable<IPatient> GetAllPatients(this IModuleDatabase database)
        {
            var list = new List<IPatient>();
            if (database == null)
            {
                return new ReadOnlyCollection<IPatient>(list);
            }

            int totalCount = 0;
            for (int i = 0; i <= totalCount; i += 100)
            {
                list.AddRange(database.Find<IPatient>(string.Empty, i, 100, out totalCount));
            }
            
            return new ReadOnlyCollection<IPatient>(list);
        }

        /// <summary>
        /// Sets the notes of a session.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="notesDocument">The notes document to set.</param>
        public static void SetNotes(this ISession session, FlowDocument notesDocument)
        {
            session.Description = notesDocument.GetXaml();
        }

        /// <summary>
        /// Updates the session data with the specified session name, session image, measurement categories, and report.
        /// </summary>
        /// <param name="session">The session to update.</param>
        /// <param name="database">The module database.</param>
        /// <param name="sessionName">The name of the session.</param>
        /// <param name="sessionImage">The image of the session.</param>
        /// <param name="measurementCategories">The measurement categories.</param>
        /// <param name="report">The report of the session.</param>
        public static void Update(this ISession session, IModuleDatabase database, string sessionName, string sessionImage,
            IEnumerable<MeasurementCategory> measurementCategories, string report)
        {
            session.Name = sessionName;
            session.Protocol.Name = sessionName;
            session.Image = sessionImage;
            session.ModuleId = database.GetModuleGuid(measurementCategories);
            session.Report = report;
            session.UpdateDate = DateTime.Now;
        }

        /// <summary>
        /// Creates a new session for the specified patient.
        /// </summary>
        /// <param name="database">The database instance.</param>
        /// <param name="patient">The patient to create the session for.</param>
        /// <param name="sessionName">The name of the session.</param>
        /// <param name="protocolName">The name of the protocol.</param>
        /// <param name="notesDocument">The notes document.</param>
        /// <param name="sessionImage">The session image.</param>
        /// <param name="measurementCategories">The measurement categories.</param>
        /// <param name="report">The report.</param>
        /// <returns>The created session, or null if the patient is null.</returns>
        public static ISession CreateNewSession(this IModuleDatabase database, IPatient patient, string sessionName, string protocolName,
            FlowDocument notesDocument, string sessionImage, IEnumerable<MeasurementCategory> measurementCategories, string report = null)
        {
            var session = patient?.GetInstance<ISession>();
            if (session == null)
            {
                MessageLogger.Log(LogLevel.Error, typeof(CommonDbExtensions), "Failed to create new session in database!");
                return null;
            }

            session.CreateDate = DateTime.Now;
            session.UpdateDate = session.CreateDate;
            session.Name = sessionName;
            session.Image = sessionImage;
            session.ApplicationId = database.ApplicationGuid;
            session.ModuleId = database.GetModuleGuid(measurementCategories);
            session.Facility = database.SelectedClinic?.Name;
            session.Description = notesDocument?.GetXaml();
            session.ScreenerName = database.SelectedExaminer?.Name ?? session.ScreenerName;
            if (session.Protocol != null)
            {
                session.Protocol.Name = protocolName;
                session.Protocol.ApplicationId = database.ApplicationGuid;
                session.Protocol.UniqueId = Guid.NewGuid();
            }

            session.MajorVersion = 1;
            session.MinorVersion = 0;
            session.Report = report;

            return session;
        }

        /// <summary>
        /// Creates a new test for the specified session with the given parameters.
        /// </summary>
        /// <param name="fromSession">The session from which to create the test.</param>
        /// <param name="name">The name of the test.</param>
        /// <param name="earSide">The ear side of the test.</param>
        /// <param name="status">The status of the test.</param>
        /// <param name="privateDataBlob">The private data blob of the test.</param>
        /// <param name="publicDataBlob">The public data blob of the test.</param>
        /// <returns>The created test or null if the session is null.</returns>
        public static ITest CreateTest(this ISession fromSession, string name, EarSideId earSide, StatusId status, byte[] privateDataBlob, string publicDataBlob = null)
        {
            if (fromSession == null)
            {
                MessageLogger.Log(LogLevel.Error, typeof(CommonDbExtensions), "Cannot create test for null session!");
                return null;
            }

            var test = fromSession.GetInstance<ITest>();

            test.Name = name;
            test.StatusId = (int)status;
            test.EarSideId = (int)earSide;
            test.Data = privateDataBlob;

            if(!string.IsNullOrEmpty(publicDataBlob))
            {
                test.PublicData = publicDataBlob;
            }

            return test;
        }

        /// <summary>
        /// Creates a new patient in the database with the specified last name, first name, birthday, and patient ID.
        /// </summary>
        /// <param name="database">The database instance.</param>
        /// <param name="lastname">The last name of the patient.</param>
        /// <param name="firstname">The first name of the patient.</param>
        /// <param name="birthday">The birthday of the patient.</param>
        /// <param name="patientId">The patient ID.</param>
        /// <param name="alternateId">The alternate ID of the patient. (Optional)</param>
        /// <returns>The created patient, or null if the patient could not be created.</returns>
        public static IPatient CreatePatient(this IModuleDatabase database, string lastname, string firstname, DateTime? birthday, string patientId, string alternateId = "")
        {
            var patient = database?.CreatePatient(patientId, alternateId);
            if (patient == null)
            {
                return null;
            }

            patient.LastName = lastname;
            patient.FirstName = firstname;

            if (birthday.HasValue)
            {
                patient.BirthDate = birthday.Value;
            }

            return patient;
        }

        /// <summary>
        /// Creates a new patient in the specified database.
        /// </summary>
        /// <param name="database">The database instance.</param>
        /// <param name="lastname">The last name of the patient.</param>
        /// <param name="firstname">The first name of the patient.</param>
        /// <param name="birthday">The birthday of the patient.</param>
        /// <param name="patientId">The patient ID.</param>
        /// <param name="uniqueId">The unique ID of the patient.</param>
        /// <returns>The created patient, or null if the database instance is null or the patient creation fails.</returns>
        public static IPatient CreatePatient(this IModuleDatabase database, string lastname, string firstname, DateTime? birthday, string patientId, Guid uniqueId)
        {
            var patient = database?.CreatePatient(patientId);
            if (patient == null)
            {
                return null;
            }

            patient.LastName = lastname;
            patient.FirstName = firstname;

            if (birthday.HasValue)
            {
                patient.BirthDate = birthday.Value;
            }

            patient.UniqueId = uniqueId;

            return patient;
        }

        /// <summary>
        /// Creates a new patient instance in the specified database.
        /// </summary>
        /// <param name="database">The database instance.</param>
        /// <param name="patientId">The patient ID.</param>
        /// <param name="alternateId">The alternate ID.</param>
        /// <returns>The created patient instance, or null if no instance could be obtained.</returns>
        public static IPatient CreatePatient(this IModuleDatabase database, string patientId, string alternateId = "")
        {
            var patient = database?.GetInstance<IPatient>();
            if (patient == null)
            {
                MessageLogger.Log(LogLevel.Error, typeof(CommonDbExtensions), "Failed to get patient instance!");
                return null;
            }

            patient.PatientNo = DatabaseType.Noah == database.DatabaseType ? patientId : alternateId;
            patient.SocialSecurityNumber = DatabaseType.Noah == database.DatabaseType ? alternateId : patientId;
            patient.CreateDate = DateTime.Now;

            return patient;
        }

        /// <summary>
        /// Saves the session asynchronously.
        /// </summary>
        /// <param name="session">The session to save.</param>
        /// <param name="isLogging">Indicates whether to log the save operation.</param>
        /// <returns>The ID of the saved session.</returns>
        public static Task<int> SaveAsync(this ISession session, bool isLogging = true) => Task.Run(() => session.SaveSync(isLogging));

        /// <summary>
        /// Saves the session synchronously.
        /// </summary>
        /// <param name="session">The session to save.</param>
        /// <param name="isLogging">Indicates whether to enable logging during the save operation. Default value is true.</param>
        /// <returns>The ID of the saved session.</returns>
        public static int SaveSync(this ISession session, bool isLogging = true)
        {
            try
            {
                session.UpdateDate = DateTime.Now;
                session.Save(isLogging);
                return session.Id;
            }
            catch (Exception e)
            {
                MessageLogger.Log(LogLevel.Error, typeof(CommonDbExtensions), "An error occurred while saving a session!", e);
                throw;
            }
        }

        /// <summary>
        /// Saves the patient asynchronously.
        /// </summary>
        /// <param name="patient">The patient to save.</param>
        /// <param name="isLogging">Indicates whether to enable logging during the save operation. Default value is true.</param>
        /// <returns>The ID of the saved patient.</returns>
        public static Task<int> SaveAsync(this IPatient patient, bool isLogging = true) 
            => Task.Run(() => patient.SaveSync(isLogging));

        /// <summary>
        /// Saves the patient synchronously.
        /// </summary>
        /// <param name="patient">The patient to save.</param>
        /// <param name="isLogging">Indicates whether to enable logging during the save operation. Default value is true.</param>
        /// <returns>The ID of the saved patient.</returns>
        public static int SaveSync(this IPatient patient, bool isLogging = true)
        {
            try
            {
                patient.UpdateDate = DateTime.Now;
                patient.Save(isLogging);
                return patient.Id;
            }
            catch (Exception e)
            {
                MessageLogger.Log(LogLevel.Error, typeof(CommonDbExtensions), "An error occurred while saving the patient!", e);
                throw;
            }
        }

        /// <summary>
        /// Retrieves a session from the database based on the provided session ID.
        /// </summary>
        /// <param name="database">The database instance.</param>
        /// <param name="patient">The patient associated with the session.</param>
        /// <param name="sessionId">The ID of the session to retrieve.</param>
        /// <returns>The retrieved session, or null if the session doesn't exist.</returns>
        public static Task<ISession> GetSessionFromIdAsync(this IModuleDatabase database, IPatient patient, int sessionId) => Task.Run(() =>
        {
            var dbPatient = database?.SearchPatient(patient.Id);
            if (dbPatient != null)
            {
                return dbPatient.Sessions?.FirstOrDefault(s => s.Id == sessionId);
            }

            MessageLogger.Log(LogLevel.Error, typeof(CommonDbExtensions), $"No Patient with Id {patient.Id} can be found.");
            return null;
        });

        /// <summary>
        /// Retrieves a list of patients from the specified database.
        /// </summary>
        /// <param name="database">The database instance.</param>
        /// <returns>A collection of patients.</returns>
        public static Task<IEnumerable<IPatient>> GetPatientListAsync(this IModuleDatabase database) => Task.Run(() => database?.GetAllPatients());

        /// <summary>
        /// Loads the sessions for a given patient asynchronously.
        /// </summary>
        /// <param name="database">The module database.</param>
        /// <param name="patient">The patient for whom to load sessions.</param>
        /// <returns>A tuple containing the loaded patient, the list of sessions, and the selected session if it is valid.</returns>
        public static Task<(IPatient patient, IEnumerable<ISession> sessions, ISession selectedSession)> LoadSessionsAsync(this IModuleDatabase database, IPatient patient) => Task.Run(() =>
        {
            // Load all supported sessions.
            var sessions = 
                patient?.Sessions?.Where(s => 
                database.SupportedModules.Any(kvp => kvp.Key == s.ModuleId) 
                && IsSessionValid(s));

            // Get a related protocol if exists.
            if (database?.SelectedPatient != null && database.SelectedPatient.Equals(patient))
            {
                if (IsSessionValid(database.SelectedPatient?.SelectedSession))
                {
                    return (database.SelectedPatient, sessions, database.SelectedSession);
                }

                return (database.SelectedPatient, sessions, null);
            }

            return (patient, sessions, null);
        });

        /// <summary>
        /// Loads sessions for a patient from the database based on the provided social security number.
        /// </summary>
        /// <param name="database">The database instance.</param>
        /// <param name="socialSecurityNumber">The social security number of the patient.</param>
        /// <returns>The collection of sessions associated with the patient, or an empty collection if no patient is found.</returns>
        public static IEnumerable<ISession> LoadSessions(this IModuleDatabase database, string socialSecurityNumber)
        {
            var patient = database.SearchPatient(socialSecurityNumber);
            return patient != null ? database.LoadSessionsAsync(patient).Result.sessions : Array.Empty<ISession>();
        }

        /// <summary>
        /// Asynchronously selects a patient from the database.
        /// </summary>
        /// <param name="database">The database instance.</param>
        /// <returns>A task representing the asynchronous operation with the selected patient.</returns>
        public static Task<IPatient> SelectPatientAsync(this IModuleDatabase database)
        {
            database.AllowSwitchPatient = true;
            return database.DisconnectsOnPatientChange ? SelectPatientAndWaitAsync(database) : Task.Run(() => SelectPatient(database));
        }

        /// <summary>
        /// Selects a patient from the database.
        /// </summary>
        /// <param name="database">The database instance.</param>
        /// <returns>The selected patient or null if no patient is selected.</returns>
        private static IPatient SelectPatient(IDatabase database)
        {
            return database.IsConnected && database.ShowPatientSelector() ? database.SelectedPatient : null;
        }

        /// <summary>
        /// Selects and waits for a patient to be selected asynchronously.
        /// </summary>
        /// <param name="database">The database interface.</param>
        /// <returns>The selected patient, or null if the patient selector could not be shown.</returns>
        private static Task<IPatient> SelectPatientAndWaitAsync(IDatabase database)
        {
            var tcs = new TaskCompletionSource<IPatient>();
            try
            {
                database.PatientChanged += Database_PatientChangedAsync;
                if (!database.IsConnected || !database.ShowPatientSelector())
                {
                    database.PatientChanged -= Database_PatientChangedAsync;
                    return Task.FromResult<IPatient>(null);
                }
            }
            catch (Exception e)
            {
                database.PatientChanged -= Database_PatientChangedAsync;
                tcs.SetException(e);
            }

            return tcs.Task;

            async void Database_PatientChangedAsync(int _, int __)
            {
                database.PatientChanged -= Database_PatientChangedAsync;

                // When a patient is selected, it seems for a short while to not be selected,
                // this is the reason for this delay.
                await Task.Delay(300);

                // When a patient selection window appears the SelectedPatient will be null
                // until a patient or [Cancel] is selected.
                while (!database.IsConnected)
                {
                    await Task.Delay(100);
                }

                tcs.SetResult(database.SelectedPatient);
            }
        }
        
        /// <summary>
        /// Asynchronously selects a patient from the database and loads their sessions.
        /// </summary>
        /// <param name="database">The database instance.</param>
        /// <returns>A tuple containing the selected patient and their sessions.</returns>
        public static async Task<(IPatient patient, IEnumerable<ISession> sessions, ISession selectedSession)> SelectAndLoadPatientAsync(this IModuleDatabase database)
        {
            try
            {
                var patient = await database.SelectPatientAsync();
                if (patient != null)
                {
                    return await database.LoadSessionsAsync(patient);
                }
            }
            catch (Exception e)
            {
                MessageLogger.Log(LogLevel.Error, typeof(CommonDbExtensions), "An error occurred while selecting a patient!", e);
                throw;
            }

            return default;
        }
    }
}
