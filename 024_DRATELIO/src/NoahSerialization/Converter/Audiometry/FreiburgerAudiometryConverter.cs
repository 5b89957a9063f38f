/*
 * Selects the Freiburg variants for a speech audiometry conversion: it overrides the SRT and
 * speech discrimination sub-measurement types and the stimulus auxiliary parameter, and hands the
 * speech list unchanged to the base constructor.
 */
using System.Collections.Generic;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Database.Xml.Noah.Measurements;

namespace DRATELIO.NoahSerialization.Converter.Audiometry
{
    internal class FreiburgerAudiometryConverter : SpeechAudiometryConverter
    {
        internal FreiburgerAudiometryConverter(IEnumerable<Speech> speechList)
            : base(speechList)
        {
        }

        internal override SubMeasurementTypesEnum SrtSubMeasurementType => SubMeasurementTypesEnum.Freiburg_SRT;

        internal override SubMeasurementTypesEnum SpeechDiscriminationSubMeasurementType => SubMeasurementTypesEnum.Freiburg_Speech;

        internal override AuxiliaryParameter_Type StimulusAuxiliary => AuxiliaryParameter_Type.Freiburger;
    }
}
