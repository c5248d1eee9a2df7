// Stand-in for KnownFolders of the Windows API Code Pack (own code, not the vendor's).
// It maps the known folders to Environment.SpecialFolder paths.

using System;

namespace Microsoft.WindowsAPICodePack.Shell
{
    public static class KnownFolders
    {
        public static KnownFolder Desktop => FromSpecialFolder(Environment.SpecialFolder.DesktopDirectory);

        /// <summary>
        /// The "Downloads" folder in the user's profile (there is no SpecialFolder for it).
        /// </summary>
        public static KnownFolder Downloads => new KnownFolder(System.IO.Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Downloads"));

        public static KnownFolder Music => FromSpecialFolder(Environment.SpecialFolder.MyMusic);

        public static KnownFolder Pictures => FromSpecialFolder(Environment.SpecialFolder.MyPictures);

        public static KnownFolder Videos => FromSpecialFolder(Environment.SpecialFolder.MyVideos);

        private static KnownFolder FromSpecialFolder(Environment.SpecialFolder folder)
        {
            return new KnownFolder(Environment.GetFolderPath(folder));
        }
    }

    /// <summary>
    /// A known folder and its file system path.
    /// </summary>
    public class KnownFolder
    {
        public KnownFolder(string path)
        {
            Path = path;
        }

        public string Path { get; }
    }
}
