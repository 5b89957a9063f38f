/*
 * Attaches one GrayscaleEffect to the associated element and drives its DesaturationFactor from
 * the OutputColor dependency property. OnAttached installs the effect and applies the current
 * value; later changes reach the same SetFactor through the static change callback.
 */
namespace DRATELIO.ObviNor.Class
{
    using System.Printing;
    using System.Windows;
    using Microsoft.Xaml.Behaviors;

    using GrayscaleEffect;

    /// <summary>
    /// Grayscale behaviour class.
    /// </summary>
    public class GrayScaleBehavior : Behavior<FrameworkElement>
    {
        public static readonly DependencyProperty OutputColorProperty =
            DependencyProperty.Register("OutputColor", typeof(OutputColor), typeof(GrayScaleBehavior), new PropertyMetadata(OutputColor.Unknown, OutputColorChanged));

        private readonly GrayscaleEffect m_effect = new GrayscaleEffect();

        public OutputColor OutputColor
        {
            get { return (OutputColor)this.GetValue(OutputColorProperty); }
            set { this.SetValue(OutputColorProperty, value); }
        }

        protected override void OnAttached()
        {
            this.AssociatedObject.Effect = this.m_effect;
            // If OutputColor was never set, the change callback never ran, so this call applies
            // the factor for the default Unknown, which is 0.
            this.SetFactor();
        }

        private static void OutputColorChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            GrayScaleBehavior behavior = dependencyObject as GrayScaleBehavior;
            // The 'as' cast plus null check lets the callback skip any sender that is not a
            // GrayScaleBehavior.
            behavior?.SetFactor();
        }

        private void SetFactor()
        {
            // Color -> no effect, Gray -> deactivate desaturation factor
            double factor = this.OutputColor == OutputColor.Color ? 1 : 0;
            // Only Color gives 1; Unknown and Gray both give 0.
            this.m_effect.DesaturationFactor = factor;
        }
    }
}
