/*
 * Writes a session's free-text note and its tests into Noah as actions under one action group. It
 * also builds a module's session list after resetting the client's session filter to that module's
 * data types. Save is the entry point. It always writes or refreshes the note action. Only for a
 * group that did not exist yet does it parse every test: tests with audiometry measurements go
 * through SaveAudiometryActions as one combined batch, and the rest go through SaveTest, which
 * splits them by ear. Loading and updating existing sessions are not supported and throw.
 */
using SELDAVEX.Common;
using SELDAVEX.Common.DatabaseInterface;
using DRATELIO.Database.Adapter.NoahAdapter.Class;
using DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.NoahX_Interfaces;
using DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.Noah_Interfaces;
using DRATELIO.Database.Adapter.NoahAdapter.Dratelio.Class;
using DRATELIO.Database.Xml.Noah.Class;
using DRATELIO.Database.Xml.Noah.Enums;
using DRATELIO.Common.TestData.Class;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.DataManagement.Class;
using DRATELIO.SybeNo.Class;
using DRATELIO.TranslationLib;
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;

namespace DRATELIO.Database.Adapter.NoahAdapter.Dratelio.SessionGenerators
{
    internal class SessionGenerator : ISessionsGenerator
    {
        #region Fields

        private readonly INoahXModuleInterface m_moduleServer;

        /// <summary>
        /// Module whose data types decide which session filters ResetFilters installs.
        /// </summary>
        private readonly ModuleId m_moduleId;

        /// <summary>
        /// Format code stamped on test actions and used when filtering their data types; the note
        /// action and its filter use DefaultFormatExt (0) for both format and extension instead.
        /// </summary>
        internal const short DefaultFormat = 500;
        internal const short DefaultFormatExt = 0;

        #endregion Fields

        #region Ctor

        public SessionGenerator(INoahXModuleInterface moduleServer, ModuleId moduleId)
        {
            m_moduleServer = moduleServer;
            m_moduleId = moduleId;
        }

        #endregion Ctor

        #region Method

        /// <summary>
        /// Reuses the group's SavedGraphics action if one exists, otherwise creates one, and
        /// returns without writing if neither yields an action. The comment is stored as RTF public
        /// data and as raw UTF-8 private data. The action is hidden when the text is null, empty or
        /// renders to an empty document. Only a new action gets its type, localized description,
        /// format 0/0 and group, and is added to the current session; an existing one keeps those.
        /// </summary>
        internal void SaveSessionNotes(DateTime groupId, string sessionComment)
        {
            var isNew = false;

            INoahXAction noAction;
            const DataType dataType = DataType.SavedGraphics;

            if (m_moduleServer.NoahXActionExist(groupId, dataType))
            {
                noAction = m_moduleServer?.GetNoahXAction(groupId, dataType);
            }
            else
            {
                isNew = true;
                noAction = m_moduleServer?.CreateAction();
            }

            if (noAction == null)
            {
                return;
            }

            var document = DocumentExtensions.ToFlowDocument(sessionComment);
            noAction.Hidden = string.IsNullOrEmpty(sessionComment) || document.IsEmpty();
            noAction.PublicData = document.ToRtfBytes();
            // A null comment leaves the earlier private bytes of a reused action untouched.
            if (sessionComment != null)
            {
                noAction.PrivateData = Encoding.UTF8.GetBytes(sessionComment);
            }

            if (isNew)
            {
                noAction.DataType.Code = (int)DataType.SavedGraphics;
                noAction.Description = LanguageReader.Instance.GetString(StringIDEnum.Session_Note, false);
                noAction.DataType.Format = DefaultFormatExt;
                noAction.DataType.FormatExt = DefaultFormatExt;
                noAction.ActionGroup = groupId;
                m_moduleServer?.CurrentSession?.Actions?.Add(noAction);
            }
        }

        /// <summary>
        /// Filters are reset first so the list holds only sessions with this module's data types
        /// plus note actions.
        /// </summary>
        public List<ISession> CreateSessionList()
        {
            ResetFilters();
            return m_moduleServer?.GetSessionList(m_moduleId).ToList();
        }

        private void ResetFilters()
        {
            m_moduleServer?.CurrentClient?.Sessions?.Filter?.Reset();
            foreach (var dataType in m_moduleId.ToDataTypes())
            {
                m_moduleServer?.AddFilter(dataType, DefaultFormat, DefaultFormatExt);
            }
            // Note actions are saved with format 0/0, so this filter matches them rather than the
            // format 500 used above.
            m_moduleServer?.AddFilter(DataType.SavedGraphics, DefaultFormatExt, DefaultFormatExt);
        }

        #region SessionGenerat

        /// <summary>
        /// Reading sessions back through this generator is not supported; Update below likewise
        /// throws.
        /// </summary>
        public bool Load(INoahXAction objA, INoahXAction objB, ISession destination)
        {
            throw new NotSupportedException();
        }

        public void Save(ISession session, DateTime groupId)
        {
            if (session == null)
            {
                return;
            }
            // Read before the note is written; when the group already exists, only its note is
            // refreshed and no test actions are saved again.
            var actionGroupExist = m_moduleServer.ActionGroupExist(groupId);

            SaveSessionNotes(groupId, session.Description);
            if (actionGroupExist)
            {
                return;
            }
            // Despite the name this holds every test with its parsed data; it is partitioned below
            // into tests carrying audiometry measurements and all others.
            var audiometryTests = GetTestsWithData(session).ToList();
            var otherTests = audiometryTests.Where(p => !p.Item2.HasData<IAudiometryMeasurements>());
            SaveAudiometryActions(audiometryTests.Where(p => p.Item2.HasData<IAudiometryMeasurements>()).Select(p => p.Item1).ToList(), groupId);
            otherTests.ForEach(p => SaveTest(p.Item1, groupId));
        }

        /// <summary>
        /// Tests are taken in reverse order, and a null test passes null bytes to the factory.
        /// </summary>
        private IEnumerable<(ITest, ITestData)> GetTestsWithData(ISession session)
            => session.Tests.Reverse().Select(test => (test, TestDataFactory.GetFromBytes(test?.Data, MessageLogger.Instance)));

        /// <summary>
        /// Every test but the last becomes a MeasurementGraphics action; the last becomes the Data
        /// action and carries public data combined from all tests. With three tests, the first two
        /// are saved as graphics and the third as Data holding the combined bytes. A null or empty
        /// list saves nothing.
        /// </summary>
        private void SaveAudiometryActions(IList<ITest> audiometryTests, DateTime groupId)
        {
            if (audiometryTests != null && audiometryTests.Any())
            {
                var bytes = audiometryTests.CreateCombinedPublicMeasurementData();

                for (var i = 0; i < audiometryTests.Count(); i++)
                {
                    var test = audiometryTests.ElementAtOrDefault(i);
                    var action = audiometryTests.Count() - 1 == i ?
                        test.ToNoahAction(m_moduleServer, groupId, DataType.Data, DefaultFormat, DefaultFormatExt).WithPublicData(bytes) :
                        test.ToNoahAction(m_moduleServer, groupId, DataType.MeasurementGraphics, DefaultFormat, DefaultFormatExt);

                    m_moduleServer.Save(action);
                }
            }
        }

        /// <summary>
        /// Parses the test once and splits it into a right half (Item1) and a left half (Item2).
        /// For each data type of the test, the S, M and SA types receive the left half and ear, N,
        /// AppN and SB receive the right, and any other type keeps the current data. Each pass
        /// saves one action whose public data is built from the data just set. Because test.Data
        /// and EarSideId are overwritten, the test ends up holding the side of the last type
        /// handled.
        /// </summary>
        public void SaveTest(ITest test, DateTime groupId)
        {
            var tests = TestDataFactory.GetFromBytes(test.Data, MessageLogger.Instance).SplitRightLeft();
            foreach (var dataType in test.ToDataTypes())
            {
                switch (dataType)
                {
                    case DataType.GraphicsS:
                        test.Data = tests.Item2.ToBytes();
                        test.EarSideId = (int)EarSide.Left;
                        break;

                    case DataType.GraphicsN:
                        test.Data = tests.Item1.ToBytes();
                        test.EarSideId = (int)EarSide.Right;
                        break;

                    case DataType.AppM:
                        test.Data = tests.Item2.ToBytes();
                        test.EarSideId = (int)EarSide.Left;
                        break;

                    case DataType.AppN:
                        test.Data = tests.Item1.ToBytes();
                        test.EarSideId = (int)EarSide.Right;
                        break;

                    case DataType.AppSA:
                        test.Data = tests.Item2.ToBytes();
                        test.EarSideId = (int)EarSide.Left;
                        break;

                    case DataType.AppSB:
                        test.Data = tests.Item1.ToBytes();
                        test.EarSideId = (int)EarSide.Right;
                        break;
                }
                m_moduleServer.Save(test.ToNoahAction(m_moduleServer, groupId, dataType, DefaultFormat, DefaultFormatExt).WithPublicData(test.CreatePublicMeasurementData()));
            }
        }

        public void Update(INoahXAction objA, INoahXAction objB, ISession source)
        {
            throw new NotSupportedException();
        }

        #endregion SessionGenerat

        #endregion Method
    }
}
