/*
 * Converts a view model into one side of its render size, multiplied by Scale. The converter
 * parameter must be an Orientation that chooses the side. A null parameter throws
 * ArgumentNullException, and a non-Orientation parameter throws InvalidCastException on the cast.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using DRATELIO.GuiViewModels.Class;
using DRATELIO.ViewModelsLib.Class;

namespace DRATELIO.GeneralViewLib.Class
{
  public class ViewModelToRenderSizeConverter : IValueConverter
  {
    public RenderSizeProvider RenderSizeProvider { get; set; } = new RenderSizeProvider();

    public double Scale { get; set; } = 1;

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      if (parameter == null)
      {
        throw new ArgumentNullException(nameof(parameter));
      }
      // A value that is not a BaseViewModel reaches GetSize as null.
      return Scale * RenderSizeProvider.GetSize( value as ViewModelsLib.BaseViewModel )
                                       .GetSide( (System.Windows.Controls.Orientation)parameter );
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotImplementedException();
    }
  }
}
