/*
 * Wraps a Windows Forms tray icon for the WPF app: it loads the icon image from a resource, offers
 * a one-item Close menu, and forwards Close and mouse clicks as its own events. Every message is a
 * ten-second balloon tip. Each Show method records what kind of message it shows, and TipClicked
 * uses that record to open a rule for editing, show the update window, or open a purchase or
 * feedback page. Only one kind is held at a time, so each new message replaces the click action of
 * the one before. Remove hides and disposes the icon.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Forms;
using FileJugglerCore;
using Application = System.Windows.Application;

namespace FileJuggler
{
    public class FileJugglerNotificationIcon
    {
        private readonly NotifyIcon notifyIcon;
        private ContextMenu menu;

        public event EventHandler<EventArgs> CloseClick;
        public event EventHandler<MouseEventArgs> MouseClick;

        /// <summary>
        /// Kinds of response to a balloon click; None makes a click do nothing.
        /// </summary>
        private enum MessageClickActionTypes
        {
            None,
            ConfigurationError,
            UpdateInfo,
            TrialInfo,
            FeedbackOffer
        }

        /// <summary>
        /// Rule opened when a configuration-error balloon is clicked; it is only read while
        /// actionType is ConfigurationError.
        /// </summary>
        private Rule configurationErrorRule;
        private MessageClickActionTypes actionType;

        public FileJugglerNotificationIcon()
        {
            notifyIcon = new NotifyIcon();

            const string iconLocation = "/Resources/Icon2-16.ico";
            // With a null stream the tray icon gets no image, and the using statement skips
            // disposal.
            using (var iconStream = Application.GetResourceStream(new Uri(iconLocation, UriKind.Relative))?.Stream)
            {
                if (iconStream != null)
                    notifyIcon.Icon = new System.Drawing.Icon(iconStream);
            }

            CreateMenu();

            notifyIcon.MouseClick += OnMouseClick;
            notifyIcon.BalloonTipClicked += TipClicked;
            notifyIcon.Visible = true;
        }

        private void CreateMenu()
        {
            menu = new ContextMenu();
            menu.MenuItems.Add(new MenuItem("Close", OnCloseClick));
            notifyIcon.ContextMenu = menu;
        }

        private void OnCloseClick(object sender, EventArgs e)
        {
            CloseClick?.Invoke(this, e);
        }

        private void OnMouseClick(object sender, MouseEventArgs e)
        {
            MouseClick?.Invoke(this, e);
        }

        /// <summary>
        /// The checks are separate ifs, but actionType holds one value, so at most one branch runs.
        /// The casts assume the application's main window is a MainWindow.
        /// </summary>
        private void TipClicked(object sender, EventArgs eventArgs)
        {
            if (actionType == MessageClickActionTypes.ConfigurationError && configurationErrorRule != null)
            {
                var mainWindow = (MainWindow) Application.Current.MainWindow;
                mainWindow.ShowRule(configurationErrorRule);
            }
            if (actionType == MessageClickActionTypes.UpdateInfo)
            {
                var mainWindow = (MainWindow) Application.Current.MainWindow;
                mainWindow.Show();
                mainWindow.ShowUpdateWindow();
            }
            if (actionType == MessageClickActionTypes.TrialInfo)
            {
                Process.Start("https://www.vendor.example/buy?utm_source=FileJuggler&utm_medium=notifyTrial");
            }
            if (actionType == MessageClickActionTypes.FeedbackOffer)
            {
                Process.Start("https://www.vendor.example/feedback?utm_source=FileJuggler&utm_medium=notifyFeedbackOffer");
            }
        }

        public void Remove()
        {
            notifyIcon.Visible = false;
            notifyIcon.Dispose();
        }

        private void ShowBallonTip(string title, string message)
        {
            // The timeout is 10000 ms, the same value the error messages pass directly.
            notifyIcon.ShowBalloonTip(10000, title, message, ToolTipIcon.Info);
        }

        public void ShowInfo(string title, string message)
        {
            // Resetting to None stops a click on this balloon from repeating the action of an
            // earlier message.
            actionType = MessageClickActionTypes.None;
            ShowBallonTip(title, message);
        }

        public void ShowError(string title, string message)
        {
            actionType = MessageClickActionTypes.None;
            notifyIcon.ShowBalloonTip(10000, title, message, ToolTipIcon.Error);
        }

        public void ShowRuleConfigurationError(string title, string message, Rule rule)
        {
            actionType = MessageClickActionTypes.ConfigurationError;
            configurationErrorRule = rule;
            // The prompt follows a blank line, so "Rule failed" becomes "Rule failed\r\n\r\nClick
            // here to edit rule.".
            message += "\r\n\r\nClick here to edit rule.";
            notifyIcon.ShowBalloonTip(10000, title, message, ToolTipIcon.Error);
        }

        public void ShowUpdateInfo(string version, DateTime release)
        {
            actionType = MessageClickActionTypes.UpdateInfo;
            // The date is formatted with ToShortDateString, so its layout follows the current
            // culture.
            ShowBallonTip("New version of File Juggler available", "Version " + version + "\r\nReleased " + release.ToShortDateString());
        }

        public void ShowFeedbackOffer()
        {
            actionType = MessageClickActionTypes.FeedbackOffer;
            ShowBallonTip("Get 25% off File Juggler",
                          "Fill out this short feedback form to claim your discount.");
        }

        public void ShowTrialInfo(string title, string message)
        {
            actionType = MessageClickActionTypes.TrialInfo;
            ShowBallonTip(title, message);
        }
    }
}
