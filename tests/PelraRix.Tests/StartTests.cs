/*
 * Shared setup and first-run tests. ResetMachine deletes the program's key under
 * HKEY_LOCAL_MACHINE and the ignore list beside the binaries, and FirstRun replays the app's
 * first-run path so every test class begins from the same state. That state lives in the machine
 * registry and on disk, which the tests share, so the assembly attribute turns off parallel test
 * runs.
 */
using System;
using System.IO;
using Microsoft.Win32;
using PelraRix.Common;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PelraRix.Tests
{
    public class StartTests
    {
        /// <summary>
        /// Removes the program's registry key and ignore list, as on a machine it never ran on.
        /// </summary>
        internal static void ResetMachine()
        {
            // false for throwOnMissingSubKey means a machine without the key is not an error.
            Registry.LocalMachine.DeleteSubKeyTree("SOFTWARE\\Renrino", false);
            // File.Delete does not throw when the file is already absent.
            File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "IgnoreList.txt"));
        }

        /// <summary>
        /// App.Main's first run: DBManager.InitializeDB, then RegistryHelper.SetAppInfoOnFirstRun.
        /// </summary>
        internal static void FirstRun()
        {
            ResetMachine();
            // Guarded as in App.Main; after ResetMachine the check is true, as the first-run test
            // asserts.
            if (RegistryHelper.IsFirstRun())
            {
                DBManager.InitializeDB();
                RegistryHelper.SetAppInfoOnFirstRun();
            }
        }

        [Fact]
        public void FirstRunCreatesTheRegistryValuesAndAnEmptyIgnoreList()
        {
            ResetMachine();
            Assert.True(RegistryHelper.IsFirstRun());

            FirstRun();

            Assert.False(RegistryHelper.IsFirstRun());
            Assert.False(AppManager.IsAppRegistered());
            Assert.False(AppManager.IsAppLocalRegistered());
            Assert.Equal("", RegistryHelper.GetRegistryKeyValue("InvalidKeys"));
            Assert.False(RegistryHelper.IsAppUpdated());
            Assert.Empty(DBManager.GetIgnoreList());
            // The first run must create the ignore list file, even though the list it yields is
            // empty.
            Assert.True(File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "IgnoreList.txt")));
        }

        [Fact]
        public void ALaterFirstRunKeepsTheValuesAlreadyThere()
        {
            FirstRun();
            RegistryHelper.SetRegistryKeyValue("IsOfflineRegistered", true);
            RegistryHelper.SetRegistryKeyValue("RegisteredKey", "AB12-CD34-EF56-GH78");

            // Run again over existing values, it must not overwrite the registration flag or the
            // stored key.
            RegistryHelper.SetAppInfoOnFirstRun();

            Assert.True(AppManager.IsAppLocalRegistered());
            Assert.Equal("AB12-CD34-EF56-GH78", RegistryHelper.GetRegistryKeyValue("RegisteredKey"));
        }
    }
}
