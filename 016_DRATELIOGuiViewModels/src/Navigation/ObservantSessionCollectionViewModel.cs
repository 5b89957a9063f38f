/*
 * Keeps a session list in step with database events. The constructor subscribes to the database's
 * SessionCreated and SessionDeleted events, and each handler runs its work on the GUI dispatcher
 * because the collection is bound to the view. Release detaches both handlers before releasing the
 * base, which is required because the database's event holds a reference to this collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.DataManagement.Interface;
using DRATELIO.ViewModelsLib.Interface;
using SELDAVEX.Common.DatabaseInterface;

namespace DRATELIO.GuiViewModels.Navigation
{
    /// <summary>
    /// A session collection that follows the database: sessions that the database reports as
    /// created or deleted (e.g. by another program) are added to or removed from the collection.
    /// </summary>
    public class ObservantSessionCollectionViewModel : SessionCollectionViewModel
    {
        public ObservantSessionCollectionViewModel(IModuleDatabase database, IEnumerable<ISession> sessions, string backupFilePath, IPreviewGenerator<ITestData> previewGenerator)
            : base(database, sessions, backupFilePath, previewGenerator)
        {
            m_database.SessionCreated += OnSessionCreated;
            m_database.SessionDeleted += OnSessionDeleted;
        }

        private void OnSessionCreated(IGrouping<DateTime, ISession> sessions)
        {
            GuiDispatcher.Invoke((Action)delegate
            {
                // A group is added only when none of its sessions is already shown. If any id in
                // the group matches an existing view model, the whole group is skipped, so a group
                // reported twice appears only once.
                if (sessions.All(s => m_sessionViewModels.All(v => v.SessionId != s.Id)))
                {
                    AddSessionViewModel(new SessionViewModel(sessions, m_database));
                }
            });
        }

        private void OnSessionDeleted(int sessionId)
        {
            GuiDispatcher.Invoke((Action)delegate
            {
                // New sessions are excluded because an unsaved session keeps SessionId 0 and must
                // never be removed by a delete event.
                var sessionViewModel = m_sessionViewModels.FirstOrDefault(s => !s.IsNew && s.SessionId == sessionId);
                if (sessionViewModel != null)
                {
                    m_sessionViewModels.Remove(sessionViewModel);
                    // Release unchecks and clears the removed session's measurements, which
                    // returns their compare brushes.
                    sessionViewModel.Release();
                    OnPropertyChanged(nameof(SessionCount));
                }
            });
        }

        internal override void Release()
        {
            m_database.SessionCreated -= OnSessionCreated;
            m_database.SessionDeleted -= OnSessionDeleted;
            base.Release();
        }
    }
}
