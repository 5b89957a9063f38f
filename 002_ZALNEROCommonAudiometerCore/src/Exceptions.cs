/*
 * The errors the audiometer core raises: a combination that the calibration or the standard does
 * not cover, a calibration that cannot be used, hardware that is not connected, and no free
 * hardware channel.
 */
using System;

namespace ZALNERO.Common.AudiometerCore
{
    public class NotCalibratedException : Exception
    {
        public NotCalibratedException(string message) : base(message)
        {
        }

        public NotCalibratedException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    public class CalibrationInvalidException : Exception
    {
        public CalibrationInvalidException(string message) : base(message)
        {
        }
    }

    public class HardwareNotConnectedException : Exception
    {
        public HardwareNotConnectedException() : base("The hardware is not connected.")
        {
        }
    }

    public class OutOfHardwareResourcesException : Exception
    {
        public OutOfHardwareResourcesException(string message) : base(message)
        {
        }
    }
}
