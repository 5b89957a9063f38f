/*
 * Base for stacked measurement renderings: the constructor wraps the test data in a
 * TestDataViewModel, exposes its left and right view models as top and bottom, and takes a
 * subheadline from its bottom view model when that is a sequence of rich strings. Subclasses
 * supply only the headline.
 */
using DRATELIO.Common.Logging.Enums;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.SybeNo.Class;
using DRATELIO.MeasurementViewModels.Impedance;
using DRATELIO.ViewModelsLib;
using DRATELIO.ViewModelsLib.Class;
using System.Collections.Generic;
using System.Linq;

namespace DRATELIO.MeasurementViewModels.Rendering
{
    public abstract class MeasurementCollectionStackViewModel : BaseViewModel
    {
        internal MeasurementCollectionStackViewModel(ITestData testData)
        {
            if (testData == null)
            {
                MessageLogger.Log(LogLevel.Error, GetType(), "testData is NULL");
            }
            else
            {
                TestDataViewModel = new TestDataViewModel(testData);

                // Null when that bottom view model is not a rich-string sequence; ToList copies
                // the runs into a new list.
                Subheadline = (TestDataViewModel.BottomViewModel as IEnumerable<RichString>)?.ToList();
            }
        }

        public BaseViewModel TopViewModel => TestDataViewModel?.LhsViewModel;

        public BaseViewModel BottomViewModel => TestDataViewModel?.RhsViewModel;

        public IReadOnlyList<RichString> Subheadline { get; }

        public readonly TestDataViewModel TestDataViewModel;

        /// <summary>
        ///     Determines the amount of different
        ///     ear-sides and reflex modes being displayed.
        /// </summary>
        public int DistinctEarSidesAndReflexModes
        {
            // Adds one for each ipsi or contra present on each side, giving 0 to 4; both sides
            // must be ImpedanceCollectionViewModel instances, or the casts throw.
            get
            {
                var amount = 0;

                amount += ((ImpedanceCollectionViewModel) TopViewModel).HasIpsi ? 1 : 0;
                amount += ((ImpedanceCollectionViewModel) TopViewModel).HasContra ? 1 : 0;

                amount += ((ImpedanceCollectionViewModel) BottomViewModel).HasIpsi ? 1 : 0;
                amount += ((ImpedanceCollectionViewModel) BottomViewModel).HasContra ? 1 : 0;

                return amount;
            }
        }

        public abstract string Headline { get; }
    }
}
