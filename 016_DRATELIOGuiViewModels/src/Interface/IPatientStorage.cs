/*
 * Merges the patient source and destination roles into one type.
 */
namespace DRATELIO.GuiViewModels.Interface
{
	public interface IPatientStorage : IPatientSource, IPatientDestination
	{
	}
}
