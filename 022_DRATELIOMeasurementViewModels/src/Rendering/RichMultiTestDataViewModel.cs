/*
 * Extends the multi-test view model with one info view model per checked measurement whose model
 * is not the primary test data, each created by the supplied provider.
 */
using DRATELIO.Common.TestData.Interface;
using DRATELIO.SybeNo.Class;
using DRATELIO.MeasurementViewModels.Class;
using DRATELIO.ViewModelsLib;
using DRATELIO.ViewModelsLib.Interface;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DRATELIO.MeasurementViewModels.Rendering
{
    public class RichMultiTestDataViewModel : MultiTestDataViewModel
    {
        public RichMultiTestDataViewModel(ITestData testData, IEnumerable<IMeasurementViewModel> checkedViewModels,
            Func<IMeasurementViewModel, BaseViewModel> infoViewModelProvider, DisplayOptions displayOptions) : base(
            testData, checkedViewModels, displayOptions)
        {
            // Runs after the base constructor and keeps the order of checkedViewModels; the field
            // initializer has already created the list by then.
            checkedViewModels.Where(t => t.Model != testData)
                .ForEach(m => m_secondaryInfoViewModels.Add(infoViewModelProvider(m)));
        }

        public IEnumerable<BaseViewModel> SecondaryInfoViewModels => m_secondaryInfoViewModels;

        private readonly List<BaseViewModel> m_secondaryInfoViewModels = new List<BaseViewModel>();
    }
}
