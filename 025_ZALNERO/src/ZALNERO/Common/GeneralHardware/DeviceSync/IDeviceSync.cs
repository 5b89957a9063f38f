/*
 * Bundles the patient list and the combined protocol list, and lets callers raise
 * DataTransferEvent through NotifyDataTransferEvent.
 */
namespace ZALNERO.Common.GeneralHardware.DeviceSync
{
	public delegate void DataTransferDelegate();

	public interface IDeviceSync
	{
		IPatientList			PatientList				{ get; }
	    
		ICombinedProtocolList	CombinedProtocolList	{ get; }

		event DataTransferDelegate DataTransferEvent;

        void NotifyDataTransferEvent();
    }
}
