/*
 * Loads the stored license when the object is built and saves a trial code if none loads, then
 * exposes license state and trial-day counts to the UI. ValidateLicense replaces the stored code
 * only when the new code is valid.
 */
using FileJugglerCore;
using LogicNP.CryptoLicensing;
using System.Security.Cryptography;
using System.Security.RightsManagement;

namespace FileJuggler
{
    public class LicenseHelper
    {
      
        readonly CryptoLicense cryptoLicense;
        private const string validationKey = "<LICENSE_VALIDATION_KEY>";
        private const string trialLicense = "<TRIAL_LICENSE_CODE>";

        public LicenseHelper()
        {
            cryptoLicense = new CryptoLicense(validationKey);
            cryptoLicense.StorageMode = LicenseStorageMode.ExecutableFolder;
            // A failed load means no license is stored yet, so the trial code is saved and the
            // trial counts as started in this run.
            if (!cryptoLicense.Load())
            {
                cryptoLicense.LicenseCode = trialLicense;
                cryptoLicense.Save();

                TrialStartedNow = true;
                IsLicensed = false;
            }
            else
            {
                IsLicensed = !cryptoLicense.IsEvaluationLicense();
           }
        }

        public bool TrialStartedNow { get; private set; }

        /// <summary>
        /// Reports trial usage days even after registration by pointing the shared license at the
        /// trial code, reading the count, then restoring the saved code without calling Save.
        /// </summary>
        public int GetTrialLicenseUsageDays()
        {
            int usageDays = 0;
            if (cryptoLicense.LicenseCode == trialLicense)
                usageDays = cryptoLicense.CurrentUsageDays;
            else
            {
                string license = cryptoLicense.LicenseCode;
                cryptoLicense.LicenseCode = trialLicense;
                usageDays = cryptoLicense.CurrentUsageDays;
                cryptoLicense.LicenseCode = license;
            }
            return usageDays;
        }

        public string UserData
        {
            get
            {          
                return cryptoLicense.UserData;
            }
        }

        public bool IsLicensed { get; private set; }

        /// <summary>
        /// Number of active trial days
        /// </summary>
        public int CurrentTrialDays => cryptoLicense.CurrentUsageDays;

        /// <summary>
        /// These flags start false on each run and are read by MainWindow, so the trial window is
        /// not shown twice.
        /// </summary>
        public bool TrialWindowShownInThisExecution { get; set; } = false;

        public bool TrialStartWindowShownInThisExecution { get; set; } = false;

        /// <summary>
        /// The code is checked on a separate license object, so the current license stays untouched
        /// when the code is invalid.
        /// </summary>
        public bool ValidateLicense(string licenseCode)
        {
            CryptoLicense newLicense = new CryptoLicense(validationKey);
            newLicense.LicenseCode = licenseCode;
            if (newLicense.Status == LicenseStatus.Valid)
            {
                cryptoLicense.LicenseCode = licenseCode;
                cryptoLicense.Save();
                IsLicensed = true;
                return true;
            }
            return false; 
        }
    }
}
