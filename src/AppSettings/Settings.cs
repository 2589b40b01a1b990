using System.Configuration;

namespace PelraRix.AppSettings
{
    /// <summary>
    /// The user's settings, kept in user.config. An empty address makes its caller use its own
    /// default one.
    /// </summary>
    public sealed class Settings : ApplicationSettingsBase
    {
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// True until App.Main has carried the settings of an earlier version over.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool UpdateSettings
        {
            get { return (bool)this["UpdateSettings"]; }
            set { this["UpdateSettings"] = value; }
        }

        /// <summary>
        /// Set once the one clean that an unregistered copy may run has been used.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool firstScan
        {
            get { return (bool)this["firstScan"]; }
            set { this["firstScan"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string UpdatePath
        {
            get { return (string)this["UpdatePath"]; }
            set { this["UpdatePath"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string SItePath
        {
            get { return (string)this["SItePath"]; }
            set { this["SItePath"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string SupportPath
        {
            get { return (string)this["SupportPath"]; }
            set { this["SupportPath"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string Privacy
        {
            get { return (string)this["Privacy"]; }
            set { this["Privacy"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string PurchasePath
        {
            get { return (string)this["PurchasePath"]; }
            set { this["PurchasePath"] = value; }
        }
    }
}
