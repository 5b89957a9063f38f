/*
 * Offers a single parameterless Start call with no Stop and no result.
 */
namespace ZALNERO.Common.GeneralHardware.Auxiliary
{
    public interface ISpeakerTest
    {
        void Start();
    }
}
