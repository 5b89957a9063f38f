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
        TwoAudiograms,

        // Names used by other parts.
        Audiogram,
        AudiogramAnsiS31996,
        AudiogramIso389,
        AudiogramIso8253,
        AudiogramJis,
        AudiogramTable,
        CE,
        Chart,
        Complete,
        EAR3x3,
        EAR5x5,
        Extended,
        Graph,
        Landscape,
        Normal,
        OldDinNotation,
        RAW,
        SNRUVL,
        Screen,
        SpeechMiddle,
        Standard,
        TableAndGraphLarger,
        TableAndGraphSmaller,
        Tablet,
        Ucl,
        UclPlus,
        eDiagnostics,
        Textual,
        InLine,
        Separated,

        // Other names of the members above.
        Undefined = None,
        Unknown = None,
        SingleAudiogram = OneAudiogram,
        Combined = OneAudiogram,
        OneGraph = OneAudiogram,
        TwoGraphs = TwoAudiograms,
        SideBySide = TwoAudiograms
    }
}
