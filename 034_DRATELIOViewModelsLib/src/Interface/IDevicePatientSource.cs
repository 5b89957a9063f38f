/*
 * A named source that can be checked for a response and returns patients asynchronously,
 * optionally with measurements and progress.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DRATELIO.ViewModelsLib.Interface
{
    public interface IDevicePatientSource 
    {
        string Name { get; }

        Task<bool> CheckForResponse();
        Task<IEnumerable<IDevicePatient>> GetDevicePatientsAsync(bool includeMeasurements, IProgress<double?> progress = null);
    }
}
