/*
 * Reflex stimulation modes with explicit values: None 0, IPSI 1, CONTRA 2.
 */
namespace DRATELIO.Data.TestDataLib.Enums
{
    public enum ReflexMode
    {
        None = 0,
        IPSI = 1,
        CONTRA = 2
    }
}
