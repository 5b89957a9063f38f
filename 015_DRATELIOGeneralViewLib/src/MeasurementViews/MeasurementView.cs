/*
 * Content control that shows one measurement view model (e.g. one ear) through the template
 * chosen by its ContentTemplateSelector. The template selectors read VisualizationType from the
 * nearest MeasurementView above the container to choose between the table and the diagram.
 */
using System.Windows;
using System.Windows.Controls;

namespace DRATELIO.GeneralViewLib.MeasurementViews
{
    public class MeasurementView : ContentControl
    {
        public static readonly DependencyProperty VisualizationTypeProperty =
            DependencyProperty.Register(nameof(VisualizationType), typeof(VisualizationTypeEnum), typeof(MeasurementView),
                                        new FrameworkPropertyMetadata(VisualizationTypeEnum.Diagram));

        public VisualizationTypeEnum VisualizationType
        {
            get => (VisualizationTypeEnum)GetValue(VisualizationTypeProperty);
            set => SetValue(VisualizationTypeProperty, value);
        }
    }
}
