using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Windows;
using PelraRix.Common;

namespace PelraRix.Updater.UI
{
    /// <summary>
    /// Downloads the installer to the temporary folder, then starts it and ends the program.
    /// </summary>
    public partial class DownloadUpdateDialog
    {
        private readonly Uri _downloadUri;
        private readonly string _installerPath;

        public DownloadUpdateDialog(string downloadURL)
        {
            InitializeComponent();
            _downloadUri = new Uri(downloadURL);
            _installerPath = Path.Combine(Path.GetTempPath(), Path.GetFileName(_downloadUri.LocalPath));
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            WebClient webClient = new WebClient();
            webClient.DownloadProgressChanged += (s, args) => prgDownload.Value = args.ProgressPercentage;
            webClient.DownloadFileCompleted += WebClient_DownloadFileCompleted;
            webClient.DownloadFileAsync(_downloadUri, _installerPath);
        }

        private void WebClient_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                CustomMessageBox.Show(this, e.Error.Message, "ST Cleaner", MessageBoxButton.OK, MessageBoxImage.Error);
                Close();
                return;
            }
            Process.Start(new ProcessStartInfo(_installerPath));
            Close();
            Application.Current.Shutdown();
        }
    }
}
