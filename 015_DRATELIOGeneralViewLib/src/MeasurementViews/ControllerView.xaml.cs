/*
 * Content control that shows its Content through a template chosen by a
 * ControllerViewTemplateSelector. A new selector is installed every time the control template is
 * applied. A ViewMode dependency property defaults to OnlineViewing.
 */
using DRATELIO.GeneralViewLib.Class;
using DRATELIO.Settings.Enums;
using System.Windows;
using System.Windows.Controls;

namespace DRATELIO.GeneralViewLib.MeasurementViews
{
    /// <summary>
    /// This is a custom control which is templated by resource assigned as content to this control in the xaml file. The templates key must appear in the ControllerViewTemplateSelector.cs which is assigned in the OnApplyTemplte method (selects template by type)
    /// </summary>
    public class ControllerView : ContentControl
    {
        /// <summary>
        /// Registers no property-changed callback, so this class takes no action of its own when
        /// ViewMode changes.
        /// </summary>
        public static readonly DependencyProperty ViewModeProperty =
            DependencyProperty.Register("ViewMode", typeof(ViewModeEnum), typeof(ControllerView),
                                        new FrameworkPropertyMetadata(ViewModeEnum.OnlineViewing));

        /// <summary>
        /// Bindings, styles and XAML call GetValue and SetValue directly and skip this wrapper, so
        /// logic added to these accessors would not always run.
        /// </summary>
        public ViewModeEnum ViewMode
        {
            get
            {
                return (ViewModeEnum)GetValue(ViewModeProperty);
            }
            set
            {
                SetValue(ViewModeProperty, value);
            }
        }

        public ControllerView()
        {
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Set after the base call as a local value. It replaces any selector that a style or
            // XAML has assigned, and each time the template is reapplied it creates a new selector
            // instance.
            ContentTemplateSelector = new ControllerViewTemplateSelector();
        }
    }
}
