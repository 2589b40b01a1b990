using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace PelraRix.Helper
{
    public static class ProcessHelper
    {
        private static readonly string[] Browsers = { "firefox", "chrome", "iexplore", "MicrosoftEdge" };

        /// <summary>
        /// The executable file name of each running program, such as "chrome.exe".
        /// </summary>
        public static HashSet<string> GetAllRunningProcessFilePaths()
        {
            HashSet<string> fileNames = new HashSet<string>();
            foreach (Process process in Process.GetProcesses())
            {
                fileNames.Add(process.ProcessName + ".exe");
            }
            return fileNames;
        }

        /// <summary>
        /// Asks each browser process to close its window, and ends one that has not closed within
        /// five seconds. A process that has already gone is passed over.
        /// </summary>
        public static void CloseBrowsers()
        {
            foreach (string browser in Browsers)
            {
                foreach (Process process in Process.GetProcessesByName(browser))
                {
                    try
                    {
                        if (!process.CloseMainWindow() || !process.WaitForExit(5000))
                        {
                            process.Kill();
                        }
                    }
                    catch (Exception)
                    { }
                }
            }
        }
    }
}
