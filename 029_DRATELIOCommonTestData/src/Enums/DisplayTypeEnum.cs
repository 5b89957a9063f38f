namespace DRATELIO.Common.TestData.Enums
{
    /// <summary>
    /// Display type used for results display.
    /// </summary>
    public enum DisplayTypeEnum
    {
        /// <summary>
        /// Unspecified.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        None,

        /// <summary>
        /// Table.
        /// </summary>
        Table,

        /// <summary>
        /// Line-chart.
        /// </summary>
        LineChart,

        /// <summary>
        /// Bar-chart.
        /// </summary>
        BarChart,

        /// <summary>
        /// One audiogram."
        /// </summary>
        OneAudiogram,

        /// <summary>
        /// Two audiograms.
        /// </summary>
        TwoAudiograms
    }
}
