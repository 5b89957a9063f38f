/*
 * Display settings that the measurement contracts expose through DisplayOptions. Decay and latency
 * use IReflexDisplay, reflex uses the extended IMultiReflexDisplay, and tympanometry uses
 * ITympDisplay.
 */
namespace ZALNERO.Common.GeneralHardware.Impedance
{
  public interface IReflexDisplay
  {
    /// <summary>
    /// Sendt from connector for start display at normal value
    /// </summary>
    double MaxScale { get; set; }

    /// <summary>
    ///  true if the compliance is in postitve sign, false if the compliance is in negative sign
    /// </summary>
    bool DisplayPositive { get; set; }
  }

  /// <summary>
  /// Extends IReflexDisplay, so MaxScale and DisplayPositive are set through the same object as
  /// these two flags.
  /// </summary>
  public interface IMultiReflexDisplay : IReflexDisplay
  {
    bool ShowReflexValue { get; set; }
    bool ReduceNumberOfGraphsPrinted { get; set; }
  }

  /// <summary>
  /// Attenuation patameters for Y-axis
  /// </summary>
  public interface ITympDisplay
  {

    /// <summary>
    /// How to change the gradient display
    /// </summary>
    TympGradientDisplay GradientDisplay { get; set; }


    /// <summary>
    /// Outer upper limit as percentage of the normative box height.
    /// </summary>
    double NormativBoxXMax { get; set; }

    /// <summary>
    /// Outer lower limit as percentage of the normative box height.
    /// </summary>
    double NormativBoxXMin { get; set; }

    /// <summary>
    /// Inner upper limit as percentage of the normative box height.
    /// </summary>
    double NormativBoxYMax { get; set; }

    /// <summary>
    /// Inner lower limit as percentage of the normative box height.
    /// </summary>
    double NormativBoxYMin { get; set; }

    /// <summary>
    /// Shall result, gradient, pressure(peak) and compliance or admitt...
    /// </summary>
    TympTerminology TympViewTerm { get; set; }

    /// <summary>
    /// ShowY, ShowB and ShowG are independent flags, and none of them depends on TympViewTerm in
    /// this interface.
    /// </summary>
    bool ShowY { get; set; }
    bool ShowB { get; set; }
    bool ShowG { get; set; }
  }
}
