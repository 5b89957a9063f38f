/*
 * Wraps one test data record as a measurement of a device session. Status and its localized text
 * are fixed when the object is built. The view model that displays the data is created only when
 * it is first needed. Ear side text is read from the base class's EarSide on every access.
 */
using System;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.GuiViewModels.UserControls;
using DRATELIO.SybeNo.Class;
using DRATELIO.MeasurementViewModels;
using DRATELIO.ViewModelsLib.Class;
using DRATELIO.ViewModelsLib.Commands;
using DRATELIO.ViewModelsLib.Enums;
using DRATELIO.ViewModelsLib.Interface;
using GuiViewModelLib = DRATELIO.GuiViewModels.Navigation;

namespace DRATELIO.GuiViewModels.PatientManagement
{
    public class DeviceMeasurementViewModel : GuiViewModelLib.MeasurementViewModel, IStatusProvider, IEarSideProvider
    {
        public DeviceMeasurementViewModel(ITestData model)
            : base(model, true)
        {
            // Status is read from the model only once, so later status changes in the model do not
            // appear in Status or LocalizedStatus.
            Status = Model.GetStatus().ToMeasurementStatusEnum();
            LocalizedStatus = Status.ToLocalizedString();

            // Lazy defers building the TestDataViewModel until Value is first read, for example by
            // DeviceSessionViewModel.TestDataViewModels; after that the same instance is reused.
            TestDataViewModel = new Lazy<TestDataViewModel>(() => new TestDataViewModel(model));
        }

        public MeasurementStatusEnum Status { get; }

        public string LocalizedStatus { get; }

        public string LocalizedEarSide
        {
            get { return EarSide.ToLocalizedString(); }
        }

        public Lazy<TestDataViewModel> TestDataViewModel { get; }
    }
}
