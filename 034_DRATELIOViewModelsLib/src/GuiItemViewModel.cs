/*
 * Holds a visible flag and an enabled flag, both false at first, and reports each real change
 * through PropertyChanged before calling a virtual hook that derived classes can override.
 */
using DRATELIO.ViewModelsLib.Interface;

namespace DRATELIO.ViewModelsLib;

public class GuiItemViewModel : BaseViewModel, IGuiItemViewModel
{
    private bool
        m_visible,
        m_enabled;

    public bool IsVisible
    {
        get => m_visible;
        set
        {
            // Setting the same value again returns here, so neither PropertyChanged nor the hook
            // fires; IsEnabled uses the same guard.
            if (value == m_visible)
            {
                return;
            }

            m_visible = value;
            OnPropertyChanged();
            // Runs after PropertyChanged, so an override already reads the new value.
            OnIsVisibleChanged();
        }
    }

    public bool IsEnabled
    {
        get => m_enabled;
        set
        {
            if (value == m_enabled)
            {
                return;
            }

            m_enabled = value;
            OnPropertyChanged();
            OnIsEnabledChanged();
        }
    }

    protected virtual void OnIsVisibleChanged()
    {
    }

    protected virtual void OnIsEnabledChanged()
    {
    }
}
