/*
 * Describes the calibration setup: left and right outputs, each offered only the HDA300 transducer
 * type, with per-output setups taken from TeslaTransducerSetups and no free-field setup.
 */
using System.Collections.Generic;
using ZALNERO.Common.GeneralHardware;
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.GeneralHardware.Audiometer.Calibration;

namespace Seldavex.Hardware.TeslaHardware.Calibration
{
	internal class CalibrationSetup : ICalibrationSetup
	{
		private readonly TeslaTransducerSetups transducerSetups;

		public IEnumerable<OutputTransducer> SupportedOutputs { get; } = new[] { OutputTransducer.Left, OutputTransducer.Right };

		public CalibrationSetup(TeslaTransducerSetups transducerSetups) => this.transducerSetups = transducerSetups;

		public IEnumerable<TransducerType> GetSupportedTransducerTypes(OutputTransducer outputTransducer)
		{
			// The same single type is returned for every output, whatever outputTransducer is.
			yield return TransducerType.HDA300;
		}

		public ITransducerSetup GetTransducerSetup(OutputTransducer transducer) => transducerSetups.GetTransducerSetup(transducer);

		public IFreeFieldSetup FreeFieldSetup => null;

		/// <summary>
		/// Apply and LoadPreCalibration take no action.
		/// </summary>
		public void Apply()
		{
		}

		public void LoadPreCalibration(IEnumerable<OutputTransducer> outputs)
		{
		}
	}
}
