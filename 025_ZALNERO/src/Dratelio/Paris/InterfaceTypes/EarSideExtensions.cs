/*
 * Maps an ear side to the other ear and to a result side. Each wrapper overload unwraps and
 * delegates to the plain enum version, so both share one rule.
 */
using Dratelio.Common.Communication;

namespace Dratelio.Paris.InterfaceTypes
{
	/// <summary>
	/// Provides extension methods for the <see cref="EarSide"/> type
	/// </summary>
	public static class EarSideExtensions
	{
		/// <summary>
		/// Gets the opposite earside
		/// </summary>
		public static EarSide ToOpposite(this EarSide earSide)
		{
			// Any value other than Left yields Left, so Right becomes Left and Left becomes Right.
			return (earSide == EarSide.Left) ? EarSide.Right : EarSide.Left;
		}

		/// <summary>
		/// Gets the opposite earside
		/// </summary>
		public static EarSide ToOpposite(this AppLibEnum<EarSide> earSide)
		{
			return earSide.Unwrap().ToOpposite();
		}

		/// <summary>
		/// Transforms <see cref="EarSide"/> to <see cref="ResultEarSide"/>
		/// </summary>
		public static ResultEarSide ToResultEarSide(this EarSide earSide, bool isBinaural)
		{
			// Binaural takes priority over the side: Left with isBinaural true gives Binaural,
			// Left with false gives Left, and anything not Left gives Right.
			return isBinaural ? ResultEarSide.Binaural :
				   earSide == EarSide.Left ? ResultEarSide.Left : ResultEarSide.Right;
		}

		/// <summary>
		/// Transforms <see cref="EarSide"/> to <see cref="ResultEarSide"/>
		/// </summary>
		public static ResultEarSide ToResultEarSide(this AppLibEnum<EarSide> earSide, bool isBinaural)
		{
			return earSide.Unwrap().ToResultEarSide(isBinaural);
		}
	}
}
