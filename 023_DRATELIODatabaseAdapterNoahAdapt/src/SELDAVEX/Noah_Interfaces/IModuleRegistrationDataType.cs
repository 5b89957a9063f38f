/*
 * A settable pair of short codes that fills the CanMake and CanShow lists.
 */
namespace DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.Noah_Interfaces
{
    public interface IModuleRegistrationDataType
    {
        short DataFmtStd { get; set; }

        short DataTypeCode { get; set; }
    }
}
