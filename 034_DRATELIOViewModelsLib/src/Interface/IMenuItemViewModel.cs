/*
 * Holds the state of a bindable menu item. IconType is typed as Enum, so any icon enum fits.
 */
using System;
using System.ComponentModel;

namespace DRATELIO.ViewModelsLib.Interface
{
    public interface IMenuItemViewModel : INotifyPropertyChanged
    {
        bool IsSelected { get; set; }
        bool IsExpanded { get; set; }
        bool IsChecked { get; set; }
        bool IsCheckable { get; set; }

        Enum IconType { get; }
    }
}
