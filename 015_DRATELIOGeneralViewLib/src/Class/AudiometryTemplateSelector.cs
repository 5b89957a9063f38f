/*
 * Picks the WPF view for an audiometry item from two inputs: the item's view-model type plus its
 * MeasurementType, and the VisualizationType of the MeasurementView returned by FindVisualParent
 * for the container. The outer switch branches on the item's runtime type, the middle switch on
 * MeasurementType and the inner switch on Table or Diagram. Each supported combination returns one
 * of the prebuilt templates held as properties. A supported item type with an unlisted measurement
 * or visualization throws InvalidEnumArgumentException. Any other item type gets null.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using DRATELIO.AudiometryControlLib.Views;
using DRATELIO.GeneralViewLib.MeasurementViews;
using DRATELIO.ObviNor.Class;
using DRATELIO.MeasurementViewModels;
using DRATELIO.MeasurementViewModels.Audiometry;
using DRATELIO.ViewModelsLib.Enums;

namespace DRATELIO.GeneralViewLib.Class
{
    /// <summary>
    /// The template properties are set up once for each selector instance and handed back on every
    /// call. WPF builds a new view from the FrameworkElementFactory each time it applies a
    /// template.
    /// </summary>
    public class AudiometryTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Each template holds a factory for one view type. So the same template object can be
        /// returned for many items without those items sharing a view instance.
        /// </summary>
        private DataTemplate AudiometryTableTemplate { get; } = new DataTemplate
        {
            DataType = typeof(ToneAudiometryCollectionViewModel),
            VisualTree = new FrameworkElementFactory(typeof(AudiometryTableView))
        };

        private DataTemplate AudiometryDiagramTemplate { get; } = new DataTemplate
        {
            DataType = typeof(ToneAudiometryCollectionViewModel),
            VisualTree = new FrameworkElementFactory(typeof(AudiometryDiagramView))
        };

        private DataTemplate SpeechAudiometryTableTemplate { get; } = new DataTemplate
        {
            DataType = typeof(TestDataViewModel),
            VisualTree = new FrameworkElementFactory(typeof(SpeechAudiometryTableView))
        };

        private DataTemplate SpeechAudiometryDiagramTemplate { get; } = new DataTemplate
        {
            DataType = typeof(TestDataViewModel),
            VisualTree = new FrameworkElementFactory(typeof(SpeechAudiometryDiagramView))
        };

        private DataTemplate FreiburgerAudiometryDiagramTemplate { get; } = new DataTemplate
        {
            DataType = typeof(TestDataViewModel),
            VisualTree = new FrameworkElementFactory(typeof(FreiburgerAudiometryView))
        };

        private DataTemplate QuickSinAudiometryTableTemplate { get; } = new DataTemplate
        {
            DataType = typeof(TestDataViewModel),
            VisualTree = new FrameworkElementFactory(typeof(QuickSinAudiometryTableView))
        };

        private DataTemplate SisiAudiometryTableTemplate { get; } = new DataTemplate
        {
            DataType = typeof(SisiAudiometryViewModel),
            VisualTree = new FrameworkElementFactory(typeof(SisiAudiometryTableView))
        };

        private DataTemplate ToneDecayAudiometryDiagramTemplate { get; } = new DataTemplate
        {
            DataType = typeof(TestDataViewModel),
            VisualTree = new FrameworkElementFactory(typeof(ToneDecayAudiometryView))
        };

        private DataTemplate AblbAudiometryDiagramTemplate { get; } = new DataTemplate
        {
            DataType = typeof(TestDataViewModel),
            VisualTree = new FrameworkElementFactory(typeof(AblbAudiometryView))
        };

        private DataTemplate MlbAudiometryDiagramTemplate { get; } = new DataTemplate
        {
            DataType = typeof(TestDataViewModel),
            VisualTree = new FrameworkElementFactory(typeof(MlbAudiometryView))
        };

        /// <summary>
        /// The result depends on both the bound item and where it is placed in the visual tree.
        /// Moving the same item under a MeasurementView with a different VisualizationType gives it
        /// a different template.
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // None is kept when FindVisualParent returns null. No inner switch lists None, so a
            // recognised item outside a MeasurementView reaches a default branch and throws. For
            // example, a TestDataViewModel with AudiometrySpeech and no MeasurementView above it
            // throws with the name "VisualizationType".
            var visualizationType = VisualizationTypeEnum.None;
            var measurementView = container.FindVisualParent<MeasurementView>();
            if (measurementView is not null)
                visualizationType = measurementView.VisualizationType;

            // Type patterns are tested in order, and the first one that matches the item decides
            // the branch.
            switch (item)
            {
                case TestDataViewModel simpleTestData:
                    switch (simpleTestData.MeasurementType)
                    {
                        // A single tone or high-frequency test shown as TestDataViewModel has only
                        // a diagram view here. Table mode for tone audiometry is served only
                        // through the collection branch below.
                        case MeasurementTypeEnum.AudiometryTone:
                        case MeasurementTypeEnum.AudiometryHighFrequency:
                            switch (visualizationType)
                            {
                                case VisualizationTypeEnum.Diagram:
                                    return AudiometryDiagramTemplate;
                                default:
                                    // The argument name passed is the string "VisualizationType",
                                    // so the message reports which enum was unsupported rather
                                    // than its value.
                                    throw new InvalidEnumArgumentException(nameof(MeasurementView.VisualizationType));
                            }
                        case MeasurementTypeEnum.AudiometrySpeech:
                            switch (visualizationType)
                            {
                                case VisualizationTypeEnum.Table:
                                    return SpeechAudiometryTableTemplate;
                                case VisualizationTypeEnum.Diagram:
                                    return SpeechAudiometryDiagramTemplate;
                                default:
                                    throw new InvalidEnumArgumentException(nameof(MeasurementView.VisualizationType));
                            }
                        // Freiburger audiometry uses the same view in both modes, so changing
                        // between Table and Diagram leaves its display unchanged.
                        case MeasurementTypeEnum.AudiometryFreiburger:
                            switch (visualizationType)
                            {
                                case VisualizationTypeEnum.Diagram:
                                case VisualizationTypeEnum.Table:
                                    return FreiburgerAudiometryDiagramTemplate;
                                default:
                                    throw new InvalidEnumArgumentException(nameof(MeasurementView.VisualizationType));
                            }
                        // QuickSin has a table view only, and ABLB below has a diagram view only.
                        case MeasurementTypeEnum.AudiometryQuickSin:
                            switch (visualizationType)
                            {
                                case VisualizationTypeEnum.Table:
                                    return QuickSinAudiometryTableTemplate;
                                default:
                                    throw new InvalidEnumArgumentException(nameof(MeasurementView.VisualizationType));
                            }
                        case MeasurementTypeEnum.AudiometryAblb:
                            switch (visualizationType)
                            {
                                case VisualizationTypeEnum.Diagram:
                                    return AblbAudiometryDiagramTemplate;
                                default:
                                    throw new InvalidEnumArgumentException(nameof(MeasurementView.VisualizationType));
                            }
                        // A TestDataViewModel whose MeasurementType is not one of the six values
                        // listed above throws with the name "MeasurementType". That includes
                        // values handled only by the other view-model branches.
                        default:
                            throw new InvalidEnumArgumentException(nameof(simpleTestData.MeasurementType));
                    }
                // Grouped tone audiometry is the only branch here that offers both a table and a
                // diagram. Langenbeck and high-frequency groups share the tone diagram template.
                case ToneAudiometryCollectionViewModel toneAudiometryGroup:
                    switch (toneAudiometryGroup.MeasurementType)
                    {
                        case MeasurementTypeEnum.AudiometryTone:
                            switch (visualizationType)
                            {
                                case VisualizationTypeEnum.Table:
                                    return AudiometryTableTemplate;
                                case VisualizationTypeEnum.Diagram:
                                    return AudiometryDiagramTemplate;
                                default:
                                    throw new InvalidEnumArgumentException(nameof(MeasurementView.VisualizationType));
                            }
                        case MeasurementTypeEnum.LangenbeckAudiometry:
                        case MeasurementTypeEnum.AudiometryHighFrequency:
                            switch (visualizationType)
                            {
                                case VisualizationTypeEnum.Diagram:
                                    return AudiometryDiagramTemplate;
                                default:
                                    throw new InvalidEnumArgumentException(nameof(MeasurementView.VisualizationType));
                            }
                        default:
                            throw new InvalidEnumArgumentException(nameof(toneAudiometryGroup.MeasurementType));
                    }
                // Each of the remaining three branches accepts exactly one MeasurementType and one
                // visualization: SISI as a table, tone decay as a diagram and MLB as a diagram.
                case SisiAudiometryViewModel sisiAudiometry:
                    switch (sisiAudiometry.MeasurementType)
                    {
                        case MeasurementTypeEnum.AudiometrySisi:
                            switch (visualizationType)
                            {
                                case VisualizationTypeEnum.Table:
                                    return SisiAudiometryTableTemplate;
                                default:
                                    throw new InvalidEnumArgumentException(nameof(MeasurementView.VisualizationType));
                            }
                        default:
                            throw new InvalidEnumArgumentException(nameof(sisiAudiometry.MeasurementType));
                    }
                case ToneDecayAudiometryViewModel toneDecayAudiometry:
                    switch (toneDecayAudiometry.MeasurementType)
                    {
                        case MeasurementTypeEnum.AudiometryToneDecay:
                            switch (visualizationType)
                            {
                                case VisualizationTypeEnum.Diagram:
                                    return ToneDecayAudiometryDiagramTemplate;
                                default:
                                    throw new InvalidEnumArgumentException(nameof(MeasurementView.VisualizationType));
                            }
                        default:
                            throw new InvalidEnumArgumentException(nameof(toneDecayAudiometry.MeasurementType));
                    }
                case MlbAudiometryCollectionViewModel mlbAudiometryCollectionViewModel:
                    switch (mlbAudiometryCollectionViewModel.MeasurementType)
                    {
                        case MeasurementTypeEnum.AudiometryMlb:
                            switch (visualizationType)
                            {
                                case VisualizationTypeEnum.Diagram:
                                    return MlbAudiometryDiagramTemplate;
                                default:
                                    throw new InvalidEnumArgumentException(nameof(MeasurementView.VisualizationType));
                            }
                        default:
                            throw new InvalidEnumArgumentException(nameof(mlbAudiometryCollectionViewModel.MeasurementType));
                    }
            }

            // Reached only when the item matches none of the type patterns, including a null item.
            // The selector then supplies no template.
            return null;
        }
    }
}
