using System;

namespace FileJugglerCore
{
    /// <summary>
    /// A folder that a rule watches, with or without its subfolders.
    /// </summary>
    public class WatchDirectory : ICloneable
    {
        public string Path { get; set; }

        public bool WatchSubDirs { get; set; }

        /// <summary>
        /// The name the user gave the folder.
        /// </summary>
        public string Name { get; set; }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
