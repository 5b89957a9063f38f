/*
 * Edits one Tympanogram model for simulated test data. Most properties read and write straight
 * through to Model and raise change notifications for the value and for its localized display
 * string. Start and stop pressure live only in fields, and setting either recomputes Pressure as
 * their rounded midpoint. The bool commands either restore a fixed default or set the value to
 * double.MaxValue. Reset applies defaults and enables the form only for two device types,
 * LoadModel swaps in an existing Tympanogram, and GenerateCurve fills 450 X/Y points from
 * TympCurveGenerator using the start and stop pressures and the compliance.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using DRATELIO.Common.TestData;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Impedance.Measurements;
using DRATELIO.GuiViewModels.UserControls;
using DRATELIO.Simulation.TestDataGenerator.Class;
using DRATELIO.Simulation.TestDataGenerator.Enums;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib.Class;
using DRATELIO.ViewModelsLib.Commands;

namespace DRATELIO.Simulation.TestDataGenerator.ViewModels
{
    public class TympanogramFormViewModel : FormViewModel
    {
        private double m_startPressure;
        private double m_stopPressure;
        /// <summary>
        /// Holds Normal explicitly, while Model.Status stores null for Normal; see the Status
        /// setter.
        /// </summary>
        private MeasurementStatus m_measurementStatus = MeasurementStatus.Normal;

        /// <summary>
        /// LoadModel replaces this instance. Start and stop pressure are kept outside it, so they
        /// keep their earlier values after a load.
        /// </summary>
        internal Tympanogram Model { get; private set; } = new Tympanogram();

        public TympanogramFormViewModel()
        {
            FormIsEnabled = true;
        }

        /// <summary>
        /// Each setter also raises its Localized counterpart, because those strings are formatted
        /// from the same model value.
        /// </summary>
        public double ChannelVolume
        {
            get { return Model.ChannelVolume; }
            set
            {
                Model.ChannelVolume = value;
                OnPropertyChanged("ChannelVolume");
                OnPropertyChanged("LocalizedVolume");
            }
        }     
      
        public double Compliance
        {
            get { return Model.Compliance; }
            set
            {
                Model.Compliance = value;
                OnPropertyChanged("Compliance");
                OnPropertyChanged("LocalizedCompliance");
            }
        }

        public override EarSide EarSide
        {
            get { return Model.EarSide; }
            set
            {
                Model.EarSide = value;
                OnPropertyChanged("EarSide");
            }
        }


        public double Gradient 
        {           
            get { return Model.Gradient; }
            set
            {
                Model.Gradient = value;               
                OnPropertyChanged("Gradient");
                OnPropertyChanged("LocalizedGradient");
            }
        }

        public string LocalizedCompliance
        {
            get
            {
                // The unit depends on frequency: above 226 uses unit string 1, otherwise unit
                // string 0. For example, 1000 gives unit 1 and 226 gives unit 0.
                return (226d < Frequency) ? $"{ Model.Compliance.GetValidatedDoubleString(false)} {LanguageReader.Instance.GetString(StringIDEnum.IDS_COMPLIANCE_UNIT_1)}" : $"{ Model.Compliance.GetValidatedDoubleString(false)} {LanguageReader.Instance.GetString(StringIDEnum.IDS_COMPLIANCE_UNIT_0)}";
            }
        }

        public string LocalizedComplianceTitle
        {
            get { return LanguageReader.Instance.GetString(StringIDEnum.IDS_COMPLIANCE_TITLE); }
        }

        public string LocalizedFrequencyTitle
        {
            get { return LanguageReader.Instance.GetString(StringIDEnum.Common_Frequency); }
        }

        public string PumpSpeedTitle
        {
            get { return "Pump Speed"; }
        }

        public string LocalizedGradient
        {
            get {  return $"{ Model.Gradient.GetValidatedDoubleString(false)} { LanguageReader.Instance.GetString(StringIDEnum.IDS_GRADIENT_UNIT)}"; }     
        }
      
        public string LocalizedGradientTitle
        {
            get { return LanguageReader.Instance.GetString(StringIDEnum.IDS_GRADIENT_TITLE); }   
        }

        public string LocalizedPressure
        {
            get { return $"{ Model.Pressure.GetValidatedDoubleString(false)} { LanguageReader.Instance.GetString(StringIDEnum.IDS_GRADIENT_UNIT)}"; }       
        }      

        public string LocalizedPressureTitle
        {
            get { return LanguageReader.Instance.GetString(StringIDEnum.IDS_MEASUREMENT_PRESSURE_TITLE); }
        }

        public string LocalizedStartPressure
        {
            get { return $"{ m_startPressure.GetValidatedDoubleString(false)} { LanguageReader.Instance.GetString(StringIDEnum.IDS_GRADIENT_UNIT)}"; }
        }

        public string LocalizedStartPressureTitle
        {
            get { return LanguageReader.Instance.GetString(StringIDEnum.IDS_TYMP_START_TITLE); }
        }

        public string LocalizedStatusTitle
        {
            get { return LanguageReader.Instance.GetString(StringIDEnum.IDS_STATUS_TITLE); }
        }

        public string LocalizedStopPressure
        {
            get { return $"{ m_stopPressure.GetValidatedDoubleString(false)} { LanguageReader.Instance.GetString(StringIDEnum.IDS_GRADIENT_UNIT)}"; }         
        }

        public string LocalizedStopPressureTitle
        {
            get { return LanguageReader.Instance.GetString(StringIDEnum.IDS_TYMP_STOP_TITLE); }
        }

        public string LocalizedUnitHerz
        {
            get { return LanguageReader.Instance.GetString(StringIDEnum.IDS_FREQUENCY_UNIT); }
        }

        public string LocalizedVolume
        {
            get { return $"{ Model.ChannelVolume.GetValidatedDoubleString(false)} { LanguageReader.Instance.GetString(StringIDEnum.IDS_COMPLIANCE_UNIT_0)}"; }
        }

        public string LocalizedVolumeTitle
        {
            get { return LanguageReader.Instance.GetString(StringIDEnum.IDS_VOLUME_TITLE); }
        }

        public double Pressure
        {
            get { return Model.Pressure; }
            set
            {
                Model.Pressure = value;
                OnPropertyChanged("Pressure");
                OnPropertyChanged("LocalizedPressure");
            }
        }

        /// <summary>
        /// Stored on the model itself, so a model passed to LoadModel brings its own value.
        /// </summary>
        public override bool? ShowEarSidesInterchanged
        {
            get { return Model.ShowEarSidesInterchanged; }
            set { Model.ShowEarSidesInterchanged = value; }
        }

        /// <summary>
        /// Reading this has a side effect. For any frequency other than 226 or 1000, it forces
        /// Status to Normal, which also clears Model.Status. For example, at 678 a read resets
        /// Status and returns false.
        /// </summary>
        public bool SupportsStatus
        {
            get
            {
                if (Frequency.Equals(226d) || Frequency.Equals(1000d))
                {
                    return true;
                }
                Status = MeasurementStatus.Normal;
                return false;
            }
        }

        /// <summary>
        /// A new command instance is created on every read.
        /// </summary>
        public ICommand PressureCommand
        {
            get { return new ParameterCommand<bool>(SetPressureToMax); }
        }

        public ICommand VolumeCommand
        {
            get { return new ParameterCommand<bool>(SetVolumeToMax); }
        }

        public ICommand ComplianceCommand
        {
            get { return new ParameterCommand<bool>(SetComplianceToMax); }
        }

        public ICommand GradientCommand
        {
            get { return new ParameterCommand<bool>(SetGradientToMax); }
        }

        public double StartPressure
        {
            get { return m_startPressure; }
            set
            {
                m_startPressure = value;
                CalcPressure();

                OnPropertyChanged("StartPressure");
                OnPropertyChanged("LocalizedStartPressure");
            }
        }

        public MeasurementStatus Status
        {
            get { return m_measurementStatus; }
            set
            {
                m_measurementStatus = value;

                // Normal is stored on the model as null, and any other status is stored as is.
                // LoadModel maps null back to Normal.
                Model.Status = (value != MeasurementStatus.Normal) ? value : (MeasurementStatus?)null;

                OnPropertyChanged("Status");
            }
        }

        public IEnumerable<MeasurementStatus> StatusList
        {
            get
            {
                yield return MeasurementStatus.Normal;
                yield return MeasurementStatus.DaPaInconclusive;
                yield return MeasurementStatus.TpInconclusive;
            }
        }

        public double StopPressure
        {
            get { return m_stopPressure; }
            set
            {
                m_stopPressure = value;
                CalcPressure();

                OnPropertyChanged("StopPressure");
                OnPropertyChanged("LocalizedStopPressure");
            }
        }

        public double Frequency
        {
            get { return Model.Frequency; }
            set
            {
                // The equality guard avoids redundant notifications. LocalizedCompliance is raised
                // as well because its unit depends on the frequency.
                if (!Model.Frequency.Equals(value))
                {
                    Model.Frequency = value;
                    OnPropertyChanged("Frequency");
                    OnPropertyChanged("LocalizedCompliance");
                }
            }
        }

        public TympPumpSpeed PumpSpeed
        {
            // The model keeps pump speed as an int, so it is cast to and from TympPumpSpeed.
            get { return (TympPumpSpeed)Model.PumpSpeed; }
            set
            {
                if (!Model.PumpSpeed.Equals(value))
                {
                    Model.PumpSpeed = (int)value;
                    OnPropertyChanged("PumpSpeed");
                }
            }
        }


        /// <summary>
        /// Checked restores the same default that Reset uses (50); unchecked sets double.MaxValue.
        /// The compliance and volume commands follow the same pattern with 2.5 and 1.5.
        /// </summary>
        private void SetGradientToMax(bool isChecked)
        {
            Gradient = isChecked ? 50d : double.MaxValue;
        }

        private void SetComplianceToMax(bool isChecked)
        {
            Compliance = isChecked ? 2.5 : double.MaxValue;
        }

        private void SetVolumeToMax(bool isChecked)
        {
            ChannelVolume = isChecked ? 1.5 : double.MaxValue;
        }

        /// <summary>
        /// Checked restores the computed midpoint rather than a fixed value. For example, start 200
        /// and stop -400 give -100. Unchecked sets double.MaxValue, which makes GenerateCurve
        /// return without data.
        /// </summary>
        private void SetPressureToMax(bool isChecked)
        {
            if (!isChecked)
            {
                Pressure = double.MaxValue;
                return;
            }
            CalcPressure();
        }

        public void Reset(DeviceTypeViewModel device)
        {
            // Runs before the null check, using whatever start and stop pressures are currently
            // set.
            CalcPressure();

            if (Model == null)
            {
                return;
            }

            Frequency = 226d;
            Gradient = 50d;
            Compliance = 2.5;
            ChannelVolume = 1.5;
            Status = MeasurementStatus.Normal;
            // 450 matches the fixed array size that GenerateCurve allocates.
            Model.NumberOfPoints = 450;
            Model.YAxisData = new double[0];
            Model.XAxisData = new double[0];
            SelectedDeviceTypeViewModel = device;

            // Each setter recomputes Pressure. After the start pressure is set, the midpoint
            // briefly uses the old stop value; after both are set it is (200 + -400) / 2 = -100.
            StartPressure = 200d;
            StopPressure = -400d;

            // device is dereferenced here, so Reset needs a non-null device; every other device
            // type leaves the form disabled.
            if (DeviceEnum.ORBITER_922 == device.Device || DeviceEnum.ZODIAC == device.Device)
            {
                FormIsEnabled = true;
            }
            else
            {
                FormIsEnabled = false;
            }
        }

        private void CalcPressure()
        {
            // Rounds the midpoint to a whole number with halves going away from zero. For example,
            // start 200 and stop -395 give -97.5, which becomes -98.
            Pressure = Math.Round((StartPressure + StopPressure) / 2.0, 0, MidpointRounding.AwayFromZero);                 
        }

        public void GenerateCurve()
        {
            // A disabled form leaves the existing axis data untouched.
            if (!FormIsEnabled)
            {
                return;
            }
            Model.ShowEarSidesInterchanged = ShowEarSidesInterchanged;
            // Pressure equals double.MaxValue only after an unchecked PressureCommand. In that
            // case no curve is generated and the previous axis data stays.
            if (Pressure.Equals(double.MaxValue))
            {
                return;
            }
            // The curve is built from start pressure, stop pressure and compliance; the midpoint
            // Pressure is not passed. Each point's Y and X are copied into parallel arrays at the
            // same index.
            var points = TympCurveGenerator.Curve(m_startPressure, m_stopPressure, Model.Compliance, 450);                      
            Model.YAxisData = new double[450];
            Model.XAxisData = new double[450];
            for (int i = 0; i < points.Length; i++)
            {
                var point = points[i];
                Model.YAxisData[i] = point.Y;
                Model.XAxisData[i] = point.X;
            }      
        }

        public void LoadModel(Tympanogram tympanogram)
        {
            // A null argument is ignored and the current model is kept.
            if (tympanogram == null)
            {
                return;
            }

            Model = tympanogram;
            // The Status setter writes back to Model.Status, so a null status becomes Normal here
            // and is stored as null again.
            Status = Model.Status ?? MeasurementStatus.Normal;        
            OnPropertyChanged("Frequency");
            // StartPressure and StopPressure are raised, but their fields are not read from the
            // loaded model, so they still show the previous values.
            OnPropertyChanged("StartPressure");
            OnPropertyChanged("StopPressure");
            OnPropertyChanged("Pressure");
            OnPropertyChanged("ChannelVolume");
            OnPropertyChanged("Compliance");
            OnPropertyChanged("Gradient");
            OnPropertyChanged("LocalizedCompliance");
            OnPropertyChanged("LocalizedVolume");
            OnPropertyChanged("LocalizedGradient");
            OnPropertyChanged("LocalizedPressure");

            // A loaded model always enables the form, whatever device Reset last selected.
            FormIsEnabled = true;       
        }
    }
}
