/*
 * A named target that takes patients in bulk and reports its capacity and whether it supports IDs.
 * Progress is reported as nullable doubles.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DRATELIO.ViewModelsLib.Interface
{
    public interface IDevicePatientDestination
    {
        string Name { get; }
        int MaxCapacity { get; }

        bool SupportsId { get; }
        Task<bool> CheckForResponse();
        Task<bool> PutDevicePatientsAsync(IEnumerable<IDevicePatient> devicePatients, IProgress<double?> progress = null);
    }
}
