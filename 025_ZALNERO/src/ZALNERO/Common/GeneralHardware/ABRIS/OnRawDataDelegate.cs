/*
 * Raw data callback taking ear side, sample array, peak and a NoiseState.
 */
namespace ZALNERO.Common.GeneralHardware.ABRIS
{
	public delegate void OnRawDataDelegate(int side, double[] raw, int peak, NoiseState winthinlimit);
}
