// Stand-in for Prism.Forms written for this project: ICommand implementations over delegates.
using System;
using System.Windows.Input;
using Prism.Common;

namespace Prism.Commands
{
    public class DelegateCommand : ICommand
    {
        private readonly Action _execute;

        public DelegateCommand(Action execute)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
        }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public void Execute() => _execute();

        void ICommand.Execute(object parameter) => Execute();

        bool ICommand.CanExecute(object parameter) => true;
    }

    /// <summary>A command with a parameter; XAML hands parameters as strings, which are converted to T.</summary>
    public class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> _execute;

        public DelegateCommand(Action<T> execute)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
        }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public void Execute(T parameter) => _execute(parameter);

        void ICommand.Execute(object parameter) => Execute(ParametersBase.ConvertTo<T>(parameter));

        bool ICommand.CanExecute(object parameter) => true;
    }
}
