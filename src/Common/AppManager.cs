using System;

namespace PelraRix.Common
{
    /// <summary>
    /// The registration state that Registration keeps in the registry, and its check with the
    /// licence server.
    /// </summary>
    public static class AppManager
    {
        public static bool IsAppRegistered()
        {
            return Convert.ToBoolean(RegistryHelper.GetRegistryKeyValue("IsOnlineRegistered"));
        }

        public static bool IsAppLocalRegistered()
        {
            return Convert.ToBoolean(RegistryHelper.GetRegistryKeyValue("IsOfflineRegistered"));
        }

        public static AppManagerResponse OnlineVerifyKey(string email, string key)
        {
            return LicenseServer.Verify(email, key);
        }

        /// <summary>
        /// Checks the stored email and key, registered while offline, with the server. A key the
        /// server refuses is added to InvalidKeys and the offline registration ends; the answer is
        /// then a successful check with the status Trail.
        /// </summary>
        public static AppManagerResponse VerifyOnStartUp()
        {
            string key = Convert.ToString(RegistryHelper.GetRegistryKeyValue("RegisteredKey"));
            AppManagerResponse response = OnlineVerifyKey(Convert.ToString(RegistryHelper.GetRegistryKeyValue("RegisteredEmail")), key);
            if (response.Success)
            {
                RegistryHelper.SetRegistryKeyValue("IsOnlineRegistered", true);
                return response;
            }

            string invalidKeys = Convert.ToString(RegistryHelper.GetRegistryKeyValue("InvalidKeys"));
            RegistryHelper.SetRegistryKeyValue("InvalidKeys", invalidKeys == string.Empty ? key : invalidKeys + "," + key);
            RegistryHelper.SetRegistryKeyValue("IsOfflineRegistered", false);
            return new AppManagerResponse { Success = true, Message = response.Message, Status = AppStatus.Trail };
        }
    }
}
