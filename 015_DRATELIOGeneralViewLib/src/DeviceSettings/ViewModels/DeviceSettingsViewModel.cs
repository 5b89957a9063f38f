/*
 * Backs the device settings dialog. It builds the fixed list of per-device settings pages, copies
 * their modified state into its own IsModified, and picks the page to show whenever the device
 * manager reports a connection status change. Until the first such event arrives,
 * CurrentDeviceSettingsViewModel stays null, so no page is shown. The OK command is built around
 * IsModified, Cancel hides the dialog through IsVisible, and closing never prompts.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DRATELIO.GuiViewModels.Interface;
using DRATELIO.AudiometryControlLib.ViewModels.DeviceSettings;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib.Interface;
using DRATELIO.ViewModelsLib;
using DRATELIO.ViewModelsLib.Class;
using DRATELIO.ViewModelsLib.Commands;

namespace DRATELIO.GeneralViewLib.DeviceSettings.ViewModels
{
    /// <summary>
    /// The default viewmodel for the device settings window.
    /// </summary>
    public class DeviceSettingsViewModel : GuiItemViewModel,
                                           IDialogViewModel
    {
        /// <summary>
        /// Page the view displays; null when no page matches the connected device.
        /// </summary>
        private IDeviceSettingsViewModel m_currentDeviceSettingsViewModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:DeviceSettingsViewModel"/> class.
        /// </summary>
        /// <param name="deviceMananger">The device mananger.</param>
        /// <param name="dialogService">The dialog service.</param>
        public DeviceSettingsViewModel(IDeviceManager deviceMananger,
                                       IDialogService dialogService)
        {
            this.DialogService = dialogService;

            // Every supported device needs one page here, because its DeviceId is what
            // OnDeviceConnectionStatusChanged matches against.
            this.DeviceSettingsViewModels = new IDeviceSettingsViewModel[]
            {
                new DD65v2AbSettingsViewModel(deviceMananger),
            };

            // Workaround, the DD65v2AbSettingsViewModel does not really have
            // a concept of being dirty.
            foreach (var deviceSettingsViewModel in this.DeviceSettingsViewModels)
            {
                // Only pages that derive from BaseViewModel can be observed; other pages never
                // update the dialog's IsModified.
                var baseViewModel = deviceSettingsViewModel as BaseViewModel;
                if (baseViewModel != null)
                {
                    baseViewModel.PropertyChanged += (sender, args) =>
                    {
                        // Each handler captures its own loop variable, so it copies the IsModified
                        // of the page that raised the event, not that of the last page in the
                        // array.
                        if ("IsModified" == args.PropertyName)
                            this.IsModified = deviceSettingsViewModel.IsModified;
                    };
                }
            }

            // This subscription is the only path by which a current page gets chosen.
            deviceMananger.Subscribe<DeviceConnectionStatusChangedEventArgs>(this.OnDeviceConnectionStatusChanged);

            // The first delegate returns IsModified, which ties the OK command to the combined
            // dirty state; a missing translation yields an empty label rather than null.
            this.OkCommand = new SimpleCommand(() => this.IsModified,
                                               () => { },
                                               LanguageReader.Instance.GetString(StringIDEnum.IDS_BUTTON_OK) ?? "");

            this.CancelCommand = new SimpleCommand(() => { this.IsVisible = false; },
                                                   LanguageReader.Instance.GetString(StringIDEnum.IDS_BUTTON_CANCEL) ?? "");
        }


        /// <summary>
        /// Within this class it is written only by the page handlers set up in the constructor.
        /// </summary>
        public bool IsModified { get; set; }       
        public IDeviceSettingsViewModel[] DeviceSettingsViewModels { get; }
        public IDeviceSettingsViewModel CurrentDeviceSettingsViewModel
        {
            get
            {
                return m_currentDeviceSettingsViewModel;
            }
            set
            {
                m_currentDeviceSettingsViewModel = value;
                OnPropertyChanged("CurrentDeviceSettingsViewModel");
            }
        }

        protected IDialogService DialogService { get; }

        /// <summary>
        /// Gets the title.
        /// </summary>
        /// <value>The title.</value>
        public string Title
        {
            get
            {
                return LanguageReader.Instance.GetString(StringIDEnum.IDS_DEVICE_SETTINGS);
            }
        }
        #region IDialogViewModel implementation

        /// <summary>
        /// Gets a value indicating whether the ViewModel is in the process of closing.
        /// </summary>
        public bool IsClosingAsync { get { return false; } }

        /// <summary>
        /// Gets or sets the action to call after closing is complete.
        /// </summary>
        public Action ClosingAsyncCompletedAction { get; set; }

        /// <summary>
        /// Gets the cancel command.
        /// </summary>
        /// <value>The cancel command.</value>
        public ICommand CancelCommand { get; }

        /// <summary>
        /// Gets the ok command.
        /// </summary>
        /// <value>The ok command.</value>
        public ICommand OkCommand { get; }
        #endregion

        private void OnDeviceConnectionStatusChanged(object sender, DeviceConnectionStatusChangedEventArgs args)
        {
            // Picks the first page whose DeviceId equals the reported device, or null when none
            // matches. For example, a DD65v2Ab event selects the single DD65v2Ab page and raises
            // CurrentDeviceSettingsViewModel, so the view swaps its template.
            this.CurrentDeviceSettingsViewModel = this.DeviceSettingsViewModels.FirstOrDefault(page => args.Device == page.DeviceId);
        }

        public MessageBoxResult PromptToClose(bool canCancel = true)
        {
            // Always returns OK, whatever canCancel is, so closing goes ahead without a prompt.
            return MessageBoxResult.OK;
        }
    }
}
