using System;
using System.Globalization;
using System.Threading;
using System.Windows;
using System.Xml.Linq;
using Microsoft.Win32;
using PelraRix.Updater.UI;

namespace PelraRix.Updater
{
    /// <summary>
    /// Reads the update XML at a url, an item element holding version, url (of the installer) and
    /// changelog, and offers a newer version than the running one in UpdateDialogue. That
    /// dialogue keeps the user's Skip and Remind me later under RegistryLocation in HKCU.
    /// </summary>
    public static class AutoUpdater
    {
        public static string AppTitle = "ST Cleaner";
        public static string DialogTitle = "ST Cleaner Update";
        public static string RegistryLocation = @"Software\Renrino\ST Cleaner\AutoUpdater";
        public static Version InstalledVersion = typeof(AutoUpdater).Assembly.GetName().Version;
        public static Version CurrentVersion;
        public static string ChangeLogURL;
        public static string DownloadURL;
        public static bool OpenDownloadPage;
        /// <summary>
        /// Set for a check the user asked for: it offers a newer version past a skip or reminder.
        /// </summary>
        public static bool IgnoreReminder;
        public static bool LetUserSelectRemindLater;
        public static RemindLaterFormat RemindLaterTimeSpan = RemindLaterFormat.Days;
        public static int RemindLaterAt = 2;

        private static string _url;

        /// <summary>
        /// Checks the url of the last check again, as the reminder's timer does.
        /// </summary>
        public static void Start()
        {
            Start(_url);
        }

        /// <summary>
        /// Checks off the UI thread; an update XML that cannot be read offers nothing.
        /// </summary>
        public static void Start(string url)
        {
            _url = url;
            new Thread(() =>
            {
                UpdateInfoEventArgs args;
                try
                {
                    args = ReadUpdateInfo(url);
                }
                catch (Exception)
                {
                    return;
                }
                DateTime? remindAt;
                bool show = IsUpdateToShow(args, out remindAt);
                if (show || remindAt.HasValue)
                {
                    CurrentVersion = args.CurrentVersion;
                    DownloadURL = args.DownloadURL;
                    ChangeLogURL = args.ChangelogURL;
                    Application.Current.Dispatcher.BeginInvoke(new Action(() => ShowUpdateDialogue(remindAt)));
                }
            }) { IsBackground = true }.Start();
        }

        private static void ShowUpdateDialogue(DateTime? remindAt)
        {
            if (remindAt.HasValue)
            {
                new UpdateDialogue(true).SetTimer(remindAt.Value);
            }
            else
            {
                new UpdateDialogue().Show();
            }
        }

        public static UpdateInfoEventArgs ReadUpdateInfo(string url)
        {
            XElement item = XDocument.Load(url).Root;
            UpdateInfoEventArgs args = new UpdateInfoEventArgs
            {
                CurrentVersion = new Version((string)item.Element("version")),
                DownloadURL = (string)item.Element("url"),
                ChangelogURL = (string)item.Element("changelog"),
                InstalledVersion = InstalledVersion
            };
            args.IsUpdateAvailable = args.CurrentVersion > args.InstalledVersion;
            return args;
        }

        /// <summary>
        /// True for a newer version that the user has neither skipped nor put off to a time still
        /// ahead; that time is then given as remindAt.
        /// </summary>
        public static bool IsUpdateToShow(UpdateInfoEventArgs args, out DateTime? remindAt)
        {
            remindAt = null;
            if (!args.IsUpdateAvailable)
            {
                return false;
            }
            if (IgnoreReminder)
            {
                return true;
            }
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RegistryLocation))
            {
                if (key == null || Convert.ToString(key.GetValue("version")) != args.CurrentVersion.ToString())
                {
                    return true;
                }
                if (Convert.ToInt32(key.GetValue("skip")) == 1)
                {
                    return false;
                }
                DateTime remindLater = DateTime.Parse(Convert.ToString(key.GetValue("remindlater")), CultureInfo.CreateSpecificCulture("en-US"));
                if (remindLater > DateTime.Now)
                {
                    remindAt = remindLater;
                    return false;
                }
            }
            return true;
        }
    }
}
