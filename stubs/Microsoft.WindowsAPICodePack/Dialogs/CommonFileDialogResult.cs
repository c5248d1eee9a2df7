// Stand-in for CommonFileDialogResult of the Windows API Code Pack (own code, not the vendor's).

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    public enum CommonFileDialogResult
    {
        None,
        Ok,
        Cancel
    }
}
