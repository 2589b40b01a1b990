/*
 * Shows the update prompt and acts on the user's choice, reading all settings from the static
 * AutoUpdater. Update opens the download page or a download dialogue. Skip writes the version and
 * skip=1 to a per-user registry key. Remind-later writes skip=0 and a due time, then arms a
 * one-shot timer that calls AutoUpdater.Start again.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Timers;
using System.Windows;
using System.Windows.Media.Imaging;
using Microsoft.Win32;
using PelraRix.Common;

namespace PelraRix.Updater.UI
{
    public partial class UpdateDialogue
    {
        /// <summary>
        /// Keeps the reminder timer alive so TimerElapsed can stop it after its first tick.
        /// </summary>
        Timer _timer;

        /// <summary>
        /// When remindLater is true, the title, text and changelog stay unset until LoadData runs.
        /// </summary>
        public UpdateDialogue(bool remindLater = false)
        {
            InitializeComponent();
            Icon = BitmapFrame.Create(PelraRix.Common.Functions.GetIcon());

            if (!remindLater)
            {
                Title = AutoUpdater.DialogTitle;
                // The label text is a format template: {0} gets AppTitle, {1} CurrentVersion and
                // {2} InstalledVersion.
                labelDescription.Text = string.Format(labelDescription.Text.Trim(), AutoUpdater.AppTitle, AutoUpdater.CurrentVersion, AutoUpdater.InstalledVersion);
                webBrowser.Navigate(new Uri(AutoUpdater.ChangeLogURL));
            }
        }

        public void LoadData()
        {
            Title = AutoUpdater.DialogTitle;
            labelDescription.Text = string.Format(labelDescription.Text.Trim(), AutoUpdater.AppTitle, AutoUpdater.CurrentVersion, AutoUpdater.InstalledVersion);
            webBrowser.Navigate(new Uri(AutoUpdater.ChangeLogURL));
        }

        private void btnSkip_Click(object sender, RoutedEventArgs e)
        {
            // CreateSubKey opens the per-user key, or creates it if it does not exist.
            var the_key = Registry.CurrentUser.CreateSubKey(AutoUpdater.RegistryLocation);

            if (the_key != null)
            {
                the_key.SetValue("version", AutoUpdater.CurrentVersion.ToString());
                the_key.SetValue("skip", 1);
                the_key.Close();
            }
        }

        private void btnUpdate_Click(object sender, EventArgs e)
        {
            if (AutoUpdater.OpenDownloadPage)
            {
                var processStartInfo = new ProcessStartInfo(AutoUpdater.DownloadURL);
                Process.Start(processStartInfo);
            }
            else
            {
                var downloadDialog = new DownloadUpdateDialog(AutoUpdater.DownloadURL);

                // Any TargetInvocationException thrown from ShowDialog is caught and ignored.
                try
                {
                    downloadDialog.ShowDialog();
                }
                catch (System.Reflection.TargetInvocationException)
                {
                }
            }
        }

        private void btnReminder_Click(object sender, RoutedEventArgs e)
        {
            // When this flag is set, the delay is forced to 30 minutes, whatever was configured
            // before.
            if (AutoUpdater.LetUserSelectRemindLater)
            {
                AutoUpdater.RemindLaterTimeSpan = RemindLaterFormat.Minutes;
                AutoUpdater.RemindLaterAt = 30;
            }

            var the_key = Registry.CurrentUser.CreateSubKey(AutoUpdater.RegistryLocation);

            if (the_key != null)
            {
                the_key.SetValue("version", AutoUpdater.CurrentVersion);
                the_key.SetValue("skip", 0);
                var remindLater = DateTime.Now;

                // Example: with Hours and RemindLaterAt 2, a click at 10:00 gives 12:00. If no
                // case matches, the due time stays at now.
                switch (AutoUpdater.RemindLaterTimeSpan)
                {
                    case RemindLaterFormat.Days:
                        remindLater = DateTime.Now + TimeSpan.FromDays(AutoUpdater.RemindLaterAt);
                        break;
                    case RemindLaterFormat.Hours:
                        remindLater = DateTime.Now + TimeSpan.FromHours(AutoUpdater.RemindLaterAt);
                        break;
                    case RemindLaterFormat.Minutes:
                        remindLater = DateTime.Now + TimeSpan.FromMinutes(AutoUpdater.RemindLaterAt);
                        break;
                }

                // The en-US culture keeps the stored date text the same whatever the user's
                // culture is.
                the_key.SetValue("remindlater", remindLater.ToString(CultureInfo.CreateSpecificCulture("en-US")));
                SetTimer(remindLater);
                the_key.Close();
            }
            Close();
        }

        public void SetTimer(DateTime remindLater)
        {
            // Example: a due time 30 minutes away gives an interval of 1,800,000 ms.
            var timeSpan = remindLater - DateTime.Now;
            _timer = new Timer { Interval = (int)timeSpan.TotalMilliseconds };
            _timer.Elapsed += TimerElapsed;
            _timer.Start();
        }

        private void TimerElapsed(object sender, ElapsedEventArgs e)
        {
            // Stopping the timer first makes it fire only once.
            _timer.Stop();
            AutoUpdater.Start();
        }
    }
}
