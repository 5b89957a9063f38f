/*
 * Gives a caller raw control over both hardware output channels and a streamed wave-file sound
 * source as one measurement. Start first asks the measurement logic for the hardware. It then
 * switches on both channels and hooks the wave-file control's sound request to OnRequestData,
 * which forwards buffers to the caller's RequestData or fills them with silence. Stop undoes this
 * and always releases the measurement with the logic.
 */
using System;
using ZALNERO.Common.AudiometerCore.Calibration;
using ZALNERO.Common.GeneralHardware;
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.HardwareControl;
using ZALNERO.Common.HardwareControl.Audiometer;
using ZALNERO.Common.HardwareControl.Hardware;

namespace ZALNERO.Common.AudiometerCore
{
    class DirectControl : IDirectControl
    {
        private readonly IMeasurementLogic measurementLogic;
        /// <summary>
        /// The two channels use hardware indices 0 and 1 and are exposed as Output1 and Output2.
        /// </summary>
        private readonly DirectOutput output1;
        private readonly DirectOutput output2;
        private readonly IWaveFileControl waveFileControl;
        private readonly IHardwareControl hardwareControl;

        public DirectControl(IMeasurementLogic measurementLogic, IHardwareControl hardwareControl, ICalibrationReader calibrationValues)
        {
            this.measurementLogic = measurementLogic;
            waveFileControl = hardwareControl.GetControlInterface<IWaveFileControl>();
            output1 = new DirectOutput(hardwareControl, 0, calibrationValues);
            output2 = new DirectOutput(hardwareControl, 1, calibrationValues);
            this.hardwareControl = hardwareControl;
            Running = false;
        }

        public int MeasurementId
        {
            get { return 0x00010005; }
        }

        public Type GetInterfaceType
        {
            get { return typeof(IDirectControl); }
        }

        public bool GetFeatureSupported(string name)
        {
            // Reports every named feature as unsupported, whatever the name.
            return false;
        }

        public bool Running { get; private set; }
        
        public void Start()
        {
            // If another measurement holds the hardware, RequestStart refuses and the exception
            // names the active one; in that case no hardware setting is touched.
            if (!measurementLogic.RequestStart(this))
            {
                throw new MeasurementRunningException(measurementLogic.ActiveMeasurement, this);
            }
            // If any step fails, Running is set before Stop, so Stop undoes the hardware settings
            // and releases the measurement with the logic; the original exception is then
            // rethrown.
            try
            {
                output1.Start();
                output2.Start();
                waveFileControl.Gain = 1;
                waveFileControl.RequestSound = OnRequestData;
                waveFileControl.Start();
                Running = true;
            }
            catch (Exception)
            {
                Running = true;
                Stop();
                throw;
            }
        }

        public void Stop()
        {
            // Hardware is touched only when a start was made and the device is still connected;
            // after a disconnect the calls are skipped, but the measurement is still released
            // below.
            if (Running && hardwareControl.Connected)
            {
                waveFileControl.Gain = 1;
                waveFileControl.RequestSound = null;
                waveFileControl.Stop();
                output1.Stop();
                output2.Stop();
            }
            Running = false;
            measurementLogic.StopMeasurement(this);
        }

        public event EndMeasurementDelegate EndMeasurement;

        public IDirectOutput Output1
        {
            get { return output1; }
        }

        public IDirectOutput Output2
        {
            get { return output2; }
        }

        /// <summary>
        /// May be set or cleared at any time; while it is null, OnRequestData feeds silence to the
        /// output.
        /// </summary>
        public RequestDataDelegate RequestData { get; set; }

        /// <summary>
        /// Called by the wave-file control with a buffer to fill. With no RequestData, the whole
        /// buffer is zeroed so that no leftover bytes are played; for example, a 512-byte buffer
        /// becomes 512 zero bytes.
        /// </summary>
        void OnRequestData(byte[] data)
        {
            if (RequestData == null)
            {
                for (int i = 0; i < data.Length; i++)
                {
                    data[i] = 0;
                }
                return;
            }
            RequestData(data);
        }
    }
}
