/*
 * Exposes a DeleteFile action's flag for removing an emptied folder, writing each change to the
 * action and raising a change notification. SendToRecycleBin reuses the same view model.
 */
namespace FileJuggler.ViewModels.Actions
{
    using FileJugglerCore.Actions;

    /// <summary>
    /// DeleteFile class viewmodel
    /// </summary>
    public class DeleteFileViewModel : DescendantActionViewModel
    {
        private readonly DeleteFile deleteFile;

        public DeleteFileViewModel(DeleteFile deleteFile, BaseActionViewModel parentActionSwitcherViewModel)
            : base(deleteFile, parentActionSwitcherViewModel)
        {
            this.deleteFile = deleteFile;
        }

        public bool RemoveEmptyFolder
        {
            get
            {
                return deleteFile.RemoveEmptyFolder;
            }

            set
            {
                deleteFile.RemoveEmptyFolder = value;
                OnPropertyChanged("RemoveEmptyFolder");
            }
        }
    }

    public class SendToRecycleBinViewModel : DeleteFileViewModel
    {
        /// <summary>
        /// SendToRecycleBin is accepted where a DeleteFile is expected, so it shows and edits the
        /// same RemoveEmptyFolder setting.
        /// </summary>
        public SendToRecycleBinViewModel(SendToRecycleBin action, BaseActionViewModel parentViewModel)
            : base(action, parentViewModel)
        {
        }
    }
}
