/*
 * Presents one watched directory as a root tree node whose name, path and subdirectory flag read
 * and write the wrapped WatchDirectory directly.
 */
using FileJugglerCore;

namespace FileJuggler.ViewModels
{
    public class WatchDirectoryViewModel : TreeViewItemViewModel
    {
        private readonly WatchDirectory watchDirectory;

        public WatchDirectoryViewModel(WatchDirectory watchDirectory)
          : base(null)
        {
            this.watchDirectory = watchDirectory;
        }

        public WatchDirectory WatchDirectory
        {
            get { return watchDirectory; }
        }

        public string DirectoryName
        {
            get => watchDirectory.Name;
            // Passes the name through without raising a change notification.
            set => watchDirectory.Name = value;
        }

        public string DirectoryPath
        {
            get { return watchDirectory.Path; }
            set
            {
                // The value is always written, but DirectoryPath is announced only when it differs
                // from the old path.
                var changed = (watchDirectory.Path != value);
                watchDirectory.Path = value;
                if (changed)
                {
                    OnPropertyChanged("DirectoryPath");
                }
            }
        }

        public bool WatchSubDirs
        {
            get { return watchDirectory.WatchSubDirs; }
            set
            {
                // Same rule as DirectoryPath: written every time, announced only on a real change.
                var changed = (watchDirectory.WatchSubDirs != value);
                watchDirectory.WatchSubDirs = value;
                if (changed)
                {
                    OnPropertyChanged("WatchSubDirs");
                }
            }
        }

    }
}
