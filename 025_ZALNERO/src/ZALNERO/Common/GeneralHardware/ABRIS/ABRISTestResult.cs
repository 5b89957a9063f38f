/*
 * Pairs two TestResult values, Hi_or_both and Lo, for one test.
 */
namespace ZALNERO.Common.GeneralHardware.ABRIS
{
	public struct ABRISTestResult
	{
		public TestResult Hi_or_both;
		public TestResult Lo;
	};
}
