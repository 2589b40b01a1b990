/*
 * Tests when the auto-updater offers a version. An update XML is written to a temp file and read
 * through a file URI, and the per-user registry values the update dialogue records are written
 * directly. The constructor and Dispose both delete that registry key and reset IgnoreReminder, a
 * static flag, so no answer or flag leaks between tests. Newer is one minor version above the
 * version of AutoUpdater's assembly.
 */
using System;
using System.Globalization;
using System.IO;
using Microsoft.Win32;
using PelraRix.Updater;
using Xunit;

namespace PelraRix.Tests
{
    public class UpdaterTests : IDisposable
    {
        /// <summary>
        /// Per-instance name, so each test reads only its own XML.
        /// </summary>
        private readonly string _xml = Path.Combine(Path.GetTempPath(), "PelraRixUpdate-" + Guid.NewGuid().ToString("N") + ".xml");
        private readonly Version _installed = typeof(AutoUpdater).Assembly.GetName().Version;

        public UpdaterTests()
        {
            Registry.CurrentUser.DeleteSubKeyTree(AutoUpdater.RegistryLocation, false);
            AutoUpdater.IgnoreReminder = false;
        }

        public void Dispose()
        {
            File.Delete(_xml);
            Registry.CurrentUser.DeleteSubKeyTree(AutoUpdater.RegistryLocation, false);
            AutoUpdater.IgnoreReminder = false;
        }

        /// <summary>
        /// Serves an update XML offering version at a file:// url and reads it as Start does.
        /// </summary>
        private UpdateInfoEventArgs Offer(Version version)
        {
            // The localhost URLs are only compared as text by the tests.
            File.WriteAllText(_xml, "<item><version>" + version + "</version>" +
                "<url>http://127.0.0.1/Setup.exe</url><changelog>http://127.0.0.1/changes.html</changelog></item>");
            return AutoUpdater.ReadUpdateInfo(new Uri(_xml).AbsoluteUri);
        }

        private Version Newer
        {
            get { return new Version(_installed.Major, _installed.Minor + 1, 0, 0); }
        }

        /// <summary>
        /// What UpdateDialogue writes for Skip (skip 1) and Remind me later (skip 0).
        /// </summary>
        private static void Answer(Version version, int skip, DateTime remindLater)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(AutoUpdater.RegistryLocation))
            {
                key.SetValue("version", version.ToString());
                key.SetValue("skip", skip);
                // The date is written in the en-US format, independent of the machine's culture.
                key.SetValue("remindlater", remindLater.ToString(CultureInfo.CreateSpecificCulture("en-US")));
            }
        }

        [Fact]
        public void ANewerVersionIsOfferedAndTheSameIsNot()
        {
            DateTime? remindAt;
            UpdateInfoEventArgs newer = Offer(Newer);
            Assert.True(newer.IsUpdateAvailable);
            Assert.Equal("http://127.0.0.1/Setup.exe", newer.DownloadURL);
            Assert.Equal("http://127.0.0.1/changes.html", newer.ChangelogURL);
            Assert.True(AutoUpdater.IsUpdateToShow(newer, out remindAt));

            Assert.False(AutoUpdater.IsUpdateToShow(Offer(_installed), out remindAt));
            // When nothing is shown, no reminder time is handed back.
            Assert.Null(remindAt);
        }

        [Fact]
        public void ASkippedVersionIsNotOfferedUnlessTheUserAsks()
        {
            DateTime? remindAt;
            Answer(Newer, 1, DateTime.Now);
            // A skip recorded for this same version hides it.
            Assert.False(AutoUpdater.IsUpdateToShow(Offer(Newer), out remindAt));
            Assert.Null(remindAt);

            // A later version than the skipped one is offered.
            Assert.True(AutoUpdater.IsUpdateToShow(Offer(new Version(Newer.Major, Newer.Minor + 1)), out remindAt));

            // With IgnoreReminder true the skipped version is offered again; Dispose resets the
            // flag for the next test.
            AutoUpdater.IgnoreReminder = true;
            Assert.True(AutoUpdater.IsUpdateToShow(Offer(Newer), out remindAt));
        }

        [Fact]
        public void AReminderAheadWaitsAndOnePassedOffers()
        {
            DateTime? remindAt;
            DateTime later = DateTime.Now.AddHours(1);
            Answer(Newer, 0, later);
            // A reminder an hour ahead hides the update and returns that time; the two are
            // compared as strings because the stored text carries no fractions of a second.
            Assert.False(AutoUpdater.IsUpdateToShow(Offer(Newer), out remindAt));
            Assert.Equal(later.ToString(), remindAt.Value.ToString());

            // A reminder a minute in the past offers the update and clears remindAt.
            Answer(Newer, 0, DateTime.Now.AddMinutes(-1));
            Assert.True(AutoUpdater.IsUpdateToShow(Offer(Newer), out remindAt));
            Assert.Null(remindAt);
        }
    }
}
