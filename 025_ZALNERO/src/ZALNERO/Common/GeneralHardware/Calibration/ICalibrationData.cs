/*
 * Handles calibration data for each unit (mainboard, shoulder box, probe and pre-amp transducer)
 * or for all units in one call. Every Get and Set method takes only a path and returns nothing, so
 * a caller passes the same kind of path argument in both directions.
 */
namespace ZALNERO.Common.GeneralHardware.Calibration
{
    public interface ICalibrationData
    {
        void GetMainboardCalibrationData(string path);

        void GetShoulderBoxCalibrationData(string path);

        void GetProbeCalibrationData(string path);

        void GetPreAmpTransducerCalibrationData(string path);

        void GetAllCalibrationData(string path);

        void SetMainboardCalibrationData(string path);

        void SetShoulderBoxCalibrationData(string path);

        void SetProbeCalibrationData(string path);

        void SetPreAmpTransducerCalibrationData(string path);

        void SetAllCalibrationData(string path);
    }
}
