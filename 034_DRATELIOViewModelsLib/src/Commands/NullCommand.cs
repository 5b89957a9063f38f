/*
 * A shared do-nothing command whose CanExecute is always false, so a control bound to it is shown
 * disabled; the single instance is created on first use.
 */
using System;
using System.Windows.Input;

namespace DRATELIO.ViewModelsLib.Commands;

/// <inheritdoc />
public class NullCommand : ICommand
{
    private static NullCommand? m_instance;

    private NullCommand() { }

    /// <inheritdoc />
    public event EventHandler? CanExecuteChanged
    {
        // Handlers go to WPF's CommandManager, which raises RequerySuggested itself, so no code
        // here raises the event.
        add   => CommandManager.RequerySuggested += value;
        remove => CommandManager.RequerySuggested -= value;
    }

    public static NullCommand Instance => m_instance ?? (m_instance = new());

    /// <summary>
    /// Always returns null.
    /// </summary>
    public string? Text => null;

    /// <summary>
    /// Always returns false.
    /// </summary>
    public bool CanExecute(object? parameter) => false;

    /// <summary>
    /// Does nothing.
    /// </summary>
    public void Execute(object? parameter)
    {
    }
}
