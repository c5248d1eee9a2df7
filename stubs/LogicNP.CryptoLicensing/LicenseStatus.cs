// Stand-in for LicenseStatus of the LogicNP CryptoLicensing library (own code, not the vendor's).

namespace LogicNP.CryptoLicensing
{
    /// <summary>
    /// The result of checking a licence code. The stand-in never reports <see cref="Valid"/>.
    /// </summary>
    public enum LicenseStatus
    {
        NotValidated,
        Valid,
        InValid
    }
}
