/*
 * Gives view models change notification: OnPropertyChanged raises PropertyChanged, and
 * CallerMemberName fills in the calling property's name when none is passed.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DRATELIO.ViewModelsLib;

public class BaseViewModel : INotifyPropertyChanged
{
    public event PropertyChangedEventHandler? PropertyChanged;

    protected virtual void OnPropertyChanged([CallerMemberName] string? propertyName = null)
    {
        PropertyChanged?.Invoke(this, new(propertyName));
    }
}
