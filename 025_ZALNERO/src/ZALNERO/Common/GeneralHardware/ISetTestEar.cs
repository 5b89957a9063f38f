/*
 * Passes the currently selected Ear to the remote through a single method.
 */
namespace ZALNERO.Common.GeneralHardware
{
	/// <summary>
	/// This is an intended interface for software to tell the remote, which ear side is the current selected side.
	/// </summary>
	public interface ISetTestEar
	{
		void SetTestEarSide(Ear ear);
	}
}
