/*
 * Keeps one view model per device the device manager reports and tracks which one is current,
 * switching the active device when link status changes. The constructor builds the item list from
 * AllDevices and exposes it through two collection views: all devices, and linked ones sorted by
 * Index. It then detects devices and subscribes to connection status events. Selection goes
 * through ActivateDevice, which moves the view's current item, deactivates the previously current
 * device and activates the new one. Connection events arrive in OnDeviceConnectionStatusChanged
 * and, while auto-connecting, switch devices through the GUI dispatcher; Dispose releases every
 * item and unsubscribes.
 */
using DRATELIO.Common.TestData.Enums;
using DRATELIO.SybeNo.Class;
using DRATELIO.ViewModelsLib;
using DRATELIO.ViewModelsLib.Class;
using DRATELIO.ViewModelsLib.Commands;
using DRATELIO.ViewModelsLib.Interface;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;

namespace DRATELIO.GuiViewModels
{
    public class DeviceCollectionViewModel : BaseViewModel, IDisposable
    {
        #region Constructor

        /// <summary>
        /// deviceManager and guiDispatcher are required, while a missing isAutoConnectingFunc means
        /// auto-connecting counts as on. The null view model is built from the DeviceEnum.None
        /// device and stands in whenever no item is current, so CurrentDeviceViewModel never yields
        /// null. Items get their Index from their position in AllDevices, and the select command
        /// runs only for a linked device that is not yet connected.
        /// </summary>
        public DeviceCollectionViewModel(IDeviceManager deviceManager, Dispatcher guiDispatcher, 
            Func<bool> isAutoConnectingFunc = null)
        {
            DeviceManager = deviceManager ?? throw new ArgumentNullException();
            GuiDispatcher = guiDispatcher ?? throw new ArgumentNullException();
            m_isAutoConnectingFunc = isAutoConnectingFunc;

            //Create Null viewModel
            NullDeviceViewModel = new DeviceViewModel(DeviceManager.GetDevice(DeviceEnum.None));

            //Create Commands
            SelectDeviceCommand = new ParameterCommand<DeviceViewModel>(
                canExecute: d => d.IsLinked && !d.IsConnected,
                execute: d => ActivateDevice(d));

            //Create Collections
            m_deviceViewModels = new ObservableCollection<IndexedDeviceViewModel>(DeviceManager.AllDevices.Select(
                (d, index) => new IndexedDeviceViewModel(index, d, SelectDeviceCommand)));

            DeviceViewModels = new CollectionViewSource { Source = m_deviceViewModels }.View;
            // Start with no selection, so CurrentDeviceViewModel begins as the null view model.
            DeviceViewModels.MoveCurrentTo(null);
            // Keeps IsCurrent true on the selected item only; with no selection the comparison is
            // against the null view model, so every item reads false.
            DeviceViewModels.CurrentChanged += (_, __) =>
                m_deviceViewModels.ForEach(e => e.IsCurrent = CurrentDeviceViewModel == e);

            DeviceManager.DetectDevices();
            DeviceManager.Subscribe<DeviceConnectionStatusChangedEventArgs>(OnDeviceConnectionStatusChanged);

            // Live filtering on IsLinked and live sorting on Index let items enter, leave and
            // reorder in this view as those properties raise change notifications.
            LinkedDeviceViewModels = new CollectionViewSource
            {
                Source = m_deviceViewModels,
                IsLiveFilteringRequested = true,
                LiveFilteringProperties = { "IsLinked" },
                IsLiveSortingRequested = true,
                LiveSortingProperties = { "Index" }
            }.View;
            LinkedDeviceViewModels.Filter = d => ((IndexedDeviceViewModel) d).IsLinked;
            LinkedDeviceViewModels.SortDescriptions.Add(new SortDescription("Index", ListSortDirection.Ascending));

        }

        #endregion

        #region Properties

        private IDeviceManager DeviceManager { get; }
        private Dispatcher GuiDispatcher { get; }

        /// <summary>
        /// Without a supplied function, auto-connecting is treated as enabled.
        /// </summary>
        public bool IsAutoConnecting => m_isAutoConnectingFunc?.Invoke() ?? true;

        public DeviceViewModel NullDeviceViewModel { get; }
        public DeviceViewModel CurrentDeviceViewModel => DeviceViewModels.CurrentItem as DeviceViewModel ?? NullDeviceViewModel;
        public ICollectionView DeviceViewModels { get; }
        public ICollectionView LinkedDeviceViewModels { get; }

        /// <summary>
        /// The first linked device in Index order that is neither connected nor current, or null
        /// when none qualifies; it is the fallback target when the current device is lost or cannot
        /// be activated.
        /// </summary>
        private DeviceViewModel AlternateDeviceViewModel =>
            LinkedDeviceViewModels.OfType<DeviceViewModel>()
                .FirstOrDefault(d => !d.IsConnected && CurrentDeviceViewModel != d);

        public ICommand SelectDeviceCommand { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Each device type's Index becomes its position in the given order, so the linked view
        /// re-sorts. Example: the order [B, A] gives B index 0 and A index 1, and a type missing
        /// from the list gets -1, which sorts first.
        /// </summary>
        public void SetDeviceOrder(IEnumerable<DeviceEnum> orderedDeviceTypes)
            => m_deviceViewModels.ForEach(d => d.Index = orderedDeviceTypes.ToList().IndexOf(d.DeviceType));

        /// <summary>
        /// A link event for the current device re-activates it, while a link event for another
        /// device takes over only when auto-connecting is on and the current device is not
        /// connected. When the current device unlinks, auto-connecting moves to
        /// AlternateDeviceViewModel if one exists, otherwise the current device is deactivated. A
        /// null IsLinked, or an unlink of a non-current device, changes nothing.
        /// </summary>
        private void OnDeviceConnectionStatusChanged(object sender, DeviceConnectionStatusChangedEventArgs args)
        {
            if (args.IsLinked == true)
            {
                if (args.Device == CurrentDeviceViewModel.DeviceType)
                    CurrentDeviceViewModel?.Activate();
                else if (IsAutoConnecting && !CurrentDeviceViewModel.IsConnected)
                    GuiDispatcher.SafeInvoke(() => ActivateDevice(args.Device));
            }
            else if (args.IsLinked == false && args.Device == CurrentDeviceViewModel.DeviceType)
            {
                if (IsAutoConnecting && AlternateDeviceViewModel is var deviceViewModel && deviceViewModel != null)
                    GuiDispatcher.SafeInvoke(() => ActivateDevice(deviceViewModel));
                else
                    CurrentDeviceViewModel?.Deactivate();
            }
        }

        /// <summary>
        /// Maps a device type to its item and falls back to the null view model; SingleOrDefault
        /// throws if two items share a type.
        /// </summary>
        private DeviceViewModel GetDeviceViewModel(DeviceEnum device) =>
            m_deviceViewModels.SingleOrDefault(d => d.DeviceType == device) ?? NullDeviceViewModel;

        public bool ActivateDevice(DeviceEnum device) => ActivateDevice(GetDeviceViewModel(device));
        /// <summary>
        /// If the view does not hold the item, for example the null view model, CurrentItem differs
        /// and false is returned before any notification. Otherwise the result says whether the
        /// device manager's device for that type is a real device rather than DeviceEnum.None.
        /// </summary>
        private bool SelectDevice(DeviceViewModel deviceViewModel)
        {
            DeviceViewModels.MoveCurrentTo(deviceViewModel);
            if (DeviceViewModels.CurrentItem != deviceViewModel) return false;
            bool result = DeviceManager.GetDevice(deviceViewModel.DeviceType).DeviceInformation.Id != DeviceEnum.None;
            OnPropertyChanged(nameof(CurrentDeviceViewModel));
            return result;
        }

        /// <summary>
        /// Tries the requested device first. If that fails and auto-connecting is on, it activates
        /// the alternate device and reports whether the now-current device is linked.
        /// </summary>
        public bool ActivateDeviceOrFallback(DeviceEnum device)
        {
            if (ActivateDevice(device)) return true;
            if (IsAutoConnecting && AlternateDeviceViewModel is var deviceViewModel && deviceViewModel != null)
            {
                ActivateDevice(deviceViewModel);
                return CurrentDeviceViewModel.IsLinked;
            }

            return false;
        }

        /// <summary>
        /// The previous current item is captured before SelectDevice moves the selection, so the
        /// old device can be deactivated afterwards. Reselecting the current device deactivates it,
        /// which clears IsConnected, and then connects it again. Returns the new device's link
        /// state, not whether connecting succeeded.
        /// </summary>
        private bool ActivateDevice(DeviceViewModel deviceViewModel)
        {
            var currentDevice = CurrentDeviceViewModel;
            if (!SelectDevice(deviceViewModel)) return false;

            currentDevice?.Deactivate();

            if (!deviceViewModel.IsConnected)
            {
                deviceViewModel.Activate();
            }

            return deviceViewModel.IsLinked;
        }

        /// <summary>
        /// Releases the model subscriptions of each item and of the null view model, then stops
        /// listening to the device manager.
        /// </summary>
        public void Dispose()
        {
            m_deviceViewModels.ForEach(d => d.Dispose());
            (NullDeviceViewModel as IDisposable)?.Dispose();
            DeviceManager.Unsubscribe<DeviceConnectionStatusChangedEventArgs>(OnDeviceConnectionStatusChanged);
        }

        #endregion

        #region Member

        private readonly Func<bool> m_isAutoConnectingFunc;
        private readonly ObservableCollection<IndexedDeviceViewModel> m_deviceViewModels;

        #endregion
    }
}
