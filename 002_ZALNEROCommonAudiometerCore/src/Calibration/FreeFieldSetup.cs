/*
 * Holds the free-field loudspeaker layout, maps each free-field output to its speaker angle for
 * that layout, and stores the layout as the text of one XML element. SupportedConfigurations
 * checks a fixed list against the speaker count that the audiometer control reports for this
 * setup's transducer type, so AudiometerControl must be set before the list is enumerated.
 * IsActive decides which external receivers the current layout drives. Load, Import, Save and
 * Export share one value: Export writes the enum name as inner text and Import reads it back from
 * the same element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using ZALNERO.Common.AudiometerCore.Extentions;
using ZALNERO.Common.CommonTools.BitTools;
using ZALNERO.Common.GeneralHardware;
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.GeneralHardware.Audiometer.Calibration;
using ZALNERO.Common.HardwareControl.Audiometer;
using ZALNERO.Common.XmlTools;

namespace ZALNERO.Common.AudiometerCore.Calibration
{
    public class FreeFieldSetup : TransducerSetup, IFreeFieldSetup
    {
        public FreeFieldSetup()
            : this(null)
        {
        }

        /// <summary>
        /// Order in which SupportedConfigurations offers layouts; None is absent, so it is never
        /// offered even though GetFreeFieldAngle handles it.
        /// </summary>
        private readonly FreeFieldConfiguration[] configurationOrder =
        {
            FreeFieldConfiguration.Single_0,
            FreeFieldConfiguration.Single_45,
            FreeFieldConfiguration.Single_90,
            FreeFieldConfiguration.Dual_0,
            FreeFieldConfiguration.Dual_45,
            FreeFieldConfiguration.Dual_90,
            FreeFieldConfiguration.Quad,
            FreeFieldConfiguration.Quad_45,
            FreeFieldConfiguration.Dual_90_180_45,
            FreeFieldConfiguration.Dual_90_180,
        };

        /// <summary>
        /// Passes null to the base setup and starts on Dual_90 with no supported transducer types;
        /// the parameterless constructor leaves AudiometerControl null.
        /// </summary>
        public FreeFieldSetup(IAudiometerControl audiometerControl)
            : base(null)
        {
            AudiometerControl = audiometerControl;
            FreeFieldConfiguration = FreeFieldConfiguration.Dual_90;
            XPath = "Audiometer/FreeFieldConfiguration";
            SupportedTypes = new TransducerType[0];
        }

        public IEnumerable<TransducerType> SupportedTypes { get; set; }

        public FreeFieldConfiguration FreeFieldConfiguration { get; set; }

        /// <summary>
        /// Outputs that AudiometerStandard.IsFreeField rejects get 0. Symmetric layouts give every
        /// speaker the same angle, while Quad_45, Dual_90_180 and Dual_90_180_45 depend on the
        /// receiver: for example Dual_90_180 gives ExternalReceiver7 0 and ExternalReceiver8 180. A
        /// free-field output not listed for those layouts, such as ExternalReceiver2 under Quad_45,
        /// falls through to the ArgumentOutOfRangeException, as does any layout value the switch
        /// does not name.
        /// </summary>
        public int GetFreeFieldAngle(OutputTransducer outputTransducer)
        {
            if (!AudiometerStandard.IsFreeField(outputTransducer))
            {
                return 0;
            }
            switch (FreeFieldConfiguration)
            {
                case FreeFieldConfiguration.None:
                case FreeFieldConfiguration.Single_0:
                case FreeFieldConfiguration.Dual_0:
                case FreeFieldConfiguration.Quad:
                    return 0;
                case FreeFieldConfiguration.Single_45:
                case FreeFieldConfiguration.Dual_45:
                    return 45;
                case FreeFieldConfiguration.Single_90:
                case FreeFieldConfiguration.Dual_90:
                    return 90;
                case FreeFieldConfiguration.Quad_45:
                    switch (outputTransducer)
                    {
                        case OutputTransducer.ExternalReceiver3:
                        case OutputTransducer.ExternalReceiver1:
                            return 45;
                        case OutputTransducer.ExternalReceiver7:
                        case OutputTransducer.ExternalReceiver8:
                            return 135;
                    }
                    break;
                case FreeFieldConfiguration.Dual_90_180:
                    switch (outputTransducer)
                    {
                        case OutputTransducer.ExternalReceiver3:
                        case OutputTransducer.ExternalReceiver1:
                            return 90;
                        case OutputTransducer.ExternalReceiver7:
                            return 0;
                        case OutputTransducer.ExternalReceiver8:
                            return 180;
                    }
                    break;
                case FreeFieldConfiguration.Dual_90_180_45:
                    switch (outputTransducer)
                    {
                        case OutputTransducer.ExternalReceiver3:
                        case OutputTransducer.ExternalReceiver1:
                            return 45;
                        case OutputTransducer.ExternalReceiver7:
                            return 0;
                        case OutputTransducer.ExternalReceiver8:
                            return 180;
                    }
                    break;
            }
            throw new ArgumentOutOfRangeException();
        }

        /// <summary>
        /// Reads the speaker count once when enumeration starts, then yields lazily, in
        /// configurationOrder, each layout whose SpeakerCount() does not exceed it.
        /// </summary>
        public IEnumerable<FreeFieldConfiguration> SupportedConfigurations()
        {
            var speakerCount = AudiometerControl.CountSupportedFreeField(TransducerType);
            foreach (var freeFieldConfiguration in configurationOrder)
            {
                if (speakerCount >= freeFieldConfiguration.SpeakerCount())
                {
                    yield return freeFieldConfiguration;
                }
            }
        }

        public string XPath { get; set; }

        public ImportExportOption Options { get { return ImportExportOption.FreeFieldConfigruation; } }

        public void Import(XmlElement root, ImportExportOption values)
        {
            if (values.IsBitSet(ImportExportOption.FreeFieldConfigruation))
            {
                // The empty path reads this element's own text, which is where Export writes the
                // enum name; the current layout is passed as the default.
                FreeFieldConfiguration = root.ReadValue("", FreeFieldConfiguration);
            }
        }

        public void Load(XmlElement root)
        {
            // Resetting first makes the default handed to Import Dual_90 rather than whatever
            // layout was loaded before.
            FreeFieldConfiguration = FreeFieldConfiguration.Dual_90;
            Import(root, ImportExportOption.All);
        }

        public void Save(XmlElement root)
        {
            Export(root, ImportExportOption.All);
        }

        public void Export(XmlElement root, ImportExportOption values)
        {
            if (values.IsBitSet(ImportExportOption.FreeFieldConfigruation))
            {
                root.InnerText = FreeFieldConfiguration.ToString();
            }
        }

        /// <summary>
        /// Always false, so PreCalibrationHelper looks up free-field corrections under
        /// FilterType.Nfbuf.
        /// </summary>
        public override bool Linearized { get { return false; } }

        public IAudiometerControl AudiometerControl { get; set; }

        /// <summary>
        /// Receivers are enabled in pairs as the layout's speaker count grows: with a count of 2,
        /// ExternalReceiver1 to 4 are active and 5 to 8 are not. Any other output is reported
        /// active whatever the layout.
        /// </summary>
        public bool IsActive(OutputTransducer outputTransducer)
        {
            var count = this.SpeakerCount();
            switch (outputTransducer)
            {
                case OutputTransducer.ExternalReceiver1:
                case OutputTransducer.ExternalReceiver2:
                    return count >= 1;
                case OutputTransducer.ExternalReceiver3:
                case OutputTransducer.ExternalReceiver4:
                    return count >= 2;
                case OutputTransducer.ExternalReceiver5:
                case OutputTransducer.ExternalReceiver7:
                    return count >= 3;
                case OutputTransducer.ExternalReceiver6:
                case OutputTransducer.ExternalReceiver8:
                    return count >= 4;
                default:
                    return true;
            }
        }
    }
}
