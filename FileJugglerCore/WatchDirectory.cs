using System;
using System.IO;
using System.Xml.Serialization;

namespace FileJugglerCore
{
    /// <summary>
    /// A folder that a rule watches, with or without its subfolders.
    /// </summary>
    public class WatchDirectory : ICloneable
    {
        public string Path { get; set; }

        public bool WatchSubDirs { get; set; }

        [XmlIgnore]
        public string Name
        {
            get { return string.IsNullOrEmpty(Path) ? "" : new DirectoryInfo(Path).Name; }
        }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
