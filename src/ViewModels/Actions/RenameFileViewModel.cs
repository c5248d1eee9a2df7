/*
 * Binds a RenameFile action's new-name value and its conflict handling to the view, writing each
 * edit to the action and raising a change notification. Unlike MoveFileViewModel, the options
 * panel always starts collapsed, because the constructor leaves optionsExpanded false.
 */
namespace FileJuggler.ViewModels.Actions
{
    using FileJugglerCore.Actions;

    public class RenameFileViewModel : DescendantActionViewModel
    {
        private readonly RenameFile renameFile;
        private BaseActionViewModel parentActionSwitcherViewModel;
        
        public RenameFileViewModel(RenameFile renameFile, BaseActionViewModel parentActionSwitcherViewModel)
            : base(renameFile, parentActionSwitcherViewModel)
        {
            this.renameFile = renameFile;
            this.parentActionSwitcherViewModel = parentActionSwitcherViewModel;
        }
        public TargetFileExistsHandling TargetFileExists
        {
            get
            {
                return renameFile.TargetFileExists;
            }
            set
            {
                renameFile.TargetFileExists = value;
                OnPropertyChanged("TargetFileExists");
            }
        }

        /// <summary>
        /// Panel state held only here; it is not written to the action.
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
                // Uses the same two-argument notification as MoveFileViewModel's options flag.
                OnPropertyChanged("OptionsExpanded", false);
            }
        }

        /// <summary>
        /// Stored on the action as typed, with no trimming or validation in this view model.
        /// </summary>
        public string To
        {
            get { return renameFile.To; }
            set
            {
                renameFile.To = value;
                OnPropertyChanged("To");
            }
         }
    }
}
