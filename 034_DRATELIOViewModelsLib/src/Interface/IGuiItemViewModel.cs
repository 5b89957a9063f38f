/*
 * A bindable item with settable enabled and visible flags.
 */
using System.ComponentModel;

namespace DRATELIO.ViewModelsLib.Interface
{
    public interface IGuiItemViewModel : INotifyPropertyChanged
    {
        bool IsEnabled { get; set; }
        bool IsVisible { get; set; }
    }
}
