/*
 * Named pump speed values; Default is the largest, at 600.
 */
using System;

namespace DRATELIO.Simulation.TestDataGenerator.Enums
{
    [Flags]
    public enum TympPumpSpeed
    {
        Default = 600,
        VerySlow = 50,
        Slow = 150,
        Medium = 250,
        High = 400
    }
}
