// Stand-in for CryptoLicense of the LogicNP CryptoLicensing library (own code, not the vendor's).
// It stores a licence code and the date it was first saved, but refuses every key: Status is never
// Valid and every licence is an evaluation licence.

using System;
using System.Globalization;
using System.IO;

namespace LogicNP.CryptoLicensing
{
    public class CryptoLicense
    {
        private const string FileName = "license.dat";
        private const string DateFormat = "yyyy-MM-dd";

        private DateTime? firstSaved;

        /// <summary>
        /// The key is not used: the stand-in checks no code against it.
        /// </summary>
        public CryptoLicense(string validationKey)
        {
        }

        public LicenseStorageMode StorageMode { get; set; } = LicenseStorageMode.None;

        public string LicenseCode { get; set; }

        /// <summary>
        /// NotValidated without a code; any code is InValid, since the stand-in accepts no key.
        /// </summary>
        public LicenseStatus Status
        {
            get
            {
                if (string.IsNullOrEmpty(LicenseCode))
                    return LicenseStatus.NotValidated;
                return LicenseStatus.InValid;
            }
        }

        /// <summary>
        /// Days since the licence was first saved; 0 when it never was.
        /// </summary>
        public int CurrentUsageDays
        {
            get
            {
                if (firstSaved == null)
                    return 0;
                int days = (DateTime.Today - firstSaved.Value.Date).Days;
                return days < 0 ? 0 : days;
            }
        }

        /// <summary>
        /// Always empty: no licence is ever valid, so there is no registered user.
        /// </summary>
        public string UserData => string.Empty;

        public bool IsEvaluationLicense()
        {
            return true;
        }

        /// <summary>
        /// Reads the stored code and first-saved date. False when nothing is stored or the file
        /// cannot be read.
        /// </summary>
        public bool Load()
        {
            string path = StoragePath;
            if (path == null || !File.Exists(path))
                return false;

            DateTime date;
            string code;
            try
            {
                if (!ReadFile(path, out date, out code))
                    return false;
            }
            catch (IOException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }

            firstSaved = date;
            LicenseCode = code;
            return true;
        }

        /// <summary>
        /// Writes the code. The first-saved date already in the file is kept; otherwise today is
        /// recorded. Write errors are not caught.
        /// </summary>
        public void Save()
        {
            string path = StoragePath;
            if (path == null)
                return;

            if (firstSaved == null && File.Exists(path))
            {
                DateTime date;
                string code;
                if (ReadFile(path, out date, out code))
                    firstSaved = date;
            }
            if (firstSaved == null)
                firstSaved = DateTime.Today;

            string text = firstSaved.Value.ToString(DateFormat, CultureInfo.InvariantCulture)
                + "\n" + (LicenseCode ?? string.Empty);
            File.WriteAllText(path, text);
        }

        private string StoragePath
        {
            get
            {
                if (StorageMode != LicenseStorageMode.ExecutableFolder)
                    return null;
                return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, FileName);
            }
        }

        // The file holds the first-saved date on its first line and the code after it.
        private static bool ReadFile(string path, out DateTime date, out string code)
        {
            code = null;
            string text = File.ReadAllText(path);
            int newline = text.IndexOf('\n');
            string dateText = newline < 0 ? text : text.Substring(0, newline);
            if (!DateTime.TryParseExact(dateText.Trim(), DateFormat, CultureInfo.InvariantCulture,
                    DateTimeStyles.None, out date))
                return false;
            code = newline < 0 ? string.Empty : text.Substring(newline + 1);
            return true;
        }
    }
}
