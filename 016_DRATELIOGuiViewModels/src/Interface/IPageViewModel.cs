/*
 * A page view model that exposes a title, commands keyed by CommandEnum, modified and async-saving
 * flags and a printing service. It also offers operations to make itself current, undo, save, and
 * stop or restart command processing.
 */
using System.ComponentModel;
using DRATELIO.Common.WpfPrinting;
using DRATELIO.GuiViewModels.Commands;
using DRATELIO.ViewModelsLib.Enums;

namespace DRATELIO.GuiViewModels.Interface
{
	public interface IPageViewModel : INotifyPropertyChanged
	{
		string Title { get; }
		CommandViewModelCollection<CommandEnum> CommandViewModels { get; }
		bool IsModified { get; }
		bool IsSavingAsync { get; }
		IPrintingService PrintingService { get; }
		
		void MakeCurrent();
		void Undo();
		void Save();
		void StopCommandProcessing();
		void RestartCommandProcessing();
	}
}
