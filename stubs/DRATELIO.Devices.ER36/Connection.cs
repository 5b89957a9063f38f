// Stand-in for the EroScan (ER36) connection library (DRATELIO.Devices.ER36), a simulated
// instrument. SimulatedER36.Instrument holds what the instrument stores (identity, save mode, patient
// list and results); a test or example fills it. A connection opens on any port the application found
// for the instrument (USB-serial bridge or Bluetooth) while an instrument is present, downloads from
// the stored data by download mode and replaces the stored patient list on upload.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRATELIO.Devices.ER36.Data;
using DRATELIO.Devices.ER36.Enums;
using DRATELIO.Devices.ER36.Interfaces;

namespace DRATELIO.Devices.ER36.Interfaces
{
    public interface IConnection
    {
        event Action<ErrorCode, Exception> ErrorOccured;

        Task<bool> ConnectAsync(string portName);
        Task<ER36Data> DownloadResultsAsync(DownloadMode downloadMode, IProgress<double?> progress);
        Task<bool> UploadPatientListAsync(List<Patient> patients, IProgress<double?> progress);
        Task CloseAsync();
    }
}

namespace DRATELIO.Devices.ER36.Class
{
    public static class SimulatedER36
    {
        /// <summary>The instrument's stored data; null while no instrument is present.</summary>
        public static ER36Data Instrument { get; set; }
    }

    public static class ConnectionFactory
    {
        public static IConnection Create(ConnectionType connectionType) => new SimulatedConnection(connectionType);
    }

    internal class SimulatedConnection : IConnection
    {
        private readonly ConnectionType m_connectionType;
        private string m_portName;

        public SimulatedConnection(ConnectionType connectionType)
        {
            m_connectionType = connectionType;
        }

        public event Action<ErrorCode, Exception> ErrorOccured;

        public Task<bool> ConnectAsync(string portName)
        {
            if (portName == null || SimulatedER36.Instrument == null)
            {
                ErrorOccured?.Invoke(ErrorCode.PortNotAvailable, new InvalidOperationException($"No instrument answers on {m_connectionType} port '{portName}'."));
                return Task.FromResult(false);
            }
            m_portName = portName;
            return Task.FromResult(true);
        }

        public Task<ER36Data> DownloadResultsAsync(DownloadMode downloadMode, IProgress<double?> progress)
        {
            var stored = Instrument;
            var data = new ER36Data
            {
                SerialNumber = stored.SerialNumber,
                ProbeSerialNumber = stored.ProbeSerialNumber,
                FirmwareVersion = stored.FirmwareVersion,
                LastCalibrationDate = stored.LastCalibrationDate,
                SaveMode = stored.SaveMode,
                InstrumentGraphType = stored.InstrumentGraphType,
            };
            if (downloadMode != DownloadMode.DeviceInfoOrPatient)
            {
                data.PatientList = stored.PatientList.ToList();
            }
            if (downloadMode == DownloadMode.PatientsAndMeasurements || (downloadMode == DownloadMode.DeviceInfoOrPatient && stored.SaveMode == SaveMode.LastEars))
            {
                data.TestResults = stored.TestResults.ToList();
            }
            progress?.Report(1.0);
            return Task.FromResult(data);
        }

        public Task<bool> UploadPatientListAsync(List<Patient> patients, IProgress<double?> progress)
        {
            var stored = Instrument;
            stored.PatientList = patients.Select((p, i) => new Patient { Id = i + 1, FirstName = p.FirstName, LastName = p.LastName, DateOfBirth = p.DateOfBirth, Guid = p.Guid }).ToList();
            progress?.Report(1.0);
            return Task.FromResult(true);
        }

        public Task CloseAsync()
        {
            m_portName = null;
            return Task.CompletedTask;
        }

        private ER36Data Instrument =>
            m_portName != null && SimulatedER36.Instrument != null ? SimulatedER36.Instrument : throw new InvalidOperationException("The connection is not open.");
    }
}
