using System.IO;

namespace FileJugglerCore.Actions
{
    /// <summary>
    /// What an action does when a file of the target's name is already there.
    /// </summary>
    public enum TargetFileExistsHandling
    {
        /// <summary>
        /// Nothing was chosen: the action fails and both files stay.
        /// </summary>
        Novalue,
        Overwrite,

        /// <summary>
        /// The file gets a numbered name, "name (2).ext".
        /// </summary>
        KeepBoth,

        /// <summary>
        /// The file stays where it is; the action succeeds.
        /// </summary>
        Skip
    }

    /// <summary>
    /// Moves the file into TargetDirectory (placeholders allowed), which is created when missing.
    /// </summary>
    public class MoveFile : BaseAction
    {
        public string TargetDirectory { get; set; }

        public TargetFileExistsHandling TargetFileExists { get; set; }

        /// <summary>
        /// Removes the folder the file left when it is now empty, unless it is the watch folder.
        /// </summary>
        public bool RemoveEmptyFolder { get; set; }

        /// <summary>
        /// Keeps the file's folders below its watch folder below the target folder.
        /// </summary>
        public bool MaintainSubfolderStructure { get; set; }

        public override void Execute(RuleFileInformation file)
        {
            string folder = FileTarget.Folder(TargetDirectory, file);
            if (MaintainSubfolderStructure && file.SourceWatchDirectory != null)
            {
                folder = Path.Combine(folder, FileTarget.RelativeFolder(file.OriginalFullName, file.SourceWatchDirectory.Path) ?? "");
            }

            string target = FileTarget.Resolve(file.FullName, Path.Combine(folder, Path.GetFileName(file.FullName)), TargetFileExists, this is CopyFile);
            if (target != null)
            {
                Transfer(file, target);
            }
        }

        protected virtual void Transfer(RuleFileInformation file, string target)
        {
            string folderLeft = Path.GetDirectoryName(file.FullName);
            FileTarget.Move(file.FullName, target);
            file.FullName = target;
            if (RemoveEmptyFolder)
            {
                FileTarget.RemoveEmptyFolder(folderLeft, file.SourceWatchDirectory);
            }
        }
    }

    /// <summary>
    /// Copies the file like MoveFile moves it; the file itself stays, and so does its folder
    /// (RemoveEmptyFolder means nothing here). Overwriting the file with itself leaves it as it is.
    /// </summary>
    public class CopyFile : MoveFile
    {
        protected override void Transfer(RuleFileInformation file, string target)
        {
            if (FileTarget.SamePath(file.FullName, target))
            {
                return;
            }
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(file.FullName, target, true);
        }
    }

    /// <summary>
    /// Renames the file to To (placeholders allowed) in its folder; the extension stays.
    /// </summary>
    public class RenameFile : BaseAction
    {
        public string To { get; set; }

        public TargetFileExistsHandling TargetFileExists { get; set; }

        public override void Execute(RuleFileInformation file)
        {
            string name = Placeholders.Replace(To, file).Trim();
            if (name.Length == 0)
            {
                throw new IOException("The new name of " + file.FullName + " is empty.");
            }
            if (name.IndexOfAny(Placeholders.InvalidNameChars) >= 0)
            {
                throw new IOException("\"" + name + "\" is not a valid file name.");
            }

            string target = Path.Combine(Path.GetDirectoryName(file.FullName), name + Path.GetExtension(file.FullName));
            target = FileTarget.Resolve(file.FullName, target, TargetFileExists);
            if (target != null)
            {
                FileTarget.Move(file.FullName, target);
                file.FullName = target;
            }
        }
    }
}
