/*
 * Runs first-run or post-update setup before any window exists, then starts the WPF application
 * only in the first instance for the key in Unique. On a first run the database is created before
 * the registry app info is written; otherwise, when the update flag is set, settings are upgraded
 * and saved, and the registry update flag is cleared. Any exception during this setup is shown in
 * a message box and ends the process with exit code 0.
 */
using System;
using System.Windows;
using Microsoft.Shell;
using System.Collections.Generic;
using PelraRix.Common;

namespace PelraRix
{
    public partial class App : Application, ISingleInstanceApp
    {
        private const string Unique = "RenrinoPelraRix";
        
        [STAThread]
        public static void Main()
        {
            try
            {
                if(RegistryHelper.IsFirstRun())
                {
                    DBManager.InitializeDB();
                    RegistryHelper.SetAppInfoOnFirstRun();
                }
                else if (AppSettings.Settings.Default.UpdateSettings)
                {
                    // Upgrade copies values from earlier settings, and clearing UpdateSettings
                    // before Save stops this from repeating on the next start.
                    AppSettings.Settings.Default.Upgrade();
                    AppSettings.Settings.Default.UpdateSettings = false;
                    AppSettings.Settings.Default.Save();
                    RegistryHelper.SetRegistryKeyValue("IsUpdated", false);
                }
            }
            catch(Exception ex)
            {
                CustomMessageBox.Show(ex.Message, "ST Cleaner", MessageBoxButton.OK, MessageBoxImage.Error);
                Environment.Exit(0);
            }
            if (SingleInstance<App>.InitializeAsFirstInstance(Unique))
            {
                var application = new App();

                application.InitializeComponent();
                application.Run();

                // Allow single instance code to perform cleanup operations
                SingleInstance<App>.Cleanup();
            }
        }

        #region ISingleInstanceApp Members

        /// <summary>
        /// Arguments from later launches are ignored, and true is returned whatever they contain.
        /// </summary>
        public bool SignalExternalCommandLineArgs(IList<string> args)
        {
            return true;
        }

        #endregion
    }
}
