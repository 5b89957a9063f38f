// Stand-in for the easyTymp connector (DRATELIO.Hardware.easyTympConnector.Connector), a simulated
// device. A simulated unit (SimulatedEasyTymp) keeps the device's identity, its display settings and
// the stored patients in memory; a test or example registers it under its serial number. A connector
// opens the unit by serial number and downloads from it; the device deletes the downloaded sessions.
using System;
using System.Collections.Generic;
using System.Linq;
using DRATELIO.Hardware.easyTympConnector.RootObjects;

namespace DRATELIO.Hardware.easyTympConnector
{
    public class SimulatedEasyTymp
    {
        private static readonly Dictionary<string, SimulatedEasyTymp> m_units = new Dictionary<string, SimulatedEasyTymp>();

        public SimulatedEasyTymp(string serialNumber)
        {
            SerialNumber = serialNumber;
        }

        public string SerialNumber { get; }
        public string FirmwareVersion { get; set; }
        public DateTime? LastCalibrationDate { get; set; }
        public bool IsReflexReversed { get; set; }
        public bool ShowPassFail { get; set; }
        public bool? ShowTympanometryUncompensated { get; set; }
        public List<Patient> Patients { get; } = new List<Patient>();

        public static void Register(SimulatedEasyTymp unit)
        {
            lock (m_units)
            {
                m_units[unit.SerialNumber] = unit;
            }
        }

        public static void Remove(string serialNumber)
        {
            lock (m_units)
            {
                m_units.Remove(serialNumber);
            }
        }

        internal static SimulatedEasyTymp Find(string serialNumber)
        {
            lock (m_units)
            {
                return serialNumber != null && m_units.TryGetValue(serialNumber, out var unit) ? unit : null;
            }
        }
    }

    public class Connector : IDisposable
    {
        private SimulatedEasyTymp m_unit;

        public bool Open(string serialNumber)
        {
            m_unit = SimulatedEasyTymp.Find(serialNumber);
            return m_unit != null;
        }

        public SimulatedEasyTymp Device => m_unit ?? throw new InvalidOperationException("The connector is not open.");

        public IEnumerable<Patient> DownloadPatients(bool includeSessions, IProgress<double?> progress = null)
        {
            var unit = Device;
            List<Patient> patients;
            lock (unit.Patients)
            {
                patients = unit.Patients.Select(p => new Patient
                {
                    Id = p.Id,
                    FirstName = p.FirstName,
                    LastName = p.LastName,
                    BirthDate = p.BirthDate,
                    UniqueId = p.UniqueId,
                    CombinedSessions = includeSessions ? p.CombinedSessions.ToList() : new List<CombinedSession>()
                }).ToList();
                if (includeSessions)
                {
                    unit.Patients.ForEach(p => p.CombinedSessions.Clear());
                }
            }
            progress?.Report(1.0);
            return patients;
        }

        public void Dispose()
        {
            m_unit = null;
        }
    }
}
