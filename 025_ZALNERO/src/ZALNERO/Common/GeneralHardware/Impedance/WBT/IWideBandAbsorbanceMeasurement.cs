/*
 * Wideband absorbance measurement at a set pressure and level over a frequency range. Events
 * report absorbance, admittance, time, calibration click and reflectance data, and sound levels
 * arrive through the Impedance namespace's ReflexPressureLevelDelegate. The file redeclares
 * EndOfSubReflexDelegate in the nested WBT namespace, so code inside WBT resolves that name to
 * this copy, a separate type from the Impedance one despite the same signature.
 */
using System;
using System.Collections.Generic;

namespace ZALNERO.Common.GeneralHardware.Impedance.WBT 
{ 
  /// <param name="reflexDetected">Reflex was found during measurement</param>
  /// <param name="meanOfArea">Mean of maxwin and maxwout</param>
  /// <param name="deviation">Addup of maxwin and maxwout</param>
  public delegate void EndOfSubReflexDelegate(bool reflexDetected, double meanOfArea, double deviation);

  public delegate void ClearWideBandTympData();

    /// <summary>
    /// IMeasurement interface for Paris WBT session: Wideband Absorbance Single Tone
    /// Probe Freq = 678 Hz
    /// </summary>
  public interface IWideBandAbsorbanceMeasurement : IMeasurement
    {
        double Pressure { get; set; }
        double StimulusLevel { get; set; }
        int StartFrequency { get; set; }        //Hz
        bool ForcedStart { get; set; }
        int StopFrequency { get; set; }         //Hz
        int MeasuringTime { get; set; }         //msec
        int OctaveResolution { get; set; }      //Hz=1/oct
        Age ClientAge { get; set; }             //0=child, 1=adult
        bool SaveCurve { get; set; }            //Save file
        bool AutoStart { get; set; }

        /// <summary>
        /// New data is ready event
        /// </summary>
        event NewWideBandAbsorbanceMeasurement NewMeasurement;

        /// <summary>
        /// New admittance is ready event
        /// </summary>
        event NewAdmittanceData NewAdmittanceData;

        event NewTimeData NewTimeData;

        event NewCalibrationClickData NewCalibrationClickData;

        /// <summary>
        /// sound level data for reflex display
        /// </summary>
        event ReflexPressureLevelDelegate ReflexPressureLevel;

        /// <summary>
        /// New reflectance data is ready event
        /// </summary>
        event Action<List<Tuple<double, double>>> NewReflectanceData;
    }
  
  /// <summary>
  /// Child is 0 and Adult is 1, so an unset ClientAge is Child.
  /// </summary>
  public enum Age
  {
      Child,
      Adult
  }
}
