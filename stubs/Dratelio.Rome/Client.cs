// Stand-in for the touchTymp connector client (Dratelio.Rome.Client), a simulated device. A
// simulated unit (SimulatedRomeUnit) keeps the device information, settings and the sessions stored
// in memory; a test or example registers it under its serial number, and a client connects to it by
// that serial. Requests raise the matching event with the unit's state; a session the unit stores is
// pushed to every connected client, as the device sends each finished session.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dratelio.Rome
{
    public class SimulatedRomeUnit
    {
        private static readonly Dictionary<string, SimulatedRomeUnit> m_units = new Dictionary<string, SimulatedRomeUnit>();
        private readonly List<Client> m_clients = new List<Client>();

        public SimulatedRomeUnit(string serialNumber)
        {
            Information = new DeviceInformationModel { SerialNumber = serialNumber };
        }

        public DeviceInformationModel Information { get; set; }
        public Settings Settings { get; set; } = new Settings();
        public List<DBSession> Sessions { get; } = new List<DBSession>();

        public static void Register(SimulatedRomeUnit unit)
        {
            lock (m_units)
            {
                m_units[unit.Information.SerialNumber] = unit;
            }
        }

        public static void Remove(string serialNumber)
        {
            lock (m_units)
            {
                m_units.Remove(serialNumber);
            }
        }

        internal static SimulatedRomeUnit Find(string serialNumber)
        {
            lock (m_units)
            {
                return serialNumber != null && m_units.TryGetValue(serialNumber, out var unit) ? unit : null;
            }
        }

        public void StoreSession(DBSession session)
        {
            Sessions.Add(session);
            Clients.ForEach(c => c.RaiseSession(session));
        }

        public void ChangeSettings(Settings settings)
        {
            Settings = settings;
            Clients.ForEach(c => c.RaiseSettings());
        }

        internal void Attach(Client client)
        {
            lock (m_clients)
            {
                m_clients.Add(client);
            }
        }

        internal void Detach(Client client)
        {
            lock (m_clients)
            {
                m_clients.Remove(client);
            }
        }

        private List<Client> Clients
        {
            get
            {
                lock (m_clients)
                {
                    return m_clients.ToList();
                }
            }
        }
    }

    public class Client : IDisposable
    {
        private SimulatedRomeUnit m_unit;

        public event Action<DeviceInformationModel> DeviceInformationChanged;
        public event Action<Settings> SettingsChanged;
        public event Action<DBSession> SessionChanged;

        /// <summary>Connects to the unit with this serial number; false when none answers.</summary>
        public bool Connect(string serialNumber)
        {
            m_unit?.Detach(this);
            m_unit = SimulatedRomeUnit.Find(serialNumber);
            m_unit?.Attach(this);
            return m_unit != null;
        }

        public void RequestDeviceInformation() => DeviceInformationChanged?.Invoke(Unit.Information);

        public void RequestSettings() => RaiseSettings();

        internal void RaiseSettings() => SettingsChanged?.Invoke(Unit.Settings);

        internal void RaiseSession(DBSession session) => SessionChanged?.Invoke(session);

        private SimulatedRomeUnit Unit => m_unit ?? throw new InvalidOperationException("The client is not connected.");

        public void Dispose()
        {
            m_unit?.Detach(this);
            m_unit = null;
        }
    }
}
