/*
 * Asynchronously accepts patient view models, optionally reports progress as nullable doubles, and
 * returns a boolean result.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DRATELIO.GuiViewModels.Navigation;

namespace DRATELIO.GuiViewModels.Interface
{
	public interface IPatientDestination
	{
		Task<bool> PutPatientsAsync(IEnumerable<PatientViewModel> patients, IProgress<double?> progress = null);
	}
}
