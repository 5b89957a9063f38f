/*
 * Electrode check callback taking four value arguments, then four state arguments.
 */
namespace ZALNERO.Common.GeneralHardware.ABRIS
{
	public delegate void OnElectrodeCheckDelegate(int val1, int val2, int val3, int val4, int state1, int state2, int state3, int state4);
}
