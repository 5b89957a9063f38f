/*
 * Describes the device as it reports itself: serial number, network address, hardware and software
 * versions, last calibration and the calibration standards for tone and speech, and which
 * transducer models are calibrated for which output.
 */
using System;
using System.Collections.Generic;
using Dratelio.Common.Communication;
using ZALNERO.Common.GeneralHardware.Audiometer.Calibration;

namespace Dratelio.Paris.InterfaceTypes
{
    /// <summary>
    /// Information about the device
    /// </summary>
    public class DeviceInformationModel
    {
        public string DeviceSerialNumber;
        public string MacAddress;
        public string MainboardVersion;
        public int BuildNumber;
        public string FirmwareVersion;
        public string PlatformVersion;
        public DateTime? LastCalibrationDate;
        /// <summary>
        /// Names of the calibration standards, e.g. "IEC" or "ANSI"
        /// </summary>
        public string ToneCalibrationStandard;
        public string SpeechCalibrationStandard;
        public List<TransducerCalibration> Transducers = new List<TransducerCalibration>();
    }

    /// <summary>
    /// The transducer model connected to one output, and whether it is calibrated
    /// </summary>
    public class TransducerCalibration
    {
        public AppLibEnum<Transducer> Transducer;
        public AppLibEnum<TransducerType> TransducerType;
        public bool IsCalibrated;
    }

    /// <summary>
    /// The screen the device currently shows
    /// </summary>
    public class ScreenModel
    {
        public AppLibEnum<Screen> CurrentScreen;
    }
}
