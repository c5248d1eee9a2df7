using System;
using System.IO;
using System.Threading.Tasks;
using Microsoft.Win32;
using Sentry;

namespace FileJugglerCore.ExceptionReporting
{
    public static class ExceptionReportingConfig
    {
        public static string SentryDsn { get; set; }

        public static string SentryRelease { get; set; }

        /// <summary>
        /// Whether the user chose to send error reports without being asked.
        /// </summary>
        public static bool ErrorReportsEnabled()
        {
            return new ExceptionReportingRegistrySetting().Enabled;
        }
    }

    /// <summary>
    /// The user's choice on error reports, kept in the registry.
    /// </summary>
    public class ExceptionReportingRegistrySetting
    {
        private const string KeyName = @"Software\File Juggler";
        private const string ValueName = "SendErrorReports";

        public bool Enabled
        {
            get
            {
                using (var key = Registry.CurrentUser.OpenSubKey(KeyName))
                {
                    return key != null && Equals(key.GetValue(ValueName), 1);
                }
            }
            set
            {
                using (var key = Registry.CurrentUser.CreateSubKey(KeyName))
                {
                    key.SetValue(ValueName, value ? 1 : 0, RegistryValueKind.DWord);
                }
            }
        }
    }

    /// <summary>
    /// Sends error reports through Sentry and saves them in the configuration folder.
    /// </summary>
    public class ExceptionReporter
    {
        /// <summary>
        /// Sends the report and waits for it to leave; gives its id, or "" when nothing was sent.
        /// </summary>
        public string SendFatal(Exception e)
        {
            return Send(e, SentryLevel.Fatal);
        }

        public void SendWarningInBackground(Exception e)
        {
            Task.Run(() => Send(e, SentryLevel.Warning));
        }

        /// <summary>
        /// Writes the report into the ErrorReports folder; gives its id.
        /// </summary>
        public string SaveLocal(Exception e)
        {
            string id = Guid.NewGuid().ToString("N");
            string folder = Path.Combine(Configuration.ConfigurationPath, "ErrorReports");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, id + ".txt"),
                DateTime.Now.ToString("u") + Environment.NewLine +
                "Release: " + ExceptionReportingConfig.SentryRelease + Environment.NewLine + e);
            return id;
        }

        private static string Send(Exception e, SentryLevel level)
        {
            try
            {
                using (SentrySdk.Init(options =>
                       {
                           options.Dsn = ExceptionReportingConfig.SentryDsn;
                           options.Release = ExceptionReportingConfig.SentryRelease;
                       }))
                {
                    var id = SentrySdk.CaptureException(e, scope => scope.Level = level);
                    SentrySdk.Flush(TimeSpan.FromSeconds(10));
                    return id != SentryId.Empty ? id.ToString() : "";
                }
            }
            catch (Exception)
            {
                return "";
            }
        }
    }
}
