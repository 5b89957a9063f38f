/*
 * Drives the audiometer core against the simulated device. It covers the standard's maximum levels
 * and conversions, calibration values saved and reloaded, custom free-field maximums, the classic
 * and new audiometers presenting signals, input calibration, the attenuator test and the wave file
 * reader. Most tests build a Rig, which connects the simulated device, loads the calibration XML
 * for two TDH39 outputs and hands both to the measurement factory. A test then sets up a channel
 * and reads back what reached the simulated outputs, inputs and switches. The audiometers are
 * stopped in finally blocks, because the rig's measurement logic refuses a second measurement
 * while one is still active.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using Xunit;
using ZALNERO.Common.AudiometerCore;
using ZALNERO.Common.AudiometerCore.Calibration;
using ZALNERO.Common.CommonTools;
using ZALNERO.Common.CommonTools.InterfaceTools;
using ZALNERO.Common.GeneralHardware;
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.GeneralHardware.Audiometer.Calibration;
using ZALNERO.Common.GeneralHardware.HardwareCalibration;
using ZALNERO.Common.HardwareControl.Simulated;
using HardwareOutput = ZALNERO.Common.HardwareControl.Hardware.OutputTransducer;
using HardwareSignal = ZALNERO.Common.HardwareControl.Hardware.SignalType;
using IInputCalibration = ZALNERO.Common.GeneralHardware.Audiometer.Calibration.IInputCalibration;
using MicrophoneInput = ZALNERO.Common.HardwareControl.Hardware.MicrophoneInput;

namespace DRATELIO.Tests
{
    public class Part002Tests
    {
        // TDH39 at 1000 Hz in the standard: 7 dB to SPL, 120 dB HL at most; the calibration below
        // gives the output 130 dB SPL at full level, so 3 dB of calibration damping.
        private const string CalibrationXml =
            "<Calibration><Audiometer><Outputs>" +
            "<Transducer Output='AirLeft' Type='TDH39' Serial='A1'><Tone Filter='Flat'>" +
            "<CalibrationData SignalType='Tone' Frequency='1000'><CalibrationLevel>130</CalibrationLevel></CalibrationData>" +
            "<CalibrationData SignalType='Tone' Frequency='2000'><CalibrationLevel>132</CalibrationLevel></CalibrationData>" +
            "</Tone><Speech /></Transducer>" +
            "<Transducer Output='AirRight' Type='TDH39' Serial='A2'><Tone Filter='Flat'>" +
            "<CalibrationData SignalType='Tone' Frequency='1000'><CalibrationLevel>130</CalibrationLevel></CalibrationData>" +
            "<CalibrationData SignalType='NarrowBand' Frequency='1000'><CalibrationLevel>130</CalibrationLevel></CalibrationData>" +
            "</Tone><Speech><CalibrationData SignalType='SpeechNoiseILTASS' Filter='Natural'><CalibrationLevel>120</CalibrationLevel></CalibrationData>" +
            "</Speech></Transducer>" +
            "</Outputs></Audiometer></Calibration>";

        [Fact]
        public void StandardGivesMaxLevelsAndDefaultCalibrationLevel()
        {
            var standard = LoadStandard(out _);

            // The two calls differ only in level mode. At 1000 Hz this gives 120 dB HL and 127 dB
            // SPL, which is the 7 dB conversion of the TDH39.
            var hl = standard.GetMaxLevels(SignalType.PureTone, TransducerType.TDH39, new[] { 125, 1000 }, FilterType.Natural,
                LevelMode.HL, FreeFieldMode.None, 0).ToArray();
            var spl = standard.GetMaxLevels(SignalType.PureTone, TransducerType.TDH39, new[] { 1000 }, FilterType.Natural,
                LevelMode.SPL, FreeFieldMode.None, 0).ToArray();

            Assert.Equal(new[] { 70.0, 120.0 }, hl.Select(level => level.Level));
            Assert.Equal(127.0, spl.Single().Level);
            // Preferred HL level 70 of the transducer, in the SPL calibration method: 70 + 7.
            Assert.Equal(77.0, standard.GetDefaultCalibrationLevel(SignalType.PureTone, TransducerType.TDH39, 1000, FilterType.Natural, 7));
            Assert.Equal(ExtendedRangeMode.Manual, standard.GetExtendedRangeMode(TransducerType.TDH39));
            // A frequency the standard has no entry for cannot be converted.
            Assert.True(double.IsNaN(standard.GetAudiometerStandardValue(SignalType.PureTone, TransducerType.TDH39, 1100,
                FilterType.Natural, FreeFieldMode.None, 0).HlSplConversion));
        }

        [Fact]
        public void CalibrationValuesAreChangedSavedAndReloaded()
        {
            // Each run gets its own temp file, and the finally block deletes it even when an
            // assertion fails.
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            try
            {
                var rig = new Rig();
                // AirLeft's only Tone element in the XML has the Flat filter and holds 1000 and
                // 2000 Hz, and a query for Natural returns both.
                Assert.Equal(new[] { 1000, 2000 }, rig.Values.GetFrequencies(OutputTransducer.AirLeft, SignalType.Tone, FilterType.Natural));
                Assert.Equal(TransducerType.TDH39, rig.Values.GetTransducerType(OutputTransducer.AirLeft));

                // One value is changed at 1000 Hz and one is added at 4000 Hz, which the XML
                // lacks, so GetCalibrationElement must also give an element for a frequency not
                // yet calibrated.
                rig.Values.SetCalibrationValue(rig.Values.GetCalibrationElement(OutputTransducer.AirLeft, SignalType.Tone, 1000, FilterType.Natural), 131.5);
                rig.Values.SetCalibrationValue(rig.Values.GetCalibrationElement(OutputTransducer.AirLeft, SignalType.Tone, 4000, FilterType.Natural), 125);
                // Save writes the values into the Outputs element, and the document that owns it
                // goes to disk, so the reload below depends only on the file.
                rig.Values.Save(rig.Outputs);
                rig.Outputs.OwnerDocument.Save(file);

                var document = new XmlDocument();
                document.Load(file);
                // A second rig built on the saved document, so every value it reports comes from
                // the XML written above and not from the first rig's memory.
                var reloaded = new Rig(document);
                Assert.Equal(131.5, reloaded.Values.GetCalibrationValue(OutputTransducer.AirLeft, SignalType.Tone, 1000, FilterType.Natural));
                Assert.Equal(new[] { 1000, 2000, 4000 }, reloaded.Values.GetFrequencies(OutputTransducer.AirLeft, SignalType.Tone, FilterType.Natural));
                // 500 Hz was never calibrated, so reading it throws instead of giving back a
                // value.
                Assert.Throws<NotCalibratedException>(() => reloaded.Values.GetCalibrationValue(OutputTransducer.AirLeft, SignalType.Tone, 500, FilterType.Natural));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void CustomFreeFieldImportReplacesTheLoadedMaximums()
        {
            var custom = new CustomFreeFieldStandard(new MaxLevelsChangeObserver());
            var document = new XmlDocument();
            document.LoadXml("<CustomFreeField><Transducer><Tone><CalibrationData SignalType='Tone' Frequency='1000'><MaxLevel>80</MaxLevel>" +
                             "</CalibrationData></Tone></Transducer></CustomFreeField>");
            custom.Load(document.DocumentElement);
            var imported = new XmlDocument();
            imported.LoadXml("<CustomFreeField Active='true'><Transducer><Tone><CalibrationData SignalType='Tone' Frequency='2000'>" +
                             "<MaxLevel>90</MaxLevel></CalibrationData></Tone></Transducer></CustomFreeField>");

            // Importing with the Calibration option replaces the loaded maximums rather than
            // merging them: the 1000 Hz entry at 80 is gone, and only the imported 2000 Hz at 90
            // remains.
            custom.Import(imported.DocumentElement, ImportExportOption.Calibration);

            Assert.Equal(new[] { (2000, 90.0) }, custom.GetMaxLevels(TransducerType.FreeField).Select(level => (level.Frequency, level.Level)));
        }

        [Fact]
        public void ClassicAudiometerPresentsToneAndRefusesLevelAboveMaximum()
        {
            var rig = new Rig();
            var audiometer = rig.Factory.CreateMeasurement<IAudiometer>();
            audiometer.Start();
            try
            {
                // The channel plays a 60 dB HL tone at 1000 Hz on AirLeft. Its first hardware
                // channel is kept so the level can be raised past the maximum below.
                var hardwareChannel = PresentTone(audiometer.VirtualChannel1, OutputTransducer.AirLeft).HardwareChannel1;

                // Outputs are assigned while the audiometer runs, so the test finds AirLeft by its
                // transducer rather than by a fixed index.
                var index = rig.Hardware.Outputs.IndexOf(HardwareOutput.AirLeft);
                var output = rig.Hardware.Outputs[index];
                Assert.Equal(HardwareSignal.Tone, output.Signal.SignalType);
                Assert.Equal(1000, output.Signal.Frequency);
                // Calibration damping 3 is the 130 dB SPL calibration minus 127 dB SPL (the 120 dB
                // HL maximum plus 7). Attenuation 60 is the 120 dB HL maximum minus the 60 dB HL
                // asked for.
                Assert.Equal(3, output.CalibrationLevel, 3);
                Assert.Equal(60, output.AttenuatorLevel, 3);
                Assert.True(rig.Hardware.Audiometer[index].SoundOn);

                // Above the standard's maximum the level is refused and the channel is muted.
                Assert.Throws<ArgumentOutOfRangeException>(() => hardwareChannel.Level = 125);
                // The refused level also switches the sound off at the same output.
                Assert.False(rig.Hardware.Audiometer[index].SoundOn);
            }
            finally
            {
                audiometer.Stop();
            }
            // After Stop, output 0 is routed to no transducer.
            Assert.Equal(HardwareOutput.None, rig.Hardware.Outputs[0].Output);
        }

        [Fact]
        public void NewAudiometerPresentsToneAndClipsLevelToMaximum()
        {
            var rig = new Rig();
            var audiometer = rig.Factory.CreateMeasurement<IAudiometer2>();
            audiometer.LevelMode = LevelMode.HL;
            audiometer.Start();
            try
            {
                var channel = audiometer.Channel1;
                // Unlike on the classic audiometer, the frequency is set on the audiometer, and
                // the channel is switched on with ToneSwitch without a mute step.
                channel.Output = OutputTransducer.AirLeft;
                audiometer.Frequency = 1000;
                channel.SignalType = SignalType.PureTone;
                channel.Level = 60;
                channel.ToneSwitch = true;

                var index = rig.Hardware.Outputs.IndexOf(HardwareOutput.AirLeft);
                var output = rig.Hardware.Outputs[index];
                Assert.Equal(HardwareSignal.Tone, output.Signal.SignalType);
                Assert.Equal(1000, output.Signal.Frequency);
                Assert.Equal(3, output.CalibrationLevel, 3);
                Assert.Equal(60, output.AttenuatorLevel, 3);
                Assert.True(rig.Hardware.Audiometer[index].SoundOn);

                // 130 dB HL is above the 120 maximum, and this audiometer clips it to 120 instead
                // of throwing. The attenuation then drops to 120 minus 120, which is 0.
                channel.Level = 130;
                Assert.Equal(120, channel.Level);
                Assert.Equal(0, output.AttenuatorLevel, 3);
            }
            finally
            {
                audiometer.Stop();
            }
        }

        [Fact]
        public void BothAudiometersPresentNarrowBandMaskingAtTheStandardsLevel()
        {
            // Narrow-band noise at 1000 Hz on the TDH39: 7 + 6 dB (ISO 389-4) to SPL, 114 dB HL at most, so the
            // calibration of 130 dB SPL leaves 3 dB of calibration damping and 40 dB HL is 74 dB below the maximum.
            var rig = new Rig();
            var classic = rig.Factory.CreateMeasurement<IAudiometer>();
            classic.Start();
            try
            {
                // A 40 dB HL narrow-band noise on the second virtual channel, routed to AirRight,
                // the output whose XML has a NarrowBand entry at 1000 Hz.
                var masking = PresentTone(classic.VirtualChannel2, OutputTransducer.AirRight, SignalType.NarrowBand, 40);
                AssertNarrowBandOnAirRight(rig);

                // ILTASS speech noise plays the built-in recording through the device's wave player: 19.5 dB to SPL,
                // 100 dB HL at most, so the calibration of 120 dB SPL leaves 0.5 dB and 40 dB HL is 60 dB below the maximum.
                masking.SignalType = SignalType.SpeechNoiseTenSecondsIltass1;
                var output = rig.Hardware.Outputs[rig.Hardware.Outputs.IndexOf(HardwareOutput.AirRight)];
                Assert.Equal(HardwareSignal.LoadWave, output.Signal.SignalType);
                // The same 40 dB HL now gives 60 dB of attenuation instead of 74, because the
                // maximum is 100 dB HL for this signal rather than 114.
                Assert.Equal(0.5, output.CalibrationLevel, 3);
                Assert.Equal(60, output.AttenuatorLevel, 3);
                // On the simulated player only Start sets Playing, so the audiometer started the
                // wave player when the speech noise was chosen.
                Assert.True(rig.Hardware.WaveFile.Playing);
            }
            finally
            {
                // The classic audiometer must stop before the new one can start, since the rig's
                // measurement logic refuses a second active measurement.
                classic.Stop();
            }

            var audiometer = rig.Factory.CreateMeasurement<IAudiometer2>();
            audiometer.Start();
            try
            {
                var masking = audiometer.Channel2;
                masking.Output = OutputTransducer.AirRight;
                audiometer.Frequency = 1000;
                masking.SignalType = SignalType.NarrowBand;
                masking.Level = 40;
                masking.ToneSwitch = true;
                // The new audiometer has to give the same routing, damping, attenuation and switch
                // as the classic one did.
                AssertNarrowBandOnAirRight(rig);
                // It has no hardware signal or playback for ILTASS speech noise, so it does not offer it.
                Assert.DoesNotContain(SignalType.SpeechNoiseIltass, audiometer.GetInterface<IAudiometerSettings>().SupportedSignals);
                // Off, which it offers, silences the channel.
                Assert.Contains(SignalType.Off, audiometer.GetInterface<IAudiometerSettings>().SupportedSignals);
                masking.SignalType = SignalType.Off;
                Assert.Equal(HardwareSignal.NoSignal, rig.Hardware.Outputs[rig.Hardware.Outputs.IndexOf(HardwareOutput.AirRight)].Signal.SignalType);
            }
            finally
            {
                audiometer.Stop();
            }
        }

        [Fact]
        public void ClassicAudiometerTakesAnOutputOnlyFromAMutedChannel()
        {
            // With a single output channel, the two virtual channels have to compete for it.
            var rig = new Rig(outputChannels: 1);
            var audiometer = rig.Factory.CreateMeasurement<IAudiometer>();
            audiometer.Start();
            try
            {
                var first = PresentTone(audiometer.VirtualChannel1, OutputTransducer.AirLeft);
                // The second channel gets its output, signal and frequency while still muted, and
                // none of these steps claims the output.
                var second = audiometer.VirtualChannel2;
                second.FilterType = FilterType.Natural;
                second.HardwareChannel1.Output = OutputTransducer.AirRight;
                second.SignalType = SignalType.PureTone;
                second.Frequency = 1000;

                // Unmuting is the step that claims an output, and it fails while the first channel
                // holds the only one.
                Assert.Throws<OutOfHardwareResourcesException>(() => second.Mute = false);

                // Muting the first channel frees output 0, so the second channel can take it for
                // AirRight.
                first.Mute = true;
                second.Mute = false;
                Assert.Equal(HardwareOutput.AirRight, rig.Hardware.Outputs[0].Output);
                // An index of -1 shows that the muted hardware channel no longer holds an output.
                Assert.Equal(-1, ((HardwareChannel)first.HardwareChannel1).HardwareOutputIndex);
            }
            finally
            {
                audiometer.Stop();
            }
        }

        [Fact]
        public void NewAudiometerPlaysALoadedWaveThroughTheDevice()
        {
            var rig = new Rig();
            // Only the wave player is used here; the measurement itself is never started.
            var player = rig.Factory.CreateMeasurement<IAudiometer2>().WavePlayer;
            // Starts at -1 so the assertion can tell that the event fired with index 0.
            var started = -1;
            var ended = false;
            player.PlayBackStarted += index => started = index;
            player.PlayBackEnded += () => ended = true;
            var data = new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 };

            player.LoadWaveStream(new MemoryStream(data), 2);
            player.PlayWave();
            // One 4096-byte request through RequestSound, as the device makes it; all eight loaded
            // bytes fit in this first buffer.
            var played = rig.Hardware.WaveFile.Play(4096);

            Assert.Equal(data, played.Take(data.Length));
            // The rest of the buffer is zero. The end of the data is reached within this one
            // request, so PlayBackEnded has fired and the player has stopped.
            Assert.All(played.Skip(data.Length), b => Assert.Equal(0, b));
            Assert.Equal(0, started);
            Assert.True(ended);
            Assert.False(rig.Hardware.WaveFile.Playing);
        }

        [Fact]
        public void InputCalibrationRoutesTheSelectedInputAndStoresItsCalibration()
        {
            var rig = new Rig();
            var calibration = rig.Factory.CreateMeasurement<IInputCalibration>();
            // The input is chosen before Start, and Start does the routing for it.
            calibration.Input = 1;
            calibration.Start();

            // The calibration signal goes out on output 0.
            var output = rig.Hardware.Outputs[0];
            Assert.Equal(HardwareOutput.CalibrationOutput, output.Output);
            Assert.Equal(HardwareSignal.WhiteNoise, output.Signal.SignalType);
            // The white noise is tied to the chosen input object itself, index 1, not to a copy.
            Assert.Same(rig.Hardware.Inputs[1], output.Signal.InputChannel);
            Assert.Equal(MicrophoneInput.InternalMicrophone, rig.Hardware.Inputs[1].Input);
            Assert.True(rig.Hardware.Audiometer[0].SoundOn);

            // The offset reaches both hardware input 1 and the calibration attenuator of input 1;
            // the level shows up as the analog input's damping.
            calibration.Offset = 12;
            calibration.Level = 25;
            Assert.Equal(12, rig.Hardware.Inputs[1].Offset);
            Assert.Equal(12, rig.Hardware.Calibration.InputAttenuators[1].Offset);
            Assert.Equal(5, rig.Hardware.Audiometer.AnalogInputs[1].InputDamping);

            calibration.Stop();
            // Stop puts both the output and the input back to None and switches the sound off.
            Assert.Equal(HardwareOutput.None, output.Output);
            Assert.Equal(MicrophoneInput.None, rig.Hardware.Inputs[1].Input);
            Assert.False(rig.Hardware.Audiometer[0].SoundOn);
        }

        [Fact]
        public void AttenuatorTestDrivesOutputsInputsAndMonitor()
        {
            var rig = new Rig();
            // The attenuator test comes from the calibration factory, built on the same logic,
            // hardware and features as the rig's audiometer factory.
            var test = new CalibrationMeasurementFactory(rig.Logic, rig.Hardware, rig.Features).CreateMeasurement<IAttenuatorTest>();
            test.Start();

            var output = test.Outputs[0];
            output.Output = DirectOutputTransducer.Headset1Left;
            // The signal MicrophoneInput2 is tied to hardware input index 1, counted from zero,
            // the same input Mic2 is connected to below.
            output.Signal = TestSignal.MicrophoneInput2;
            output.AttenuatorLevel = 40;
            output.ToneSwitch = true;
            test.Inputs[1].Input = DirectInputTransducer.Mic2;
            test.Inputs[1].Damping = 20;
            // The assertions below expect monitor 1 to be on and listening to output 0.
            test.MonitorLevel = 30;

            var hardwareOutput = rig.Hardware.Outputs[0];
            Assert.Equal(HardwareOutput.Headset1Left, hardwareOutput.Output);
            Assert.Equal(HardwareSignal.AnalogInput, hardwareOutput.Signal.SignalType);
            Assert.Same(rig.Hardware.Inputs[1], hardwareOutput.Signal.InputChannel);
            Assert.Equal(40, hardwareOutput.AttenuatorLevel);
            Assert.True(rig.Hardware.Audiometer[0].SoundOn);
            Assert.Equal(MicrophoneInput.Mic2, rig.Hardware.Inputs[1].Input);
            Assert.Equal(20, rig.Hardware.Audiometer.AnalogInputs[1].InputDamping);
            Assert.True(rig.Hardware.Audiometer.Monitor1[0]);
            Assert.True(rig.Hardware.Audiometer.Monitor1.On);

            test.Stop();
            // Unlike input calibration, stopping the attenuator test sets the output and input to
            // Off rather than None.
            Assert.Equal(HardwareOutput.Off, hardwareOutput.Output);
            Assert.Equal(MicrophoneInput.Off, rig.Hardware.Inputs[1].Input);
            Assert.False(rig.Hardware.Audiometer.Monitor1[0]);
        }

        [Fact]
        public void WaveFileReaderSkipsUnknownChunksAndReadsTheSamples()
        {
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".wav");
            // Sixteen bytes are four stereo 16-bit frames, with a block align of 4.
            var samples = new byte[] { 1, 0, 2, 0, 3, 0, 4, 0, 5, 0, 6, 0, 7, 0, 8, 0 };
            using (var writer = new BinaryWriter(File.Create(file)))
            {
                writer.Write(Encoding.ASCII.GetBytes("RIFF"));
                // RIFF size = 4 for "WAVE" + 12 for LIST (8 header + 4) + 24 for fmt (8 header +
                // 16) + 8 for the data header + 16 samples = 64.
                writer.Write(4 + 12 + 24 + 8 + samples.Length);
                writer.Write(Encoding.ASCII.GetBytes("WAVE"));
                // The LIST chunk comes before fmt, so the reader has to skip a chunk it does not
                // know to find the format.
                writer.Write(Encoding.ASCII.GetBytes("LIST"));
                writer.Write(4);
                writer.Write(Encoding.ASCII.GetBytes("INFO"));
                writer.Write(Encoding.ASCII.GetBytes("fmt "));
                writer.Write(16);
                writer.Write((short)1);
                writer.Write((short)2);
                writer.Write(22050);
                // The byte rate is the sample rate times the block align of 4.
                writer.Write(22050 * 4);
                writer.Write((short)4);
                writer.Write((short)16);
                writer.Write(Encoding.ASCII.GetBytes("data"));
                writer.Write(samples.Length);
                writer.Write(samples);
                // Two bytes after the data chunk, outside every declared size; the data stream
                // still has to end after the 16 samples.
                writer.Write(new byte[] { 9, 9 });
            }
            try
            {
                using (var reader = new WaveFileReader(file))
                {
                    reader.Read();
                    Assert.Equal(2, reader.Format.Channels);
                    Assert.Equal(22050u, reader.Format.SamplesPerSec);
                    // The stream is exactly as long as the data chunk declares, so the two
                    // trailing bytes are not part of it.
                    Assert.Equal(samples.Length, reader.DataStream.Length);
                    var read = new byte[32];
                    // A 32-byte read returns only the 16 sample bytes.
                    Assert.Equal(samples.Length, reader.DataStream.Read(read, 0, read.Length));
                    Assert.Equal(samples, read.Take(samples.Length));
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void WaveFileReaderSkipsAChunkBeforeTheData()
        {
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".wav");
            // Eight bytes are two stereo 16-bit frames.
            var samples = new byte[] { 1, 0, 2, 0, 3, 0, 4, 0 };
            using (var writer = new BinaryWriter(File.Create(file)))
            {
                writer.Write(Encoding.ASCII.GetBytes("RIFF"));
                // RIFF size = 4 for "WAVE" + 24 for fmt + 14 for LIST (8 header + 5 body + 1 pad)
                // + 8 for the data header + 8 samples = 58.
                writer.Write(4 + 24 + 14 + 8 + samples.Length);
                writer.Write(Encoding.ASCII.GetBytes("WAVE"));
                writer.Write(Encoding.ASCII.GetBytes("fmt "));
                writer.Write(16);
                writer.Write((short)1);
                writer.Write((short)2);
                writer.Write(22050);
                writer.Write(22050 * 4);
                writer.Write((short)4);
                writer.Write((short)16);
                // A LIST chunk of odd length, padded to an even size, between fmt and data.
                writer.Write(Encoding.ASCII.GetBytes("LIST"));
                // The size counts 5 bytes, not the pad byte, so by the RIFF rule of even chunk
                // sizes the reader must skip 6 to land on "data".
                writer.Write(5);
                writer.Write(Encoding.ASCII.GetBytes("INFOx"));
                writer.Write((byte)0);
                writer.Write(Encoding.ASCII.GetBytes("data"));
                writer.Write(samples.Length);
                writer.Write(samples);
            }
            try
            {
                using (var reader = new WaveFileReader(file))
                {
                    reader.Read();
                    Assert.Equal(samples.Length, reader.DataStream.Length);
                    var read = new byte[32];
                    Assert.Equal(samples.Length, reader.DataStream.Read(read, 0, read.Length));
                    Assert.Equal(samples, read.Take(samples.Length));
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void CalibrationDataSetsGoOnAfterAnUncalibratedSet()
        {
            var rig = new Rig();
            var audiometer = rig.Factory.CreateMeasurement<IAudiometer>();

            // The TDH39 is not linearized, so the first set is not calibrated.
            var sets = audiometer.GetCalibrationDataSets(new[]
            {
                new CalibrationDataSet(OutputTransducer.AirLeft, SignalType.Tone, FilterType.NaturalLinear),
                new CalibrationDataSet(OutputTransducer.AirLeft, SignalType.Tone, FilterType.Natural)
            }).ToArray();

            // Only the Natural set yields entries, the 1000 and 2000 Hz tone values of AirLeft.
            // The uncalibrated first set is passed over and does not end the sequence.
            Assert.Equal(new[] { 1000, 2000 }, sets.Select(set => set.Frequency));
            Assert.All(sets, set => Assert.Equal(FilterType.Natural, set.FilterType));
        }

        [Fact]
        public void CustomFreeFieldMaximumsSetAfterAnInactiveSaveAreSaved()
        {
            var document = new XmlDocument();
            // An empty Tone element, so no maximums are loaded.
            document.LoadXml("<CustomFreeField><Transducer><Tone /></Transducer></CustomFreeField>");
            var custom = new CustomFreeFieldStandard(new MaxLevelsChangeObserver());
            custom.Load(document.DocumentElement);
            // The first save happens while the standard is inactive.
            custom.Save(document.DocumentElement);

            // Activating the standard and setting a 1000 Hz maximum of 80 after that save must
            // still reach the file on the next save.
            custom.Active = true;
            custom.SetMaximumLevels(TransducerType.FreeField, new[] { new LevelInfo(SignalType.PureTone, 1000, 80) });
            custom.Save(document.DocumentElement);

            var reloaded = new CustomFreeFieldStandard(new MaxLevelsChangeObserver());
            reloaded.Load(document.DocumentElement);
            // The reload from the same element finds the 80 written by the second save.
            Assert.Equal(new[] { 80.0 }, reloaded.GetMaxLevels(TransducerType.FreeField).Select(level => level.Level));
        }

        /// <summary>
        /// A 1000 Hz signal (a tone at 60 dB HL unless given) on the first hardware channel, switched on.
        /// </summary>
        private static IVirtualChannel PresentTone(IVirtualChannel channel, OutputTransducer output,
            SignalType signal = SignalType.PureTone, double level = 60)
        {
            channel.FilterType = FilterType.Natural;
            channel.LevelMode = LevelMode.HL;
            channel.HardwareChannel1.Output = output;
            channel.SignalType = signal;
            channel.Frequency = 1000;
            channel.Level = level;
            // Unmuting is the step that claims a hardware output, as the shared-output test shows,
            // so it comes after the routing is set.
            channel.Mute = false;
            channel.ToneSwitch = true;
            return channel;
        }

        /// <summary>
        /// Used by both audiometers, so both are held to the same output settings for 40 dB HL
        /// narrow-band noise.
        /// </summary>
        private static void AssertNarrowBandOnAirRight(Rig rig)
        {
            var index = rig.Hardware.Outputs.IndexOf(HardwareOutput.AirRight);
            var output = rig.Hardware.Outputs[index];
            Assert.Equal(HardwareSignal.NarrowBand, output.Signal.SignalType);
            Assert.Equal(1000, output.Signal.Frequency);
            Assert.Equal(3, output.CalibrationLevel, 3);
            Assert.Equal(74, output.AttenuatorLevel, 3);
            Assert.True(rig.Hardware.Audiometer[index].SoundOn);
        }

        private static AudiometerStandard LoadStandard(out CalibrationConditions conditions)
        {
            // The conditions are created empty and are loaded from an empty element below, after
            // the standard holds them.
            conditions = new CalibrationConditions(null);
            var standard = new AudiometerStandard(AudiometerStandard.LoadAudiometerStandard(), conditions);
            // Loading the conditions selects the standards they name.
            conditions.Load(new XmlDocument().CreateElement("CalibrationConditions"));
            return standard;
        }

        /// <summary>
        /// The audiometer core as a device driver puts it together, on a simulated device with a
        /// TDH39 on the left air output.
        /// </summary>
        private sealed class Rig
        {
            public readonly SimulatedHardwareControl Hardware;
            public readonly MeasurementLogic Logic = new MeasurementLogic();
            public readonly CalibrationFeatures Features;
            public readonly CalibrationValues Values;
            public readonly XmlElement Outputs;
            public readonly AudMeasurementFactory Factory;

            /// <summary>
            /// Four output channels unless given; a calibration document can be passed in to load
            /// values saved by an earlier rig.
            /// </summary>
            public Rig(XmlDocument calibration = null, int outputChannels = 4)
            {
                Hardware = new SimulatedHardwareControl(outputChannels);
                if (calibration == null)
                {
                    calibration = new XmlDocument();
                    calibration.LoadXml(CalibrationXml);
                }
                // The Outputs element stays part of its document, which the save test writes to
                // disk through OwnerDocument.
                Outputs = (XmlElement)calibration.SelectSingleNode("Calibration/Audiometer/Outputs");

                var standard = LoadStandard(out _);
                // One observer is shared by the custom free-field standard and the factory.
                var observer = new MaxLevelsChangeObserver();
                var customStandard = new CustomFreeFieldStandard(observer);
                Features = new CalibrationFeatures(Hardware);
                // Values fills two of the factory's parameters.
                Values = new CalibrationValues(Hardware, customStandard, new FreeFieldSetup(), Features);
                Factory = new AudMeasurementFactory(Logic, Hardware, new InterfaceProvider(), Values, Values, standard, customStandard,
                    Hardware.Calibration, Features, new FeatureTable(), observer, null);
                Hardware.Connect();
                Values.Load(Outputs);
            }
        }

        /// <summary>
        /// Lets one measurement at a time use the device, as the host's measurement logic does.
        /// </summary>
        private sealed class MeasurementLogic : IMeasurementLogic
        {
            public IMeasurement ActiveMeasurement { get; private set; }

            /// <summary>
            /// Grants the device when no measurement holds it or when the asking one already does,
            /// so a repeated start by the same measurement succeeds; any other measurement is
            /// refused.
            /// </summary>
            public bool RequestStart(IMeasurement measurement)
            {
                if (ActiveMeasurement != null && ActiveMeasurement != measurement)
                    return false;
                ActiveMeasurement = measurement;
                return true;
            }

            public bool RequestStart(IMonitorActivity monitorActivity)
            {
                // Monitor activity may start only while no measurement is active, and starting it
                // does not take the device.
                return ActiveMeasurement == null;
            }

            public void StopMeasurement(IMeasurement measurement)
            {
                // Only the active measurement releases the device; stopping any other leaves it
                // held.
                if (ActiveMeasurement == measurement)
                    ActiveMeasurement = null;
            }
        }
    }
}
