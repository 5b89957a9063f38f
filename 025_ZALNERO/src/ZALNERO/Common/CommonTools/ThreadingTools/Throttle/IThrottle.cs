/*
 * Throttle contract with a single Trigger call that takes no arguments and returns nothing.
 */
namespace ZALNERO.Common.CommonTools.ThreadingTools.Throttle
{
    public interface IThrottle
    {
        void Trigger();
    }
}
