namespace DBConverterOAE.Enums
{
    /// <summary>
    /// The kind of source database the selected file belongs to.
    /// </summary>
    public enum TypeDbSource
    {
        Unknown,
        EtymoticDb,
        DratelioDb
    }
}
