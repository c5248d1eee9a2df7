using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using FileJugglerCore;
using FileJugglerCore.ExceptionReporting;
using FileJuggler.RegisteredClasses;
using FileJuggler.Updates;
using Microsoft.Shell;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Interop;
using System.Windows.Markup;
using FileJugglerCore.ExecutableRules;
using MessageBox = System.Windows.MessageBox;
using Application = System.Windows.Application;
using EventManager = System.Windows.EventManager;
using FrameworkElement = System.Windows.FrameworkElement;

namespace FileJuggler
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application, ISingleInstanceApp
    {
        // Set when logging has been disabled from the command line.
        private bool disableLog;

        /// <summary>
        /// Core controller (backed code) of the FileJuggler
        /// </summary>
        public readonly Controller Controller;

        public readonly FileJugglerNotificationIcon NotificationIcon;

        /// <summary>
        /// Controller of sales incentives, like popups and information messages
        /// </summary>
        public readonly SalesIncentives Incentives;

        /// <summary>
        /// Variables Registry. Is set in the constructor
        /// </summary>
        public RegisteredVariables Variables { get; private set; }
        /// <summary>
        /// Conditions Registry. Is set in the constructor
        /// </summary>
        public RegisteredConditions Conditions { get; private set; }
        /// Actions Registry. Is set in the constructor
        public RegisteredActions Actions { get; private set; }

        /// <summary>
        /// If the application is shutting down
        /// </summary>
        public bool ShuttingDown { get; private set; }

        /// <summary>
        /// Helper to load information about license registration
        /// </summary>
        public LicenseHelper License { get; }

        [STAThread]
        public static void Main(string[] args)
        {
            // There can only be one instance of FileJuggler running at a time per executable version
            // This allows the portable version to have several instances of different versions running ( for development purposes )
            string executingAssemblyVersion = GetExecutingAssemblyVersion();
            // The version is part of the mutex id, so two different builds can run side by side,
            // while a second copy of the same build hands its arguments to the first one and
            // exits.
            string instanceId = "FileJugglerUniqueInstance" + executingAssemblyVersion;

            // Start error reporter system
            ExceptionReportingConfig.SentryDsn = "<SENTRY_DSN>";
            ExceptionReportingConfig.SentryRelease = executingAssemblyVersion;
            
            
            // When another instance already holds the id, this call forwards the arguments to it
            // through SignalExternalCommandLineArgs and returns false, so this process ends
            // without creating an App.
            if (SingleInstance<App>.InitializeAsFirstInstance(instanceId))
            {
                // Use the current culture as the language of all WPF elements
                FrameworkElement.LanguageProperty.OverrideMetadata(typeof(FrameworkElement),
                    new FrameworkPropertyMetadata(
                        XmlLanguage.GetLanguage(System.Globalization.CultureInfo.CurrentCulture.IetfLanguageTag)));

                // The App constructor runs inside this try, so access or configuration failures
                // raised while the Controller loads are reported here, before any window exists.
                try
                {
                    App application = new App(args);
                    application.InitializeComponent();
                    application.Run();
                }
                catch (UnauthorizedAccessException e)
                {
                    // Access errors and unreadable configuration each get their own explanatory
                    // dialog first, then the usual error report prompt.
                    string message =
                        "File Juggler is unable to access your configuration files, and cannot start. Restarting your computer might solve this problem.\r\n\r\n" +
                        e.Message;
                    MessageBox.Show(message, "Access to configuration files was denied", MessageBoxButton.OK);
                    HandleException(e);
                }
                catch (ConfigurationReadException e)
                {
                    string message =
                        "File Juggler is unable to read your configuration file, and cannot start. Restarting your computer might solve this problem.\r\n\r\n" +
                        e.Message;
                    MessageBox.Show(message, "Could not read configuration file", MessageBoxButton.OK);
                    HandleException(e);
                }
                catch (Exception e)
                {
                    HandleException(e);
                }

                // Cleanup runs only when this process owns the single-instance id, and only after
                // Run has returned or startup has failed.
                SingleInstance<App>.Cleanup();
            }
        }

        /// <summary>
        /// Read the current assembly version string and return it
        /// </summary>
        /// <returns>The assembly version as a string</returns>
        private static string GetExecutingAssemblyVersion()
        {
            return Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }
        
        /// <summary>
        /// Handling of SingleInstance arguments
        /// 1. Display the main window unless loaded with "minimized".
        /// 2. Execute shell extension commands if loaded with "shextcmd"
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public bool SignalExternalCommandLineArgs(IList<string> args)
        {
            // Args come from a second launch of the same build. "minimized" leaves the window
            // hidden, and "shextcmd" runs shell extension commands in the running instance.
            if (!args.Contains("minimized"))
            {
                MainWindow.Show();
                MainWindow.Activate();               
            }

            if (args.Contains("shextcmd"))
            {
                ShellExtensionCommands.RunShellExtensionCommands();
            }

            // Always reports the arguments as handled.
            return true;            
        }

        /// <summary>
        /// Create FileJuggler application logic instance.
        /// It is done in the constructor to allow the main window to have contents set asynchronously
        /// </summary>
        /// <param name="args"> Startup arguments. Evaluated using commandline. </param>
        public App(string[] args)
        {
            // This is hooked first so that failures in the later constructor steps still reach
            // HandleException.
            AppDomain.CurrentDomain.UnhandledException += UnhandledException;

            DotNetVersion dotNetVersion = new DotNetVersion();
            if (!dotNetVersion.RequiredVersionInstalled)
            {
                string message =
                    "File Juggler has detected that you do not have the required version of the .NET framework installed. File Juggler can not start.\r\n\r\nPlease use Windows Update to get the latest version of the .NET framework.";
                MessageBox.Show(message, "File Juggler requires .NET framework 4.6 or later", MessageBoxButton.OK);
                // Shutdown only queues the exit, so the constructor keeps going after this and
                // builds the Controller anyway.
                Application.Current.Shutdown(1);
            }

            disableLog = args.Contains("disablelog");
            // The Controller must exist before the registries, the tray icon handlers and the
            // license-based incentives, because each of them takes it or its events.
            Controller = new Controller(disableLog);


            // Start registries before ViewModels! ViewModels depend on registries
            Variables = new RegisteredVariables(Controller);
            // The registries must be created before any ViewModel, since the ViewModels read from
            // them.
            Conditions = new RegisteredConditions(Controller);
            Actions = new RegisteredActions(Controller);


            NotificationIcon = new FileJugglerNotificationIcon();
            NotificationIcon.CloseClick += IconCloseClick;
            NotificationIcon.MouseClick += IconMouseClick;

            Controller.AlertMessage += ControllerOnAlertMessage;
            Controller.RuleConfigurationError += ControllerOnRuleConfigurationError;

            License = new LicenseHelper();
            // AutoStart is enabled only on the run that first writes the trial license.
            if (License.TrialStartedNow)
                AutoStart.SetAutoStart();
            Incentives = new SalesIncentives(Controller, NotificationIcon, License);

            // Check if BitMiracle Docotic license key is valid
            BitMiracle.Docotic.LicenseManager.AddLicenseData("<DOCOTIC_LICENSE_KEY>");
            // An invalid PDF library license throws here and aborts startup through Main's general
            // catch.
            if (!BitMiracle.Docotic.LicenseManager.HasValidLicense)
            {
                throw new Exception("Bitmiracle Docotic License invalid");
            }

            // Rules start only after every handler is attached, so alerts raised by the first rule
            // runs are not lost.
            Controller.StartRules();
        }

        /// <summary>
        /// Setup application logic, sate the main window as exit handler
        /// </summary>
        /// <param name="sender">default parameter, ignored</param>
        /// <param name="e">default parameter, used to determine if notification only (if args set) or display main window (default behavior)</param>
        private void ApplicationStartup(object sender, StartupEventArgs e)
        {
            MainWindow window = new MainWindow();
            // The window is always created, which keeps Application.MainWindow set, but with
            // "minimized" only the tray icon shows.
            if (!e.Args.Contains("minimized"))
            {
                window.Show();
            }

            if (e.Args.Contains("shextcmd"))
            {
                ShellExtensionCommands.RunShellExtensionCommands();
            }

            Incentives.Startup();

            Controller.ActionsCompleted += Incentives.ActionComplete;

            UpdateChecker updateChecker = new UpdateChecker();
            // The delay is in milliseconds, so 10*1000 waits 10 seconds. The handler is attached
            // afterwards, which works because the check fires only once the delay has passed.
            updateChecker.CheckForUpdates(10*1000); // 10 second delay in startup till checking for updates!
            updateChecker.UpdateAvailable += UpdateCheckerOnUpdateAvailable;
        }

        private void UpdateCheckerOnUpdateAvailable(object sender, UpdateEventArgs updateEventArgs)
        {
            // Updates are ignored until the main window exists.
            if (!(MainWindow is MainWindow mainWindow))
            {
                return;
            }

            Controller.ControllerState.Updates.UpdateAvailable = true;
            Controller.ControllerState.Updates.LatestBuild = updateEventArgs.NewBuild;

            // The menu item is shown even for ignored builds, and only the prompt is suppressed.
            mainWindow.ShowUpdateMenuItem();

            if (Controller.ControllerState.Updates.ShouldIgnoreBuild(Controller.ControllerState.Updates.LatestBuild))
                return;

            // A visible window gets the update dialog, while a hidden one gets a tray balloon.
            if (MainWindow.Visibility == Visibility.Visible)
            {
                mainWindow.ShowUpdateWindow();
            }
            else
            {
                string shortVersion = UpdateChecker.GetFriendlyVersion(Controller.ControllerState.Updates.LatestBuild);
                NotificationIcon.ShowUpdateInfo(shortVersion, updateEventArgs.ReleaseDate);
            }               
        }

        /// <summary>
        /// Event handler to handle controller AlertMessage event. Directs information to the system tray notifications.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="alertMessageEventArgs"></param>
        private void ControllerOnAlertMessage(object sender, AlertMessageEventArgs alertMessageEventArgs)
        {
            if (alertMessageEventArgs.IsError)
            {
                NotificationIcon.ShowError(alertMessageEventArgs.MessageHeader, alertMessageEventArgs.Message);
            }
            else
            {
                NotificationIcon.ShowInfo(alertMessageEventArgs.MessageHeader, alertMessageEventArgs.Message);
            }
        }

        /// <summary>
        /// Event handler to handle controller RuleConfigurationError event. Directs error information to the system tray notifications.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="ruleConfigurationErrorEventArgs"></param>
        private void ControllerOnRuleConfigurationError(object sender, RuleConfigurationErrorEventArgs ruleConfigurationErrorEventArgs)
        {
            NotificationIcon.ShowRuleConfigurationError(ruleConfigurationErrorEventArgs.MessageHeader, ruleConfigurationErrorEventArgs.Message, ruleConfigurationErrorEventArgs.Rule);
        }

        /// <summary>
        /// On application exit, remove the icons and stop the controller
        /// </summary>
        /// <param name="sender">Ignored</param>
        /// <param name="e">Ignored</param>
        private void AppExit(object sender, ExitEventArgs e)
        {
            // Setting this first stops WindowClosing from cancelling the close and hiding the
            // window to the tray.
            ShuttingDown = true;
            NotificationIcon.Remove();
            Controller.Stop();
        }

        /// <summary>
        /// Regular close of the application, same as exit 
        /// </summary>
        /// <param name="sender">Ignored</param>
        /// <param name="e">Ignored</param>
        private void IconCloseClick(object sender, EventArgs e)
        {
            ShuttingDown = true;
            Shutdown();
        }

        /// <summary>
        /// Show and activate the main window when the notification icon is clicked
        /// </summary>
        /// <param name="sender">Ignored</param>
        /// <param name="e">Ignored</param>
        private void IconMouseClick(object sender, MouseEventArgs e)
        {
            // Clicks during shutdown are ignored, and an InvalidOperationException from showing a
            // window that is closing is swallowed.
            if ((MainWindow == null) || ShuttingDown) return;
            try
            {
                MainWindow?.Show();
                MainWindow?.Activate();
            }
            catch (InvalidOperationException exception) { }
            

        }

        /// <summary>
        /// Handle a uncaught exception. Logic is handled by a common static method.
        /// </summary>
        /// <param name="sender">Ignored</param>
        /// <param name="e">A reference to the exception that ocurred</param>
        private void UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // The tray icon is removed first so it does not stay behind after the process dies.
            NotificationIcon.Remove();
            HandleException((Exception)e.ExceptionObject);
        }


        /// <summary>
        /// Common method for handling an exception. Asks the user whether to submit an error report (unless reports are always enabled), and saves the report locally.
        /// </summary>
        /// <param name="e">A reference to the exception</param>
        /// <param name="additionalMessage"></param>
        private static void HandleException(Exception e, string additionalMessage = null)
        {
            bool exceptionReportEnabled;
            var exceptionReporter = new ExceptionReporter();
            try
            {
                // If reading the setting throws, reporting is treated as off and the user is asked
                // instead.
                exceptionReportEnabled = ExceptionReportingConfig.ErrorReportsEnabled();
            }
            catch
            {
                exceptionReportEnabled = false;
            }
            
            if (!exceptionReportEnabled)
            {
                string message = additionalMessage ?? "An error has occurred in File Juggler.";
                message += "\r\n\r\nDo you want to submit information about this error to the developer?";
                exceptionReportEnabled = MessageBox.Show(message, "Submit error report?", MessageBoxButton.YesNo) ==
                                         MessageBoxResult.Yes;
            }

            // An empty submitted id means nothing was sent, so the message falls back to the
            // locally saved id.
            string submittedId = "";
            if (exceptionReportEnabled)
            {
                submittedId = exceptionReporter.SendFatal(e);
            }

            // The report is always saved locally, whether or not it was submitted.
            string localId = exceptionReporter.SaveLocal(e);


            if (!string.IsNullOrEmpty(submittedId))
            {
                MessageBox.Show("Information about this error has been submitted. Thank you for your help.\r\n\r\nError ID: " + submittedId, "Error report submitted");
            }
            else if (!string.IsNullOrEmpty(localId))
            {
                MessageBox.Show("Information about this error has been saved to disk.\r\n\r\nError ID: " + localId, "Error report saved");
            }
        }

    }
}
