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
        HongKong
    }
}
