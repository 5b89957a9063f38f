/*
 * Builds ready-configured OxyPlot axes for the diagrams of this library: tone audiogram (standard
 * and high-frequency), tone decay, ABLB, MLB, speech and Freiburger plots. Each public entry point
 * is a lazy iterator that yields a fixed set of axes in a fixed order, and a private helper builds
 * each axis on demand. Some helpers start from another helper's axis and then override its title,
 * unit, range or placement. Titles come from the shared LanguageReader singleton when an axis is
 * created, so they follow whatever language is current at that moment.
 */
using DRATELIO.AudiometryControlLib.Enums;
using DRATELIO.AudiometryControlLib.PlotElements;
using DRATELIO.ViewModelsLib.Class;
using OxyPlot;
using OxyPlot.Axes;
using System.Collections.Generic;
using Language = DRATELIO.TranslationLib;
using D = DRATELIO.Common.TestData.Enums;

namespace DRATELIO.AudiometryControlLib.Class
{
    /// <summary>
    /// Factory implementation for creating diagram axes.
    /// </summary>
    static class AxisFactory
    {
        #region Properties

        /// <summary>
        /// Rebuilt on every read, so it reflects the language active at the moment of the call; the
        /// text has the form "label [unit]".
        /// </summary>
        public static string XAxisTitle => Language.LanguageReader.Instance.GetString(Language.StringIDEnum.IDS_OPTION_HZ) + " [" + Language.LanguageReader.Instance.GetString(Language.StringIDEnum.IDS_LABEL_HZ_UNIT) + "]";

        /// <summary>
        /// Same "label [unit]" pattern for the hearing-level axis. The ABLB, MLB and tone decay
        /// helpers build this identical text inline instead of reading this property.
        /// </summary>
        public static string YAxisTitle => Language.LanguageReader.Instance.GetString(Language.StringIDEnum.IDS_LABEL_HL) + " [" + Language.LanguageReader.Instance.GetString(Language.StringIDEnum.IDS_LABEL_DBHL_UNIT) + "]";

        #endregion

        #region Methods

        /// <summary>
        /// Creates the x axis and y axis for a tone diagram.
        /// </summary>
        /// <param name="plotModel">The plot model.</param>
        /// <param name="supportsHighFrequencies">True if diagram has to support high frequencies.</param>
        /// <param name="showTitles">True if the titles should be displayed.</param>
        public static IEnumerable<Axis> CreateDiagramAxes(PlotModel plotModel, bool supportsHighFrequencies, bool showTitles)
        {
            // As an iterator, none of this runs until the sequence is enumerated, and each
            // enumeration builds new axis objects. A plot model that is not an AudiogramViewModel
            // produces an empty sequence rather than an exception.
            if (!(plotModel is ViewModels.AudiogramViewModel audiogramViewModel))
                yield break;

            // Standard range: the X axis spans 100–9500 on top and the Y axis sits on the left.
            // supportsHighFrequencies is passed to both helpers. For example, with true the X
            // title is placed at 0.75 along the axis instead of 0.5, and the Y minimum drops from
            // -15 to -25.
            if (audiogramViewModel.FrequencyRange == FrequencyRange.Standard)
            {
                yield return CreateToneAudiogramXAxis(showTitles ? XAxisTitle : string.Empty, supportsHighFrequencies);
                yield return CreateToneAudiogramYAxis(showTitles ? YAxisTitle : string.Empty, AxisPosition.Left, supportsHighFrequencies);
            }
            else if (audiogramViewModel.FrequencyRange == FrequencyRange.High)
            {
                // High range: the X axis spans 8500–17000 and the Y axis moves to the right. A
                // FrequencyRange value that is neither Standard nor High yields no axes at all.
                yield return CreateHighFrequencyToneAudiogramXAxis();
                // In this branch showTitles affects only the Y title, because the high-frequency X
                // axis always gets its own fixed title.
                yield return CreateToneAudiogramYAxis(showTitles ? YAxisTitle : string.Empty, AxisPosition.Right, supportsHighFrequencies);
            }
        }

        /// <summary>
        /// Creates the x axis and y axis for a tone decay diagram.
        /// </summary>
        public static IEnumerable<Axis> CreateToneDecayDiagramAxes()
        {
            // Always yields exactly two axes, X first and then Y.
            yield return CreateToneDecayDiagramXAxis();
            yield return CreateToneDecayDiagramYAxis();
        }

        private static Axis CreateToneDecayDiagramXAxis()
        {
            // With Minimum -30, Maximum 390 and MajorStep 60, the major gridlines fall at 0, 60,
            // …, 360. The dotted minor lines fall every 30, including both edges -30 and 390. A
            // thicker solid line is drawn at 0. The negative tick-to-label distance pulls the
            // labels toward the axis line.
            var xAxis = new LinearAxis()
            {
                Title = Language.LanguageReader.Instance.GetString(Language.StringIDEnum.IDS_FESTSTELLUNG_TON_TITLETEXT) + " [" + Language.LanguageReader.Instance.GetString(Language.StringIDEnum.IDS_LABEL_SEC_UNIT) + "]",
                Position = AxisPosition.Top,
                AxisTickToLabelDistance = -2,
                ExtraGridlineColor = OxyColors.DarkGray,
                ExtraGridlineStyle = LineStyle.Solid,
                ExtraGridlineThickness = 2,
                ExtraGridlines = new double[] { 0 },
                Minimum = -30,
                Maximum = 390,
                MajorStep = 60,
                MinorStep = 30,
                IsPanEnabled = false,
                IsZoomEnabled = false,
                MajorGridlineColor = OxyColors.DarkGray,
                MajorGridlineStyle = LineStyle.Solid,
                MajorGridlineThickness = 1,
                MinorGridlineColor = OxyColors.DarkGray,
                MinorGridlineStyle = LineStyle.Dot,
                MinorGridlineThickness = 1,
                FontSize = 16
            };

            return xAxis;
        }

        private static Axis CreateToneDecayDiagramYAxis()
        {
            // StartPosition 1 and EndPosition 0 reverse the axis, so -15 is drawn at the top and
            // 125 at the bottom. This matches the orientation and non-extended range of the tone
            // audiogram Y axis. MinorStep equals MajorStep, so no intermediate steps exist between
            // majors.
            var yAxis = new LinearAxis()
            {
                Title = Language.LanguageReader.Instance.GetString(Language.StringIDEnum.IDS_LABEL_HL) + " [" + Language.LanguageReader.Instance.GetString(Language.StringIDEnum.IDS_LABEL_DBHL_UNIT) + "]",
                Position = AxisPosition.Left,
                StartPosition = 1,
                EndPosition = 0,
                ExtraGridlineColor = OxyColors.DarkGray,
                ExtraGridlineStyle = LineStyle.Solid,
                ExtraGridlineThickness = 2,
                ExtraGridlines = new double[] { 0 },
                Minimum = -15,
                Maximum = 125,
                MajorStep = 10,
                MinorStep = 10,
                IsPanEnabled = false,
                IsZoomEnabled = false,
                MajorGridlineColor = OxyColors.DarkGray,
                MajorGridlineStyle = LineStyle.Solid,
                MajorGridlineThickness = 1,
                FontSize = 16
            };

            return yAxis;
        }

        /// <summary>
        /// Creates the x axis and y axis for an ABLB diagram.
        /// </summary>
        /// <param name="showYAxis">True if the y axis should be shown.</param>
        public static IEnumerable<Axis> CreateAblbDiagramAxes(bool showYAxis)
        {
            // Uses the non-extended tone Y axis, so the range is always -15 to 125 on the left,
            // whatever the caller's frequency settings.
            var yAxis = CreateToneAudiogramYAxis(Language.LanguageReader.Instance.GetString(Language.StringIDEnum.IDS_LABEL_HL) + " [" + Language.LanguageReader.Instance.GetString(Language.StringIDEnum.IDS_LABEL_DBHL_UNIT) + "]", AxisPosition.Left, false);
            // The axis is hidden by making its text, title and tick lines transparent rather than
            // by dropping it. It still maps values, and its major gridlines still draw because
            // their color is left unchanged.
            if (!showYAxis)
            {
                yAxis.TextColor = OxyColors.Transparent;
                yAxis.TitleColor = OxyColors.Transparent;
                yAxis.TicklineColor = OxyColors.Transparent;
            }

            // The order here is Y then X, the reverse of the order in CreateDiagramAxes.
            yield return yAxis;
            yield return CreateAblbAudiogramXAxis();
        }

        private static Axis CreateAblbAudiogramXAxis()
        {
            // The range is 0 to 2 with no major or minor gridlines. The only visible line is the
            // thick extra gridline at 1, which splits the plot into two equal halves. Tick and
            // label colors have alpha 1 of 255, so they are almost invisible.
            return new LinearAxis()
            {
                FontSize = 16,
                IsPanEnabled = false,
                IsZoomEnabled = false,
                MajorGridlineStyle = LineStyle.None,
                Maximum = 2,
                Minimum = 0,
                ExtraGridlineColor = OxyColors.DarkGray,
                ExtraGridlineStyle = LineStyle.Solid,
                ExtraGridlineThickness = 2,
                ExtraGridlines = new double[] { 1 },
                MinorGridlineStyle = LineStyle.None,
                Position = AxisPosition.Top,
                TicklineColor = OxyColor.FromArgb(0x01, 0x00, 0x00, 0x00),
                TextColor = OxyColor.FromArgb(0x01, 0x00, 0x00, 0x00)
            };
        }

        /// <summary>
        /// Creates the x axis and y axis for an MLB diagram.
        /// </summary>
        /// <param name="xAxisRange">The x axis range.</param>
        /// <param name="showYAxis">True if the y axis should be shown.</param>
        public static IEnumerable<Axis> CreateMlbDiagramAxes((int Minimum, int Maximum)? xAxisRange, bool showYAxis)
        {
            // Same Y axis and the same transparent-hiding rule as in CreateAblbDiagramAxes.
            var yAxis = CreateToneAudiogramYAxis(Language.LanguageReader.Instance.GetString(Language.StringIDEnum.IDS_LABEL_HL) + " [" + Language.LanguageReader.Instance.GetString(Language.StringIDEnum.IDS_LABEL_DBHL_UNIT) + "]", AxisPosition.Left, false);
            if (!showYAxis)
            {
                yAxis.TextColor = OxyColors.Transparent;
                yAxis.TitleColor = OxyColors.Transparent;
                yAxis.TicklineColor = OxyColors.Transparent;
            }

            yield return yAxis;
            // The optional range, including null, is passed unchanged to MlbAudiogramXAxis.
            yield return new MlbAudiogramXAxis(xAxisRange);
        }

        /// <summary>
        /// Creates the x axis and y axis for a speech diagram.
        /// </summary>
        /// <param name="levelUnit">The level unit.</param>
        public static IEnumerable<Axis> CreateSpeechDiagramAxes(D.LevelUnit levelUnit)
        {
            // The X axis range and title depend on levelUnit; the Y axis does not.
            yield return CreateSpeechAudiogramXAxis(levelUnit);
            yield return CreateSpeechAudiogramYAxis();
        }

        /// <summary>
        /// Creates the x axis and y axis for a Freiburger diagram.
        /// </summary>
        public static IEnumerable<Axis> CreateFreiburgerDiagramAxes()
        {
            // Yields four axes in this order: primary X, primary Y, secondary X, secondary Y.
            yield return CreateFreiburgerAudiogramXAxis();
            yield return CreateFreiburgerAudiogramYAxis();
            yield return CreateSecondaryFreiburgerAudiogramXAxis();
            yield return CreateSecondaryFreiburgerAudiogramYAxis();
        }

        /// <summary>
        /// Creates the default x axis and y axis.
        /// </summary>
        public static (Axis XAxis, Axis YAxis) CreateDefaultDiagramAxes()
        {
            // Both axes are untitled and non-extended: X spans 100–9500 on top with its title
            // centered, and Y spans -15 to 125 on the left.
            return (CreateToneAudiogramXAxis(string.Empty, false),
                    CreateToneAudiogramYAxis(string.Empty, AxisPosition.Left, false));
        }

        private static Axis CreateToneAudiogramXAxis(string title, bool rightAlignTitle)
        {
            // Labels go through ToKSuffixNumberString, and a thicker line marks 1000. When
            // rightAlignTitle is true the title moves to 0.75 of the axis length; otherwise it
            // stays at 0.5.
            return new AudiogramXAxis()
            {
                Title = title,
                AxisTickToLabelDistance = -2,
                ExtraGridlineColor = OxyColors.DarkGray,
                ExtraGridlineStyle = LineStyle.Solid,
                ExtraGridlineThickness = 2,
                ExtraGridlines = new double[] { 1000 },
                FontSize = 16,
                IsPanEnabled = false,
                IsZoomEnabled = false,
                LabelFormatter = value => ExtensionMethods.ToKSuffixNumberString(value),
                MajorGridlineColor = OxyColors.DarkGray,
                MajorGridlineStyle = LineStyle.Solid,
                MajorGridlineThickness = 1,
                Maximum = 9500,
                Minimum = 100,
                MinorGridlineColor = OxyColors.DarkGray,
                MinorGridlineStyle = LineStyle.LongDash,
                MinorGridlineThickness = 1,
                Position = AxisPosition.Top,
                TitlePosition = rightAlignTitle ? 0.75 : 0.5
            };
        }

        private static Axis CreateToneAudiogramYAxis(string title, AxisPosition position, bool extended)
        {
            // The reversed start and end positions put the minimum at the top. extended lowers
            // that minimum from -15 to -25, and Maximum stays at 125. MinorTickSize 0 suppresses
            // minor ticks, and a thicker line marks 0.
            return new AudiogramYAxis()
            {
                Title = title,
                EndPosition = 0,
                ExtraGridlineColor = OxyColors.DarkGray,
                ExtraGridlineStyle = LineStyle.Solid,
                ExtraGridlineThickness = 2,
                ExtraGridlines = new double[] { 0 },
                FontSize = 16,
                IsPanEnabled = false,
                IsZoomEnabled = false,
                MajorGridlineColor = OxyColors.DarkGray,
                MajorGridlineStyle = LineStyle.Solid,
                MajorGridlineThickness = 1,
                MajorStep = 10,
                Maximum = 125,
                Minimum = extended ? -25 : -15,
                MinorTickSize = 0,
                Position = position,
                StartPosition = 1
            };
        }

        private static Axis CreateHighFrequencyToneAudiogramXAxis()
        {
            // The title is a single space whatever showTitles says, so this axis never shows title
            // text. A thicker line marks 16000 inside the 8500–17000 range.
            return new HighFrequencyAudiogramXAxis()
            {
                Title = " ",
                AxisTickToLabelDistance = -2,
                ExtraGridlineColor = OxyColors.DarkGray,
                ExtraGridlineStyle = LineStyle.Solid,
                ExtraGridlineThickness = 2,
                ExtraGridlines = new double[] { 16000 },
                FontSize = 16,
                IsPanEnabled = false,
                IsZoomEnabled = false,
                LabelFormatter = value => ExtensionMethods.ToKSuffixNumberString(value),
                MajorGridlineColor = OxyColors.DarkGray,
                MajorGridlineStyle = LineStyle.Solid,
                MajorGridlineThickness = 1,
                Maximum = 17000,
                Minimum = 8500,
                MinorGridlineColor = OxyColors.DarkGray,
                MinorGridlineStyle = LineStyle.LongDash,
                MinorGridlineThickness = 1,
                Position = AxisPosition.Top,
                TitlePosition = 0.5
            };
        }

        private static Axis CreateSpeechAudiogramXAxis(D.LevelUnit levelUnit)
        {
            // Both the title and the range depend on levelUnit. For dBHL the axis spans -15 to 125
            // with the hearing-level label. For any other unit, for example dBSPL, it spans -5 to
            // 145 with the SSS_DRAG_SRT label. In both cases the unit text comes from
            // EnumExtensions.ToLocalizedString.
            return new LinearAxis()
            {
                Title = (levelUnit == D.LevelUnit.dBHL
                    ? Language.LanguageReader.Instance.GetString(Language.StringIDEnum.IDS_LABEL_HL) + " [" + EnumExtensions.ToLocalizedString(levelUnit) + "]"
                    : Language.LanguageReader.Instance.GetString(Language.StringIDEnum.SSS_DRAG_SRT) + " [" + EnumExtensions.ToLocalizedString(levelUnit) + "]"),
                AxisTickToLabelDistance = -2,
                ExtraGridlineColor = OxyColors.DarkGray,
                ExtraGridlineStyle = LineStyle.Solid,
                ExtraGridlineThickness = 2,
                ExtraGridlines = new double[] { 0 },
                FontSize = 16,
                IsPanEnabled = false,
                IsZoomEnabled = false,
                MajorGridlineColor = OxyColors.DarkGray,
                MajorGridlineStyle = LineStyle.Solid,
                MajorGridlineThickness = 1,
                MajorStep = 10,
                MinorGridlineColor = OxyColors.DarkGray,
                MinorGridlineStyle = LineStyle.Solid,
                MinorGridlineThickness = 1,
                MinorStep = 10,
                Minimum = levelUnit == D.LevelUnit.dBHL ? -15 : -5,
                Maximum = levelUnit == D.LevelUnit.dBHL ? 125 : 145,
                Position = AxisPosition.Bottom,
                TitlePosition = 0.5
            };
        }

        private static Axis CreateSpeechAudiogramYAxis()
        {
            // The range -5 to 105 leaves a small margin around 0–100 percent. A thicker line marks
            // 50, and gridlines fall every 10.
            return new LinearAxis()
            {
                Title = Language.LanguageReader.Instance.GetString(Language.StringIDEnum.IDS_SSS_OVERVIEW_AVERAGE) + " [" + Language.LanguageReader.Instance.GetString(Language.StringIDEnum.IDS_UNIT_PERCENT) + "]",
                ExtraGridlineColor = OxyColors.DarkGray,
                ExtraGridlineStyle = LineStyle.Solid,
                ExtraGridlineThickness = 2,
                ExtraGridlines = new double[] { 50 },
                FontSize = 16,
                IsPanEnabled = false,
                IsZoomEnabled = false,
                MajorGridlineColor = OxyColors.DarkGray,
                MajorGridlineStyle = LineStyle.Solid,
                MajorGridlineThickness = 1,
                MajorStep = 10,
                MinorGridlineColor = OxyColors.DarkGray,
                MinorGridlineStyle = LineStyle.Solid,
                MinorGridlineThickness = 1,
                MinorStep = 10,
                Minimum = -5,
                Maximum = 105,
                Position = AxisPosition.Left
            };
        }

        private static Axis CreateFreiburgerAudiogramXAxis()
        {
            // Starts from the dBSPL variant, so it inherits Minimum -5, and then lowers Maximum to
            // 125. The title is replaced by a plain label, and the unit goes into Unit, which
            // OxyPlot adds to the title when it draws the axis.
            var xAxis = CreateSpeechAudiogramXAxis(D.LevelUnit.dBSPL);
            xAxis.Title = Language.LanguageReader.Instance.GetString(Language.StringIDEnum.IDS_SCORE_OVERVIEW_VOLUME);
            xAxis.Unit = Language.LanguageReader.Instance.GetString(Language.StringIDEnum.IDS_LABEL_DBHL_UNIT);
            xAxis.Maximum = 125;
            return xAxis;
        }

        private static Axis CreateSecondaryFreiburgerAudiogramXAxis()
        {
            // Spans 0 to 100. It occupies only the part of the bottom edge between fraction
            // 0.18076923076923077 and 0.95 of the plot area, not the full width. It has crossing
            // ticks every 10, with no minor ticks or minor gridlines.
            return new CenteredLinearAxis()
            {
                AxisTickToLabelDistance = -2,
                ExtraGridlines = null,
                FontSize = 16,
                IsPanEnabled = false,
                IsZoomEnabled = false,
                MajorStep = 10,
                MinorGridlineStyle = LineStyle.None,
                MinorTickSize = 0,
                TickStyle = TickStyle.Crossing,
                TicklineColor = OxyColors.DarkGray,
                Minimum = 0,
                Maximum = 100,
                StartPosition = 0.18076923076923077,
                EndPosition = 0.95,
                Position = AxisPosition.Bottom
            };
        }

        private static Axis CreateFreiburgerAudiogramYAxis()
        {
            // Keeps the speech Y axis range (-5 to 105), its position on the left and its
            // gridlines; only the title and unit change.
            var yAxis = CreateSpeechAudiogramYAxis();
            yAxis.Title = Language.LanguageReader.Instance.GetString(Language.StringIDEnum.IDS_LABEL_SPEECH_INTELLIGIBILITY);
            yAxis.Unit = Language.LanguageReader.Instance.GetString(Language.StringIDEnum.IDS_UNIT_PERCENT);

            return yAxis;
        }

        private static Axis CreateSecondaryFreiburgerAudiogramYAxis()
        {
            // This axis is the speech Y axis reversed and moved to the right, so its values
            // increase downward while the left axis increases upward. Because both span -5 to 105,
            // a height that reads v on the left reads 100 − v here. For example, 80 on the left
            // lines up with 20 on the right.
            var yAxis = CreateSpeechAudiogramYAxis();
            yAxis.Title = Language.LanguageReader.Instance.GetString(Language.StringIDEnum.IDS_LABEL_DISCRIMINATION_LOSS);
            yAxis.Unit = Language.LanguageReader.Instance.GetString(Language.StringIDEnum.IDS_UNIT_PERCENT);
            // Major gridlines and the extra line at 50 are removed, so this axis does not draw
            // those lines a second time.
            yAxis.MajorGridlineStyle = LineStyle.None;
            yAxis.ExtraGridlines = null;
            yAxis.StartPosition = 1;
            yAxis.EndPosition = 0;
            yAxis.Position = AxisPosition.Right;
            return yAxis;
        }

        #endregion
    }
}
