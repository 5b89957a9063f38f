/*
 * Marker contract whose only member is a read/write RemoteControled boolean flag.
 */
namespace ZALNERO.Common.GeneralHardware
{
	/// <summary>
	/// The RemoveControl is a Marker interface. Not really a measurement, but a general interface to handle all HW1.
	/// </summary>
	public interface IRemoteControl
	{
		bool RemoteControled { get; set; }
	}
}
