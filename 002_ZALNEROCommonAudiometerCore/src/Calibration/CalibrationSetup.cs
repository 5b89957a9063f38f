/*
 * Lists, for each audiometer output, which transducer models may be chosen, and passes calibration
 * access and preloading through to a calibration values object. The output-to-types map is filled
 * on the first query and then served from that cache by both SupportedOutputs and
 * GetSupportedTransducerTypes. Transducer setups, the free-field setup and Apply go straight to
 * the calibration values given to the constructor. Preloading goes through one helper shared by
 * every instance, which gets this instance's calibration values as an argument on each call.
 */
namespace ZALNERO.Common.AudiometerCore.Calibration
{
    using System.Collections.Generic;
    using GeneralHardware.Audiometer;
    using GeneralHardware.Audiometer.Calibration;

    internal partial class CalibrationSetup : ICalibrationSetup
    {
        /// <summary>
        /// One helper instance serves all setups; per-setup data reaches it only through the
        /// arguments of LoadPreCalibration.
        /// </summary>
        private static readonly PreCalibrationHelper PreCalibrationHelper = new PreCalibrationHelper();

        /// <summary>
        /// Insert earphone models offered on the Supra2 outputs, and on the Supra1 outputs when
        /// that output is used on its own.
        /// </summary>
        private static readonly TransducerType[] InsertTypes =
            {
                TransducerType.InsertInterin35H,
                TransducerType.InsertInterinP8A35H,
                TransducerType.E_A_RCalFoamInsertP,
                TransducerType.E_A_RCalFoamInsertP30dB,
                TransducerType.E_A_RCalFoamInsertP70dB,
                TransducerType.InsertInterinP8A35HMapped,
                TransducerType.InsertInterin35HMapped,
                TransducerType.InsertInterinP8A35H3kMapped,
                TransducerType.InsertInterin35H3kMapped
            };

        private readonly ICalibrationValues calibrationValues;
        private readonly CalibrationFeatures calibrationFeatures;

        /// <summary>
        /// Cache from output to allowed types; an empty map means it is not built yet, so a build
        /// that adds no outputs is simply attempted again on the next query.
        /// </summary>
        private readonly Dictionary<OutputTransducer, TransducerType[]> supportedTransducers =
            new Dictionary<OutputTransducer, TransducerType[]>();

        public CalibrationSetup(ICalibrationValues calibrationValues, CalibrationFeatures calibrationFeatures)
        {
            this.calibrationValues = calibrationValues;
            this.calibrationFeatures = calibrationFeatures;
        }

        public IEnumerable<OutputTransducer> SupportedOutputs
        {
            get
            {
                // The first read of the outputs builds the map, so it must not be read while the
                // map is half filled.
                if (supportedTransducers.Count == 0)
                {
                    FindSupportedTransducers();
                }

                return supportedTransducers.Keys;
            }
        }

        public IEnumerable<TransducerType> GetSupportedTransducerTypes(OutputTransducer outputTransducer)
        {
            if (supportedTransducers.Count == 0)
            {
                FindSupportedTransducers();
            }

            // An output not in the map gets an empty array instead of null, so callers can
            // enumerate the result without a check.
            if (supportedTransducers.ContainsKey(outputTransducer))
            {
                return supportedTransducers[outputTransducer];
            }

            return new TransducerType[0];
        }

        public ITransducerSetup GetTransducerSetup(OutputTransducer transducer)
        {
            return calibrationValues.GetTransducerSetup(transducer);
        }

        public IFreeFieldSetup FreeFieldSetup
        {
            get { return calibrationValues.FreeFieldSetup; }
        }

        /// <summary>
        /// Pushes the current transducer setup through the calibration values object; nothing
        /// cached in this class changes.
        /// </summary>
        public void Apply()
        {
            calibrationValues.ApplyTransducerSetup();
        }

        public void LoadPreCalibration(IEnumerable<OutputTransducer> outputs)
        {
            PreCalibrationHelper.LoadPreCalibration(outputs, calibrationValues);
        }

        /// <summary>
        /// True only for Supra2All and Supra1Left.
        /// </summary>
        private static bool IsHeadSet1Or2Left(OutputTransducer outputTransducer)
        {
            return outputTransducer == OutputTransducer.Supra2All || outputTransducer == OutputTransducer.Supra1Left;
        }

        /// <summary>
        /// Lazy iterator whose lists always begin with NotSelected, so any output can be left
        /// unassigned; an output with no case below yields only NotSelected. allSupportedTypes is
        /// used only for Freefield20. For example, Supra1Left with fullRangeSupported true and
        /// singleOutput false yields 10 entries: NotSelected, HeadSet25 and the eight headsets from
        /// HeadSet70 on. With fullRangeSupported false it yields 13, and with singleOutput also
        /// true it yields 22 after adding the nine insert types.
        /// </summary>
        private IEnumerable<TransducerType> GetTypesForOutput(OutputTransducer output, 
            IEnumerable<TransducerType> allSupportedTypes, 
            bool fullRangeSupported, 
            bool singleOutput)
        {
            yield return TransducerType.NotSelected;

            switch (output)
            {
                case OutputTransducer.Freefield20:
                    foreach (TransducerType transducerType in allSupportedTypes)
                    {
                        yield return transducerType;
                    }

                    break;
                case OutputTransducer.Supra1Left:
                case OutputTransducer.Supra1Right:
                    yield return TransducerType.HeadSet25;

                    // The three narrower headset models are offered only when full range is not
                    // supported.
                    if (!fullRangeSupported)
                    {
                        yield return TransducerType.HeadSet13;
                        yield return TransducerType.HeadSet300_400;
                        yield return TransducerType.HeadSet300_4000;
                    }

                    yield return TransducerType.HeadSet70;
                    yield return TransducerType.HeadSet45;
                    yield return TransducerType.HeadSetNHSHE2;
                    yield return TransducerType.HeadSetIL28023;
                    yield return TransducerType.HeadSetIL28023Occluded;
                    yield return TransducerType.HeadSetBD712A;
                    yield return TransducerType.HeadSetSupra2017;
                    yield return TransducerType.HeadSetIL28023_2017;

                    // Inserts are offered on a Supra1 output only when it is the single output.
                    if (singleOutput)
                    {
                        foreach (TransducerType insertType in InsertTypes)
                        {
                            yield return insertType;
                        }
                    }

                    break;
                case OutputTransducer.Supra2All:
                case OutputTransducer.Supra2Right:
                    foreach (TransducerType transducerType in InsertTypes)
                    {
                        yield return transducerType;
                    }

                    // Feature-dependent insert types follow the fixed ones; a type present in both
                    // lists appears twice.
                    foreach (TransducerType transducerType in calibrationFeatures.AdditionalInsertTypes)
                    {
                        yield return transducerType;
                    }

                    break;
                case OutputTransducer.Intelligent1Left:
                case OutputTransducer.Intelligent2Right:
                    yield return TransducerType.IL28023;
                    yield return TransducerType.HeadSet13;
                    yield return TransducerType.HeadSet300_400;
                    yield return TransducerType.HeadSet300_4000;

                    break;
                case OutputTransducer.Intelligent1Right:
                case OutputTransducer.Intelligent2Left:
                    yield return TransducerType.HeadSet13;
                    yield return TransducerType.HeadSet300_400;
                    yield return TransducerType.HeadSet300_4000;

                    break;
                case OutputTransducer.Airbone3DI:
                    yield return TransducerType.Airborne3DHPPTF_NC;
                    yield return TransducerType.Airborne3DHPPTT_NC;
                    yield return TransducerType.Airborne3DInsert;
                    yield return TransducerType.Airborne3DInsert_HIE;

                    break;
                case OutputTransducer.Airbone3DS:
                    yield return TransducerType.Airborne3DHPPTT;
                    yield return TransducerType.Airborne3DHPPTF;

                    yield return TransducerType.Airborne3DHPTT_HIE;

                    break;
                case OutputTransducer.Airbone3DS_NC:
                    yield return TransducerType.Airborne3DHPPTF_NC;
                    yield return TransducerType.Airborne3DHPPTT_NC;

                    break;
                case OutputTransducer.Soundfield:
                    // The mapped insert is offered only when mapped insert masking is enabled, and
                    // it then comes before SoundField.
                    if (calibrationFeatures.UseMappedInsertMasking)
                    {
                        yield return TransducerType.InsertInterinP8A35HMapped;
                    }

                    yield return TransducerType.SoundField;
                    yield return TransducerType.HeadSetIL28023_2017Occ;

                    break;
                case OutputTransducer.BoneLeft:
                case OutputTransducer.BoneRight:
                case OutputTransducer.Bone3DLeft:
                case OutputTransducer.Bone3DRight:
                    yield return TransducerType.Bone;
                    yield return TransducerType.Bone3D;
                    yield return TransducerType.Bone3D_PW;

                    break;
                // These outputs get the two bone types but not Bone3D_PW.
                case OutputTransducer.Bone3DLeft_L:
                case OutputTransducer.Bone3DLeft_M:
                case OutputTransducer.Bone3DLeft_H:
                case OutputTransducer.Bone3DRight_L:
                    yield return TransducerType.Bone;
                    yield return TransducerType.Bone3D;
                    
                    break;
            }
        }
    }
}
