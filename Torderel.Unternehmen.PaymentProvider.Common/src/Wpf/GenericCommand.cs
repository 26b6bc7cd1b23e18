/*
 * A command whose Execute and CanExecute are handed in as delegates. Built with a host, it re-asks
 * CanExecute whenever the host raises PropertyChanged for HostPropertyThatChangesCanExecute, or for
 * any property while that name is not set. WPF's own requery (focus and input changes) also
 * reaches the subscribers, so commands without a host are re-asked as well.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;

namespace Torderel.Unternehmen.PaymentProvider.Common.Wpf
{
public class GenericCommand : ICommand
{
    private EventHandler canExecuteChanged;

    public GenericCommand()
    {
    }

    public GenericCommand(INotifyPropertyChanged host)
    {
        host.PropertyChanged += (sender, e) =>
        {
            if (HostPropertyThatChangesCanExecute == null || HostPropertyThatChangesCanExecute == e.PropertyName)
            {
                OnCanExecuteChanged();
            }
        };
    }

    public Action<object> ExecuteHandler { get; set; }

    /// <summary>
    /// Without a handler the command can always execute.
    /// </summary>
    public Func<object, bool> CanExecuteHandler { get; set; }

    public string HostPropertyThatChangesCanExecute { get; set; }

    public event EventHandler CanExecuteChanged
    {
        add
        {
            canExecuteChanged += value;
            CommandManager.RequerySuggested += value;
        }
        remove
        {
            canExecuteChanged -= value;
            CommandManager.RequerySuggested -= value;
        }
    }

    public bool CanExecute(object parameter)
    {
        return CanExecuteHandler == null || CanExecuteHandler(parameter);
    }

    public void Execute(object parameter)
    {
        if (ExecuteHandler != null)
        {
            ExecuteHandler(parameter);
        }
    }

    protected void OnCanExecuteChanged()
    {
        var temp = canExecuteChanged;

        if (temp != null)
        {
            temp(this, EventArgs.Empty);
        }
    }
}
}
