/*
 * Discharge state codes from NONE = 0 to DISCHARGED = 3.
 */
namespace ZALNERO.Common.GeneralHardware.ABRIS
{
	public enum DischargeStatus
	{
		NONE,
		ABOVE_LIMIT,
		DISCHARGING,
		DISCHARGED
	}
}
