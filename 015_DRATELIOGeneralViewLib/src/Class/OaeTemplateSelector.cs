/*
 * Returns a template showing OaeView for OaeViewModel items and null for anything else, so a
 * composite selector can move on; the template is built once per instance.
 */
using System.Windows;
using System.Windows.Controls;
using Dratelio.OtoacousticEmissionControls.Views;
using DRATELIO.MeasurementViewModels.Oae;

namespace DRATELIO.GeneralViewLib.Class
{
  public class OaeTemplateSelector : DataTemplateSelector
  {
    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
      return item is OaeViewModel ? OaeDataTemplate : null;
    }

    DataTemplate OaeDataTemplate { get; } = new DataTemplate
    {
      DataType = typeof(OaeViewModel),
      VisualTree = new FrameworkElementFactory( typeof( OaeView ) )
    };
  }
}
