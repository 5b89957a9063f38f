/*
 * The editable calibration of an audiometer: the transducer set up on each output, the free-field
 * setup, and the single calibration entries, reached through an element handle.
 */
using System;
using System.Xml;
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.GeneralHardware.Audiometer.Calibration;

namespace ZALNERO.Common.AudiometerCore.Calibration
{
    public interface ICalibrationValues : ICalibrationReader
    {
        IFreeFieldSetup FreeFieldSetup { get; }

        ITransducerSetup GetTransducerSetup(OutputTransducer output);

        /// <summary>
        /// Writes the transducer setups back into the calibration.
        /// </summary>
        void ApplyTransducerSetup();

        /// <summary>
        /// The entry for the combination, created with value 0 when it does not exist yet.
        /// </summary>
        object GetCalibrationElement(OutputTransducer outputTransducer, SignalType signalType, int frequency, FilterType filterType);

        double GetCalibrationValue(object calElement);

        void SetCalibrationValue(object calElement, double calibrationValue);

        event Action<XmlElement> CalibrationChanged;
    }
}
