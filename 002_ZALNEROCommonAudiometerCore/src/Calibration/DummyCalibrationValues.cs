/*
 * Calibration reader for the setup audiometer in CustomMaximumSetup. Transducer lookups pass
 * through to the real reader, while calibration values, frequencies and the free-field angle come
 * back as 0 or empty, so no stored calibration reaches that audiometer.
 */
namespace ZALNERO.Common.AudiometerCore.Calibration
{
	#region Using Directives
	using System.Collections.Generic;

	using ZALNERO.Common.GeneralHardware.Audiometer;
	using ZALNERO.Common.GeneralHardware.Audiometer.Calibration;

	using HardwareOutputTransducer = ZALNERO.Common.HardwareControl.Hardware.OutputTransducer;
	#endregion

	internal class DummyCalibrationValues : ICalibrationReader
	{
		private readonly ICalibrationReader realCalibrationValues;

		public DummyCalibrationValues(ICalibrationReader realCalibrationValues)
		{
			this.realCalibrationValues = realCalibrationValues;
		}

		public double GetCalibrationValue(OutputTransducer output, SignalType signalType, int frequency, FilterType filterType)
		{
			// Every output, signal, frequency and filter reports 0.
			return 0;
		}

		public IEnumerable<int> GetFrequencies(OutputTransducer output, SignalType signalType, FilterType filterType)
		{
			// No frequencies are offered for any output.
			yield break;
		}

		public TransducerType GetTransducerType(OutputTransducer output)
		{
			return realCalibrationValues.GetTransducerType(output);
		}

		public HardwareOutputTransducer GetOutputTransducer(OutputTransducer transducer)
		{
			return realCalibrationValues.GetOutputTransducer(transducer);
		}

		public int GetFreeFieldAngle(OutputTransducer outputTransducer)
		{
			return 0;
		}
	}
}
