/*
 * Exposes commands to select and deselect a patient, and raises PatientSelected with a T value.
 */
using System;
using System.Windows.Input;

namespace DRATELIO.GuiViewModels.Interface
{
	public interface IPatientSelector<T>
	{
		event Action<T> PatientSelected;

		ICommand SelectPatientCommand { get; }
		ICommand DeselectPatientCommand { get; }
	}
}
