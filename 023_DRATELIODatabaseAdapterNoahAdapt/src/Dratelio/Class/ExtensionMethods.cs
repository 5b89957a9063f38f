/*
 * Translates between the adapter's tests and sessions and Noah actions. For reading,
 * GetNoahXActions flattens the actions of the current client's sessions, and GetSessionList groups
 * them by ActionGroup timestamp into NOAHSession objects that AddTests fills with tests. For
 * writing, ToDataTypes picks Noah data types from a test's decoded measurements, ToNoahAction
 * builds an unsaved action per type, WithPublicData attaches converted measurement bytes, and Save
 * validates an action before adding it to the current session. The DataType code is the shared
 * key, which ToEarSideId and ToModuleId map to an ear side and a module.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using SELDAVEX.Common.DatabaseInterface;
using DRATELIO.Common.Logging.Enums;
using DRATELIO.Common.Logging.Extensions;
using DRATELIO.Common.Logging.Interface;
using DRATELIO.Common.TestData.Class;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.NoahX_Interfaces;
using DRATELIO.Database.Adapter.NoahAdapter.Dratelio.SessionGenerators;
using DRATELIO.Database.Xml.Noah.Enums;
using DRATELIO.Database.Xml.Noah.Measurements;
using DRATELIO.SybeNo.Class;
using DRATELIO.NoahSerialization.Converter;

namespace DRATELIO.Database.Adapter.NoahAdapter.Dratelio.Class
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using DataType = DRATELIO.Database.Xml.Noah.Enums.DataType;

    using DRATELIO.Database.Xml.Noah.Enums;

    public static class ExtensionMethods
    {
        /// <summary>
        /// Maps a Noah data type code to the ear it covers, and the L256NP types count as both
        /// ears. Any other code, Filter included, throws NotSupportedException, so callers must
        /// handle Filter actions before calling this, as AddTests does.
        /// </summary>
        public static EarSideId ToEarSideId(this INoahXDataType noahDataType)
        {
            switch ((DataType)noahDataType.Code)
            {
                case DataType.L256NP_DPOAE:
                case DataType.L256NP_TEOAE:
                    return EarSideId.Both;
                case DataType.OAE_2K_DPOAE_LEFT:
                case DataType.OAE_2K_TEOAE_LEFT:
                case DataType.OAE_4K_DPOAE_LEFT:
                    return EarSideId.Left;
                case DataType.OAE_2K_DPOAE_RIGHT:
                case DataType.OAE_2K_TEOAE_RIGHT:
                case DataType.OAE_4K_DPOAE_RIGHT:
                    return EarSideId.Right;
                default:
                    throw new NotSupportedException($"Noah data type '{(DataType)noahDataType.Code}' is not supported.");
            }
        }

        /// <summary>
        /// Maps a data type code to the module that owns it. GetSessionList calls this on every
        /// action of a group to decide whether the group belongs to a module, so a code not listed
        /// here throws while that sequence is enumerated.
        /// </summary>
        public static ModuleId ToModuleId(this INoahXDataType noahDataType)
        {
            switch ((DataType)noahDataType.Code)
            {
                case DataType.OAE_4K_DPOAE_LEFT:
                case DataType.OAE_4K_DPOAE_RIGHT:
                    return ModuleId.Tymp;
                case DataType.L256NP_DPOAE:
                case DataType.L256NP_TEOAE:
                    return ModuleId.Audio;
                case DataType.OAE_2K_DPOAE_LEFT:
                case DataType.OAE_2K_DPOAE_RIGHT:
                    return ModuleId.OAE;
                case DataType.OAE_2K_TEOAE_LEFT:
                case DataType.OAE_2K_TEOAE_RIGHT:
                    return ModuleId.AOR;
                case DataType.Filter:
                    // Filter returns -1 cast to ModuleId rather than throwing, so GetSessionList
                    // can scan groups that contain the filter action.
                    return (ModuleId)(-1);
                default:
                    throw new NotSupportedException($"Noah data type '{(DataType)noahDataType.Code}' is not supported.");
            }
        }

        public static void AddFilter(this INoahXModuleInterface moduleServer, DataType dataType, short defaultFormat, short defaultFormatExt)
        {
            // Every step is null-conditional, so with no client, sessions, filter or data type
            // list the call does nothing, and CreateDataType is not even evaluated.
            moduleServer?.CurrentClient?.Sessions?.Filter?.DataTypes?.Add(moduleServer?.CreateDataType((short)dataType, defaultFormat, defaultFormatExt));
        }

        /// <summary>
        /// Reverses ToModuleId for the four listed modules, yielding each module's pair of data
        /// types. Any other module id yields an empty sequence.
        /// </summary>
        public static IEnumerable<DataType> ToDataTypes(this ModuleId moduleId)
        {
            switch (moduleId)
            {
                case ModuleId.Tymp:
                    yield return DataType.OAE_4K_DPOAE_LEFT;
                    yield return DataType.OAE_4K_DPOAE_RIGHT;
                    break;
                case ModuleId.Audio:
                    yield return DataType.L256NP_TEOAE;
                    yield return DataType.L256NP_DPOAE;
                    break;
                case ModuleId.OAE:
                    yield return DataType.OAE_2K_DPOAE_LEFT;
                    yield return DataType.OAE_2K_DPOAE_RIGHT;
                    break;
                case ModuleId.AOR:
                    yield return DataType.OAE_2K_TEOAE_LEFT;
                    yield return DataType.OAE_2K_TEOAE_RIGHT;
                    break;
            }
        }

        internal static IEnumerable<INoahXAction> GetNoahXActions(this INoahXModuleInterface moduleServer)
        {
            // No client or no sessions gives an empty sequence, and null session entries are
            // skipped below.
            if (moduleServer?.CurrentClient?.Sessions == null)
            {
                yield break;
            }

            foreach (var noahXAction in moduleServer.CurrentClient.Sessions.Where(s => s != null).SelectMany(s => s.Actions))
            {
                yield return noahXAction;
            }
        }

        internal static IEnumerable<ISession> GetSessionList(this INoahXModuleInterface moduleServer, ModuleId moduleId)
        {
            if (moduleServer?.CurrentClient == null)
            {
                yield break;
            }

            // Actions sharing the same ActionGroup timestamp form one session, and that timestamp
            // is both the session key and its CreateDate.
            var actionGroups = moduleServer.GetNoahXActions()?.GroupBy(x => x.ActionGroup);
            if (actionGroups == null)
            {
                yield break;
            }

            foreach (var actionGroup in actionGroups)
            {
                // A group qualifies if any one of its actions maps to the requested module, so a
                // group holding actions of several modules is returned for each of them.
                if (actionGroup.Any(a => a.DataType.ToModuleId() == moduleId))
                {
                    // The session name is the group timestamp formatted with the invariant
                    // culture, and UpdateDate is the newest LastModifiedDate in the group.
                    var session = new Database.Adapter.NoahAdapter.SELDAVEX.IDatabase_Implementation.NOAHSession(moduleServer, actionGroup.Key.ToString(CultureInfo.InvariantCulture), moduleId)
                    {
                        CreateDate = actionGroup.Key,
                        UpdateDate = actionGroup.Max(a => a.LastModifiedDate)
                    };

                    session.AddTests(actionGroup);
                    yield return session;
                }
            }
        }

        /// <summary>
        /// Turns each action of a group into session content. The Filter action supplies the
        /// session description, and every other action with byte[] PrivateData becomes an ITest
        /// named by the action description and carrying its ear side. Session.Id is overwritten by
        /// each processed action, so it ends as the ID of the last filter or data action in group
        /// order.
        /// </summary>
        private static void AddTests(this Database.Adapter.NoahAdapter.SELDAVEX.IDatabase_Implementation.NOAHSession session, IEnumerable<INoahXAction> actions)
        {
            foreach (var action in actions)
            {
                string description = null;
                if (action?.PrivateData is byte[] publicData)
                {
                    // The UTF-8 text is used only in the Filter case below; test actions keep
                    // their raw bytes.
                    description = Encoding.UTF8.GetString(publicData);
                }

                // Filter is checked first because ToEarSideId throws for it.
                if ((int?)action?.DataType.Code == (int)DataType.Filter)
                {
                    session.Description = description;
                    session.Id = action.ID;
                    continue;
                }

                if (!(action.PrivateData is byte[] data))
                {
                    continue;
                }
                ITest test = session.GetInstance<ITest>();
                test.Name = action.Description;
                test.Data = data;
                test.EarSideId = (int)action.DataType.ToEarSideId();
                session.Id = action.ID;
            }
        }

        /// <summary>
        /// Group timestamps are compared with DateTime equality, so they must match to the tick. A
        /// null module server gives false.
        /// </summary>
        internal static bool ActionGroupExist(this INoahXModuleInterface moduleServer, DateTime groupDateTime)
        {
            return moduleServer?.GetNoahXActions()?.Where(a => a != null && a.ActionGroup == groupDateTime).Any() == true;
        }

        internal static bool NoahXActionExist(this INoahXModuleInterface moduleServer, DateTime groupDateTime, DataType dataType)
        {
            return moduleServer?.GetNoahXActions()?.Where(a => a != null && a.ActionGroup == groupDateTime).Any(a => (int?) a.DataType?.Code == (int) dataType) == true;
        }

        /// <summary>
        /// Returns the first action in the group with the given code, or null when there is none or
        /// the module server is null.
        /// </summary>
        internal static INoahXAction GetNoahXAction(this INoahXModuleInterface moduleServer, DateTime groupDateTime, DataType dataType)
        {
            return moduleServer?.GetNoahXActions()?.Where(a => a != null && a.ActionGroup == groupDateTime)
                .FirstOrDefault(a => (int?) a.DataType?.Code == (int) dataType);
        }

        /// <summary>
        /// Validation runs before the action is added. If ValidateData throws, the exception is
        /// logged, with the public data decoded as UTF-8 when present, and the action is not added.
        /// </summary>
        internal static void Save(this INoahXModuleInterface moduleServer, INoahXAction action)
        {
            MessageLogger.Log(LogLevel.Info, typeof(ExtensionMethods), "Start method SaveActionSafe");
            try
            {
                action?.ValidateData();
            }
            catch (Exception exception)
            {
                if (action?.PublicData != null)
                {
                    var data = Encoding.UTF8.GetString((byte[])action.PublicData);
                    MessageLogger.Log(LogLevel.Error, typeof(ExtensionMethods), exception + "\n PublicData:" + data);
                }
                else
                {
                    MessageLogger.Log(LogLevel.Error, typeof(ExtensionMethods), exception.ToString());
                }
                return;
            }
            if (moduleServer == null)
                return;

            // Nothing is added when there is no current session or its action list is null.
            moduleServer.CurrentSession?.Actions?.Add(action);
        }

        /// <summary>
        /// Chooses the Noah data types a test is saved under from its decoded measurements,
        /// checking in order: impedance by ear side, then audiometry, then OAE. For example, a
        /// DPOAE test with ear side Right yields only OAE_2K_DPOAE_RIGHT, while ear side Both
        /// yields the left and right pair. Undecodable data, or OAE data with no matching ear side,
        /// yields nothing.
        /// </summary>
        public static IEnumerable<DataType> ToDataTypes(this ITest test)
        {
            var testData = TestDataFactory.GetFromBytes(test?.Data, MessageLogger.Instance);
            if (testData != null)
            {
                // Impedance data with an ear side other than Both, Right or Left falls through to
                // the audiometry and OAE checks.
                if (testData.HasData<IImpedanceMeasurements>() && test?.EarSideId == (int)EarSide.Both)
                {
                    yield return DataType.OAE_4K_DPOAE_LEFT;
                    yield return DataType.OAE_4K_DPOAE_RIGHT;
                }
                else if (testData.HasData<IImpedanceMeasurements>() && test?.EarSideId == (int)EarSide.Right)
                {
                    yield return DataType.OAE_4K_DPOAE_RIGHT;
                }
                else if (testData.HasData<IImpedanceMeasurements>() && test?.EarSideId == (int)EarSide.Left)
                {
                    yield return DataType.OAE_4K_DPOAE_LEFT;
                }
                else if (testData.HasData<IAudiometryMeasurements>())
                {
                    yield return DataType.L256NP_DPOAE;
                }
                else
                {
                    var oaeMeasurements = testData.Get<IOaeMeasurements>();
                    if (oaeMeasurements != null)
                    {
                        if (oaeMeasurements.HasDpOae && oaeMeasurements.HasTeOae)
                        {
                            // Because the method is an iterator, this exception surfaces only when
                            // the sequence is enumerated.
                            throw new NotSupportedException("Mixing DPOAE and TEOAE in a single test is not supported.");
                        }
                        
                        if (test?.EarSideId == (int) EarSide.Both)
                        {
                            yield return oaeMeasurements.HasDpOae ? DataType.OAE_2K_DPOAE_LEFT : DataType.OAE_2K_TEOAE_LEFT;
                            yield return oaeMeasurements.HasDpOae ? DataType.OAE_2K_DPOAE_RIGHT : DataType.OAE_2K_TEOAE_RIGHT;
                        }
                        else if (test?.EarSideId == (int) EarSide.Right)
                            yield return oaeMeasurements.HasDpOae ? DataType.OAE_2K_DPOAE_RIGHT : DataType.OAE_2K_TEOAE_RIGHT;
                        else if (test?.EarSideId == (int) EarSide.Left)
                        {
                            yield return oaeMeasurements.HasDpOae ? DataType.OAE_2K_DPOAE_LEFT : DataType.OAE_2K_TEOAE_LEFT;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds but does not store a new action from the server. Code, format and extended format
        /// come from the arguments, the description from the test name, and the group from groupId,
        /// and PrivateData holds the raw test bytes. Save is what adds it to a session. A null test
        /// or server is logged and yields null.
        /// </summary>
        internal static INoahXAction ToNoahAction(this ITest test, INoahXModuleInterface moduleServer, DateTime groupId, DataType dataType, short defaultFormat, short defaultFormatExt)
        {
            if(test == null || moduleServer == null)
            {
                MessageLogger.Log(LogLevel.Error, typeof(ExtensionMethods), "Test or module server may not be null!");
                return null;
            }

            var newAction = moduleServer.CreateAction();
            string newActionString = newAction.IsValid ? newAction.ToString() : "SaveActionSafe: no newAction.IsValid";
            MessageLogger.Log(LogLevel.Info, typeof(SessionGenerator), $"Start method SaveActionSafe with newAction:'{newActionString}'");
            newAction.DataType.Code = (short)dataType;
            newAction.Description = test.Name;
            newAction.DataType.Format = defaultFormat;
            newAction.DataType.FormatExt = defaultFormatExt;
            newAction.ActionGroup = groupId;
            newAction.PrivateData = test.Data;
            
            return newAction;
        }

        /// <summary>
        /// Sets the public data on the same instance and returns it, so the call can be chained
        /// after ToNoahAction.
        /// </summary>
        public static INoahXAction WithPublicData(this INoahXAction noahAction, byte[] publicData)
        {
            noahAction.PublicData = publicData;
            return noahAction;
        }

        /// <summary>
        /// Only impedance measurements are converted to Noah public data. Any other test, or data
        /// that does not decode, yields an empty array.
        /// </summary>
        internal static byte[] CreatePublicMeasurementData(this ITest test)
        {
            var testData = TestDataFactory.GetFromBytes(test.Data, MessageLogger.Instance);
            if (testData != null)
            {
                if (testData.HasData<IImpedanceMeasurements>())
                {
                    var converter = new DratelioToNoahConverter<AcousticImpedanceCompleteMeasurement>();
                    return converter.Convert(testData.Get<IImpedanceMeasurements>()).ToByteArray();
                }
            }

            return new byte[] { };
        }

        /// <summary>
        /// Collects the audiometry measurements of all tests, merges them into one and converts the
        /// result to Noah public data. Without audiometry data it returns an empty array.
        /// </summary>
        internal static byte[] CreateCombinedPublicMeasurementData(this IEnumerable<ITest> tests)
        {
            var objectList = tests.GetMeasurements().ToList();
            if (objectList.Any())
            {
                var measurements = objectList.Merge();
                if (measurements.HasData<IAudiometryMeasurements>())
                {
                    var converter = new DratelioToNoahConverter<HIMSAAudiometricStandard>();
                    return converter.Convert(measurements).ToByteArray();
                }
            }

            return new byte[] { };
        }

        /// <summary>
        /// Merges every other element into the first one in place and returns that first object,
        /// skipping elements equal to it. The list must not be empty, which
        /// CreateCombinedPublicMeasurementData ensures with Any().
        /// </summary>
        internal static IMeasurements Merge(this IList<IMeasurements> measurementList)
        {
            var firstMeasurements = measurementList.First();
            measurementList.Where(p => !p.Equals(firstMeasurements)).ForEach(m => firstMeasurements.Merge(m));

            return firstMeasurements;
        }

        /// <summary>
        /// Lazily yields the audiometry part of each test whose data decodes and skips all other
        /// tests.
        /// </summary>
        public static IEnumerable<IMeasurements> GetMeasurements(this IEnumerable<ITest> tests)
        {
            foreach (var test in tests)
            {
                var testData = TestDataFactory.GetFromBytes(test.Data, MessageLogger.Instance);
                if (testData != null)
                {
                    if (testData.HasData<IAudiometryMeasurements>())
                    {
                        yield return testData.Get<IAudiometryMeasurements>();
                    }
                }
            }
        }
    }
}
