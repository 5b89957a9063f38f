/*
 * A dialog view model with a title, an async-closing flag and a completion callback. PromptToClose
 * returns a MessageBoxResult and allows cancelling by default.
 */
using System;
using System.ComponentModel;
using System.Windows;
using DRATELIO.ViewModelsLib.Class;
using DRATELIO.ViewModelsLib.Interface;

namespace DRATELIO.GuiViewModels.Interface
{
	public interface IDialogViewModel : IGuiItemViewModel, INotifyPropertyChanged
	{
		string Title { get; }
		bool IsClosingAsync { get; }
		Action ClosingAsyncCompletedAction { get; set; }

		MessageBoxResult PromptToClose(bool canCancel = true);
	}
}
