/*
 * Carries an update-check result: availability, download and changelog URLs, and current and
 * installed versions.
 */
using System;

namespace PelraRix.Updater
{
    public class UpdateInfoEventArgs : EventArgs
    {
        public bool IsUpdateAvailable { get; set; }
        public string DownloadURL { get; set; }
        public string ChangelogURL { get; set; }
        public Version CurrentVersion { get; set; }
        public Version InstalledVersion { get; set; }
    }
}
