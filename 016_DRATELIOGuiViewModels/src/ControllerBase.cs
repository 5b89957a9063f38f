/*
 * Abstract base for controllers: derived types accept view models through AddOrReplaceViewModel,
 * RequestFocus raises FocusRequested for listeners, and Dispose does nothing by default.
 */
using System;

namespace DRATELIO.GuiViewModels
{
    public abstract class ControllerBase : IDisposable
    {
        #region Events

        public event Action FocusRequested;

        #endregion

        #region Methods

        public abstract void AddOrReplaceViewModel(object viewModel);
        public void RequestFocus()
        {
            FocusRequested?.Invoke();
        }
        public virtual void Dispose()
        {
        }

        #endregion
    }
}
