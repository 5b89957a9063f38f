/*
 * Screening outcome codes, with NOT_USED = 0 as the default, followed by PASS and the rest.
 */
namespace ZALNERO.Common.GeneralHardware.ABRIS
{
	public enum TestResult
	{
		NOT_USED,
		PASS,
		REFER,
		UNFINISHED,
		INCOMPLETE
	}
}
