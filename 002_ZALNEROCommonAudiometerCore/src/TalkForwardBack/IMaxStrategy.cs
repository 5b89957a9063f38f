/*
 * Combines the maximum levels of the two talk-forward channels into the one the operator may use.
 */
namespace ZALNERO.Common.AudiometerCore.TalkForwardBack
{
    internal interface IMaxStrategy
    {
        double GetMax(double max1, double max2);
    }
}
