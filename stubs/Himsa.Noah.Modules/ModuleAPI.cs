// Stand-in for the host's module API (Himsa.Noah.Modules.ModuleAPI): a module connects with its
// module id (manufacturer id in the high 16 bits, the manufacturer's module number in the low 16
// bits) and then reads the host's current patient, user and session from NoahHost. Only a module
// registered with the host can connect; the API answers only while connected.
using System;
using System.Diagnostics;

namespace Himsa.Noah.Modules
{
    public interface ICallbackHandler
    {
        bool CanSwitchPatient();

        bool AcceptToDisconnect();
    }

    public enum NotificationType
    {
        RequestProgramExit,
        NOAHPatientChanged,
        NOAHSessionChanged,
        NOAHPatientNOAHSessionChanged
    }

    public class NotifyEventArgs : EventArgs
    {
        public NotifyEventArgs(NotificationType notification)
        {
            Notification = notification;
        }

        public NotificationType Notification { get; }
    }

    public class EventPublisher
    {
        public event EventHandler Notify;
    }

    public class LaunchInfo
    {
        public object IMCClient { get; set; }

        public int? ModuleId { get; set; }

        public Action Action { get; set; }
    }

    public class NoahProperties
    {
        public bool? ModulesCanSetPatient { get; set; }

        public int? MaxBigBlobSize { get; set; }

        public int? MaxSmallBlobSize { get; set; }

        public FileVersionInfo ServerVersion { get; set; }

        public FileVersionInfo ClientVersion { get; set; }
    }

    public class ModuleAPI : IDisposable
    {
        private int? m_moduleId;
        private Session m_session;

        public EventPublisher EventPublisher { get; } = new EventPublisher();

        public Patient CurrentPatient => Connected(() => NoahHost.CurrentPatient);

        public User CurrentUser => Connected(() => NoahHost.CurrentUser);

        /// <summary>The host session that this connection adds its actions to; it is opened on first use.</summary>
        public Session CurrentSession => Connected(() =>
        {
            if (m_session == null && NoahHost.CurrentPatient != null)
            {
                m_session = new Session(m_moduleId.Value);
                NoahHost.CurrentPatient.Sessions.Add(m_session);
            }
            return m_session;
        });

        public static NoahProperties GetNoahProperties() => new NoahProperties
        {
            ModulesCanSetPatient = NoahHost.ModulesCanSetPatient,
            MaxBigBlobSize = NoahHost.MaxBigBlobSize,
            MaxSmallBlobSize = NoahHost.MaxSmallBlobSize,
            ClientVersion = FileVersionInfo.GetVersionInfo(typeof(ModuleAPI).Assembly.Location)
        };

        public void Connect(int moduleId, ICallbackHandler callbackHandler)
        {
            if (!NoahHost.IsRegistered((moduleId >> 16) & 0xFFFF, moduleId & 0xFFFF))
            {
                throw new InvalidOperationException($"Module {moduleId} is not registered with the host.");
            }

            m_moduleId = moduleId;
        }

        public void Disconnect()
        {
            m_moduleId = null;
            m_session = null;
        }

        public void Dispose() => Disconnect();

        public LaunchInfo GetLaunchInfo() => Connected(() => new LaunchInfo { ModuleId = m_moduleId, Action = NoahHost.LaunchAction });

        /// <summary>
        /// The host has no patient browser to show; it keeps its current patient and reports whether one
        /// is selected, when modules may set patients at all.
        /// </summary>
        public bool SetPatientByInfo(int[] info, out int patientId)
        {
            patientId = NoahHost.CurrentPatient?.Id ?? 0;
            return Connected(() => NoahHost.ModulesCanSetPatient == true && NoahHost.CurrentPatient != null);
        }

        private T Connected<T>(Func<T> read)
        {
            if (m_moduleId == null)
            {
                throw new InvalidOperationException("The module is not connected to the host.");
            }

            return read();
        }
    }
}
