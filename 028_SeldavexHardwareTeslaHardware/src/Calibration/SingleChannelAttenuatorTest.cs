/*
 * Presents a single-output attenuator test to the measurement framework, wrapping one
 * OutputAttenuatorTest as its only output. Start claims the measurement through the RequestStart
 * extension before starting the output attenuator. Stop stops the output first and then releases
 * the measurement. It offers no inputs, no monitor outputs and no FFT data, and the monitor and
 * talk-back levels are only stored.
 */
using System;
using System.Collections.Generic;
using Seldavex.Common.HardwareTools.Extentions;
using ZALNERO.Common.GeneralHardware;
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.GeneralHardware.HardwareCalibration;
using ZALNERO.Common.GeneralHardware.HitRem;

namespace Seldavex.Hardware.TeslaHardware.Calibration
{
	/// <summary>
	///     Test implementation of a single channel attenuator
	/// </summary>
	internal class SingleChannelAttenuatorTest : IAttenuatorTest
	{
		private readonly OutputAttenuatorTest outputAttenuator;
		private readonly IMeasurementLogic measurementLogic;

		public SingleChannelAttenuatorTest(OutputAttenuatorTest outputAttenuator, IMeasurementLogic measurementLogic)
		{
			this.outputAttenuator = outputAttenuator;
			this.measurementLogic = measurementLogic;
		}

		public int MeasurementId => 1073741830;

		public Type GetInterfaceType => typeof(IAttenuatorTest);

		public void Start()
		{
			this.RequestStart(measurementLogic);

			outputAttenuator.Start();

			Running = true;
		}

		public void Stop()
		{
			// The output attenuator's event receivers are removed before the measurement is
			// released.
			outputAttenuator.Stop();
			measurementLogic.StopMeasurement(this);

			Running = false;
		}

		public event EndMeasurementDelegate EndMeasurement = i => { };
		public event FftMultiInputsMeasurementDelegate NewFft = i => { };

		public bool GetFeatureSupported(string name) => false;

		public bool Running { get; private set; }

		public IEnumerable<TestSignal> SupportedSignals
		{
			get
			{
				yield return TestSignal.Pur;
				yield return TestSignal.Narrow;
				yield return TestSignal.Wide;
			}
		}

		/// <summary>
		/// A new empty array is returned on each read; Outputs likewise returns the same wrapped
		/// attenuator in a new array each time.
		/// </summary>
		public DirectInputTransducer[] SupportedInputs => new DirectInputTransducer[0];

		public DirectOutputTransducer[] SupportedOutputs => new[] {DirectOutputTransducer.Both, DirectOutputTransducer.Left, DirectOutputTransducer.Right};


		public IInputAttenuator[] Inputs => new IInputAttenuator[0];

		public IOutputAttenuator[] Outputs => new IOutputAttenuator[] { outputAttenuator };

		public double MonitorLevel { get; set; }

		public double TalkBackLevel { get; set; }

		public IMonitorOutput MonitorOutput => null;

		public IMonitorOutput AssistantMonitorOutput => null;

		#region FFT
		/// <summary>
		/// The FFT values are fixed: step 0, 0 points and never active.
		/// </summary>
		public double FftFrequencyStep => 0;

		public int FftPoints => 0;

		public bool FftActive => false;
		#endregion
	}
}
