using System;
using System.IO;
using System.Linq;

namespace FileJugglerCore.Actions
{
    /// <summary>
    /// Where an action puts a file, and what it does when a file is already there.
    /// </summary>
    internal static class FileTarget
    {
        /// <summary>
        /// The folder that a folder text of an action names for the file, its placeholders filled;
        /// a relative folder is taken from the file's folder.
        /// </summary>
        public static string Folder(string folderText, RuleFileInformation file)
        {
            string folder = Placeholders.Replace(folderText, file).Trim();
            if (folder.Length == 0)
            {
                throw new InvalidOperationException("No target folder is set.");
            }
            return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(file.FullName), folder));
        }

        /// <summary>
        /// The path to write the file to, or null when it is to be skipped. A target that exists
        /// fails unless the handling says otherwise; Overwrite returns it, to be replaced. Moving
        /// a file onto itself has nothing to do; a copy onto itself follows the handling.
        /// </summary>
        public static string Resolve(string source, string target, TargetFileExistsHandling handling, bool copy = false)
        {
            if (!File.Exists(target) || (!copy && SamePath(source, target)))
            {
                return target;
            }
            switch (handling)
            {
                case TargetFileExistsHandling.Overwrite:
                    return target;
                case TargetFileExistsHandling.KeepBoth:
                    return FreePath(target);
                case TargetFileExistsHandling.Skip:
                    return null;
                default:
                    throw new IOException("The file " + target + " already exists.");
            }
        }

        /// <summary>
        /// The path itself when nothing is there, else the first free "name (2).ext",
        /// "name (3).ext", ...
        /// </summary>
        public static string FreePath(string path)
        {
            string folder = Path.GetDirectoryName(path);
            string name = Path.GetFileNameWithoutExtension(path);
            string extension = Path.GetExtension(path);
            string free = path;
            for (int i = 2; File.Exists(free) || Directory.Exists(free); i++)
            {
                free = Path.Combine(folder, name + " (" + i + ")" + extension);
            }
            return free;
        }

        /// <summary>
        /// Moves the file, creating the target's folder and replacing a file already there.
        /// </summary>
        public static void Move(string source, string target)
        {
            if (string.Equals(source, target, StringComparison.Ordinal))
            {
                return;
            }
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            if (File.Exists(target) && !SamePath(source, target))
            {
                File.Delete(target);
            }
            File.Move(source, target);
        }

        /// <summary>
        /// Removes a folder that a file left when it is now empty and lies below the watch folder
        /// the file was found in; the watch folder itself stays.
        /// </summary>
        public static void RemoveEmptyFolder(string folder, WatchDirectory watchDirectory)
        {
            if (watchDirectory != null && IsBelow(folder, watchDirectory.Path) &&
                Directory.Exists(folder) && !Directory.EnumerateFileSystemEntries(folder).Any())
            {
                Directory.Delete(folder);
            }
        }

        /// <summary>
        /// The folder of path below folder ("" when it is right in it), or null when it is not
        /// below it.
        /// </summary>
        public static string RelativeFolder(string path, string folder)
        {
            string parent = Path.GetDirectoryName(Path.GetFullPath(path));
            string root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar);
            if (SamePath(parent, root))
            {
                return "";
            }
            return IsBelow(parent, root) ? parent.Substring(root.Length + 1) : null;
        }

        internal static bool IsBelow(string path, string folder)
        {
            string root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Paths that differ only in case are one file on Windows; elsewhere moving one onto the
        /// other fails, as the target exists.
        /// </summary>
        internal static bool SamePath(string first, string second)
        {
            return string.Equals(first, second, StringComparison.OrdinalIgnoreCase);
        }
    }
}
