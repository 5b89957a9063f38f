/*
 * Holds the signal type, ear side and transducer chosen for a speech-in-noise measurement form,
 * and lists the choices the form offers for signal type and ears. Each setter stores its value and
 * raises a change notification, and picking a localized ear side also sets the plain EarSide.
 * Reset restores the defaults and attaches the device type passed in.
 */
using System.Collections.Generic;
using System.Linq;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.GuiViewModels.UserControls;
using DRATELIO.Simulation.TestDataGenerator.Class;

namespace DRATELIO.Simulation.TestDataGenerator.ViewModels
{
    public class QuickSinSettingsFormViewModel : FormViewModel
    {
        public QuickSinSettingsFormViewModel()
        {
        }

        public string TitleSignalType => "Signal Type";
        public string TitleEarSides => "Ears";
        public string TitleTransducer => "Transducer";
        private InputTypesEnum m_signalType;

        public InputTypesEnum SignalType
        {
            get => m_signalType;
            set
            {
                m_signalType = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// An iterator, so each read of this property enumerates the same five signal types afresh,
        /// in this fixed order.
        /// </summary>
        public IEnumerable<InputTypesEnum> SignalTypes
        {
            get
            {
                yield return InputTypesEnum.LIVE_VOICE;
                yield return InputTypesEnum.FEMALE_45_DEGREE;
                yield return InputTypesEnum.FEMALE_60_DEGREE;
                yield return InputTypesEnum.MALE_45_DEGREE;
                yield return InputTypesEnum.MALE_60_DEGREE;
            }
        }

        private EarSide m_earSide;
        private TransducerType m_transducerType;

        public TransducerType Transducer
        {
            get => m_transducerType;
            set
            {
                m_transducerType = value;
                OnPropertyChanged();
            }
        }

        public override EarSide EarSide
        {
            get => m_earSide;
            set
            {
                m_earSide = value;
                OnPropertyChanged();
            }
        }
        
        /// <summary>
        /// Built once per instance; Reset looks up the LeftAndRight entry with First, so that entry
        /// must stay in this list or First will throw.
        /// </summary>
        public IEnumerable<LocalizedEarSide> EarSides { get; } = new[]
        {
            new LocalizedEarSide(EarSide.LeftAndRight),
            new LocalizedEarSide(EarSide.Both),
            new LocalizedEarSide(EarSide.Left),
            new LocalizedEarSide(EarSide.Right)
        };

        private LocalizedEarSide m_localizedEarSide;

        public LocalizedEarSide LocalizedEarSide
        {
            get => m_localizedEarSide;
            set
            {
                m_localizedEarSide = value;
                // Reads the field just assigned above, so the plain EarSide always follows the
                // chosen localized entry.
                EarSide = LocalizedEarSide.Value;
                OnPropertyChanged();
                OnPropertyChanged();
            }
        }

        public override bool? ShowEarSidesInterchanged { get; set; }

        /// <summary>
        /// Reset the sound settings to default for a new measurement
        /// </summary>
        /// <param name="deviceTypeViewModel"></param>
        public void Reset(DeviceTypeViewModel deviceTypeViewModel)
        {
            // Setting LocalizedEarSide rather than EarSide keeps the selected list entry and the
            // plain ear side in step.
            LocalizedEarSide = EarSides.First(e => e.Value == EarSide.LeftAndRight);
            Transducer = TransducerType.HeadPhone;
            SignalType = InputTypesEnum.LIVE_VOICE;
            SelectedDeviceTypeViewModel = deviceTypeViewModel;
        }
    }
}
