/*
 * Registers two attached properties on a DependencyObject holder. OutputColor is a printing colour
 * value that any element can carry and read back, and it defaults to Unknown. FlowDocument is
 * meant for a RichTextBox: when its value changes, the callback passes the new document through
 * the GetXaml and ToFlowDocument extensions and assigns the result to the box's Document.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

using DRATELIO.DataManagement.Class;

namespace DRATELIO.ObviNor.Class
{
    using System.Printing;

    /// <summary>
    /// Attached properties for the DRATELIO GUI.
    /// </summary>
    public class AttachedProperties : DependencyObject
    {
        #region OutputColor Property

        /// <summary>
        /// Gets the output color.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns>Object property.</returns>
        public static OutputColor GetOutputColor(DependencyObject element)
        {
            // An element on which OutputColor was never set returns the metadata default, Unknown.
            return (OutputColor)element.GetValue(OutputColorProperty);
        }

        /// <summary>
        /// Sets the output color.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="value">The value.</param>
        public static void SetOutputColor(DependencyObject element, OutputColor value)
        {
            element.SetValue(OutputColorProperty, value);
        }

        /// <summary>
        /// The OutputColor property.
        /// </summary>
        public static readonly DependencyProperty OutputColorProperty =
            DependencyProperty.RegisterAttached("OutputColor", typeof(OutputColor), typeof(AttachedProperties), new PropertyMetadata(OutputColor.Unknown));
        #endregion OutputColor Property

        #region Flow Document Property

        /// <summary>
        /// Gets the flow document.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns>Object property.</returns>
        public static FlowDocument GetFlowDocument(DependencyObject obj)
        {
            return (FlowDocument)obj.GetValue(FlowDocumentProperty);
        }

        /// <summary>
        /// Sets the flow document.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="value">The value.</param>
        public static void SetFlowDocument(DependencyObject obj, FlowDocument value)
        {
            obj.SetValue(FlowDocumentProperty, value);
        }

        /// <summary>
        /// The flow document property.
        /// </summary>
        public static readonly DependencyProperty FlowDocumentProperty =
            DependencyProperty.RegisterAttached("FlowDocument", typeof(FlowDocument), typeof(AttachedProperties),
                new FrameworkPropertyMetadata { BindsTwoWayByDefault = false, PropertyChangedCallback = (obj, eventArgs) =>
                { 
                    // The hard cast throws InvalidCastException if the property is set on anything
                    // other than a RichTextBox.
                    RichTextBox rtb = (RichTextBox)obj;
                    FlowDocument newDocument = eventArgs.NewValue as FlowDocument;

                    // A null new value or a null conversion result both fall back to a new empty
                    // FlowDocument, so clearing the bound value leaves an empty box rather than a
                    // null Document.
                    rtb.Document = ((newDocument != null) ? newDocument.GetXaml().ToFlowDocument() : null) ?? new FlowDocument();
                }});
        #endregion Flow Document Property
    }
}
