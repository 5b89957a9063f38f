// Stand-in for the MA 42 connector client (Dratelio.ParisConnector.Client), a simulated device.
// A simulated unit (SimulatedParisUnit) keeps the product, device information, settings, current
// screen, session and result models in memory; a test or example registers it under its serial
// number, and a client connects to it by that serial. Each request raises the matching event with
// the unit's current state, and the unit's changes reach every connected client as events, as the
// real device pushes them.
using System;
using System.Collections.Generic;
using System.Linq;
using Dratelio.Paris;
using Dratelio.Paris.InterfaceTypes;

namespace Dratelio.ParisConnector
{
    public class SimulatedParisUnit
    {
        private static readonly Dictionary<string, SimulatedParisUnit> m_units = new Dictionary<string, SimulatedParisUnit>();
        private readonly List<Client> m_clients = new List<Client>();

        public SimulatedParisUnit(string serialNumber)
        {
            DeviceInformationModel = new DeviceInformationModel { DeviceSerialNumber = serialNumber };
        }

        /// <summary>A new product has every feature, PC connection included, unlicensed.</summary>
        public IProduct Product { get; set; } = new Product();
        public DeviceInformationModel DeviceInformationModel { get; set; }
        public ISettings Settings { get; set; }
        public Screen Screen { get; private set; }
        public Session Session { get; private set; } = new Session();
        public PureToneAverageModel PureToneAverageModel { get; private set; } = new PureToneAverageModel();
        public FreiburgerSrtModel FreiburgerSrtModel { get; private set; } = new FreiburgerSrtModel();

        public static void Register(SimulatedParisUnit unit)
        {
            lock (m_units)
            {
                m_units[unit.DeviceInformationModel.DeviceSerialNumber] = unit;
            }
        }

        public static void Remove(string serialNumber)
        {
            lock (m_units)
            {
                m_units.Remove(serialNumber);
            }
        }

        internal static SimulatedParisUnit Find(string serialNumber)
        {
            lock (m_units)
            {
                return serialNumber != null && m_units.TryGetValue(serialNumber, out var unit) ? unit : null;
            }
        }

        public void ShowScreen(Screen screen)
        {
            Screen = screen;
            Notify(c => c.RaiseScreenModel());
        }

        public void StoreSession(Session session)
        {
            Session = session;
            Notify(c => c.RaiseSession());
        }

        public void ClearSession()
        {
            Session = new Session();
            Notify(c => c.RaiseSessionCleared());
        }

        public void ChangeSettings(ISettings settings)
        {
            Settings = settings;
            Notify(c => c.RaiseSettings());
        }

        public void StorePureToneAverages(PureToneAverageModel model)
        {
            PureToneAverageModel = model;
            Notify(c => c.RaisePureToneAverageModel());
        }

        public void StoreFreiburgerSrts(FreiburgerSrtModel model)
        {
            FreiburgerSrtModel = model;
            Notify(c => c.RaiseFreiburgerSrtModel());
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

        private void Notify(Action<Client> action)
        {
            List<Client> clients;
            lock (m_clients)
            {
                clients = m_clients.ToList();
            }
            clients.ForEach(action);
        }
    }

    public class Client : IDisposable
    {
        private SimulatedParisUnit m_unit;

        public event Action<IProduct> ProductChanged;
        public event Action<DeviceInformationModel> DeviceInformationModelChanged;
        public event Action<ISettings> SettingsChanged;
        public event Action<Session> SessionChanged;
        public event Action<EventArgs> SessionCleared;
        public event Action<ScreenModel> ScreenModelChanged;
        public event Action<PureToneAverageModel> PureToneAverageModelChanged;
        public event Action<FreiburgerSrtModel> FreiburgerSrtModelChanged;

        /// <summary>Connects to the unit with this serial number; false when none answers.</summary>
        public bool Connect(string serialNumber)
        {
            m_unit?.Detach(this);
            m_unit = SimulatedParisUnit.Find(serialNumber);
            m_unit?.Attach(this);
            return m_unit != null;
        }

        public void RequestProduct() => ProductChanged?.Invoke(Unit.Product);
        public void RequestDeviceInformationModel() => DeviceInformationModelChanged?.Invoke(Unit.DeviceInformationModel);
        public void RequestSettings() => RaiseSettings();
        public void RequestScreenModel() => RaiseScreenModel();
        public void RequestSession() => RaiseSession();
        public void RequestPureToneAverageModel() => RaisePureToneAverageModel();
        public void RequestFreiburgerSrtModel() => RaiseFreiburgerSrtModel();

        internal void RaiseSettings() => SettingsChanged?.Invoke(Unit.Settings);
        internal void RaiseScreenModel() => ScreenModelChanged?.Invoke(new ScreenModel { CurrentScreen = Unit.Screen });
        internal void RaiseSession() => SessionChanged?.Invoke(Unit.Session);
        internal void RaiseSessionCleared() => SessionCleared?.Invoke(EventArgs.Empty);
        internal void RaisePureToneAverageModel() => PureToneAverageModelChanged?.Invoke(Unit.PureToneAverageModel);
        internal void RaiseFreiburgerSrtModel() => FreiburgerSrtModelChanged?.Invoke(Unit.FreiburgerSrtModel);

        private SimulatedParisUnit Unit => m_unit ?? throw new InvalidOperationException("The client is not connected.");

        public void Dispose()
        {
            m_unit?.Detach(this);
            m_unit = null;
        }
    }
}
