/*
 * Second audiometer contract. Two IChannel objects sit beside a single Frequency, filter priority,
 * level mode and free field mode. Monitors, talk objects, a wave player and left and right patient
 * responses are sub-objects, and Pause, Resume and IsPaused control the whole measurement.
 */
using ZALNERO.Common.GeneralHardware.Attributes;
using System.Collections.Generic;

namespace ZALNERO.Common.GeneralHardware.Audiometer
{
    public interface IAudiometer2 : IMeasurement
    {
        IChannel Channel1 { get; }
        IChannel Channel2 { get; }
        int Frequency { get; set; }
        /// <summary>
        /// A sequence of FilterType values, so several modes can be listed at once.
        /// </summary>
        IEnumerable<FilterType> FilterPriority { get; set; }
        LevelMode LevelMode { get; set; }
        FreeFieldMode FreeFieldMode { get; set; }
        IInputAdjust InputAdjust { [RemoteConstant] get; }
        IMonitor2 Monitor1 { [RemoteConstant] get; }
        IMonitor2 Monitor2 { [RemoteConstant] get; }
        IMonitorOutput MonitorOutput { get; }
        IMonitorOutput AssistantMonitorOutput { get; }
        ITalkBack TalkBack { [RemoteConstant] get; }
        ITalkForward TalkForward { [RemoteConstant] get; }
        ITalkForwardIntercom TalkForwardIntercom { [RemoteConstant] get; }
        IWavePlayer WavePlayer { get; }
        ISinglePatientResponse LeftPatientResponse { get; }
        ISinglePatientResponse RightPatientResponse { get; }
        void Pause();
        void Resume();
        bool IsPaused { get; }
        T GetInterface<T>();
    }
}
