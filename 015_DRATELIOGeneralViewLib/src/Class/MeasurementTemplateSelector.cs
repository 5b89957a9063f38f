/*
 * Combines several template selectors: each item is offered to them in order and the first
 * non-null template wins. If none matches, the base DataTemplateSelector result, null, is
 * returned. The parameterless constructor uses the impedance, audiometry and OAE selectors.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace DRATELIO.GeneralViewLib.Class
{
  public class MeasurementTemplateSelector : DataTemplateSelector
  {
    public MeasurementTemplateSelector()
    {
      DataTemplateSelectors = new List<DataTemplateSelector>
      {
        new ImpedanceTemplateSelector(),
        new AudiometryTemplateSelector(),
        new OaeTemplateSelector()
      };
    }

    public MeasurementTemplateSelector(IEnumerable<DataTemplateSelector> dataTemplateSelectors)
    {
      DataTemplateSelectors = dataTemplateSelectors;
    }

    public IEnumerable<DataTemplateSelector> DataTemplateSelectors { get; }

    public override DataTemplate SelectTemplate(
      object item,
      DependencyObject container)
    {
      // An exception from a child selector ends the search, and later selectors are not asked.
      foreach ( var dataTemplateSelector in DataTemplateSelectors )
      {
        var template = dataTemplateSelector.SelectTemplate(item, container);
        if ( template != null )
        {
          return template;
        }
      }
      return base.SelectTemplate( item, container );
    }
  }
}
