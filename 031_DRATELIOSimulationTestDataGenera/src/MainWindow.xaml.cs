/*
 * Relays each test-data transfer raised by its view model to outside subscribers through its own
 * event. The constructor loads the markup, builds the view model from the supplied device types,
 * subscribes the relay handler and then sets the dark skin.
 */
using System;
using System.Collections.ObjectModel;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.GuiViewModels.UserControls;
using DRATELIO.ObviNor.Class;
using DRATELIO.ObviNor.Windows;
using DRATELIO.Simulation.TestDataGenerator.ViewModels;

namespace DRATELIO.Simulation.TestDataGenerator {

    public partial class MainWindow : BaseWindow {
        public delegate void TestDataTransferedDelegate(ITestData testData);
        public event TestDataTransferedDelegate TestDataTransfered;

        public MainWindow(ObservableCollection<DeviceTypeViewModel> supportedDeviceTypeViewModels) {
            InitializeComponent();

            base.DataContext = new MainWindowViewModel(supportedDeviceTypeViewModels, null);

            this.ViewModel.TransferTestDataEvent += OnTransferTestDataEvent;

            SkinManager.SkinId = SkinIdEnum.Dark;
        }

        /// <summary>
        /// Yields null whenever DataContext holds anything other than a MainWindowViewModel.
        /// </summary>
        public MainWindowViewModel ViewModel => DataContext as MainWindowViewModel;

        void OnTransferTestDataEvent(ITestData testData) {
            // With no subscribers this is a no-op.
            this.TestDataTransfered?.Invoke(testData);
        }

        private void CrashBtn_OnClick(object sender, System.Windows.RoutedEventArgs e) {
            throw new NotImplementedException("This is for testing purposes only!");
        }
    }
}
