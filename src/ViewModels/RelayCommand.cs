/*
 * Wraps a callback, with or without the command parameter, as an ICommand whose availability is
 * set from outside through IsEnabled. CanExecute ignores its parameter, and listeners hear only of
 * real flips of IsEnabled.
 */
using System;
using System.Windows.Input;

namespace FileJuggler.ViewModels
{
    public class RelayCommand : ICommand
    {
        private readonly Action<object> parameterHandler;
        private readonly Action handler;

        /// <summary>
        /// Starts false, so a new command cannot execute until IsEnabled is set.
        /// </summary>
        private bool isEnabled;

        public RelayCommand(Action handler)
        {
            this.handler = handler;
        }
        
        public RelayCommand(Action<object> handler)
        {
            parameterHandler = handler;
        }
        
        public bool IsEnabled
        {
            get => isEnabled;
            set
            {
                if (value != isEnabled)
                {
                    isEnabled = value;
                    CanExecuteChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }
        
        public bool CanExecute(object parameter)
        {
            return IsEnabled;
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            // Each constructor sets only one of the two handlers, so at most one of these calls
            // runs.
            handler?.Invoke();
            parameterHandler?.Invoke(parameter);
        }
    }
}
