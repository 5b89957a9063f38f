/*
 * Reports a shoulder box button press as a single int argument through an event.
 */
namespace ZALNERO.Common.GeneralHardware.Impedance
{
  public interface IShoulderBoxButton
  {
    event ShoulderBoxButtonPushedDeletage ShoulderBoxButtonPushed;
  }

  public delegate void ShoulderBoxButtonPushedDeletage(int buttonArg);
}
