// Stand-in for ShellThumbnail and ShellThumbnailFormatOption of the Windows API Code Pack (own
// code, not the vendor's). It gives a file's associated icon at 16x16; no content previews.

using System;
using System.Drawing;
using System.IO;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

namespace Microsoft.WindowsAPICodePack.Shell
{
    public enum ShellThumbnailFormatOption
    {
        Default,
        IconOnly
    }

    public class ShellThumbnail
    {
        private const int SmallSize = 16;

        private readonly ShellObject shellObject;

        public ShellThumbnail(ShellObject shellObject)
        {
            this.shellObject = shellObject;
        }

        /// <summary>
        /// Either option gives the icon: the stand-in makes no content previews.
        /// </summary>
        public ShellThumbnailFormatOption FormatOption { get; set; } = ShellThumbnailFormatOption.Default;

        /// <summary>
        /// The file's associated icon at 16x16; null for a folder or when no icon can be had.
        /// </summary>
        public BitmapSource SmallBitmapSource
        {
            get
            {
                if (!(shellObject is ShellFile) || !File.Exists(shellObject.ParsingName))
                    return null;
                try
                {
                    using (Icon icon = Icon.ExtractAssociatedIcon(shellObject.ParsingName))
                    {
                        if (icon == null)
                            return null;
                        BitmapSource source = Imaging.CreateBitmapSourceFromHIcon(icon.Handle, Int32Rect.Empty,
                            BitmapSizeOptions.FromWidthAndHeight(SmallSize, SmallSize));
                        source.Freeze();
                        return source;
                    }
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }
    }
}
