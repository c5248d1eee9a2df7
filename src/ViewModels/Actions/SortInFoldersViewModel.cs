namespace FileJuggler.ViewModels.Actions
{
    using FileJugglerCore.Actions;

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
}
