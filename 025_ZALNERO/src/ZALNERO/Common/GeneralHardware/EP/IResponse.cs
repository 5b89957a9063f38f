/*
 * Reports one response together with its sweep count, quality, correlation and background noise.
 */
namespace ZALNERO.Common.GeneralHardware.EP
{

	public interface IResponse
	{
		Response	Response			{ get; }

		int			TotalSweeps			{ get; }
		double		Quality				{ get; }
		double		Correlation			{ get; }
		double		BackgroundNoise		{ get; }
    }
}
