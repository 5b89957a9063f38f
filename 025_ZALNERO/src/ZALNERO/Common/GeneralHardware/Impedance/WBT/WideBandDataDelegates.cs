/*
 * Events of the wideband absorbance measurement: curves arrive as (frequency, value) pairs, like
 * its reflectance data, and time and calibration-click data as samples.
 */
using System;
using System.Collections.Generic;

namespace ZALNERO.Common.GeneralHardware.Impedance.WBT
{
    public delegate void NewWideBandAbsorbanceMeasurement(List<Tuple<double, double>> absorbance);

    public delegate void NewAdmittanceData(List<Tuple<double, double>> admittance);

    public delegate void NewTimeData(double[] samples);

    public delegate void NewCalibrationClickData(double[] samples);
}
