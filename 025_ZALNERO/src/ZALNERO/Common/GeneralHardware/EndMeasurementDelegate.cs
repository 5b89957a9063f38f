/*
 * Signature of IMeasurement.EndMeasurement; it receives an integer error code.
 */
namespace ZALNERO.Common.GeneralHardware
{
    public delegate void EndMeasurementDelegate(int errorCode);
}
