namespace FileJuggler.ViewModels.Actions
{
    using FileJugglerCore.Actions;

    public class RunCommandViewModel : DescendantActionViewModel
    {
        private readonly RunCommand runCommand;

        public RunCommandViewModel(RunCommand action, BaseActionViewModel parentViewModel)
            : base(action, parentViewModel)
        {
            runCommand = action;
        }

        public string Command
        {
            get { return runCommand.Command; }
            set
            {
                runCommand.Command = value;
                OnPropertyChanged("Command");
            }
        }
    }
}
