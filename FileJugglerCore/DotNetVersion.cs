using System;

namespace FileJugglerCore
{
    public class DotNetVersion
    {
        /// <summary>
        /// The .NET Framework 4.6 and later run on the runtime 4.0.30319.42000 or newer.
        /// </summary>
        public bool RequiredVersionInstalled
        {
            get { return Environment.Version >= new Version(4, 0, 30319, 42000); }
        }
    }
}
