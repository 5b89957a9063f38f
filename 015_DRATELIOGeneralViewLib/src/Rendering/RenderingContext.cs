/*
 * Gathers what a rendering of one measurement needs: a view model built with
 * DisplayOptions.Render, a target size and a background brush. Twin-mode test data gets a
 * SupplementedTestDataViewModel, which also receives the supporting test data. Every other type
 * gets a plain TestDataViewModel and ignores the supporting data. MeasurementType and ViewMode are
 * not stored but read through the view model each time they are requested.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using JetBrains.Annotations;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.MeasurementViewModels;
using DRATELIO.MeasurementViewModels.Class;
using DRATELIO.Settings.Enums;
using DRATELIO.ViewModelsLib;
using DRATELIO.ViewModelsLib.Class;

namespace DRATELIO.GeneralViewLib.Rendering
{
   [PublicAPI]
   public class RenderingContext : BaseViewModel
   {
      /// <summary>
      /// Used whenever a caller passes no resolution.
      /// </summary>
      public static readonly Size DefaultResolution = new Size(1280, 904);

      public TestDataViewModel TestDataViewModel { get; }

      public DRATELIO.ViewModelsLib.Enums.MeasurementTypeEnum MeasurementType => TestDataViewModel.MeasurementType;

      public ViewModeEnum ViewMode => TestDataViewModel.DeviceViewModel.SettingsViewModel.ViewMode;
      public Size Resolution { get; }

      public Brush Backdrop { get; }

      /// <summary>
      /// Passes an empty supporting sequence, so twin-mode data is rendered without supplements.
      /// </summary>
      public RenderingContext(ITestData testData, Brush controlBackgroundColorBrush, Size? resolution = null)
         : this(testData, Enumerable.Empty<ITestData>(), controlBackgroundColorBrush, resolution)
      {}

      public RenderingContext(ITestData testData, IEnumerable<ITestData> supportingTestData, Brush controlBackgroundColorBrush, Size? resolution = null)
      {
         TestDataViewModel = testData.GetMeasurementType() == DRATELIO.ViewModelsLib.Enums.MeasurementTypeEnum.TwinMode
            ? new SupplementedTestDataViewModel(testData, supportingTestData, DisplayOptions.Render)
            : new TestDataViewModel(testData, DisplayOptions.Render);

         // A null resolution falls back to 1280 by 904.
         Resolution = resolution ?? DefaultResolution;
         Backdrop = controlBackgroundColorBrush;
      }
   }
}
