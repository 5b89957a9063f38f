/*
 * An EP stimulus or masking signal as the device describes it. The contracts only pass it on, so
 * it carries no members of its own here.
 */
namespace ZALNERO.Common.GeneralHardware.EP
{
    public class Signal
    {
    }
}
