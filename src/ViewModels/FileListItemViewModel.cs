/*
 * Wraps one file that a rule has matched as a display row: name, folder, size, dates and processed
 * state, plus shell icons for the file and its folder. The constructor copies all values once from
 * RuleFileInformation, so the row does not follow later changes to the file. Each display string
 * has a raw companion (SizeSort, CreatedSort and so on) so a list can sort by number or date, not
 * by text. The icons are fetched from the shell on first read and then cached.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Media;
using FileJugglerCore;
using FileJugglerCore.FileSystem;
using Microsoft.WindowsAPICodePack.Shell;

namespace FileJuggler.ViewModels
{
    public class FileListItemViewModel : BaseViewModel
    {
        public FileListItemViewModel(RuleFileInformation ruleFileInformation, bool ignored)
        {
            FilePath = ruleFileInformation.FullName;
            FolderPath = Path.GetDirectoryName(FilePath);
            // Drops the watch directory's length of characters and then any leading backslashes,
            // giving a path relative to that directory: "C:\In\a\b.txt" under "C:\In" becomes
            // "a\b.txt".
            FileName = FilePath.Substring(ruleFileInformation.SourceWatchDirectory.Path.Length).TrimStart('\\');
            Ignored = ignored;
            IgnoredStatus = ignored ? "Processed" : "Pending";
            // Integer division rounds down to whole kilobytes, so 1536 bytes shows "1 Kb" and
            // anything under 1024 bytes shows "0 Kb".
            Size = (ruleFileInformation.Length / 1024).ToString(Thread.CurrentThread.CurrentCulture) + " Kb";
            SizeSort = ruleFileInformation.Length;
            Created = ruleFileInformation.Created.ToString(Thread.CurrentThread.CurrentCulture);
            CreatedSort = ruleFileInformation.Created;
            Accessed = ruleFileInformation.Accessed.ToString(Thread.CurrentThread.CurrentCulture);
            AccessedSort = ruleFileInformation.Accessed;
            Modified = ruleFileInformation.Modified.ToString(Thread.CurrentThread.CurrentCulture); 
            ModifiedSort = ruleFileInformation.Modified;
        }
    
        public string FilePath { get; set; }
        public string FolderPath { get; private set; }
        public string FileName { get; private set; }
        public bool Ignored { get; private set; }
        public string IgnoredStatus { get; set; }
        public string Size { get; set; }
        public Int64 SizeSort { get; set; }
        public string Accessed { get; set; }
        public DateTime AccessedSort { get; set; }
        public string Created { get; set; }
        public DateTime CreatedSort { get; set; }
        public string Modified { get; set; }
        public DateTime ModifiedSort { get; set; }

        private ImageSource fileImageSource;

        public ImageSource FileImageSource
        {
            get 
            {
                // When no shell object is found, the field stays null, so the lookup is tried
                // again on the next read.
                if (fileImageSource == null)
                {
                    var shellObject = PathHelper.GetShellObject(FilePath);
                    if (shellObject != null)
                    {
                        // IconOnly asks the shell for the file type's icon rather than a content
                        // preview.
                        shellObject.Thumbnail.FormatOption = ShellThumbnailFormatOption.IconOnly;
                        fileImageSource = shellObject.Thumbnail.SmallBitmapSource;
                    }
                }
                return fileImageSource; 
            }
        }
        
        private ImageSource folderImageSource;

        public ImageSource FolderImageSource
        {
            get 
            {
                if (folderImageSource == null)
                {
                    // Same lazy, retry-on-null caching as FileImageSource, but for the containing
                    // folder.
                    var shellFolder = PathHelper.GetShellFolder(FolderPath);
                    if (shellFolder != null)
                    {
                        shellFolder.Thumbnail.FormatOption = ShellThumbnailFormatOption.IconOnly;
                        folderImageSource = shellFolder.Thumbnail.SmallBitmapSource;
                    } 
                }
                return folderImageSource; 
            }
        }
    }
}
