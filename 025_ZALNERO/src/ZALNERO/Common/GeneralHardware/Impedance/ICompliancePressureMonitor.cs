/*
 * Start/Stop contract with an IsRunning flag and an event that carries three unnamed doubles.
 */
using System;

namespace ZALNERO.Common.GeneralHardware.Impedance
{
  public interface ICompliancePressureMonitor
  {
    bool IsRunning { get; }

    void Start();
    void Stop();

    event Action<double, double, double> NewMeasurement;
  }
}
