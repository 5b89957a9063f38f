// Stand-in for the Mars platform SDK's device (Dratelio.Platform.Mars.Devices.MarsDevice), a
// simulated MA 28. The simulated unit (SimulatedMarsUnit) keeps the device information, settings and
// stored patients in memory; a test or example attaches it under its USB product id with
// SimulatedMarsUnit.Attach. A MarsDevice answers every call from the unit attached under its product
// id, and throws DeviceNotFoundException while the simulated USB bus (stubs/DRATELIO.Communication)
// holds no device with that product id or no unit is attached.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRATELIO.Communication.Class;
using DRATELIO.Communication.Enums;
using Dratelio.Platform.Mars.Class;
using Dratelio.Platform.Mars.Enum;
using Dratelio.Platform.Mars.Interfaces;

namespace Dratelio.Platform.Mars.Devices
{
    public class SimulatedMarsUnit
    {
        private static readonly Dictionary<int, SimulatedMarsUnit> m_units = new Dictionary<int, SimulatedMarsUnit>();

        /// <summary>The unit reports no PC-connection licence until a test or example grants it.</summary>
        public DeviceInformations Informations { get; set; } = new DeviceInformations { IsPcConnectionLicensed = false };
        /// <summary>Null while the unit sends no settings.</summary>
        public ISettings Settings { get; set; }
        public List<Patient> Patients { get; } = new List<Patient>();

        public static void Attach(int productId, SimulatedMarsUnit unit)
        {
            lock (m_units)
            {
                m_units[productId] = unit;
            }
        }

        public static void Detach(int productId)
        {
            lock (m_units)
            {
                m_units.Remove(productId);
            }
        }

        internal static SimulatedMarsUnit Find(int productId)
        {
            lock (m_units)
            {
                return m_units.TryGetValue(productId, out var unit) ? unit : throw new DeviceNotFoundException(productId);
            }
        }
    }

    public class MarsDevice : IDisposable
    {
        private readonly int m_productId;

        public MarsDevice(int productId)
        {
            m_productId = productId;
        }

        /// <summary>The maker's USB vendor id, under which the unit shows on the bus.</summary>
        private const int VendorId = 0x0EEA;

        private SimulatedMarsUnit Unit => IsPlugged() ? SimulatedMarsUnit.Find(m_productId) : throw new DeviceNotFoundException(m_productId);

        private bool IsPlugged()
        {
            var plugged = false;
            using (var detector = new UsbDetector(new[] { VendorId }))
            {
                detector.Plugged += (direction, info) => plugged |= direction == PlugEnum.Plug && info.ProductId == m_productId;
                detector.Detect(m_productId);
            }
            return plugged;
        }

        public Task<DeviceInformations> GetDeviceInformations() => Task.Run(() => Unit.Informations);

        public Task<ISettings> GetDeviceSettings() => Task.Run(() => Unit.Settings);

        public Task<IEnumerable<Patient>> DownloadPatients(DownloadMode downloadMode, IProgress<double?> progress = null)
        {
            return Task.Run(() =>
            {
                var unit = Unit;
                lock (unit.Patients)
                {
                    var monitor = downloadMode == DownloadMode.MonitorPatient;
                    var result = unit.Patients.Where(p => p.IsMonitor == monitor).Select(p => Copy(p, downloadMode != DownloadMode.PatientsOnly)).ToList();
                    progress?.Report(1.0);
                    return (IEnumerable<Patient>)result;
                }
            });
        }

        public Task<bool> AddPatients(IEnumerable<Patient> patients, IProgress<double?> progress = null) =>
            Change(stored => stored.AddRange(patients.Select(p => Copy(p, true))), progress);

        public Task<bool> RemovePatients(IEnumerable<Patient> patients, IProgress<double?> progress = null) =>
            Change(stored => stored.RemoveAll(s => !s.IsMonitor && patients.Any(p => p.UniqueId == s.UniqueId)), progress);

        public Task<bool> ReorderPatients(IEnumerable<Patient> patients, IProgress<double?> progress = null)
        {
            return Change(stored =>
            {
                var order = patients.Select(p => p.UniqueId).ToList();
                var reordered = stored.OrderBy(s => s.IsMonitor ? -1 : order.IndexOf(s.UniqueId) < 0 ? order.Count : order.IndexOf(s.UniqueId)).ToList();
                stored.Clear();
                stored.AddRange(reordered);
            }, progress);
        }

        public Task<bool> DeleteAllPatientSessions(IEnumerable<Patient> patients, IProgress<double?> progress = null) =>
            Change(stored => stored.Where(s => patients.Any(p => p.UniqueId == s.UniqueId)).ToList().ForEach(s => s.Sessions.Clear()), progress);

        public void Dispose() { }

        private Task<bool> Change(Action<List<Patient>> change, IProgress<double?> progress)
        {
            return Task.Run(() =>
            {
                var unit = Unit;
                lock (unit.Patients)
                {
                    change(unit.Patients);
                }
                progress?.Report(1.0);
                return true;
            });
        }

        private static Patient Copy(Patient patient, bool withSessions) => new Patient
        {
            Id = patient.Id,
            FirstName = patient.FirstName,
            LastName = patient.LastName,
            BirthDate = patient.BirthDate,
            UniqueId = patient.UniqueId,
            IsMonitor = patient.IsMonitor,
            Sessions = withSessions ? patient.Sessions.ToList() : new List<ISession>()
        };
    }
}
