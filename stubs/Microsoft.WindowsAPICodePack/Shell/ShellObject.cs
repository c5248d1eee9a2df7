// Stand-in for ShellObject of the Windows API Code Pack (own code, not the vendor's).
// A file or folder by path, with its small icon as a thumbnail.

using System.IO;

namespace Microsoft.WindowsAPICodePack.Shell
{
    public abstract class ShellObject
    {
        protected ShellObject(string parsingName)
        {
            ParsingName = parsingName;
            Thumbnail = new ShellThumbnail(this);
        }

        /// <summary>
        /// The full path of the file or folder.
        /// </summary>
        public string ParsingName { get; }

        public ShellThumbnail Thumbnail { get; }

        /// <summary>
        /// A <see cref="ShellFolder"/> for an existing folder, a <see cref="ShellFile"/> for an
        /// existing file, null for anything else.
        /// </summary>
        public static ShellObject FromParsingName(string path)
        {
            if (string.IsNullOrEmpty(path))
                return null;
            if (Directory.Exists(path))
                return new ShellFolder(path);
            if (File.Exists(path))
                return new ShellFile(path);
            return null;
        }
    }

    public class ShellFile : ShellObject
    {
        public ShellFile(string path)
            : base(path)
        {
        }
    }

    public class ShellFolder : ShellObject
    {
        public ShellFolder(string path)
            : base(path)
        {
        }
    }
}
