/*
 * Picks the measurement tracker class for a test from its measurement category, so tracked
 * properties can carry category-specific details.
 */
using DRATELIO.Common.TestData.Interface;
using DRATELIO.DataManagement.Enums;
using DRATELIO.MeasurementViewModels.Interfaces;
using DRATELIO.ViewModelsLib.Class;

namespace DRATELIO.MeasurementViewModels.Class
{
    public class MeasurementTrackerFactory
    {
        public static IMeasurementTracker CreateTracker(ITestData testData)
        {
            switch (testData.GetMeasurementCategory())
            {
                case MeasurementCategory.Audiometer:
                    return new AudiometryTracker(testData);

                case MeasurementCategory.Tympanometer:
                    return new ImpedanceTracker(testData);

                // Tep, Dpoae and Sdpoae all share the OAE tracker.
                case MeasurementCategory.Tep:
                case MeasurementCategory.Dpoae:
                case MeasurementCategory.Sdpoae:
                    return new OaeTracker(testData);

                default:
                    // Any other category gets the base tracker with only its general tracked
                    // properties.
                    return new BaseMeasurementTracker(testData);
            }
        }
    }
}
