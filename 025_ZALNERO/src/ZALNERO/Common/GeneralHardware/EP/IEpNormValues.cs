/*
 * Adds, lowers or raises norm curves for each Signal, and adds a point at a given frequency.
 */
namespace ZALNERO.Common.GeneralHardware.EP
{

	public interface IEpNormValues
	{
		void AddCurve	(Signal s);
		void AddPoint	(Signal s, int frequency);

		void LowerCurve	(Signal s);
		void RaiseCurve	(Signal s);
	}
}
