/*
 * Holds speech calibration entries for four signal kinds, each array indexed by filter index. The
 * correcting constructor builds per-angle copies from master data, applying one correction to
 * every entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZALNERO.Common.GeneralHardware.Audiometer;

namespace ZALNERO.Common.AudiometerCore.Calibration.Cache
{
	internal class SpeechData
	{
		public readonly CalibrationData[] Speech = new CalibrationData[4];
		public readonly CalibrationData[] SpeechNoise = new CalibrationData[4];
		public readonly CalibrationData[] SpeechNoiseIltass = new CalibrationData[4];
		public readonly CalibrationData[] WhiteNoiseSpeech = new CalibrationData[4];

		public SpeechData() {}

		/// <summary>
		/// Replaces the four readonly arrays, so their lengths follow the master's arrays rather
		/// than the default of 4.
		/// </summary>
		public SpeechData(SpeechData masterData, Double correction)
		{
			Speech = CorrectData(correction, masterData.Speech);
			SpeechNoise = CorrectData(correction, masterData.SpeechNoise);
			SpeechNoiseIltass = CorrectData(correction, masterData.SpeechNoiseIltass);
			WhiteNoiseSpeech = CorrectData(correction, masterData.WhiteNoiseSpeech);
		}

		private static CalibrationData[] CorrectData(Double correction, IEnumerable<CalibrationData> masterData)
		{
			return masterData.Select(calibrationData => calibrationData.SafeCorrectData(correction)).ToArray();
		}
	}
}
