/*
 * Converts a microphone choice to a signal type by casting its underlying numeric value, so the
 * two enums must keep matching numbers for each microphone.
 */
using Dratelio.Common.Communication;
using ZALNERO.Common.GeneralHardware.Audiometer;

namespace Dratelio.Paris.InterfaceTypes
{
	/// <summary>
	/// Provides extension methods for the <see cref="Microphone"/> type
	/// </summary>
	public static class MicrophoneExtensions
	{
		/// <summary>
		/// Transforms <see cref="Microphone"/> to <see cref="SignalType"/>
		/// </summary>
		public static SignalType ToSignalType(this Microphone microphone)
		{
			return (SignalType) microphone;
		}

		/// <summary>
		/// Transforms <see cref="Microphone"/> to <see cref="SignalType"/>
		/// </summary>
		public static SignalType ToSignalType(this AppLibEnum<Microphone> microphone)
		{
			// This overload casts the wrapper's Value directly rather than unwrapping first.
			return (SignalType)microphone.Value;
		}
	}
}
