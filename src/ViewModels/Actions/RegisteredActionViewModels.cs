using FileJugglerCore.Actions;

namespace FileJuggler.ViewModels.Actions
{
    /// <summary>
    /// A copy takes the settings of a move.
    /// </summary>
    public class CopyFileViewModel : MoveFileViewModel
    {
        public CopyFileViewModel(CopyFile action, BaseActionViewModel parentViewModel)
            : base(action, parentViewModel)
        {
        }
    }

    public class SendToRecycleBinViewModel : DeleteFileViewModel
    {
        public SendToRecycleBinViewModel(SendToRecycleBin action, BaseActionViewModel parentViewModel)
            : base(action, parentViewModel)
        {
        }
    }

    /// <summary>
    /// An extraction has no settings.
    /// </summary>
    public class ExtractViewModel : DefaultViewModel
    {
        public ExtractViewModel(Extract action, BaseActionViewModel parentViewModel)
            : base(action, parentViewModel)
        {
        }
    }

    public class SortInFoldersViewModel : DescendantActionViewModel
    {
        private readonly SortInFolders sortInFolders;

        public SortInFoldersViewModel(SortInFolders action, BaseActionViewModel parentViewModel)
            : base(action, parentViewModel)
        {
            sortInFolders = action;
        }

        public string TargetDirectory
        {
            get { return sortInFolders.TargetDirectory; }
            set
            {
                sortInFolders.TargetDirectory = value;
                OnPropertyChanged("TargetDirectory");
            }
        }
    }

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
