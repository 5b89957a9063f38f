/*
 * The audiometer standard of the device: the shared standards document, with the tone and speech
 * standard and the calibration method taken from the device's calibration conditions.
 */
using System.Xml;
using ZALNERO.Common.AudiometerCore.Calibration;

namespace Seldavex.Hardware.TeslaHardware.Auxillary
{
    internal class TeslaAudiometerStandard : AudiometerStandard
    {
        public TeslaAudiometerStandard(XmlDocument standardsDoc, ICalibrationConditions calibrationConditions)
            : base(standardsDoc, calibrationConditions)
        {
        }
    }
}
