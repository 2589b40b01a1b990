/*
 * Stores the application's settings as values under one key in HKEY_LOCAL_MACHINE\SOFTWARE, and
 * adds or removes a folder context-menu entry under HKEY_CLASSES_ROOT. IsFirstRun must be checked
 * before SetAppInfoOnFirstRun, because SetAppInfoOnFirstRun creates the key whose absence
 * IsFirstRun reports. The getters and setters then need that key to exist. Values are written
 * through RegistryKey.SetValue(string, object), so bools and dates are stored as their text form
 * and read back as strings.
 */
using System;
using Microsoft.Win32;
using PelraRix.Core;
using PelraRix.Model;
using System.Reflection;

namespace PelraRix.Common
{
    public class RegistryHelper
    {

        public static void SetAppInfoOnFirstRun()
        {
            RegistryKey key = Registry.LocalMachine.CreateSubKey("SOFTWARE\\Renrino\\ST Cleaner");

            // Each block tests for a subkey with the value's name, not for the value itself. When
            // that subkey is absent, the block creates it and writes the same-named value on the
            // main key, so the block runs only while no such subkey exists.
            if (key.OpenSubKey("AppVersion") == null)
            {
                key.CreateSubKey("AppVersion");
                key.OpenSubKey("AppVersion", true);
                key.SetValue("AppVersion", Assembly.GetExecutingAssembly().GetName().Version.ToString());
            }

            if (key.OpenSubKey("InstallDate") == null)
            {
                key.CreateSubKey("InstallDate");
                key.OpenSubKey("InstallDate", true);
                key.SetValue("InstallDate",DateTime.Now);
            }

            if (key.OpenSubKey("LatestRunDate") == null)
            {
                key.CreateSubKey("LatestRunDate");
                key.OpenSubKey("LatestRunDate", true);
                key.SetValue("LatestRunDate", DateTime.Now);
            }

            if (key.OpenSubKey("IsOfflineRegistered") == null)
            {
                key.CreateSubKey("IsOfflineRegistered");
                key.OpenSubKey("IsOfflineRegistered", true);
                key.SetValue("IsOfflineRegistered", false);
            }

            if (key.OpenSubKey("RegisteredKey") == null)
            {
                key.CreateSubKey("RegisteredKey");
                key.OpenSubKey("RegisteredKey", true);
                key.SetValue("RegisteredKey", "");
            }

            if (key.OpenSubKey("RegisteredEmail") == null)
            {
                key.CreateSubKey("RegisteredEmail");
                key.OpenSubKey("RegisteredEmail", true);
                key.SetValue("RegisteredEmail", "");
            }

            if (key.OpenSubKey("IsOnlineRegistered") == null)
            {
                key.CreateSubKey("IsOnlineRegistered");
                key.OpenSubKey("IsOnlineRegistered", true);
                key.SetValue("IsOnlineRegistered", false);
            }

            if (key.OpenSubKey("InvalidKeys") == null)
            {
                key.CreateSubKey("InvalidKeys");
                key.OpenSubKey("InvalidKeys", true);
                key.SetValue("InvalidKeys", "");
            }

            if (key.OpenSubKey("IsUpdated") == null)
            {
                key.CreateSubKey("IsUpdated");
                key.OpenSubKey("IsUpdated", true);
                key.SetValue("IsUpdated", false);
            }

            key.Close();
        }

        public static object GetRegistryKeyValue(string keyName)
        {
            RegistryKey key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Renrino\\ST Cleaner");
            // GetValue returns null when no value has this name, so callers must accept null.
            object value = key.GetValue(keyName);
            key.Close();
            return value;
        }

        public static void SetRegistryKeyValue(string keyName, object value)
        {
            RegistryKey key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Renrino\\ST Cleaner", true);
            key.OpenSubKey(keyName, true)?.Close();
            // The stored kind follows the object's type: an int becomes a DWORD, a string stays a
            // string, and a bool such as false is written as the text "False".
            key.SetValue(keyName, value);
            key.Close();
        }

        public static void RegisterContextMenu(string menuText, string menuCommand, string Icon)
        {
            // Creates Folder\Shell\<menuText> with an Icon value and a Command subkey whose
            // default, empty-named value holds the command line, which is the layout of a folder's
            // shell verb.
            RegistryKey key = Registry.ClassesRoot.OpenSubKey("Folder\\Shell", true);
            RegistryKey menuKey = key.CreateSubKey(menuText);
            menuKey.SetValue("Icon", Icon);
            RegistryKey commandKey = menuKey.CreateSubKey("Command");
            commandKey.SetValue("", menuCommand);
            commandKey.Close();
            menuKey.Close();
            key.Close();
        }

        public static void UnRegisterContextMenu(string menuText)
        {
            RegistryKey key = Registry.ClassesRoot.OpenSubKey("Folder\\Shell", true);
            // DeleteSubKeyTree removes the entry and its Command subkey together, and throws
            // ArgumentException when no subkey named menuText exists.
            key.DeleteSubKeyTree(menuText);
            key.Close();
        }

        public static bool IsFirstRun()
        {
            RegistryKey key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Renrino\\ST Cleaner");
            // A missing application key means SetAppInfoOnFirstRun has not yet run on this
            // machine.
            if (key == null) return true;
            key.Close();
            return false;
        }

        public static bool IsAppUpdated()
        {
            bool isUpdated = false;
            RegistryKey key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Renrino\\ST Cleaner", true);
            if (key.OpenSubKey("IsUpdated") != null)
            {
                // The flag is stored as text such as "True", which Convert.ToBoolean parses
                // without regard to case; a missing value comes back as null and converts to
                // false.
                isUpdated = Convert.ToBoolean(GetRegistryKeyValue("IsUpdated"));
            }
            return isUpdated;
        }

    }
}
