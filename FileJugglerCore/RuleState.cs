/*
 * Stores the paths a rule has processed in a case-insensitive set, guarded by a lock on the set
 * itself. The rule checks IsIgnored before it processes a file and calls Ignore with both paths
 * after a success. UserIgnoreFiles is the serialized form: reading it gives a snapshot, and
 * setting it replaces the whole set. Ignore and Clear raise UserIgnoreFilesChanged after releasing
 * the lock, and setting UserIgnoreFiles raises nothing.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace FileJugglerCore
{
    /// <summary>
    /// The files a rule has processed, where they were found and where its actions left them. The
    /// rule does not process them again until it is re-evaluated.
    /// </summary>
    public class RuleState
    {
        /// <summary>
        /// OrdinalIgnoreCase makes C:\In\A.txt and c:\in\a.txt one entry, and adding a path that is
        /// already present leaves the count unchanged.
        /// </summary>
        private readonly HashSet<string> userIgnoreFiles = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Raised on the caller's thread; in Rule, that thread still holds the rule's processLock.
        /// </summary>
        public event EventHandler UserIgnoreFilesChanged;

        /// <summary>
        /// The stored form of the processed files.
        /// </summary>
        [XmlArrayItem("File")]
        public string[] UserIgnoreFiles
        {
            get
            {
                lock (userIgnoreFiles)
                {
                    // The copy lets callers hold or change the array without touching the set; the
                    // order is the set's own, not the order in which the paths were added.
                    var files = new string[userIgnoreFiles.Count];
                    userIgnoreFiles.CopyTo(files);
                    return files;
                }
            }
            set
            {
                lock (userIgnoreFiles)
                {
                    userIgnoreFiles.Clear();
                    // A null value, e.g. a missing XML element, leaves the set empty.
                    userIgnoreFiles.UnionWith(value ?? new string[0]);
                }
            }
        }

        public int UserIgnoreFilesCount
        {
            get
            {
                lock (userIgnoreFiles)
                {
                    return userIgnoreFiles.Count;
                }
            }
        }

        public bool IsIgnored(string fileName)
        {
            lock (userIgnoreFiles)
            {
                return userIgnoreFiles.Contains(fileName);
            }
        }

        public void Ignore(params string[] fileNames)
        {
            lock (userIgnoreFiles)
            {
                userIgnoreFiles.UnionWith(fileNames);
            }
            UserIgnoreFilesChanged?.Invoke(this, EventArgs.Empty);
        }

        public void Clear()
        {
            lock (userIgnoreFiles)
            {
                userIgnoreFiles.Clear();
            }
            UserIgnoreFilesChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
