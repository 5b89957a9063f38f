/*
 * Example: puts the audiometer core together on the simulated hardware control from
 * stubs/ZALNERO.Common.HardwareControl.Simulated, with a TDH39 calibrated on the left air output,
 * presents a 1000 Hz tone at 60 dB HL with the classic and the new audiometer, and prints what
 * reached the device's output; the new audiometer is then asked for 130 dB HL.
 */
using System;
using System.Xml;
using ZALNERO.Common.AudiometerCore;
using ZALNERO.Common.AudiometerCore.Calibration;
using ZALNERO.Common.CommonTools;
using ZALNERO.Common.CommonTools.InterfaceTools;
using ZALNERO.Common.GeneralHardware;
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.HardwareControl.Simulated;

// Builds the audiometer core on simulated hardware, loads a calibration for a TDH39 on the left
// air output at 1000 Hz, and drives two audiometers, a classic one and an IAudiometer2, through
// the measurement factory, one after the other. Each sets output, signal, frequency and level,
// switches the tone on, and Print shows what reached the first simulated output. The classic
// audiometer is stopped before the second is started, and SingleMeasurementLogic's RequestStart
// refuses a different measurement while one is still active. The second audiometer is finally
// asked for 130 dB HL, and the level it reports back is printed.
var hardware = new SimulatedHardwareControl();
var conditions = new CalibrationConditions(null);
var standard = new AudiometerStandard(AudiometerStandard.LoadAudiometerStandard(), conditions);
conditions.Load(new XmlDocument().CreateElement("CalibrationConditions"));
var observer = new MaxLevelsChangeObserver();
var customStandard = new CustomFreeFieldStandard(observer);
var features = new CalibrationFeatures(hardware);
var calibration = new CalibrationValues(hardware, customStandard, new FreeFieldSetup(), features);
var factory = new AudMeasurementFactory(new SingleMeasurementLogic(), hardware, new InterfaceProvider(), calibration, calibration,
    standard, customStandard, hardware.Calibration, features, new FeatureTable(), observer, null);
hardware.Connect();

var document = new XmlDocument();
document.LoadXml("<Outputs><Transducer Output='AirLeft' Type='TDH39'><Tone><CalibrationData SignalType='Tone' Frequency='1000'>" +
                 "<CalibrationLevel>130</CalibrationLevel></CalibrationData></Tone><Speech /></Transducer></Outputs>");
// The calibration holds one tone entry, with a calibration level of 130 at 1000 Hz; Print shows
// the calibration level the output ends up with.
calibration.Load(document.DocumentElement);

var classic = factory.CreateMeasurement<IAudiometer>();
classic.Start();
var channel = classic.VirtualChannel1;
channel.FilterType = FilterType.Natural;
channel.HardwareChannel1.Output = OutputTransducer.AirLeft;
channel.SignalType = SignalType.PureTone;
channel.Frequency = 1000;
channel.Level = 60;
channel.Mute = false;
channel.ToneSwitch = true;
Print("Classic audiometer");
classic.Stop();

var audiometer2 = factory.CreateMeasurement<IAudiometer2>();
audiometer2.Start();
audiometer2.Channel1.Output = OutputTransducer.AirLeft;
audiometer2.Frequency = 1000;
audiometer2.Channel1.SignalType = SignalType.PureTone;
audiometer2.Channel1.Level = 60;
audiometer2.Channel1.ToneSwitch = true;
Print("New audiometer");
audiometer2.Channel1.Level = 130;
// The printed level is the one the channel holds after the request, so any limiting of the 130 dB
// HL request shows up here.
Console.WriteLine($"  asked for 130 dB HL, level set to {audiometer2.Channel1.Level} dB HL");
Print("New audiometer");
audiometer2.Stop();

void Print(string title)
{
    // Only the first output and the first audiometer of the hardware are read.
    var output = hardware.Outputs[0];
    Console.WriteLine($"{title}: output {output.Output}, {output.Signal.SignalType} {output.Signal.Frequency} Hz, " +
                      $"calibration {output.CalibrationLevel} dB, attenuator {output.AttenuatorLevel} dB, sound on: {hardware.Audiometer[0].SoundOn}");
}

/// <summary>
/// Lets one measurement at a time use the device.
/// </summary>
class SingleMeasurementLogic : IMeasurementLogic
{
    public IMeasurement ActiveMeasurement { get; private set; }

    public bool RequestStart(IMeasurement measurement)
    {
        // The same measurement may start again, but a different one is refused while another is
        // active.
        if (ActiveMeasurement != null && ActiveMeasurement != measurement)
            return false;
        ActiveMeasurement = measurement;
        return true;
    }

    public bool RequestStart(IMonitorActivity monitorActivity)
    {
        // Monitor activity is allowed only while no measurement is active; it never becomes the
        // active measurement.
        return ActiveMeasurement == null;
    }

    public void StopMeasurement(IMeasurement measurement)
    {
        // Stopping a measurement that is not the active one leaves the active measurement in
        // place.
        if (ActiveMeasurement == measurement)
            ActiveMeasurement = null;
    }
}
