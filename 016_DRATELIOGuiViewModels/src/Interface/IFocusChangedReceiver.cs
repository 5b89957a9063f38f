/*
 * A callback contract that takes a flag telling whether the receiver has focus.
 */
namespace DRATELIO.GuiViewModels.Interface
{
	public interface IFocusChangedReceiver
	{
		void OnFocusChanged(bool hasFocus);
	}
}
