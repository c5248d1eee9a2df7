/*
 * Lets the user register by typing a license code or picking a key file, and passes either one to
 * the shared LicenseHelper. The window closes on success; an invalid code only shows a message and
 * leaves the window open.
 */
using Microsoft.WindowsAPICodePack.Dialogs;
using System.Windows;

namespace FileJuggler
{
    public partial class RegistrationWindow
    {
        /// <summary>
        /// This is the same LicenseHelper instance App created, so a successful validation also
        /// updates IsLicensed for the main window.
        /// </summary>
        private readonly LicenseHelper license = ((App)Application.Current).License;

        /// <summary>
        /// Constructor for the license window
        /// </summary>
        public RegistrationWindow()
        {
            InitializeComponent();
        }
        
        private void CancelButtonClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void OkButtonClick(object sender, RoutedEventArgs e)
        {
            // Blank input is rejected before validation, so an empty box reports an invalid key
            // without calling ValidateLicense.
            if (!string.IsNullOrWhiteSpace(licenseCodeTextBox.Text) && license.ValidateLicense(licenseCodeTextBox.Text))
            {
                MessageBox.Show("File Juggler has been registered");
                this.Close();
            }
            else
            {
                MessageBox.Show("Registration key was invalid");
            }
        }

        private void OpenKeyFileButtonClick(object sender, RoutedEventArgs e)
        {
            CommonOpenFileDialog openFileDialog = new CommonOpenFileDialog();
            openFileDialog.Filters.Add(new CommonFileDialogFilter("File Juggler key files", "key"));
            openFileDialog.Multiselect = false;
            if (openFileDialog.ShowDialog() == CommonFileDialogResult.Ok)
            {
                string filename = openFileDialog.FileName;
                if (!string.IsNullOrWhiteSpace(filename) && System.IO.File.Exists(filename))
                {
                    // The whole file text is used as the code; this local name shadows the field,
                    // which is why the next line uses this.license.
                    string license = System.IO.File.ReadAllText(filename);
                    if (this.license.ValidateLicense(license))
                    {
                        MessageBox.Show("File Juggler has been registered");
                        this.Close();
                    }
                    else
                    {
                        MessageBox.Show("Registration key was invalid");
                    }
                }
            }
        }
    }
}
