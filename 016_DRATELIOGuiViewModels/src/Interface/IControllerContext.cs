/*
 * Supplies delegates that enumerate the active views, extract a view model from a view and create
 * a ControllerBase from an IInterfaceProvider, along with the current controller.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using DRATELIO.GuiViewModels.Class;
using DRATELIO.SybeNo.Interface;

namespace DRATELIO.GuiViewModels.Interface
{
	public interface IControllerContext
	{
		Func<IEnumerable<FrameworkElement>> ActiveViewEnumerator { get; }
		Func<FrameworkElement, object> ActiveViewModelExtractor { get; }

		Func<IInterfaceProvider, ControllerBase> ControllerCreator { get; }

		ControllerBase CurrentController { get; }
	}
}
