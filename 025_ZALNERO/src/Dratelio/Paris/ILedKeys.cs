/*
 * Read-only key indicator state: the transducer on each of the two channels and whether pulse,
 * warble, lock and track modes are on.
 */
using Dratelio.Common.Communication;
using Dratelio.Paris.InterfaceTypes;

namespace Dratelio.Paris
{
  public interface ILedKeys
  {
    AppLibEnum<Transducer> Channel1Transducer { get; }
    AppLibEnum<Transducer> Channel2Transducer { get; }
    bool IsPulseActive { get; }
    bool IsWarbleActive { get; }
    bool IsLockModeActive { get; }
    bool IsTrackModeActive { get; }
  }
}
