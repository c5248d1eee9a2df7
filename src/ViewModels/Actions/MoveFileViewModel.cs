/*
 * Binds a MoveFile action's settings to the view: the target directory, what to do when the target
 * file exists, removing an emptied folder and keeping subfolder structure. Each setter writes
 * straight to the action and raises a change notification. The options panel starts expanded when
 * a conflict-handling choice is already stored, so that choice is visible. CopyFile reuses all of
 * this unchanged.
 */
namespace FileJuggler.ViewModels.Actions
{
    using FileJugglerCore.Actions;

    public class MoveFileViewModel : DescendantActionViewModel
    {
        private readonly MoveFile moveFile;
        private BaseActionViewModel parentActionSwitcherViewModel;


        public MoveFileViewModel(MoveFile action, BaseActionViewModel parentActionSwitcherViewModel)
            : base(action, parentActionSwitcherViewModel)
        {
            moveFile = action;
            this.parentActionSwitcherViewModel = parentActionSwitcherViewModel;
            // Must come after moveFile is assigned, because the TargetFileExists getter reads it;
            // e.g. a stored value other than Novalue opens the options panel, while Novalue leaves
            // it collapsed.
            optionsExpanded = TargetFileExists != TargetFileExistsHandling.Novalue;
        }
        public TargetFileExistsHandling TargetFileExists
        {
            get
            {
                return moveFile.TargetFileExists;
            }
            set
            {
                moveFile.TargetFileExists = value;
                OnPropertyChanged("TargetFileExists");
            }
        }

        /// <summary>
        /// View state for the options panel only; it is never copied to the action.
        /// </summary>
        private bool optionsExpanded;
        public bool OptionsExpanded
        {
            get
            {
                return optionsExpanded;
            }
            set
            {
                optionsExpanded = value;
                // The extra false argument is passed to the base notification; its effect is
                // defined in DescendantActionViewModel.
                OnPropertyChanged("OptionsExpanded", false);
            }

        }


        /// <summary>
        /// Stored on the action as entered, with no trimming or path check here.
        /// </summary>
        public string TargetDirectory
        {
            get
            {
                return moveFile.TargetDirectory;

            }

            set
            {
                moveFile.TargetDirectory = value;
                OnPropertyChanged("TargetDirectory");
            }
        }

        public bool RemoveEmptyFolder
        {
            get
            {
                return moveFile.RemoveEmptyFolder;
            }

            set
            {
                moveFile.RemoveEmptyFolder = value;
                OnPropertyChanged("RemoveEmptyFolder");
            }
        }

        public bool MaintainSubfolderStructure
        {
            get
            {
                return moveFile.MaintainSubfolderStructure;

            }

            set
            {
                moveFile.MaintainSubfolderStructure = value;
                OnPropertyChanged("MaintainSubfolderStructure");
            }
        }
    }

    /// <summary>
    /// A copy takes the settings of a move.
    /// </summary>
    public class CopyFileViewModel : MoveFileViewModel
    {
        /// <summary>
        /// CopyFile is accepted as a MoveFile, so a copy edits the same four fields.
        /// </summary>
        public CopyFileViewModel(CopyFile action, BaseActionViewModel parentViewModel)
            : base(action, parentViewModel)
        {
        }
    }
}
