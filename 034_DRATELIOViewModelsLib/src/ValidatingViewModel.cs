/*
 * Keeps a list of error messages per property name and exposes them through INotifyDataErrorInfo,
 * so WPF bindings can show validation errors. Derived classes add errors with AddError and drop
 * all of them with ClearErrors. HasErrors is recomputed from the lists on every read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace DRATELIO.ViewModelsLib;

public class ValidatingViewModel : BaseViewModel, INotifyDataErrorInfo
{
    private Dictionary<string, ICollection<string>> PropertyErrors { get; } = new();

    public event EventHandler<DataErrorsChangedEventArgs>? ErrorsChanged;

    /// <summary>
    /// True only when at least one property has a non-empty list.
    /// </summary>
    public bool HasErrors => PropertyErrors.Any(kvp => kvp.Value.Any());

    private void RaiseErrorsChanged(string propertyName)
    {
        ErrorsChanged?.Invoke(this, new(propertyName));
    }

    protected void ClearErrors()
    {
        var clearedPropertyNames = PropertyErrors.Keys.ToList();
        PropertyErrors.Clear();
        foreach (var propertyName in clearedPropertyNames)
        {
            RaiseErrorsChanged(propertyName);
        }
        OnPropertyChanged(nameof(HasErrors));
    }

    /// <summary>
    /// Messages are appended, so adding the same text twice keeps both. The property's
    /// ErrorsChanged is raised first, then HasErrors is announced again.
    /// </summary>
    protected void AddError(string propertyName, string errorMessage)
    {
        if (PropertyErrors.ContainsKey(propertyName))
        {
            PropertyErrors[propertyName].Add(errorMessage);
        }
        else
        {
            PropertyErrors[propertyName] = new List<string> {errorMessage};
        }

        RaiseErrorsChanged(propertyName);
        OnPropertyChanged(nameof(HasErrors));
    }

    public IEnumerable GetErrors(string? propertyName)
    {
        // A null or empty name asks for every error of every property, flattened into one
        // sequence.
        if (string.IsNullOrEmpty(propertyName))
        {
            return PropertyErrors.SelectMany(x => x.Value);
        }

        // A property with no entry yields null rather than an empty sequence.
        return PropertyErrors.ContainsKey(propertyName)
            ? PropertyErrors[propertyName]
            : null!;
    }
}
