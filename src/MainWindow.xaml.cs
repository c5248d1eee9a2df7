/*
 * Shows the main window over a ControllerViewModel built from the app's Controller and keeps the
 * title and Register menu item in step with the shared LicenseHelper. The trial, about and update
 * windows open as modal dialogs, each cached in a field until it closes. Closing the window while
 * rules run hides it to the tray instead of exiting, after first offering autostart. Export and
 * import of the rule configuration go through the view model, and results or errors are reported
 * in message boxes.
 */
using System;
using System.Windows;
using FileJugglerCore;
using System.Windows.Input;
using System.Diagnostics;
using FileJugglerCore.ExecutableRules;
using FileJuggler.Controls;
using Microsoft.Win32;
using FileJuggler.RegisteredClasses;
using FileJuggler.ViewModels;
using Cursors = System.Windows.Input.Cursors;

namespace FileJuggler
{
    public partial class MainWindow
    {
        /// <summary>
        /// Each child window field is null while that dialog is closed; its Closing handler clears
        /// the field, so the next request builds a fresh window.
        /// </summary>
        private TrialWindow trialWindow;
        private AboutWindow aboutWindow;
        private UpdateWindow updateWindow;
        

        public ControllerViewModel controllerViewModel;
        /// <summary>
        /// Field initializers run before the constructor and need Application.Current to be the
        /// running App; the license object is the same instance App created at startup.
        /// </summary>
        private readonly App app = (App)Application.Current;
        private readonly LicenseHelper license = ((App)Application.Current).License;

        public MainWindow()
        {
            InitializeComponent();            
            controllerViewModel = new ControllerViewModel(app.Controller);
            DataContext = controllerViewModel;
        }

        /// <summary>
        /// When unlicensed, the trial window is shown on load at most once per run, because it sets
        /// TrialWindowShownInThisExecution when it closes.
        /// </summary>
        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            UpdateRegistrationStatus();
            AutoStartEnabled.IsChecked = AutoStart.IsAutoStartEnabled();
            if (!license.IsLicensed && !license.TrialWindowShownInThisExecution)
            {
                ShowTrialWindow();
            }
        }

        public void UpdateRegistrationStatus()
        {
            if (license.IsLicensed == true)
            {
                Title = "File Juggler";
                RegisterMenuItem.Visibility = Visibility.Collapsed;
            }
            else
            {
                // Example: an unlicensed copy on trial day 5 gets the title "File Juggler - day 5
                // of trial period".
                Title = "File Juggler" + " - day " + license.CurrentTrialDays + " of trial period";
                RegisterMenuItem.Visibility = Visibility.Visible;
            }
        }

        private void WindowMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Dragging starts only when the press lands on the window itself or the tab control
            // background, so clicks on child controls keep their own behavior.
            if (e.Source == this || e.Source == mainTabControl)
            {
                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    DragMove();
                }               
            }
        }

        private void WindowClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The close is cancelled and the window hidden only while rules run, the window is
            // visible and no shutdown is underway; in every other case the close goes ahead
            // normally.
            if (!app.ShuttingDown && controllerViewModel.RulesRunning && Visibility == Visibility.Visible)
            {
                // The autostart prompt appears only while autostart is off, and the checkbox is
                // set to match when the user accepts.
                if (!AutoStart.IsAutoStartEnabled() &&
                    System.Windows.MessageBox.Show("To keep your rules active after your computer is restarted, File Juggler must be running.\r\n\r\nDo you want to start File Juggler automatically when your computer starts?", "Start File Juggler automatically?", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    AutoStart.SetAutoStart();
                    AutoStartEnabled.IsChecked = true;
                }
                // The tray notice is shown on the first hide only; later hides go to the sales
                // incentives instead.
                if (!controllerViewModel.ControllerState.Info.RulesAreStillRunningMessageshown)
                {
                    app.NotificationIcon.ShowInfo("FileJuggler is still running", "FileJuggler is keeping your rules active.");
                    controllerViewModel.ControllerState.Info.RulesAreStillRunningMessageshown = true;
                }
                else
                {
                    app.Incentives.WindowClose();
                }
                Hide();
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Show the window and open the specified rule for editing.
        /// </summary>
        /// <param name="rule">The rule to edit</param>
        public void ShowRule(Rule rule)
        {
            Show();
            // Every view model whose Rule is the same object as the argument is opened for
            // editing; a rule with no match just shows the window.
            foreach (var viewModel in controllerViewModel.Rules)
            {
                if (viewModel.Rule == rule)
                {
                    ruleListView.EditRule(viewModel);
                }
            }
        }

        private void SettingsButtonClick(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                // The cast assumes the sender is a FrameworkElement; the context menu opens below
                // it at a width of 200.
                FrameworkElement element = (FrameworkElement) sender;
                {
                    if (element.ContextMenu != null)
                    {
                        element.ContextMenu.PlacementTarget = element;
                        element.ContextMenu.Width = 200;
                        element.ContextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
                        element.ContextMenu.IsOpen = true;
                    }
                }
            }
        }

        private void AboutMenuItemClick(object sender, RoutedEventArgs e)
        {
            if (aboutWindow == null)
            {
                aboutWindow = new AboutWindow();
                aboutWindow.Owner = this;
                aboutWindow.Closing += (c, o) =>
                {
                    UpdateRegistrationStatus();
                    aboutWindow = null;
                };
            }

            // ShowDialog blocks until the about window closes, and its Closing handler then
            // refreshes the registration status in case a license was entered.
            aboutWindow.ShowDialog();
        }

        private void UpdateAvailableMenuItemClick(object sender, RoutedEventArgs e)
        {
            ShowUpdateWindow();
        }

        public void ShowUpdateMenuItem()
        {
            UpdateInfoMenuItem.Visibility = Visibility.Visible;
        }

        public void ShowUpdateWindow()
        {
            if (updateWindow == null)
            {
                updateWindow = new UpdateWindow();
                updateWindow.Owner = this;
                updateWindow.Closing += (c, e) => updateWindow = null;
            }

            updateWindow.ShowDialog();
        }

        public void ShowTrialWindow()
        {
            if (trialWindow == null)
            {
                trialWindow = new TrialWindow();
                trialWindow.Owner = this;
                trialWindow.Closing += (c, e) =>
                {
                    this.trialWindow = null;
                    // The trial window is marked as shown when it closes, however it was opened,
                    // so WindowLoaded will not reopen it later in this run.
                    license.TrialWindowShownInThisExecution = true;
                    UpdateRegistrationStatus();
                };
            }

            trialWindow.ShowDialog();
        }

        private void RegisterClick(object sender, RoutedEventArgs e)
        {
           ShowTrialWindow();
        }

        private void AutoStartEnabledClick(object sender, RoutedEventArgs e)
        {
            if (AutoStartEnabled.IsChecked)
            {
                AutoStart.SetAutoStart();
            }
            else
            {
                AutoStart.UnSetAutoStart();
            }
        }

        private void FeedbackMenuItem_OnClick(object sender, RoutedEventArgs e)
        {
            // Opens the feedback page with the system's default handler for web addresses.
            Process.Start("https://www.product-site.example/feedback?utm_source=FileJuggler&utm_medium=feedback");
        }

        private void ExportRulesMenuItem_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.FileName = "FileJuggler Configuration.xml";
            saveFileDialog.Title = "Export Configuration";
            saveFileDialog.Filter = "XML File|*.xml";

            if (saveFileDialog.ShowDialog() == true)
            {
                try
                {
                    // Any exception from the export, such as a failed write, is caught and shown
                    // in a message box instead of escaping the handler.
                    controllerViewModel.ExportConfiguration(saveFileDialog.FileName);

                    System.Windows.MessageBox.Show("Configuration has been saved to " + saveFileDialog.FileName, "Export Configuration", MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                }
                catch (Exception exception)
                {
                    System.Windows.MessageBox.Show("Could not save configuration file \r\n\r\n" + exception.Message, "Export Configuration", MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                }
            }
        }

        private void ImportRules_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();

            openFileDialog.Title = "Import Configuration";
            openFileDialog.Filter = "XML File|*.xml";

            if (openFileDialog.ShowDialog() == true)
            {
               
                try
                {
                    int rulesImported;
                    int variablesImported;
                    controllerViewModel.ImportConfiguration(openFileDialog.FileName, out rulesImported, out variablesImported);

                    string message = "";
                    // The messages combine: 3 rules and 2 variables give "3 rules imported.", a
                    // blank line, then "2 variables imported."; 0 and 0 gives the nothing-imported
                    // text.
                    if (rulesImported == 0 && variablesImported == 0)
                    {
                        message ="Nothing imported. Import file doesn't contain any rules or variables that is not in the current configuration.";
                    }
                    if (rulesImported>0)
                    {
                        message = rulesImported + " rules imported.";     
                    }
                    if (rulesImported > 0 && variablesImported > 0)
                    {
                        message += "\r\n\r\n";
                    }
                    if (variablesImported > 0)
                    {
                        message += variablesImported + " variables imported.";
                    }

                    System.Windows.MessageBox.Show(message, "Import Configuration", MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                }
                catch (Exception exception)
                {
                    System.Windows.MessageBox.Show("Could not import configuration file \r\n\r\n" + exception.Message, "Import Configuration", MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                }
            }

        }
    }
}
