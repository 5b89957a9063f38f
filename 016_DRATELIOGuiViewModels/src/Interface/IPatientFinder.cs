/*
 * A generic patient search contract made of a search term, a command to run the search, observable
 * suggestions of type T and an event carrying a bool.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace DRATELIO.GuiViewModels.Interface
{
	public interface IPatientFinder<T> 
	{
		event Action<bool> PatientFound;

		ICommand SearchPatientCommand { get; }
		string SearchTerm { get; set; }

		ObservableCollection<T> SuggestedPatients { get; }
	}
}
