/*
 * Declares the contract that a running audiometry test exposes to the rest of the app, plus the
 * enums it relies on. IAudiometryMeasurement covers per-channel stimulus levels and limits,
 * talk-forward and talk-back, monitor levels and muting, and its talk and monitor level methods
 * hand back the updated model so callers can refresh from the returned value.
 * IStoreableMeasurementPoint lets a store compare a new point with an existing one for a given
 * test type.
 */
using ZALNERO.Common.GeneralHardware.Audiometer;
using Dratelio.Paris.InterfaceTypes;

namespace Dratelio.Paris
{
  /// <summary>
  /// Names which part of the model changed; None and All stand for no field and every field.
  /// </summary>
  public enum AudiometryModelFieldType
  {
    None,
    All,
    EarSide,
    Transducer,
    Frequency,
    Level,
    Signal,
    ToneSignalType,
    ToneTestType
  }

  public interface IAudiometryMeasurement
  {
    AudiometryTestType AudiometryTestType { get; }

    MeasurementState State { get; }
    string StateString { get; }

    int GetWarningLevel(int channelNr);
    int GetMaximumLevel(int channelNr);

    SignalType GetSignalType(int channelNr);

    ILedKeys GetModelReadonly();

    StimulusPresentationModel GetStimulusPresentationModel();
    bool IncreaseLevel(int channelNr);
    bool DecreaseLevel(int channelNr);
    void SetToDefault();

    TalkModel GetTalkModel();
    bool ActivateTalkForward();
    bool DeactivateTalkForward();
    void SetTalkForwardSound(bool isSoundOn);
    TalkModel TalkForwardIncreaseLevel();
    TalkModel TalkForwardDecreaseLevel();
    TalkModel TalkBackIncreaseLevel();
    TalkModel TalkBackDecreaseLevel();
    void SetTalkToDefault();

    bool IsMuted { get; }
    bool SetGeneralMuteState(bool isActive, bool considerDefaultLevelSetting);

    MonitorModel GetMonitorModel();
    MonitorModel MonitorIncreaseLevel(MonitorSignal monitorSignal);
    MonitorModel MonitorDecreaseLevel(MonitorSignal monitorSignal);

    void SetMonitorDialogActive(bool isActive);
  }

  public interface IStoreableMeasurementPoint
  {
    EarSide     EarSide  { get; }
    bool        IsBinaural  { get; }

    bool ShouldReplace(IStoreableMeasurementPoint other, AudiometryTestType audiometryTestType);
  }

  public enum MeasurementState
  {
    Unknown,
    Initializing,
    Initialized,
    TalkForward
  }
}
