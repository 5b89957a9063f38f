/*
 * Base state for a menu entry: six flags for selection, expansion, checking, enablement and
 * visibility, each raising PropertyChanged only when its value really changes. Derived types must
 * supply the icon as an enum value.
 */
using System;
using DRATELIO.ViewModelsLib.Interface;

namespace DRATELIO.ViewModelsLib;

public abstract class MenuItemViewModel : BaseViewModel, IMenuItemViewModel
{
    /// <summary>
    /// Enabled and visible start true, so a new item is shown and usable; selected, expanded,
    /// checked and checkable start false.
    /// </summary>
    private bool
        m_selected,
        m_expanded,
        m_checked,
        m_checkable,
        m_enabled = true,
        m_visible = true;

    /// <summary>
    /// Any enum type may be returned; which member is chosen is left to the derived class.
    /// </summary>
    public abstract Enum IconType { get; }

    public bool IsSelected
    {
        get => m_selected;
        set
        {
            // Equal values return early, so bindings are not refreshed when nothing changed; every
            // setter below uses the same guard.
            if (m_selected == value)
            {
                return;
            }

            m_selected = value;
            OnPropertyChanged();
        }
    }

    public bool IsExpanded
    {
        get => m_expanded;
        set
        {
            if (m_expanded == value)
            {
                return;
            }

            m_expanded = value;
            OnPropertyChanged();
        }
    }

    public bool IsEnabled
    {
        get => m_enabled;
        set
        {
            if (m_enabled == value)
            {
                return;
            }

            m_enabled = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// IsChecked is stored independently of IsCheckable, so setting it on a non-checkable item
    /// still keeps the value.
    /// </summary>
    public bool IsChecked
    {
        get => m_checked;
        set
        {
            if (m_checked == value)
            {
                return;
            }

            m_checked = value;
            OnPropertyChanged();
        }
    }

    public bool IsCheckable
    {
        get => m_checkable;
        set
        {
            if (m_checkable == value)
            {
                return;
            }

            m_checkable = value;
            OnPropertyChanged();
        }
    }

    public bool IsVisible
    {
        get => m_visible;
        set
        {
            if (m_visible == value)
            {
                return;
            }

            m_visible = value;
            OnPropertyChanged();
        }
    }
}
