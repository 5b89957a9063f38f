namespace DRATELIO.Common.TestData.Enums
{
    /// <summary>
    /// Used symbol set for audiogram symbols display.
    /// </summary>
    public enum AudiogramSymbolSetEnum
    {
        /// <summary>
        /// Invalid symbol set.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        None,

        /// <summary>
        /// International symbol set.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        International,

        /// <summary>
        /// American symbol set.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        US,

        /// <summary>
        /// Standard German symbol set.
        /// </summary>
        Standard,

        /// <summary>
        /// Japanise symbol set.
        /// </summary>
        Japan,

        /// <summary>
        /// British symbol set.
        /// </summary>
        UK,

        /// <summary>
        /// Australian symbol set.
        /// </summary>
        Australia,

        /// <summary>
        /// Hong Kong symbol set.
        /// </summary>
        HongKong,

        // Names used by other parts.
        AudiogramBekessy,
        AudiogramPediatric,
        AudiogramTwoWay,
        Custom,
        FreiburgerSrt,
        Other2,
        PTB,
        Semi,
        MB,
        DIN,

        // Other names of the members above.
        Undefined = None,
        Default = Standard,
        AudiogramStandard = Standard,
        Uk = UK,
        BritishSociety = UK,
        SymbolSetAmerican = US,
        SymbolSetAustralian = Australia,
        SymbolSetHongKong = HongKong,
        UserDefined = Custom
    }
}
