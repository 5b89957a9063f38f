/*
 * Fills the map of transducer models per output: every calibrated output of the hardware gets the
 * models its case offers, kept to those the hardware supports; not selected is always offered.
 */
using System.Linq;
using ZALNERO.Common.GeneralHardware.Audiometer.Calibration;

namespace ZALNERO.Common.AudiometerCore.Calibration
{
    internal partial class CalibrationSetup
    {
        private void FindSupportedTransducers()
        {
            var outputs = calibrationFeatures.SupportedCalibratedOutputs;
            var allSupportedTypes = calibrationFeatures.SupportedTypes;
            // Inserts are offered on the first headset only when it is the one headset output.
            var singleOutput = outputs.Count(IsHeadSet1Or2Left) == 1;
            // With the full-range headset the narrower headset models are not offered.
            var fullRangeSupported = allSupportedTypes.Contains(TransducerType.HeadSet25);

            foreach (var output in outputs)
            {
                supportedTransducers[output] = GetTypesForOutput(output, allSupportedTypes, fullRangeSupported, singleOutput)
                    .Where(type => type == TransducerType.NotSelected || allSupportedTypes.Contains(type))
                    .ToArray();
            }
        }
    }
}
