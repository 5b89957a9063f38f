/*
 * Screening measurement contract. Clients set stimulus, intensities, timeout, rejection and noise
 * limits, ear side and transducers, then start the test. Results and progress arrive through
 * events for messages, ready data, raw data, electrode and probe checks, transducer changes,
 * errors and the end of the test. Raw data streaming starts and stops separately from the
 * measurement, and Pause, DoneUpdatingSettings and SetProtocolSettings adjust settings.
 */
using System;
using System.Drawing;
using System.Globalization;
using ZALNERO.Common.GeneralHardware.ABRIS.Calibration;

namespace ZALNERO.Common.GeneralHardware.ABRIS
{
    public interface IABRISMeasurement : IMeasurement
    {
        event OnMessageDelegate onMessage;
        event OnDataReadyDelegate onDataReady;
        event OnRawDataDelegate onRawData;
        event OnEndTestDelegate onEndTest;
        event OnElectrodeCheckDelegate onElectrodeCheck;
        event OnProbeCheckDelegate onProbeCheck;
        event OnTransducerChangeEventDelegate onTransducerChangeEvent;
        event OnTransducerChangeSetDelegate onTransducerChangeSet;
        event OnErrorDelegate onError;
        event OnSyncStart onSyncStart;

        /// <summary>
        /// Takes a SignalType whose raw values are not in declaration order: CeClick is 9, while
        /// the chirps use 2 to 6.
        /// </summary>
        SignalType Stimulitype { get; set; }
        int NBFrequency1 { get; set; }
        int NBFrequency2 { get; set; }
        int Intensity1 { get; set; }
        int Intensity2 { get; set; }
        double RejectionLevel { get; set; }
        Boolean TestSimultaniously { get; set; }
        Boolean AutoStart { get; set; }
        int TimeOutSec { get; set; }
        int ResidualNoiseLimit { get; set; }
        /// <summary>
        /// A plain int rather than the Ear or HWEarSide enums, so callers must agree on its
        /// encoding.
        /// </summary>
        int Earside { get; set; }
        bool UseAGC { get; set; }
        bool AllowRejectionLevelChange { get; set; } // should be placed in a HID setting.

        // Since these data can greately exceed 255 bytes.
        // and also since this is never actually changed if a measurement
        // is setup and run, we do not make these read write. This function is placed here and not
        // ABRIS 2, since they cannot be converted to *.NET.
        void GetElectrodeSettings(ref int elec1, ref int elec2, ref int elec3, ref int elec4, ref int elec5, ref int elec6);
        
        TransducerType TransducerRight { get; set; }
        TransducerType TransducerLeft { get; set; }

        Boolean ShowOutputAsCurve { get; set; }
        Boolean ShowNoiseAsCurve { get; set; }

        // This is in the scope of HID, but saving this requires lots of data on the remote, why we do it here.
        Image Image { get; set; }
        ImageType ImageType { get; set; }

        int RawDataSize { get; }
        bool ReadyToClose { get; }
        bool TestIsDone { get; }
        CultureInfo CultureInfo { get; set; }


        bool ReadTransducers(bool forceChoise);
        void SetTransducers(TransducerType left, TransducerType right);
        /// <summary>
        /// Returns three transducers through ref parameters, so the language requires callers to
        /// pass initialised variables, which the callee may overwrite.
        /// </summary>
        void GetTransducers(ref TransducerType probe, ref TransducerType headset, ref TransducerType contra);

        void UpdateTransducerEvent();

        void UpdateRejectionLevel();

        bool IsRunning { get; }
        void StartRawData();
        void StopRawData();
        void StartMeasurement();
        void StopMeasurement(Boolean isManualStop);
        /// <summary>
        /// Write-only, so callers have to track the paused state themselves.
        /// </summary>
        bool Pause { set; }

        void DoneUpdatingSettings();
        short Hardwareversion(String module);

        void ConnectionLost();

        /// <summary>
        /// Takes six electrode values, the same count GetElectrodeSettings returns, plus curve,
        /// image and showpassrefer.
        /// </summary>
        void SetProtocolSettings(int curve, int elec1, int elec2, int elec3, int elec4, int elec5, int elec6, Image img, int showpassrefer);
    }
}
