using System;
using System.Configuration;
using System.Net;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Xml.Linq;

namespace FileJuggler.Updates
{
    public class UpdateEventArgs : EventArgs
    {
        public UpdateEventArgs(string newBuild, DateTime releaseDate)
        {
            NewBuild = newBuild;
            ReleaseDate = releaseDate;
        }

        public string NewBuild { get; }

        public DateTime ReleaseDate { get; }
    }

    /// <summary>
    /// Reads the update feed named by the setting UpdateFeedUrl, a file like
    /// &lt;update&gt;&lt;build&gt;1.2.3.4&lt;/build&gt;&lt;releaseDate&gt;2026-01-31&lt;/releaseDate&gt;&lt;/update&gt;.
    /// </summary>
    public class UpdateChecker
    {
        public event EventHandler<UpdateEventArgs> UpdateAvailable;

        /// <summary>
        /// After the delay, reads the feed off the UI thread and raises UpdateAvailable on the UI
        /// thread when its build is newer than this one. A feed that can't be read is ignored.
        /// </summary>
        public void CheckForUpdates(int delayMilliseconds)
        {
            var dispatcher = Application.Current.Dispatcher;
            Task.Delay(delayMilliseconds).ContinueWith(task =>
            {
                try
                {
                    string feed;
                    using (var client = new WebClient())
                    {
                        feed = client.DownloadString(ConfigurationManager.AppSettings["UpdateFeedUrl"]);
                    }
                    var update = XElement.Parse(feed);
                    var build = (string)update.Element("build");
                    var releaseDate = (DateTime)update.Element("releaseDate");
                    if (new Version(build) > Assembly.GetExecutingAssembly().GetName().Version)
                    {
                        dispatcher.BeginInvoke(new Action(() =>
                            UpdateAvailable?.Invoke(this, new UpdateEventArgs(build, releaseDate))));
                    }
                }
                catch (Exception)
                {
                }
            });
        }

        /// <summary>
        /// The short form of a build, as the About window shows the version: "1.2.3.4" gives
        /// "1.2.3", "1.2.0.4" gives "1.2".
        /// </summary>
        public static string GetFriendlyVersion(string build)
        {
            var numbers = build.Split('.');
            string version = numbers[0] + "." + numbers[1];
            if (numbers.Length > 2 && numbers[2] != "0")
                version += "." + numbers[2];
            return version;
        }
    }
}
