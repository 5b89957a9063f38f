namespace DRATELIO.Common.TestData.Enums
{
    public enum LevelUnit
    {
        Undefined = -1,
        HL,
        SPL
    }
}
