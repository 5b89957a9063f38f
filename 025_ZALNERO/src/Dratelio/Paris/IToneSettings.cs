/*
 * Read-only options for tone tests: stimulus mode and presentation duration, default signal per
 * ear, display mode, pulse length, frequency stepping, default tone and noise levels, level after
 * storing, and which air- and bone-conduction frequencies are enabled. It also holds the Pta
 * frequency slots and calculation method, plus monitor and noise settings.
 */
using Dratelio.Common.Communication;
using Dratelio.Paris.InterfaceTypes;

namespace Dratelio.Paris
{
  public interface IToneSettings
  {
    bool                                  IsStimModeInterrupter         { get; }
    /// <summary>
    /// PresenterDuration values equal the number in their name, so Duration500 is 500;
    /// UserControlled is -1, so code must test for it before treating the value as a positive
    /// duration.
    /// </summary>
    AppLibEnum<PresenterDuration>   PresenterDuration             { get; }
    AppLibEnum<ToneAudiometrySignal>       RightEarDefaultSimpleSignal   { get; }
    AppLibEnum<ToneAudiometrySignal>       LeftEarDefaultSimpleSignal    { get; }
    AppLibEnum<ToneAudiometryDisplayMode>   DisplayMode                   { get; }
    bool                                  IsMaskingTableOn              { get; }
    /// <summary>
    /// PulseLength members carry their length as their value, 250 or 500, so casting to int gives
    /// the milliseconds.
    /// </summary>
    AppLibEnum<PulseLength>         PulseLength                   { get; }
    AppLibEnum<ToneSignalType>            DefaultToneSignalType         { get; }
    AppLibEnum<BoneLineStyle>             BoneLineStyle                 { get; }
    AppLibEnum<FrequencyControl>          FrequencyControl              { get; }
    AppLibEnum<FrequencyControl>          FrequencyAfterStore           { get; }
    int                                   ToneDefaultLevel              { get; }
    int                                   NoiseDefaultLevel             { get; }
    /// <summary>
    /// LevelAfterStore uses LevelChange, whose members are Remain, Default and fixed offsets of 30,
    /// 20 or 10 down or 10 or 20 up.
    /// </summary>
    AppLibEnum<LevelChange>               LevelAfterStore               { get; }
    /// <summary>
    /// One flag per air-conduction frequency: 125, 250, 500, 750, 1500, 2000, 3000, 4000, 6000 and
    /// 8000 Hz; the bone-conduction block below repeats the same ten.
    /// </summary>
    bool                                  IsFrequencyEnabledAC125Hz     { get; }
    bool                                  IsFrequencyEnabledAC250Hz     { get; }
    bool                                  IsFrequencyEnabledAC500Hz     { get; }
    bool                                  IsFrequencyEnabledAC750Hz     { get; }
    bool                                  IsFrequencyEnabledAC1500Hz    { get; }
    bool                                  IsFrequencyEnabledAC2000Hz    { get; }
    bool                                  IsFrequencyEnabledAC3000Hz    { get; }
    bool                                  IsFrequencyEnabledAC4000Hz    { get; }
    bool                                  IsFrequencyEnabledAC6000Hz    { get; }
    bool                                  IsFrequencyEnabledAC8000Hz    { get; }
    bool                                  IsFrequencyEnabledBC125Hz     { get; }
    bool                                  IsFrequencyEnabledBC250Hz     { get; }
    bool                                  IsFrequencyEnabledBC500Hz     { get; }
    bool                                  IsFrequencyEnabledBC750Hz     { get; }
    bool                                  IsFrequencyEnabledBC1500Hz    { get; }
    bool                                  IsFrequencyEnabledBC2000Hz    { get; }
    bool                                  IsFrequencyEnabledBC3000Hz    { get; }
    bool                                  IsFrequencyEnabledBC4000Hz    { get; }
    bool                                  IsFrequencyEnabledBC6000Hz    { get; }
    bool                                  IsFrequencyEnabledBC8000Hz    { get; }
    bool                                  ResetToDefaultFrequency       { get; }
    /// <summary>
    /// Eight int slots for the air-conduction Pta frequencies, with a matching eight for bone
    /// conduction; PtaCalculationMethod chooses between Standard and Extended.
    /// </summary>
    int                                   PtaAcFrequency1               { get; }
    int                                   PtaAcFrequency2               { get; }
    int                                   PtaAcFrequency3               { get; }
    int                                   PtaAcFrequency4               { get; }
    int                                   PtaAcFrequency5               { get; }
    int                                   PtaAcFrequency6               { get; }
    int                                   PtaAcFrequency7               { get; }
    int                                   PtaAcFrequency8               { get; }
    int                                   PtaBcFrequency1               { get; }
    int                                   PtaBcFrequency2               { get; }
    int                                   PtaBcFrequency3               { get; }
    int                                   PtaBcFrequency4               { get; }
    int                                   PtaBcFrequency5               { get; }
    int                                   PtaBcFrequency6               { get; }
    int                                   PtaBcFrequency7               { get; }
    int                                   PtaBcFrequency8               { get; }
    AppLibEnum<PtaCalculationMethod>      PtaCalculationMethod          { get; }
    int                                   MonitorLevelTone              { get; }
    int                                   MonitorLevelNoise             { get; }
    /// <summary>
    /// ToneNoiseType values 1 and 2 equal Signal.NarrowBandNoise and Signal.WhiteNoise, and their
    /// XmlEnum strings match those of Signal.
    /// </summary>
    AppLibEnum<ToneNoiseType>             NoiseType                     { get; }
    bool                                  ResetToDefaultLevel           { get; }
  }
}
