/*
 * Read-only defaults and options for speech tests: display mode, default test and per-ear signal,
 * monitor and input calibration levels, noise type, default speech and noise levels, level unit,
 * wave test selection, filter and reset behaviour.
 */
using Dratelio.Common.Communication;
using Dratelio.Paris.InterfaceTypes;

namespace Dratelio.Paris
{
  public interface ISpeechSettings
  {
    AppLibEnum<SpeechAudiometryDisplayMode> DisplayMode                 { get; }
    AppLibEnum<SpeechTestType>              DefaultSpeechTestType       { get; }
    AppLibEnum<SpeechAudiometrySignal>      RightEarDefaultSpeechSignalType { get; }
    AppLibEnum<SpeechAudiometrySignal>      LeftEarDefaultSpeechSignalType  { get; }
    int                                     MonitorLevelSpeech          { get; }
    int                                     MonitorLevelNoise           { get; }
    int                                     InputCalibrationMic         { get; }
    int                                     InputCalibrationAux         { get; }
    /// <summary>
    /// SpeechNoiseType values 2 and 6 equal Signal.WhiteNoise and Signal.SpeechNoise, so a stored
    /// noise type casts straight to Signal.
    /// </summary>
    AppLibEnum<SpeechNoiseType>             NoiseType                   { get; }
    int                                     SpeechDefaultLevel          { get; }
    bool                                    AddPtaToSpeechDefaultLevel  { get; }
    int                                     NoiseDefaultLevel           { get; }
    AppLibEnum<AudiometryLevelUnit>         LevelUnit                   { get; }
    string                                  DefaultWaveTest             { get; }
    int                                     DefaultWaveGroupIndex       { get; }
    AppLibEnum<SimpleFilterType>            Filter                      { get; }
    AppLibEnum<DefaultSpeechTest>           DefaultSpeechTest           { get; }
    bool                                    ResetToDefaultLevel         { get; }
  }
}
