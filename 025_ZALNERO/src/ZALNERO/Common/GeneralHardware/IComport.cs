/*
 * Exposes a single read-only integer com port number.
 */
namespace ZALNERO.Common.GeneralHardware
{
    public interface IComport
    {
        int Comport { get; }
    }
}
