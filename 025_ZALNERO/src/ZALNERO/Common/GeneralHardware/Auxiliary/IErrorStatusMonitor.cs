/*
 * Publishes error status only through the ErrorInfo event; there is no member to poll the status.
 */
namespace ZALNERO.Common.GeneralHardware.Auxiliary
{
    public interface IErrorStatusMonitor
    {
        event ErrorStatusDelegate ErrorInfo;

    }
}
