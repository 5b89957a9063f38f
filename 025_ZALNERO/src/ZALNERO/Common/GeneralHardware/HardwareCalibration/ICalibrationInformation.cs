/*
 * Reports the last calibration date and holds the next due date and the contact, both settable.
 */
using System;



namespace ZALNERO.Common.GeneralHardware.HardwareCalibration
{
    public interface ICalibrationInformation
    {
        DateTime LastCalibrationDate { get; }
        DateTime NextCalibrationDate { get; set; }
        string CalibrationContact { get; set; }
    }
}
