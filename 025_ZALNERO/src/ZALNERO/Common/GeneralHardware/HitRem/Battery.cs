/*
 * The battery that the battery simulator of a test box stands in for. The contracts only pass it
 * on, so it carries no members of its own here.
 */
namespace ZALNERO.Common.GeneralHardware.HitRem
{
    public class Battery
    {
    }
}
