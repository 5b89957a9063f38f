/*
 * Exposes the headline and both side view models of one test for a dual SISI rendering, all taken
 * from a TestDataViewModel built in the constructor.
 */
using DRATELIO.Common.Logging.Enums;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.SybeNo.Class;
using DRATELIO.ViewModelsLib;

namespace DRATELIO.MeasurementViewModels.Rendering
{
    public class DualSisiViewModel : BaseViewModel
    {
        public DualSisiViewModel(ITestData testData)
        {
            // A null testData is only logged, and TestDataViewModel then stays unset.
            if (testData == null)
            {
                MessageLogger.Log(LogLevel.Error, GetType(), "testData is NULL");
                return;
            }

            TestDataViewModel = new TestDataViewModel(testData);
        }

        private TestDataViewModel TestDataViewModel { get; }

        public string Headline => TestDataViewModel.LongName;

        public BaseViewModel LhsViewModel => TestDataViewModel.LhsViewModel;

        public BaseViewModel RhsViewModel => TestDataViewModel.RhsViewModel;
    }
}
