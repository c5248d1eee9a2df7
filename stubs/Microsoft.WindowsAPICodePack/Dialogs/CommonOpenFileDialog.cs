// Stand-in for CommonOpenFileDialog of the Windows API Code Pack (own code, not the vendor's).
// It shows WPF's Microsoft.Win32.OpenFileDialog.

using System.Collections.ObjectModel;
using System.Linq;
using Microsoft.Win32;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    public class CommonOpenFileDialog
    {
        public CommonOpenFileDialog()
        {
        }

        public CommonOpenFileDialog(string title)
        {
            Title = title;
        }

        public string Title { get; set; }

        public Collection<CommonFileDialogFilter> Filters { get; } = new Collection<CommonFileDialogFilter>();

        public bool Multiselect { get; set; }

        /// <summary>
        /// The chosen file (the first one when several are chosen); null before a file is chosen.
        /// </summary>
        public string FileName { get; private set; }

        public CommonFileDialogResult ShowDialog()
        {
            var dialog = new OpenFileDialog
            {
                Multiselect = Multiselect,
                Filter = string.Join("|", Filters.Select(filter => filter.ToFilterString()))
            };
            if (Title != null)
                dialog.Title = Title;

            if (dialog.ShowDialog() == true)
            {
                FileName = dialog.FileName;
                return CommonFileDialogResult.Ok;
            }
            return CommonFileDialogResult.Cancel;
        }
    }
}
