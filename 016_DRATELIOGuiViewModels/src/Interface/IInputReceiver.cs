/*
 * A contract for receiving WPF key-up, key-down and mouse-wheel events together with their sender
 * and event arguments.
 */
using System.Windows.Input;

namespace DRATELIO.GuiViewModels.Interface
{
	public interface IInputReceiver
	{
		void OnKeyUp(object sender, KeyEventArgs args);
		void OnKeyDown(object sender, KeyEventArgs args);
		void OnMouseWheel(object sender, MouseWheelEventArgs args);
	}
}
