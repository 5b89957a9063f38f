/*
 * Wraps a parameterless action and an optional availability check as a WPF command. The parameter
 * from the binding is ignored by both CanExecute and Execute. Changes in availability are picked
 * up when CommandManager suggests a requery and are not raised by this class.
 */
using System;
using System.Windows.Input;

namespace DRATELIO.ViewModelsLib.Commands;

/// <inheritdoc />
public class SimpleCommand : ICommand
{
    private readonly Func<bool>? m_canExecute;
    private readonly Action m_execute;

    /// <summary>
    /// Initializes a new command with ability to check if it can be executed.
    /// </summary>
    /// <param name="canExecute">Determines is command can be executed or not.</param>
    /// <param name="execute">Performs user defined action.</param>
    /// <param name="text">User friendly string, mostly used to display in a log or anywhere it is appropriate.</param>
    public SimpleCommand(Func<bool>? canExecute, Action execute, string? text = null)
    {
        // canExecute may be null, which makes the command always executable; execute is stored as
        // given.
        m_canExecute    = canExecute;
        m_execute       = execute;
        Text            = text;
    }

    public SimpleCommand(Action execute, string? text = null) : this(null, execute, text)
    {
    }

    /// <inheritdoc />
    public event EventHandler? CanExecuteChanged
    {
        // Subscribing hands the handler to CommandManager, so WPF re-evaluates CanExecute after
        // input and focus changes.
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
    public bool CanExecute(object? parameter) => m_canExecute is null || m_canExecute();

    /// <summary>
    /// Performs user defined action.
    /// </summary>
    public void Execute(object? parameter) => m_execute();

    /// <summary>
    /// Without text, the type's full name is returned.
    /// </summary>
    public override string? ToString() => Text ?? base.ToString();
}
