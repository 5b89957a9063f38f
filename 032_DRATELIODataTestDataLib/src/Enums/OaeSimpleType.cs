/*
 * Coarse OAE kind, either DP or TE, with Undefined as the default value 0.
 */
namespace DRATELIO.Data.TestDataLib.Enums
{
    public enum OaeSimpleType
    {
        Undefined,
        DP,
        TE,

        // Other names of the members above.
        DistortionsProduct = DP,
        TransientOAE = TE,
        Invalid = Undefined
    }
}
