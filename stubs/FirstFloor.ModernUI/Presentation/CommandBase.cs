/*
 * Replacement for FirstFloor.ModernUI (stubs/FirstFloor.ModernUI): a command that runs OnExecute.
 */

using System;
using System.Windows.Input;

namespace FirstFloor.ModernUI.Presentation
{
    public abstract class CommandBase : ICommand
    {
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public virtual bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            if (CanExecute(parameter))
                OnExecute(parameter);
        }

        protected abstract void OnExecute(object parameter);
    }
}
