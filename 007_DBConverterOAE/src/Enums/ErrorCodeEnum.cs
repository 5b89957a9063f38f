namespace DBConverterOAE.Enums
{
    /// <summary>
    /// The error codes of the converter; each names its text in the resources.
    /// </summary>
    public enum ErrorCodeEnum
    {
        DB10,
        DB14
    }
}
