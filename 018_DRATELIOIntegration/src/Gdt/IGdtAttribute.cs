namespace DRATELIO.Integration.Gdt
{
    public interface IGdtAttribute
    {
        /// <summary>
        /// Name der verwendeten GDT version
        /// </summary>
        string VersionName { get; }
    }

    public enum GdtConductionType
    {
        LL = 0,
        KL = 1,
        FF = 2,
        Aided = 3
    }
}
