/*
 * Describes one legend entry: the marker shape or custom points, the ear side, the conduction
 * type, condition and sub-measurement type it stands for, and the brushes to draw it. The brushes
 * come from the ear side's colour and are frozen once built. The Label text is looked up from the
 * localized strings on every read and is not cached. It is chosen first by sub-measurement type,
 * then by conduction type, then by the masked, aided or no-response flags.
 */
using System;
using System.Windows.Media;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib;
using DRATELIO.ViewModelsLib.Class;
using OxyPlot;

namespace DRATELIO.MeasurementViewModels.Audiometry.Legend
{
    public class LegendSymbolViewModel
    {
        private readonly bool m_hasMasked;
        private readonly bool m_isNoResponse;

        public LegendSymbolViewModel(EarSide earSide, SubMeasurementTypesEnum subMeasurementType, ConductionTypes conductionTypes, ConditionEnum condition, bool hasMasked, MarkerType markerType, PointCollection customMarkerCustomShapePoints, bool symbolIsFilled = false, bool isNr = false)
        {
            m_isNoResponse = isNr;
            m_hasMasked = hasMasked;
            CustomShapePoints = customMarkerCustomShapePoints;
            MarkerType = markerType;
            EarSide = earSide;
            SubMeasurementType = subMeasurementType;
            ConductionType = conductionTypes;
            Condition = condition;
            // The cast throws InvalidCastException if EarSideBrushes returns a brush that is not a
            // SolidColorBrush.
            SymbolBrush = ((SolidColorBrush)EarSideBrushes.Get(earSide)).ToTransparentBrush();
            // A filled symbol shares the outline brush instance, while an unfilled one gets a
            // transparent fill.
            SymbolFillBrush = symbolIsFilled ? SymbolBrush : Brushes.Transparent;
            // Freezing makes both brushes read-only and usable from any thread.
            SymbolBrush.Freeze();
            SymbolFillBrush.Freeze();
        }

        public MarkerType MarkerType { get; }

        public SubMeasurementTypesEnum SubMeasurementType { get; }

        public ConductionTypes ConductionType { get; }

        public ConditionEnum Condition { get; }

        public string Label
        {
            get
            {
                switch (SubMeasurementType)
                {
                    case SubMeasurementTypesEnum.None:
                    case SubMeasurementTypesEnum.Hearing:
                        // AirConductionInsert shares the air conduction text, and Condition
                        // matters only for sound field.
                        switch (ConductionType)
                        {
                            case ConductionTypes.AirConduction:
                            case ConductionTypes.AirConductionInsert:
                                return LanguageReader.Instance.GetString(m_hasMasked ? StringIDEnum.IDS_LEGEND_AC_MASKED : StringIDEnum.IDS_LEGEND_AC);
                           case ConductionTypes.BoneConduction:
                                return LanguageReader.Instance.GetString(m_hasMasked ? StringIDEnum.IDS_LEGEND_BC_MASKED : StringIDEnum.IDS_LEGEND_BC);
                            case ConductionTypes.SoundField:
                                return LanguageReader.Instance.GetString(Condition == ConditionEnum.Aided ? StringIDEnum.IDS_LEGEND_SF_AIDED : StringIDEnum.IDS_LEGEND_SF);
                            // No-response entries are created with ConductionTypes.None, so they
                            // land here and get the no-response text. Any other unmatched
                            // conduction type gets an empty label.
                            default:
                                return m_isNoResponse ? LanguageReader.Instance.GetString(StringIDEnum.IDS_NO_RESPONSE) : string.Empty;
                        }

                    case SubMeasurementTypesEnum.Left:
                        return LanguageReader.Instance.GetString(StringIDEnum.IDS_LEGEND_BA_SUBSTITUTE_REPATE);

                    case SubMeasurementTypesEnum.Right:
                        return LanguageReader.Instance.GetString(StringIDEnum.IDS_LEGEND_ABA);
                    // An unlisted sub-measurement type throws here on read, so the error appears
                    // wherever the label is queried or bound.
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        public EarSide EarSide { get; }

        public Brush SymbolBrush { get; }

        public Brush SymbolFillBrush { get; }

        public PointCollection CustomShapePoints { get; }
    }
}
