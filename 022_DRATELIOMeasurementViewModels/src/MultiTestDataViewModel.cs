/*
 * Builds a combined view of one primary test data record with the other checked measurements
 * overlaid on it. Each other measurement gets its own TestDataViewModel, and its left and right
 * side view models are attached as secondary view models of the primary's sides. The attached
 * sides are recoloured with that measurement's current brush, and their audiometry table rows are
 * added to the total. Only tone audiometry collection side view models are accepted; any other
 * type throws NotSupportedException.
 */
using System.Collections.Generic;
using System.Linq;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.SybeNo.Class;
using DRATELIO.MeasurementViewModels.Audiometry;
using DRATELIO.MeasurementViewModels.Class;
using DRATELIO.ViewModelsLib.Interface;
using System.Windows.Media;
using System;
using DRATELIO.SybeNo.Interface;

namespace DRATELIO.MeasurementViewModels
{
    public class MultiTestDataViewModel : TestDataViewModel
    {
        private int m_audiometryTableRowCount;
        /// <summary>
        /// Starts at the primary's count and grows by each overlay's count, e.g. 4 + 3 + 3 = 10 for
        /// two overlays of three rows each.
        /// </summary>
        public override int AudiometryTableRowCount => m_audiometryTableRowCount;

        public MultiTestDataViewModel(ITestData testData, IEnumerable<IMeasurementViewModel> checkedViewModels, DisplayOptions displayOptions)
            : base(testData, displayOptions, null)
        {
            // base.AudiometryTableRowCount reads the inherited implementation, because the
            // override now returns this field.
            m_audiometryTableRowCount = base.AudiometryTableRowCount;

            checkedViewModels
                .Where(t => t.Model != testData)
                .ForEach(t => AddSecondaryViewModel(t, displayOptions));
        }

        private void AddSecondaryViewModel(IMeasurementViewModel measurementViewModel, DisplayOptions displayOptions)
        {
            var secondaryViewModel = new TestDataViewModel(measurementViewModel.Model, displayOptions, null);
            var secondaryColorBrush = measurementViewModel.CurrentColorBrush;

            // When the two records differ in their interchanged-ear-side flag, the secondary's
            // left side is attached to the primary's right side and the secondary's right to the
            // primary's left.
            if (ShowEarSidesInterchanged != secondaryViewModel.ShowEarSidesInterchanged)
            {
                AddSecondaryViewModelToViewModel(secondaryViewModel.LhsViewModel, secondaryColorBrush, RhsViewModel);
                AddSecondaryViewModelToViewModel(secondaryViewModel.RhsViewModel, secondaryColorBrush, LhsViewModel);
            }
            else
            {
                AddSecondaryViewModelToViewModel(secondaryViewModel.LhsViewModel, secondaryColorBrush, LhsViewModel);
                AddSecondaryViewModelToViewModel(secondaryViewModel.RhsViewModel, secondaryColorBrush, RhsViewModel);
            }

            m_audiometryTableRowCount += secondaryViewModel.AudiometryTableRowCount;
        }

        private void AddSecondaryViewModelToViewModel(object secondaryViewModel, SolidColorBrush secondaryColorBrush, object viewModel)
        {
            // The type test is on the primary's side. The secondary is then cast, which throws
            // InvalidCastException if it is not a tone audiometry collection.
            switch (viewModel)
            {
                case ToneAudiometryCollectionViewModel toneAudiometryCollectionViewModel:
                    ApplySecondaryColorBrush(secondaryViewModel, secondaryColorBrush);
                    toneAudiometryCollectionViewModel.SecondaryViewModels.Add((ToneAudiometryCollectionViewModel)secondaryViewModel);
                    break;
                default:
                    throw new NotSupportedException();
            }
        }

        private void ApplySecondaryColorBrush(object viewModel, SolidColorBrush colorBrush)
        {
            switch (viewModel)
            {
                case ToneAudiometryCollectionViewModel toneAudiometryCollectionViewModel:
                    foreach (var toneAudiometryItem in toneAudiometryCollectionViewModel.ToneAudiometryItems)
                        toneAudiometryItem.ViewModel.ChangeColor(colorBrush.Color);
                    return;
                default:
                    throw new NotSupportedException();
            }
        }
    }
}
