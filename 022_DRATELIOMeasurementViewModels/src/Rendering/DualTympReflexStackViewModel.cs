/*
 * Extends the reflex stack with a second TestDataViewModel for the same test data, built with the
 * PrintTympReflex display option.
 */
using DRATELIO.Common.Logging.Enums;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.SybeNo.Class;
using DRATELIO.MeasurementViewModels.Class;
using DRATELIO.ViewModelsLib;

namespace DRATELIO.MeasurementViewModels.Rendering
{
    public class DualTympReflexStackViewModel : ReflexStackViewModel
    {
        public DualTympReflexStackViewModel(ITestData testData) : base(testData)
        {
            // The base constructor already logs a null testData, so this path logs it again and
            // leaves DualTympViewModel null.
            if (testData == null)
                MessageLogger.Log(LogLevel.Error, GetType(), "testData is NULL");
            else
                DualTympViewModel = new TestDataViewModel(testData, DisplayOptions.PrintTympReflex);
        }

        public TestDataViewModel DualTympViewModel { get; }
    }
}
