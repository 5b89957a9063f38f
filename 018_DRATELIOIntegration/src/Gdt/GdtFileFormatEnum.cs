namespace DRATELIO.Integration.Gdt
{
    /// <summary>
    /// GDT charakter coding type.
    ///  <remarks>
    /// Münchner Liste Anhang 2019 v1.2,  TECHNISCHER AUSSCHUSS für elektronischen Datenaustausch im Gesundheitswesen
    /// </remarks>
    /// </summary>
    public enum GdtFileFormatEnum
    {
        /// <summary>
        /// ASCII
        /// </summary>
        ASCII = 1,

        /// <summary>
        /// ASCII-Erweiterung (IBM - OS/2 oder MS-DOS) 
        /// Codepage 437
        /// </summary>
        CP437 = 2,

        /// <summary>
        /// ASCII-Erweiterung (MS-Windows - ANSI CP) 
        /// Codepage 1252
        /// </summary>
        CP1252 = 3
    }
}
