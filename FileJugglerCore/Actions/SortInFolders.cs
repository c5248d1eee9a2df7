using System.IO;
using FileJugglerCore.FileSystem;

namespace FileJugglerCore.Actions
{
    public enum SortType
    {
        /// <summary>
        /// A folder per file type: Audio, Compressed, Document, Image, Video, DiskImage, Other.
        /// </summary>
        Type
    }

    /// <summary>
    /// Moves the file into a folder below TargetDirectory (placeholders allowed) chosen by
    /// SortType. A file of the same name there is kept: the file gets a numbered name.
    /// </summary>
    public class SortInFolders : BaseAction
    {
        public SortType SortType { get; set; }

        public string TargetDirectory { get; set; }

        public override void Execute(RuleFileInformation file)
        {
            var type = FileType.GetFileType(Path.GetExtension(file.FullName));
            // Image has the alias Images; which of two names ToString gives is not defined.
            string folder = type == FileTypes.Image ? nameof(FileTypes.Image) : type.ToString();
            string target = Path.Combine(FileTarget.Folder(TargetDirectory, file), folder, Path.GetFileName(file.FullName));
            target = FileTarget.Resolve(file.FullName, target, TargetFileExistsHandling.KeepBoth);
            FileTarget.Move(file.FullName, target);
            file.FullName = target;
        }
    }
}
