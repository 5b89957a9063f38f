/*
 * Status message codes. NoConnection is -1, and the members from ElectrodeFallOff_On count up from
 * 2, ending with NoTransducer = 8.
 */
namespace ZALNERO.Common.GeneralHardware.ABRIS
{
	public enum ABRISMessageType
	{
		NoConnection = -1,

		Connected = 1,
		None = 0,
		
		ElectrodeFallOff_On = 2,
		ProbeCheck,
		ProbeNotCalibrated,
		ElectrodeFallOff_Off,
		TimeOut,
        SimulationMissing, // No .dssim file or file is not complete.
		NoTransducer
	}
}
