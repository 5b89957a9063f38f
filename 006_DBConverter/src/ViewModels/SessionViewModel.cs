/*
 * Turns one row describing a stored session from the source database into a new session with one
 * test record per converted measurement, and keeps counters and flags about that conversion.
 * ConvertSessionData first sets the measurement category from the row's type. It then calls
 * GetConvertedSession, which pulls test data from GetConvertedTestData into m_testDataList, builds
 * the notes from GetDescriptionOfSession and creates the session through the injected delegate.
 * Model must be set, by ConvertSessionData or ReplaceModel, before StoreSession or the preview and
 * report methods run, because they read Model directly. Release drops every reference, so nothing
 * else may be called on the instance afterwards.
 */
using DBConverter.Class;
using DBConverter.CommonExtensions;
using DBConverter.Conversion;
using DBConverter.Enums;
using DBConverter.Properties;
using SELDAVEX.Common.DatabaseInterface;
using DRATELIO.Common.Logging.Enums;
using DRATELIO.Common.Logging.Interface;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Class;
using DRATELIO.Common.TestData.Device;
using DRATELIO.Common.TestData.Impedance.Measurements;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.DataManagement.Class;
using DRATELIO.DataManagement.Enums;
using DRATELIO.SybeNo.Class;
using DRATELIO.Settings.AllUsers.Categories;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib.Class;
using DratelioDatabase;
using DratelioDatabase.Enums;
using DratelioDatabase.Extensions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows.Documents;
using System.Windows.Markup;

namespace DBConverter.ViewModels
{
    /// <summary>
    /// Contains information about a <see cref="ISession"/>.
    /// </summary>
    public class SessionViewModel
    {
        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public SessionViewModel(DratelioDb dratelioDb, Func<ISession, Task<string>> generateReport, Func<string, FlowDocument, string, IEnumerable<MeasurementCategory>, ISession> createNewSession, Func<IEnumerable<ITestData>, Task<string>> createPreview)
        {
            // Only the database and the session factory are required; the report and preview
            // delegates may be null, because the later calls use null-conditional invocation and
            // fall back to an empty string.
            if (dratelioDb == null || createNewSession == null)
            {
                MessageLogger.Log(LogLevel.Error, this, Resources.ResourceManager.GetString(ErrorCodeEnum.DB10.ToString()));
                throw new ArgumentException(Resources.ResourceManager.GetString(ErrorCodeEnum.DB10.ToString()));
            }

            m_dratelioDb = dratelioDb;
            m_createNewSession = createNewSession;
            m_generateReport = generateReport;
            m_createPreview = createPreview;
        }

        #endregion

        #region Fields

        private readonly DratelioDb m_dratelioDb;
        /// <summary>
        /// Factory that receives a title, the notes as a flow document, a third argument that is
        /// always null here, and the distinct measurement categories, and returns the new session.
        /// </summary>
        private Func<string, FlowDocument, string, IEnumerable<MeasurementCategory>, ISession> m_createNewSession;
        private Func<ISession, Task<string>> m_generateReport;
        private Func<IEnumerable<ITestData>, Task<string>> m_createPreview;
        /// <summary>
        /// Converted test data kept in memory after conversion; the preview is built from this list
        /// rather than from the stored tests, so it must still be filled when TryUpdatePreviewAsync
        /// runs.
        /// </summary>
        private List<ITestData> m_testDataList = new List<ITestData>();

        #endregion

        #region Properties

        private ISession Model { get; set; }

        /// <summary>
        /// Gets or sets the created date and time.
        /// </summary>
        public DateTime CreateDateTime
        {
            // Returns default(DateTime) while there is no model, and the setter silently does
            // nothing in that case.
            get => Model?.CreateDate ?? default;
            set
            {
                if (Model != null)
                {
                    Model.CreateDate = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the number of corrupt measurements of the session.
        /// </summary>
        public int NumberOfCorruptMeasurements { get; set; }

        /// <summary>
        /// Gets or sets a flag if the session is not supported from the converter.
        /// </summary>
        public bool IsNotSupportedSession { get; set; }

        /// <summary>
        /// Gets the number of saved measurements.
        /// </summary>
        public int NumberOfSavedMeasurements
        {
            // Counts tests only once the session has a nonzero Id; for example, a freshly
            // converted session with 3 tests and Id 0 gives 0 here but 3 for
            // NumberOfConvertibleMeasurements.
            get => Model == null ? 0 : (Model.Id == 0 ? 0 : Model.Tests.Count());
        }

        /// <summary>
        /// Gets the number of convertible measurements.
        /// </summary>
        public int NumberOfConvertibleMeasurements => Model?.Tests?.Count() ?? 0;

        /// <summary>
        /// Gets a flag if the session has tests.
        /// </summary>
        public bool HasTests => Model?.Tests?.IsNullOrEmpty() is false;

        /// <summary>
        /// Gets a flag if the session has a preview.
        /// </summary>
        public bool HasPreview => Model?.Image != null;

        /// <summary>
        /// Gets a flag if the session has a report.
        /// </summary>
        public bool HasReport => Model?.Report != null;

        /// <summary>
        /// Gets or sets the <see cref="MeasurementCategory"/>.
        /// </summary>
        public MeasurementCategory MeasurementCategory { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Save current session.
        /// </summary>
        public void StoreSession()
        {
            Model?.SaveSync(false);
            if (Model == null)
            {
                return;
            }
            MessageLogger.Log(LogLevel.Info, GetType(), $"Save session with ID {Model.Id} created on {Model.CreateDate}.");
        }

        /// <summary>
        /// Gets converted session.
        /// </summary>
        /// <param name="headInfoOfSession">The information of a session from the DRATELIO database.</param>
        /// <returns>A <see cref="ISession"/>.</returns>
        protected ISession GetConvertedSession(DataRow headInfoOfSession)
        {
            if (headInfoOfSession == null)
            {
                MessageLogger.Log(LogLevel.Error, this, Resources.ResourceManager.GetString(ErrorCodeEnum.DB10.ToString()));
                return null;
            }

            // GetConvertedTestData is an iterator, so the conversion actually runs here during
            // AddRange; this is also the point where IsNotSupportedSession may be set. An
            // unsupported session adds nothing to the list.
            m_testDataList.AddRange(GetConvertedTestData(headInfoOfSession));

            // A deferred, de-duplicated query over m_testDataList; for example, two audiometry
            // records and one impedance record give two categories. It is only evaluated when the
            // factory or its callers enumerate it.
            var measurementCategories = m_testDataList.Select(testData => testData.GetMeasurementType().ToMeasurementCategory()).Distinct();
            // For example, a source name "X" and description "left ear" produce "Converted from
            // X", a newline, then "left ear"; with no description the second line is empty.
            var notes = "Converted from " + m_dratelioDb.FriendlySourceName + Environment.NewLine + GetDescriptionOfSession(headInfoOfSession).ToConvertedString();
            // The title is a constant, and the notes text is turned into a flow document before
            // being handed to the factory.
            var newSession = m_createNewSession("DRATELIO Sessions (DRATELIO DB)", notes.RawNotesToFlowDocument(), null, measurementCategories);
            newSession.CreateDate = headInfoOfSession.GetCreateDateTime();
            // DateTime.Today carries the current date with a midnight time, not the current time.
            newSession.UpdateDate = DateTime.Today;

            // A screener name that is missing or converts to an empty string leaves the factory's
            // default screener name untouched.
            var screenerName = (headInfoOfSession.GetValue(ColumnName.Pruefer))?.ToConvertedString();
            if (!string.IsNullOrEmpty(screenerName))
            {
                newSession.ScreenerName = screenerName;
            }

            foreach (var testData in m_testDataList)
            {
                // Null entries are skipped so that one missing record does not stop the remaining
                // tests from being created.
                if (testData is null)
                    continue;

                // Each test is stored with its name, ear side id, status id and its serialized
                // bytes; the order of m_testDataList is the order of creation.
                newSession.CreateTest(testData.Name, 
                    testData.GetEarSide().ToEarSideId(), 
                    testData.GetStatus().ToStatusId(), 
                    testData.ToBytes());
            }

            return newSession;
        }

        /// <summary>
        /// Replaces the current <see cref="ISession"/> ("virtual session") with the converted real session.
        /// </summary>
        /// <param name="session">The converted session.</param>
        internal void ReplaceModel(ISession session)
        {
            // Unlike the constructor, a null session raises ArgumentNullException here and leaves
            // the previous model in place.
            Model = session ?? throw new ArgumentNullException(); 
        }

        /// <summary>
        /// Updates the preview with the tests from the <see cref="ISession"/>.
        /// </summary>
        /// <returns>true if the update was successful; otherwise false.</returns>
        public async Task<bool> TryUpdatePreviewAsync()
        {
            try
            {
                // A session without tests skips generation entirely but still reports success.
                if (Model.Tests.Any())
                {
                    // Generation runs in the language from the general settings; the finally block
                    // always switches back to English, whether the call succeeds, fails or
                    // rethrows.
                    LanguageReader.Instance?.SetLanguage(SettingsManager.Get<GeneralSettings>().Language);
                    // When no preview delegate was given, the image becomes an empty string and
                    // the session is not saved.
                    Model.Image = await (m_createPreview?.Invoke(m_testDataList) ?? Task.FromResult(string.Empty));
                    if (!string.IsNullOrEmpty(Model.Image))
                    {
                        MessageLogger.Log(LogLevel.Info, GetType(), $"Update preview of session with ID {Model.Id}.");
                        // Saving happens only when a non-empty image was produced.
                        Model.SaveSync(false);
                    }
                }
                return true;
            }
            catch (OutOfMemoryException e)
            {
                MessageLogger.Log(LogLevel.Error, GetType(), "Cannot generate a session preview.", e);
                // Out-of-memory errors, and XAML parse errors wrapping a COM exception, are logged
                // and rethrown so that the caller can stop. All other errors only make the method
                // return false.
                throw;
            }
            catch (XamlParseException e) when (e.InnerException is COMException)
            {
                MessageLogger.Log(LogLevel.Error, GetType(), "Cannot generate a session report.", e);
                throw;
            }
            catch (Exception e)
            {
                MessageLogger.Log(LogLevel.Error, GetType(), "Cannot generate a session preview.", e);
                return false;
            }
            finally
            {
                LanguageReader.Instance?.SetLanguage(LanguageEnum.English);
            }
        }

        /// <summary>
        /// Updates the report with the tests from the <see cref="ISession"/>.
        /// </summary>
        /// <returns>true if the update was successful; otherwise false.</returns>
        public async Task<bool> TryUpdateReportAsync()
        {
            try
            {
                if (Model.Tests.Any())
                {
                    LanguageReader.Instance?.SetLanguage(SettingsManager.Get<GeneralSettings>().Language);
                    // Unlike the preview, the report is generated from the whole session object,
                    // not from m_testDataList.
                    Model.Report = await (m_generateReport?.Invoke(Model) ?? Task.FromResult(string.Empty));
                    // A missing report delegate or an empty result leaves the session unsaved,
                    // although Report is still assigned.
                    if (!string.IsNullOrEmpty(Model.Report))
                    {
                        MessageLogger.Log(LogLevel.Info, GetType(), $"Update report of session with ID {Model.Id}.");
                        Model.SaveSync(false);
                    }
                }
                // Returns true both after a successful generation and when there were no tests;
                // exceptions follow the same rethrow-or-false rules as the preview method.
                return true;
            }
            catch (OutOfMemoryException e)
            {
                MessageLogger.Log(LogLevel.Error, GetType(), "Cannot generate a session report.", e);
                throw;
            }
            catch (XamlParseException e) when(e.InnerException is COMException)
            {
                MessageLogger.Log(LogLevel.Error, GetType(), "Cannot generate a session report.", e);
                throw;
            }
            catch (Exception e)
            {
                MessageLogger.Log(LogLevel.Error, GetType(), "Cannot generate a session report.", e);
                return false;
            }
            finally
            {
                LanguageReader.Instance?.SetLanguage(LanguageEnum.English);
            }
        }

        /// <summary>
        /// Gets a collection of <see cref="ITestData"/> objects that where converted.
        /// </summary>
        /// <param name="headInfoOfSession">The information of a session from the DRATELIO database.</param>
        /// <returns>A <see cref="IEnumerable{ITestData}"/>.</returns>
        protected IEnumerable<ITestData> GetConvertedTestData(DataRow headInfoOfSession)
        {
            // A fresh converter is created for every call, so its IsNotSupportedSession flag
            // reflects only this session.
            var testConverter = new TestConverter(m_dratelioDb);
            var measurements = testConverter.ConvertSession(headInfoOfSession).ToList();

            // Once the converter flags the session, no test data at all is produced, and this
            // instance keeps the flag for callers to read.
            if (testConverter.IsNotSupportedSession)
            {
                // If the session is a not supported type, all data except those of the measurements are not converted.
                // Therefor stop extracting the data.
                IsNotSupportedSession = true;
                yield break;
            }

            // Device information is read once per session and shared by every record built below;
            // the audiometry path copies it before changing anything, so the shared instance stays
            // unmodified.
            var deviceInformation = m_dratelioDb.GetDeviceInformationFromDratelioDb(headInfoOfSession);

            // Measurements without data are dropped. A measurement implementing both interfaces
            // yields two test records, one from each branch below.
            foreach (var measurement in measurements.Where(m => m.HasData()))
            {
                if (measurement is IImpedanceMeasurements impedanceMeasurements)
                {
                    // Each builder starts a new record stamped with the current time, not the
                    // session's creation time.
                    var builder = new TestDataBuilder<IImpedanceMeasurements>(t => t.GetName(), MessageLogger.Instance);
                    builder.CreateNewTestData(DateTime.Now);
                    builder.AddDeviceInformation(deviceInformation);

                    if (impedanceMeasurements.HasEtfIntact)
                    {
                        builder.AddETF1Items(impedanceMeasurements.Etf1s.ToArray());
                    }

                    if (impedanceMeasurements.HasEtfPerforated)
                    {
                        builder.AddETF2Items(impedanceMeasurements.Etf2s.ToArray());
                    }

                    if (impedanceMeasurements.HasReflexDecays)
                    {
                        builder.AddReflexDecayItems(impedanceMeasurements.ReflexDecays.ToArray());
                    }

                    // Reflex items are added only together with tympanometry; reflexes without a
                    // tympanogram are not carried over.
                    if (impedanceMeasurements.HasTympanometry)
                    {
                        builder.AddTympanogramItems(impedanceMeasurements.Tympanograms.ToArray());

                        if (impedanceMeasurements.HasTympReflexes)
                        {
                            builder.AddReflexItems(impedanceMeasurements.Reflexes.ToArray());
                        }
                    }

                    yield return builder.GetTestData();
                }

                if (measurement is IAudiometryMeasurements audiometryMeasurement)
                {
                    var builder = new TestDataBuilder<IAudiometryMeasurements>(t => t.GetName(), MessageLogger.Instance);
                    builder.CreateNewTestData(DateTime.Now);
                    builder.AddDeviceInformation(GetUpdatedDeviceInformation(deviceInformation, audiometryMeasurement));

                    // Any of the three tone audiometry kinds adds both the pure-tone averages and
                    // all tone audiometry items at once.
                    if (audiometryMeasurement.HasManualToneAudiometry || audiometryMeasurement.HasAutomaticToneAudiometry || audiometryMeasurement.HasSecondaryManualToneAudiometry)
                    {
                        builder.AddPureToneAverages(audiometryMeasurement.PureToneAverages);
                        builder.AddToneAudiometryItems(audiometryMeasurement.ToneAudiometries.ToArray());
                    }

                    if (audiometryMeasurement.HasSisiAudiometry)
                    {
                        builder.AddSisiAudiometryItems(audiometryMeasurement.SisiAudiometries.ToArray());
                    }

                    if (audiometryMeasurement.HasToneDecayAudiometry)
                    {
                        builder.AddToneDecayAudiometryItems(audiometryMeasurement.ToneDecayAudiometries.ToArray());
                    }

                    if (audiometryMeasurement.HasAblbAudiometry)
                    {
                        builder.AddAblbAudiometryItems(audiometryMeasurement.AblbAudiometries.ToArray());
                    }

                    if (audiometryMeasurement.HasLangenbeckAudiometry)
                    {
                        builder.AddLangenbeckAudiometryItems(audiometryMeasurement.LangenbeckAudiometries.ToArray());
                    }

                    if (audiometryMeasurement.HasSpeechAudiometry)
                    {
                        builder.AddSpeechAudiometryItems(audiometryMeasurement.SpeechAudiometries.ToArray());
                    }

                    yield return builder.GetTestData();
                }
            }
        }

        /// <summary>
        /// Returns the given instance unchanged when it already has a display name. Otherwise it
        /// returns a clone named "Unknown", with capability flags derived from what the audiometry
        /// actually contains.
        /// </summary>
        private DeviceInformation GetUpdatedDeviceInformation(DeviceInformation deviceInformation, IAudiometryMeasurements audiometryMeasurement)
        {
            if (!string.IsNullOrEmpty(deviceInformation.DisplayName))
            {
                return deviceInformation;
            }

            var updateDeviceInformation = deviceInformation.Clone();

            updateDeviceInformation.DisplayName = "Unknown";
            // Sub-measurement types, sound field or aided data switch on all four capabilities;
            // for example, an aided result with no bone conduction still sets bone conduction and
            // masking support to true.
            if (audiometryMeasurement.HasOtherSubMeasurementTypes() || audiometryMeasurement.HasSoundFieldMeasurements() || audiometryMeasurement.HasAidedMeasurements())
            {
                updateDeviceInformation.IsAudiometryBcAndMaskingSupported = true;
                updateDeviceInformation.IsSoundFieldSpeakerCalibrated = true;
                updateDeviceInformation.SupportsOtherSubMeasurementTypes = true;
                updateDeviceInformation.IsAudiometryAidedSupported = true;
            }
            else if (audiometryMeasurement.HasBoneConduction() || audiometryMeasurement.HasMasking())
            {
                updateDeviceInformation.IsAudiometryBcAndMaskingSupported = true;
                updateDeviceInformation.IsSoundFieldSpeakerCalibrated = false;
                updateDeviceInformation.SupportsOtherSubMeasurementTypes = false;
                updateDeviceInformation.IsAudiometryAidedSupported = false;
            }

            return updateDeviceInformation;
        }

        /// <summary>
        /// Gets the description of a session/measurement.
        /// </summary>
        /// <param name="headInfoOfMeasurement">The information of a session from the DRATELIO database.</param>
        /// <returns>The description.</returns>
        private string GetDescriptionOfSession(DataRow headInfoOfMeasurement)
        {
            if (headInfoOfMeasurement == null)
            {
                MessageLogger.Log(LogLevel.Warning, this, Resources.ResourceManager.GetString(ErrorCodeEnum.DB10.ToString()));
                return string.Empty;
            }

            // A value that is not a string, or a type other than the three listed, gives an empty
            // description.
            switch (headInfoOfMeasurement.GetValue(ColumnName.Typ) as string)
            {
                case "I": // Impedance
                {
                    var notesOfImpedanceMeasurement = headInfoOfMeasurement.GetValue(ColumnName.Bemerk).ToString();
                    // Only text longer than 10 characters yields a description, namely everything
                    // after the first 10; for example, a 15-character value returns its last 5
                    // characters, and exactly 10 characters return empty.
                    if (notesOfImpedanceMeasurement.Length > 10)
                    {
                        return notesOfImpedanceMeasurement.Substring(10);
                    }
                    break;
                }

                case "T": // Audiometry
                case "S":
                {
                    // Audiometry notes are not taken from the row but looked up separately by the
                    // session's id value.
                    return m_dratelioDb.GetNotes(headInfoOfMeasurement.GetValue(ColumnName.IdMessen).ToString());
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Converts data of the session.
        /// </summary>
        /// <param name="row">The current <see cref="DataRow"/>.</param>
        public void ConvertSessionData(DataRow row)
        {
            try
            {
                var sessionId = row.GetValue(ColumnName.IdMessen).ToString();
                MessageLogger.Log(LogLevel.Info, GetType(), "Try to convert session with ID " + sessionId);
                var measurementType = row.GetValue(ColumnName.Typ).ToString();

                // Compares the enum member names with the row's type text, so the match is exact
                // and case-sensitive.
                if (MeasurementType.T.ToString() == measurementType || MeasurementType.S.ToString() == measurementType)
                {
                    MeasurementCategory = MeasurementCategory.Audiometry;
                }
                else if (MeasurementType.I.ToString() == measurementType)
                {
                    MeasurementCategory = MeasurementCategory.Impedance;
                }
                else
                {
                    // An unsupported type is logged and flagged, but conversion still continues
                    // below, so Model may still be set.
                    MessageLogger.Log(LogLevel.Error, this, Resources.ResourceManager.GetString(ErrorCodeEnum.DB05.ToString()) + $"\n Measurement type {measurementType} is not supported.");
                    IsNotSupportedSession = true;
                }

                // If this line throws, Model keeps its previous value, which is null on a first
                // call.
                Model = GetConvertedSession(row);
            }
            catch (OutOfMemoryException)
            {
                // Out-of-memory, XAML parse errors wrapping a COM exception and database errors
                // propagate to the caller. Any other failure is treated as corrupt data.
                throw;
            }
            catch (XamlParseException e) when (e.InnerException is COMException)
            {
                throw;
            }
            catch (GeneralDatabaseException)
            {
                throw;
            }
            catch (Exception e)
            {
                // The counter rises by one per failed call, however many measurements in the
                // session were actually bad.
                NumberOfCorruptMeasurements++;
                MessageLogger.Log(LogLevel.Error, GetType(), "Session has corrupt measurement(s).", e);
            }
        }

        /// <summary>
        /// Releases resources.
        /// </summary>
        public void Release()
        {
            // The list is cleared before its reference is dropped, and the delegates and model are
            // released too, so later preview, report or conversion calls on this instance would
            // find them null.
            m_testDataList.Clear();
            m_testDataList = null;
            m_createNewSession = null;
            m_createPreview = null;
            m_generateReport = null;
            Model = null;
        }

        #endregion
    }
}
