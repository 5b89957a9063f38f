/*
 * Checks the live audiometer's tone navigation and click snapping against a small fake device
 * controller, and checks that the speech diagram's level axis title ends with the test's unit. The
 * private controller supplies the device frequencies and a maximum level per frequency. Strategy()
 * combines it with fixed audiogram axes into a new ToneChangeStrategy for each test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRATELIO.AudiometryControlLib.Class;
using DRATELIO.AudiometryControlLib.PlotElements;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib.Interface;
using Xunit;

namespace DRATELIO.Tests
{
    // The audiogram views and plot models use WPF types; the tone navigation of the live audiometer is plain.
    public class Part003Tests
    {
        /// <summary>
        /// A controller with fixed answers: tone 1000 Hz at 0 on the right ear, and every Set or
        /// Present call completes at once with true. The empty add and remove accessors discard
        /// event subscriptions. Only AvailableFrequencies and MaxLevels vary, and Strategy() sets
        /// them.
        /// </summary>
        private class Audiometer : IAudiometerController
        {
            public event EventHandler<bool> PatientButtonPressedChanged { add { } remove { } }
            public event EventHandler MaxLevelsChanged { add { } remove { } }

            public IEnumerable<int> AvailableFrequencies { get; set; }
            public IEnumerable<(int frequency, double level)> MaxLevels { get; set; }
            public int Frequency => 1000;
            public double Level => 0;
            public EarSide EarSide => EarSide.Right;
            public PulseTypeEnum ToneType => PulseTypeEnum.Sine;
            public StimulusType StimulusType => StimulusType.Decibel;

            public Task<bool> SetOutputEarSide(EarSide earSide) => Task.FromResult(true);
            public Task<bool> SetTone(int frequency, double level) => Task.FromResult(true);
            public Task<bool> SetToneType(PulseTypeEnum pulseType) => Task.FromResult(true);
            public Task<bool> SetStimulusType(StimulusType stimulusType) => Task.FromResult(true);
            public Task<bool> PresentTone(bool isOn, bool isInverse = true) => Task.FromResult(true);
            public void AcceptTone(bool wasHeard = true) { }
            public void RemoveTone(int frequency, double level) { }
            public void RemoveAllTones() { }
        }

        /// <summary>
        /// The device frequencies are given out of order. 2000 Hz gets a maximum of -20, which lies
        /// below the level axis minimum of -15, so no level at that frequency can be reached.
        /// </summary>
        private static ToneChangeStrategy Strategy() => new ToneChangeStrategy(
            (new AudiogramXAxis { Minimum = 100, Maximum = 9500 }, new AudiogramYAxis { Minimum = -15, Maximum = 125 }),
            new Audiometer
            {
                AvailableFrequencies = new[] { 4000, 500, 1000, 2000 },
                MaxLevels = new (int, double)[] { (500, 120), (1000, 120), (2000, -20), (4000, 80) }
            });

        [Fact]
        public void ArrowKeys_StepAlongDeviceFrequencies_AndRespectMaxLevels()
        {
            var strategy = Strategy();

            // 2000 Hz has no usable level, so the step goes on to 4000 Hz, capped at its maximum.
            Assert.Equal((4000, 80.0), strategy.GetRightTone(1000, 100));
            // Left from 1000 lands on 500 and keeps level 100, which is within the 120 maximum
            // there.
            Assert.Equal((500, 100.0), strategy.GetLeftTone(1000, 100));
            // Up lowers the level by 5 at the same frequency, so 100 becomes 95.
            Assert.Equal((1000, 95.0), strategy.GetUpTone(1000, 100));
            // At 4000 the level already equals the 80 maximum, so Down leaves it at 80.
            Assert.Equal((4000, 80.0), strategy.GetDownTone(4000, 80));
            // 3000 is not one of the device frequencies, and the position counts as blocked.
            Assert.True(strategy.IsPositionBlocked(3000, 50));
        }

        [Fact]
        public void Click_SnapsToClosestTone_AndIgnoresPointsOutsideTheAudiogram()
        {
            var strategy = Strategy();

            // A click at 1100 Hz, 42 snaps to the nearest device frequency, 1000, and to level 40.
            Assert.Equal((1000, 40.0), strategy.GetClosestTone((1100, 42), 500, 0));
            // 12000 Hz lies beyond the x-axis maximum of 9500. The expected result is the two
            // trailing arguments, 500 and 0, unchanged.
            Assert.Equal((500, 0.0), strategy.GetClosestTone((12000, 42), 500, 0));
        }

        [Fact]
        public void SpeechDiagram_LevelAxisCarriesTheUnitOfTheTest()
        {
            // Takes the title of the first axis from CreateSpeechDiagramAxes, which these asserts
            // treat as the level axis.
            string LevelAxisTitle(LevelUnit levelUnit) => AxisFactory.CreateSpeechDiagramAxes(levelUnit).First().Title;

            // The unit text comes from LanguageReader, so the expected suffix follows the loaded
            // language. Only the bracketed end of the title is compared.
            Assert.EndsWith($"[{LanguageReader.Instance.GetString(StringIDEnum.IDS_UNIT_DBHL, false)}]", LevelAxisTitle(LevelUnit.HL));
            Assert.EndsWith($"[{LanguageReader.Instance.GetString(StringIDEnum.IDS_UNIT_DBSPL, false)}]", LevelAxisTitle(LevelUnit.SPL));
        }
    }
}
