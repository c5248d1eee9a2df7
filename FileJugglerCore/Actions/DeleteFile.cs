using System.IO;
using Microsoft.VisualBasic.FileIO;
using VisualBasicFileSystem = Microsoft.VisualBasic.FileIO.FileSystem;

namespace FileJugglerCore.Actions
{
    /// <summary>
    /// Deletes the file for good.
    /// </summary>
    public class DeleteFile : BaseAction
    {
        /// <summary>
        /// Removes the folder the file was in when it is now empty, unless it is the watch folder.
        /// </summary>
        public bool RemoveEmptyFolder { get; set; }

        public override void Execute(RuleFileInformation file)
        {
            string folder = Path.GetDirectoryName(file.FullName);
            Remove(file.FullName);
            if (RemoveEmptyFolder)
            {
                FileTarget.RemoveEmptyFolder(folder, file.SourceWatchDirectory);
            }
        }

        protected virtual void Remove(string path)
        {
            File.Delete(path);
        }
    }

    /// <summary>
    /// Sends the file to Windows' recycle bin.
    /// </summary>
    public class SendToRecycleBin : DeleteFile
    {
        protected override void Remove(string path)
        {
            VisualBasicFileSystem.DeleteFile(path, UIOption.OnlyErrorDialogs, RecycleOption.SendToRecycleBin);
        }
    }
}
