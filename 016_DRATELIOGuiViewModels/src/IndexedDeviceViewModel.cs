/*
 * Adds a change-notifying Index to a device view model; DeviceCollectionViewModel sets it from the
 * device order and sorts its linked view by it, re-sorting live as it changes.
 */
using DRATELIO.ViewModelsLib.Interface;
using System.Windows.Input;

namespace DRATELIO.GuiViewModels
{
    public class IndexedDeviceViewModel : DeviceViewModel
    {
        #region Constructor

        public IndexedDeviceViewModel(int index, IDevice device, ICommand clickCommand = null)
            : base(device, clickCommand) => Index = index;

        #endregion

        #region Properties

        public int Index
        {
            get => m_index;
            set
            {
                if (m_index == value) return;
                m_index = value;
                OnPropertyChanged(nameof(Index));
            }
        }

        #endregion

        #region Member

        private int m_index;

        #endregion
    }
}
