// Stand-in for LicenseStorageMode of the LogicNP CryptoLicensing library (own code, not the vendor's).

namespace LogicNP.CryptoLicensing
{
    /// <summary>
    /// Where a <see cref="CryptoLicense"/> keeps its licence code.
    /// </summary>
    public enum LicenseStorageMode
    {
        /// <summary>Not stored: Load finds nothing and Save writes nothing.</summary>
        None,

        /// <summary>A file in the executable's folder.</summary>
        ExecutableFolder
    }
}
