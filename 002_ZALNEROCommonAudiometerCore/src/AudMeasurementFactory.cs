/*
 * Builds the measurement objects for the connected audiometer hardware from one shared set of
 * collaborators: measurement logic, hardware control, calibration, standard and feature objects.
 * The concrete class is chosen by the interface type the caller asks for. The constructor stores
 * the collaborators and at once registers a calibration setup and the standard with the interface
 * provider. Creating and registering the audiometer settings waits until the hardware raises
 * ConnectionEstablished. CalibrationMeasurements separately lists the concrete types that belong
 * to calibration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZALNERO.Common.AudiometerCore.AmbientNoise;
using ZALNERO.Common.AudiometerCore.Audiometer2;
using ZALNERO.Common.AudiometerCore.Calibration;
using ZALNERO.Common.CommonTools;
using ZALNERO.Common.CommonTools.InterfaceTools;
using ZALNERO.Common.GeneralHardware;
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.GeneralHardware.Audiometer.Calibration;
using ZALNERO.Common.GeneralHardware.HardwareCalibration;
using ZALNERO.Common.HardwareControl;
using IInputCalibration = ZALNERO.Common.GeneralHardware.Audiometer.Calibration.IInputCalibration;

namespace ZALNERO.Common.AudiometerCore
{
    public class AudMeasurementFactory : IMeasurementCreator
    {
        private readonly IMeasurementLogic measurementLogic;
        private readonly IHardwareControl hardwareControl;
        private readonly ICalibrationReader calibrationReader;
        private readonly ICalibrationValues calibrationValues;
        private readonly ICustomStandard customStandard;
        private readonly IAudiometerStandard standard;
        private readonly IHardwareCalibration hardwareCalibration;
        private readonly CalibrationFeatures calibrationFeatures;
        private readonly FeatureTable hardwareFeatures;
        /// <summary>
        /// Not readonly because it stays null until the first ConnectionEstablished, and a new
        /// object replaces it on each later connection; CreateMeasurement passes whatever value it
        /// holds at that moment.
        /// </summary>
        private IAudiometerSettings audiometerSettings;
        protected internal readonly MaxLevelsChangeObserver maxLevelsChangeObserver;
        private readonly IAmbientNoiseMonitorFactory ambientNoiseMonitorFactory;

        public AudMeasurementFactory(IMeasurementLogic measurementLogic, IHardwareControl hardwareControl, 
            IInterfaceProvider interfaceProvider, ICalibrationReader calibrationReader, ICalibrationValues calibrationValues,
            IAudiometerStandard standard, ICustomStandard customStandard, IHardwareCalibration hardwareCalibration,
            CalibrationFeatures calibrationFeatures,
            FeatureTable hardwareFeatures,
            MaxLevelsChangeObserver maxLevelsChangeObserver,
            IAmbientNoiseMonitorFactory ambientNoiseMonitorFactory)
        {
            this.measurementLogic = measurementLogic;
            this.hardwareControl = hardwareControl;
            this.calibrationReader = calibrationReader;
            this.calibrationValues = calibrationValues;
            this.customStandard = customStandard;
            this.standard = standard;
            this.hardwareCalibration = hardwareCalibration;
            this.calibrationFeatures = calibrationFeatures;
            this.hardwareFeatures = hardwareFeatures;
            this.maxLevelsChangeObserver = maxLevelsChangeObserver;
            this.ambientNoiseMonitorFactory = ambientNoiseMonitorFactory;

            // The setup is built from the same calibration values and features stored above, so it
            // works on the same calibration state that the measurements created later are given.
            ICalibrationSetup calibrationSetup = new CalibrationSetup(calibrationValues, calibrationFeatures);
            interfaceProvider.RegisterInterface(calibrationSetup);
            interfaceProvider.RegisterInterface(standard);

            // The settings are created from the hardware control, so they are built only after a
            // connection exists; every new connection builds and registers a fresh settings
            // object.
            hardwareControl.ConnectionEstablished += (control) => {
                audiometerSettings = AudiometerSettings.Create(hardwareControl, this.calibrationValues, calibrationFeatures, standard);
                interfaceProvider.RegisterInterface(audiometerSettings);
            };
        }

        public string Namespace
        {
            get { return typeof (IAudiometer).Namespace; }
        }

        /// <summary>
        /// Compares typeof(T) with each supported interface and returns a new instance for the
        /// first match. The cast through object is needed because a concrete class cannot be
        /// converted to an unconstrained T directly. Any other type gives default(T), which is null
        /// for these interface types.
        /// </summary>
        public T CreateMeasurement<T>()
        {
            var type = typeof (T);
            if (type == typeof (IAudiometer))
            {
                // Each call builds a new object around the collaborators held by this factory, so
                // repeated calls never return the same measurement instance.
                return (T) (object) new Audiometer(measurementLogic, hardwareControl, calibrationReader, standard, calibrationFeatures, hardwareFeatures, ambientNoiseMonitorFactory);
            }
            if (type == typeof (IAudiometerCalibration))
            {
                return (T) (object) new AudiometerCalibration(measurementLogic, hardwareControl,  calibrationValues, standard, calibrationFeatures, hardwareFeatures);
            }
            if (type == typeof (ICustomMaximum))
            {
                // A custom maximum setup is offered only when the free-field setup lists at least
                // one supported type; otherwise the caller gets null instead of an object.
                if (calibrationValues.FreeFieldSetup.SupportedTypes.Any())
                {
                    return (T) (object) new CustomMaximumSetup(measurementLogic, hardwareControl, standard, calibrationValues, customStandard,
                        calibrationFeatures, hardwareFeatures,
                        maxLevelsChangeObserver);
                }
                return default(T);
            }
            if (type == typeof (IInputCalibration))
            {
                return (T) (object)new InputCalibration(measurementLogic, hardwareControl, hardwareCalibration);
            }
            if (type == typeof (IDirectControl))
            {
                return (T) (object) new DirectControl(measurementLogic, hardwareControl, calibrationReader);
            }
            // Before the first connection, audiometerSettings is still null here, so Audiometer2
            // receives null for its settings.
            if (type == typeof (IAudiometer2))
            {
                return (T) (object) new Audiometer2.Audiometer2(measurementLogic, hardwareControl, calibrationReader, standard, 
                    calibrationFeatures, audiometerSettings, hardwareFeatures, ambientNoiseMonitorFactory);
            }
            return default(T);
        }

        /// <summary>
        /// Lazily yields the concrete calibration measurement types in this fixed order;
        /// AttenuatorTest and OutputAttenuator are listed here even though CreateMeasurement builds
        /// neither of them.
        /// </summary>
        public IEnumerable<Type> CalibrationMeasurements()
        {
            yield return typeof (AudiometerCalibration);
            yield return typeof (AttenuatorTest);
            yield return typeof (CustomMaximumSetup);
            yield return typeof (OutputAttenuator);
        }
    }
}
