/*
 * An empty abstract base class with no members; it only supplies a shared type.
 */
using Dratelio.Paris.InterfaceTypes;
using ZALNERO.Common.GeneralHardware.Audiometer;

namespace Dratelio.Paris.InterfaceTypes
{
    public abstract class AudiometryMeasurementPoint
    {
    }
}
