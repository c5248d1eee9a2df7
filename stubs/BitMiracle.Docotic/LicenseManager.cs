// Stand-in for LicenseManager of the BitMiracle Docotic.Pdf library (own code, not the vendor's).
// It keeps the licence data it is given and accepts none of it.

using System.Collections.Generic;

namespace BitMiracle.Docotic
{
    public static class LicenseManager
    {
        private static readonly List<string> licenseData = new List<string>();

        public static void AddLicenseData(string data)
        {
            licenseData.Add(data);
        }

        /// <summary>
        /// Always false: the stand-in has no valid licence.
        /// </summary>
        public static bool HasValidLicense => false;
    }
}
