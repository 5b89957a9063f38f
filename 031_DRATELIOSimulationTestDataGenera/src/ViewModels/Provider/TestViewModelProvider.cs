/*
 * The base class of the test tabs. Each tab offers left and right views, with secondary views null
 * unless overridden. A tab can load from existing test data, write its data to a builder, reset
 * for a device type, and let outside code raise change notifications.
 */
using System.Collections.Generic;
using DRATELIO.Common.TestData.Class;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.GuiViewModels.UserControls;
using DRATELIO.ViewModelsLib;

namespace DRATELIO.Simulation.TestDataGenerator.ViewModels.Provider
{
    public abstract class TestViewModelProvider : BaseViewModel
    {
        public abstract bool IsSomeFormEnabled { get; }

        public abstract bool? IsEarSidesInterchanged { get; set; }

        public abstract object LhsViewModel { get; }

        public abstract object RhsViewModel { get; }

        public virtual object SecondaryLhsViewModel => null;

        public virtual object SecondaryRhsViewModel => null;

        public abstract void Load(IEnumerable<ITestData> testDataList);

        public abstract void AddToTestData<T>(TestDataBuilder<T> testDataBuilder) where T : IMeasurements;

        public abstract void Reset(DeviceTypeViewModel deviceTypeViewModel);

        /// <summary>
        /// Lets code outside the class raise PropertyChanged for any named property.
        /// </summary>
        public void RaiseOnPropertyChanged(string propertyName) => OnPropertyChanged(propertyName);
    }
}
