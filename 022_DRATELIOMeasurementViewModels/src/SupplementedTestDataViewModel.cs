/*
 * Overlays supporting test data records on a primary record, attaching each supporting record's
 * left and right side view models as secondaries of the primary's sides. Unlike the
 * multi-measurement overlay, it does not recolour the supporting sides or change the table row
 * count. A null list leaves only the primary.
 */
using System.Collections.Generic;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.SybeNo.Class;
using DRATELIO.MeasurementViewModels.Audiometry;
using DRATELIO.MeasurementViewModels.Class;
using System;
using DRATELIO.SybeNo.Interface;

namespace DRATELIO.MeasurementViewModels
{
    public class SupplementedTestDataViewModel : TestDataViewModel
    {
        public SupplementedTestDataViewModel(ITestData testData, IEnumerable<ITestData> supportingTestData, DisplayOptions displayOptions)
            : base(testData, displayOptions, null)
        {
            if (supportingTestData == null)
                return;

            // No filtering is done, so the primary record itself, if present in the list, is
            // overlaid on itself.
            supportingTestData.ForEach(t => AddSupportingTestData(t, displayOptions));
        }

        private void AddSupportingTestData(ITestData testData, DisplayOptions displayOptions)
        {
            var supportTestDataViewModel = new TestDataViewModel(testData, displayOptions, null);

            // Differing interchanged-ear-side flags swap the sides, so the supporting left side
            // goes under the primary's right side and vice versa.
            if (ShowEarSidesInterchanged != supportTestDataViewModel.ShowEarSidesInterchanged)
            {
                AddSecondaryViewModelToViewModel(supportTestDataViewModel.LhsViewModel, RhsViewModel);
                AddSecondaryViewModelToViewModel(supportTestDataViewModel.RhsViewModel, LhsViewModel);
            }
            else
            {
                AddSecondaryViewModelToViewModel(supportTestDataViewModel.LhsViewModel, LhsViewModel);
                AddSecondaryViewModelToViewModel(supportTestDataViewModel.RhsViewModel, RhsViewModel);
            }
        }

        void AddSecondaryViewModelToViewModel(object secondaryViewModel, object viewModel)
        {
            // Only tone audiometry collection sides are accepted. Another primary side type throws
            // NotSupportedException, and a non-matching secondary fails the cast.
            switch (viewModel)
            {
                case ToneAudiometryCollectionViewModel toneAudiometryCollectionViewModel:
                    toneAudiometryCollectionViewModel.SecondaryViewModels.Add((ToneAudiometryCollectionViewModel)secondaryViewModel);
                    break;
                default:
                    throw new NotSupportedException();
            }
        }
    }
}
