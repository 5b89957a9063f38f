/*
 * Error callback whose only argument is a text message.
 */
namespace ZALNERO.Common.GeneralHardware.ABRIS
{
    public delegate void OnErrorDelegate(string error);
}
