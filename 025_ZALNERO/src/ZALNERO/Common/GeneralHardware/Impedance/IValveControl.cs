/*
 * Single-method contract whose Open call takes no arguments and returns nothing.
 */
namespace ZALNERO.Common.GeneralHardware.Impedance
{
  public interface IValveControl
  {
    void Open();
  }
}
