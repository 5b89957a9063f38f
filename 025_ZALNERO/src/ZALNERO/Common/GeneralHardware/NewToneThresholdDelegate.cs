/*
 * Signature for a new tone threshold: frequency, two levels, status and a transducer name.
 */
namespace ZALNERO.Common.GeneralHardware
{
	public delegate void NewToneThressholdDelegate( int frequency, double intensity, double maskedIntensity, HWThresholdStatus Status, string transducer );
}
