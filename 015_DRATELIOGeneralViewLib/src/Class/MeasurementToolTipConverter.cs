/*
 * Builds a tooltip from a measurement and a session, bound in that order; the converter parameter
 * is the spacer string.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using DRATELIO.GuiViewModels.Navigation;

namespace DRATELIO.GeneralViewLib.Class
{
  public class MeasurementToolTipConverter : IMultiValueConverter
  {
    public object Convert( object[] values, Type targetType, object parameter, CultureInfo culture )
    {
      var spacer = parameter as string ?? string.Empty;
      var measurement = values.FirstOrDefault() as MeasurementViewModel;
      var session = values.Skip( 1 ).FirstOrDefault() as SessionViewModel;
      // Example: titles "Left" and "Visit" with spacer " / " give "Left / Visit" while the session
      // filters, otherwise just "Left".
      return session?.IsFiltering == true
               ? $"{measurement?.Title}{spacer}{session.Title}"
               : measurement?.Title;
    }

    public object[] ConvertBack( object value, Type[] targetTypes, object parameter, CultureInfo culture )
    {
      throw new NotImplementedException();
    }
  }
}
