/*
 * Converts a PairedBaseViewModel into a maximum height: the base height minus the height of each
 * info block the view model respects. Any other value throws ArgumentException.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using DRATELIO.GuiViewModels.Printing;

namespace DRATELIO.GeneralViewLib.Class
{
  public class ViewModelToMaxHeightConverter : IValueConverter
  {
    /// <summary>
    /// All heights are settable, so XAML can override these defaults.
    /// </summary>
    public double BaseMaxHeight { get; set; } = 970;
    public double FacilityInfosHeight { get; set; } = 60;
    public double GeneralInfoHeight { get; set; } = 66;
    public double MiscInfosHeight { get; set; } = 110;

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      switch (value)
      {
        case PairedBaseViewModel viewModel:
          // Example with the default values: all three flags set gives 970 - 60 - 66 - 110 = 734,
          // and no flags set keeps 970.
          var maxHeight = BaseMaxHeight;
          if (viewModel.RespectFacilityInfos)
          {
            maxHeight -= FacilityInfosHeight;
          }

          if (viewModel.RespectGeneralInfo)
          {
            maxHeight -= GeneralInfoHeight;
          }

          if (viewModel.RespectMiscInfos)
          {
            maxHeight -= MiscInfosHeight;
          }

          return maxHeight;
        default:
          throw new ArgumentException(nameof(value));
      }
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotImplementedException();
    }
  }
}
