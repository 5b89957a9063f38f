/*
 * Parameterless callback signature used by the hardware ConnectionLost event.
 */
namespace ZALNERO.Common.GeneralHardware
{
    public delegate void ConnectionLostDelegate();
}
