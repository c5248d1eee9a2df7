using Microsoft.WindowsAPICodePack.Shell;

namespace FileJuggler
{
    /// <summary>
    /// Shell objects of files and folders, for their icons.
    /// </summary>
    public static class PathHelper
    {
        public static ShellObject GetShellObject(string path)
        {
            return ShellObject.FromParsingName(path);
        }

        public static ShellFolder GetShellFolder(string path)
        {
            return ShellObject.FromParsingName(path) as ShellFolder;
        }
    }
}
