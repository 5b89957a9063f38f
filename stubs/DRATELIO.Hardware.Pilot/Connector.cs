// Stand-in for the PILOT TEST connector (DRATELIO.Hardware.Pilot.Connector), a simulated device.
// The simulated unit keeps its calibration date and its stored records in memory; a test or example
// stores records with SimulatedPilot.Store. GetMeasurement hands the stored records over through
// NewMeasurementsReceived and removes them from the unit, as the device deletes them after a transfer.
using System;
using System.Collections.Generic;
using System.Linq;

namespace DRATELIO.Hardware.Pilot
{
    public static class SimulatedPilot
    {
        private static readonly List<Common.Pilot> m_records = new List<Common.Pilot>();

        public static DateTime? LastCalibrationDate { get; set; }

        public static void Store(Common.Pilot record)
        {
            lock (m_records)
            {
                m_records.Add(record);
            }
        }

        internal static List<Common.Pilot> TakeAll()
        {
            lock (m_records)
            {
                var records = m_records.ToList();
                m_records.Clear();
                return records;
            }
        }
    }

    public class Connector
    {
        public event Action<IEnumerable<Common.Pilot>> NewMeasurementsReceived;

        public DateTime? LastCalibrationDate => SimulatedPilot.LastCalibrationDate;

        public void GetMeasurement()
        {
            NewMeasurementsReceived?.Invoke(SimulatedPilot.TakeAll());
        }
    }
}
