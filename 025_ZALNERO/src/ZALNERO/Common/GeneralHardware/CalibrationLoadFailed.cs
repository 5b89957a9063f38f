/*
 * Callback raised when calibration loading fails; it returns a Stream.
 */
using System.IO;

namespace ZALNERO.Common.GeneralHardware
{
    public delegate Stream CalibrationLoadFailed();
}
