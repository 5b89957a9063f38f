/*
 * Wraps a typed action and an optional typed predicate as a WPF command, casting the untyped
 * parameter from the binding to T. Requerying is left to CommandManager, and Text is used only for
 * display through ToString.
 */
using System;
using System.Windows.Input;

namespace DRATELIO.ViewModelsLib.Commands;

/// <inheritdoc />
public class ParameterCommand<T> : ICommand
{
    private readonly Predicate<T>? m_canExecute;
    private readonly Action<T> m_execute;

    /// <summary>
    /// Initializes a new command with ability to check if it can be executed.
    /// </summary>
    /// <param name="canExecute">Determines is command can be executed or not.</param>
    /// <param name="execute">Performs user defined action.</param>
    /// <param name="text">User friendly string, mostly used to display in a log or anywhere it is appropriate.</param>
    public ParameterCommand(Predicate<T>? canExecute, Action<T> execute, string? text = null)
    {
        m_canExecute    = canExecute;
        m_execute       = execute;
        Text            = text;
    }

    public ParameterCommand(Action<T> execute, string? text = null) : this(null, execute, text)
    {
    }

    /// <inheritdoc />
    public event EventHandler? CanExecuteChanged
    {
        add    => CommandManager.RequerySuggested += value;
        remove => CommandManager.RequerySuggested -= value;
    }

    /// <summary>
    /// User friendly string, mostly used to display in a log or anywhere it is appropriate.
    /// </summary>
    public string? Text { get; }

    /// <summary>
    /// Determines is command can be executed or not.
    /// </summary>
    public bool CanExecute(object? parameter)
    {
        // No predicate means the command is always available.
        if (m_canExecute is null)
        {
            return true;
        }

        // For a Nullable type a null parameter is passed through, because casting null to int?,
        // for example, yields null, and the predicate decides.
        if (Nullable.GetUnderlyingType(typeof(T)) is not null)
        {
            return m_canExecute((T) parameter!);
        }

        // For any other T a null parameter returns false without calling the predicate, which
        // keeps the cast from unboxing null into a value type such as int.
        return parameter is not null && m_canExecute((T) parameter);
    }

    /// <summary>
    /// Performs user defined action.
    /// </summary>
    public void Execute(object? parameter) => m_execute((T) parameter!);

    /// <summary>
    /// Falls back to the type's full name when no text was given.
    /// </summary>
    public override string ToString() => Text ?? base.ToString();
}
