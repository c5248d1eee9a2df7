/*
 * Fills an about dialog with the program title and a shortened version number, then shows either
 * the licensed user or the current trial day. The register button opens a modal registration
 * dialog. When that dialog closes, the license text is refreshed, and the buy and register buttons
 * are hidden if the copy is now licensed.
 */
using System.Reflection;
using System.Windows;

namespace FileJuggler
{
    /// <summary>
    ///   Interaction logic for AboutWindow.xaml
    /// </summary>
    public partial class AboutWindow : Window
    {
        private RegistrationWindow registrationWindow;
        /// <summary>
        /// Read from the running App instance when the window is built; the cast throws if
        /// Application.Current is not an App.
        /// </summary>
        private readonly LicenseHelper license = ((App) Application.Current).License;

        public AboutWindow()
        {
            InitializeComponent();
            AppTitleLabel.Content = "File Juggler " + GetVersionNumber();
            UpdateRegistrationInfo();
        }

        private void UpdateRegistrationInfo()
        {
            if (license.IsLicensed)
            {
                RegistrationInfoLabel.Content = "Registered to " + license.UserData;
                BuyButton.Visibility = Visibility.Collapsed;
                RegisterButton.Visibility = Visibility.Collapsed;
            }
            else
                RegistrationInfoLabel.Content = "Day " + license.CurrentTrialDays + " of trial period.";
        }

        private void BuyButtonClick(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start("https://www.vendor.example/buy");
        }

        private void OkButtonClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void FileJugglerLinkClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            System.Diagnostics.Process.Start("https://www.vendor.example");
        }

        private string GetVersionNumber()
        {
            var assemblyVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            var numbers = assemblyVersion.Split('.');
            assemblyVersion = numbers[0] + "." + numbers[1];
            if (numbers[2] != "0")
                assemblyVersion += "." + numbers[2];
            return assemblyVersion;
        }

        /// <summary>
        /// Called when the register button is clicked
        /// </summary>
        private void RegisterButtonClick(object sender, RoutedEventArgs e)
        {
            // One dialog instance is kept while it is open. Its Closing handler clears the field
            // and refreshes the labels, so the next click builds a fresh window.
            if (registrationWindow == null)
            {
                registrationWindow = new RegistrationWindow();
                registrationWindow.Owner = this;
                registrationWindow.Closing += (o, s) =>
                                              {
                                                  registrationWindow = null;
                                                  UpdateRegistrationInfo();
                                              };
            }
            registrationWindow.ShowDialog();
        }
    }
}
