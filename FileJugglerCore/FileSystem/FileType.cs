/*
 * Maps file extensions to a coarse category for the file type condition. The table is built once,
 * when the class is first used, and is keyed without regard to case. Lookups strip every leading
 * dot, so ".JPG", "jpg" and "..jpg" all give Image.
 */
using System;
using System.Collections.Generic;

namespace FileJugglerCore.FileSystem
{
    public enum FileTypes
    {
        Audio,
        Compressed,
        Document,
        Image,
        /// <summary>
        /// Images is an alias sharing Image's value, so both names compare equal. Video continues
        /// from it and is still Image + 1.
        /// </summary>
        Images = Image,
        Video,
        DiskImage,
        Other
    }

    /// <summary>
    /// The kind of a file, known from its extension.
    /// </summary>
    public static class FileType
    {
        private static readonly Dictionary<string, FileTypes> Types = CreateTypes();

        /// <summary>
        /// The kind for an extension written with or without its dot, in any case; an extension
        /// not listed gives Other.
        /// </summary>
        public static FileTypes GetFileType(string extension)
        {
            FileTypes type;
            string key = (extension ?? "").TrimStart('.');
            // A null or empty extension becomes the key "", which is not in the table, so it gives
            // Other.
            return Types.TryGetValue(key, out type) ? type : FileTypes.Other;
        }

        private static Dictionary<string, FileTypes> CreateTypes()
        {
            // OrdinalIgnoreCase matches keys regardless of case without applying culture rules.
            var types = new Dictionary<string, FileTypes>(StringComparer.OrdinalIgnoreCase);
            Add(types, FileTypes.Audio, "mp3", "wav", "wma", "aac", "m4a", "flac", "ogg", "oga", "opus", "aif", "aiff", "ape", "mid", "midi", "amr");
            Add(types, FileTypes.Compressed, "zip", "rar", "7z", "tar", "gz", "tgz", "bz2", "tbz2", "xz", "txz", "lz", "lzma", "z", "zst", "cab", "arj");
            Add(types, FileTypes.Document, "txt", "rtf", "pdf", "doc", "docx", "odt", "xls", "xlsx", "ods", "csv", "ppt", "pptx", "odp", "md", "epub", "xps", "tex");
            Add(types, FileTypes.Image, "jpg", "jpeg", "png", "gif", "bmp", "tif", "tiff", "webp", "heic", "heif", "svg", "ico", "psd", "raw", "dng", "cr2", "nef", "arw", "orf", "rw2");
            Add(types, FileTypes.Video, "mp4", "m4v", "mkv", "avi", "mov", "wmv", "flv", "webm", "mpg", "mpeg", "3gp", "ts", "m2ts", "vob", "ogv");
            Add(types, FileTypes.DiskImage, "iso", "img", "dmg", "vhd", "vhdx", "vmdk", "nrg", "mdf");
            return types;
        }

        private static void Add(Dictionary<string, FileTypes> types, FileTypes type, params string[] extensions)
        {
            foreach (string extension in extensions)
            {
                // Dictionary.Add throws on a duplicate key, so each extension may appear only once
                // across all the lists, in any letter case. A repeat would make the static
                // initializer fail and the whole type unusable.
                types.Add(extension, type);
            }
        }
    }
}
