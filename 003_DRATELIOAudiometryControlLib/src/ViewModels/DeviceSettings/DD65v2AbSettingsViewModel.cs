/*
 * Groups one device's settings into four category view models in a fixed order. The first category
 * starts out selected. When a category deriving from BaseViewModel raises an IsModified change,
 * its value is copied into this container's IsModified, so the container reflects whichever
 * category reported most recently.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRATELIO.AudiometryControlLib.ViewModels.DeviceSettings.Categories;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.GuiViewModels.Interface;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib;
using DRATELIO.ViewModelsLib.Interface;

namespace DRATELIO.AudiometryControlLib.ViewModels.DeviceSettings
{
    public class DD65v2AbSettingsViewModel : BaseViewModel, IDeviceSettingsViewModel
    {
        public DD65v2AbSettingsViewModel(IDeviceManager deviceManager)
        {
            DeviceManager = deviceManager;

            // DeviceId is expression-bodied, so it already returns its constant inside the
            // constructor.
            CategoryViewModels = new ICategoryViewModel[]
            {
                new BasicSettingsViewModel(),
                new ToneAudiometrySettingsViewModel(DeviceId),
                new LicenseManagementViewModel(DeviceManager),
                new DeviceInformationViewModel(DeviceManager),
            };
            foreach (var categoryViewModel in CategoryViewModels)
            {
                // Categories that do not derive from BaseViewModel are never observed, so they
                // cannot change IsModified.
                if (categoryViewModel is BaseViewModel baseCategoryViewModel)
                {
                    // Since C# 5, each foreach iteration has its own variable, so each handler
                    // reads its own category.
                    baseCategoryViewModel.PropertyChanged += (sender, args) =>
                    {
                        if (nameof(IsModified) == args.PropertyName)
                        {
                            IsModified = categoryViewModel.IsModified;
                        }
                    };
                }
            }

            // First() would throw on an empty sequence, but the array always holds four entries.
            m_selectedCategoryViewModel = CategoryViewModels.First();
        }

        protected IDeviceManager DeviceManager { get; }

        public string Title => "Tesla Settings";

        public DeviceEnum DeviceId => DeviceEnum.DD65v2AB;

        public IEnumerable<ICategoryViewModel> CategoryViewModels { get; }

        private ICategoryViewModel m_selectedCategoryViewModel;

        public ICategoryViewModel SelectedCategoryViewModel
        {
            get => m_selectedCategoryViewModel;
            set
            {
                // There is no equality check, so assigning the same category still raises a
                // notification.
                m_selectedCategoryViewModel = value;
                OnPropertyChanged(nameof(SelectedCategoryViewModel));
            }
        }

        private bool m_isModified;

        public bool IsModified
        {
            get => m_isModified;
            private set
            {
                m_isModified = value;
                OnPropertyChanged(nameof(IsModified));
            }
        }

        public Task<bool> Save()
        {
            throw new System.NotImplementedException();
        }

        public Task<bool> Load()
        {
            throw new System.NotImplementedException();
        }
    }
}
