/*
 * Combines a source and a destination and adds editing of stored patients: adding, removing,
 * reordering and clearing their sessions. Each of these calls is asynchronous and takes optional
 * progress.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DRATELIO.ViewModelsLib.Interface
{
    public interface IDevicePatientStorage : IDevicePatientSource, IDevicePatientDestination
    {
        /// <summary>
        /// This Name hides both inherited Name properties, which would otherwise be ambiguous when
        /// used through this interface.
        /// </summary>
        new string Name { get; }

        Task<bool> AddDevicePatientsAsync(IEnumerable<IDevicePatient> devicePatients, IProgress<double?> progress = null); 
        Task<bool> RemoveDevicePatientsAsync(IEnumerable<IDevicePatient> devicePatients, IProgress<double?> progress = null);
        Task<bool> ReorderDevicePatientsAsync(IEnumerable<IDevicePatient> devicePatients, IProgress<double?> progress = null);
        Task<bool> RemoveAllPatientSessionsAsync(IEnumerable<IDevicePatient> devicePatients, IProgress<double?> progress = null);
    }
}
