/*
 * Asynchronously returns transferable patient view models for the given device patients, and can
 * optionally report progress as nullable doubles.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DRATELIO.GuiViewModels.PatientManagement;
using DRATELIO.ViewModelsLib.Interface;

namespace DRATELIO.GuiViewModels.Interface
{
	public interface IPatientSource
	{
		Task<IEnumerable<TransferablePatientViewModel>> GetPatientsAsync(IEnumerable<IDevicePatient> devicePatients, IProgress<double?> progress = null);
	}
}
