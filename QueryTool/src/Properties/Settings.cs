/*
 * Keeps the program's user-scoped settings through ApplicationSettingsBase, which stores each
 * value under its property's name. DefaultSettingValue gives the text used before anything is
 * saved, converted to the property's type.
 */
namespace QueryTool.Properties
{
    /// <summary>
    /// The user-scoped settings that the program reads and writes; Save() keeps them for the
    /// next start.
    /// </summary>
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        /// <summary>
        /// One shared instance, wrapped by Synchronized so that access from several threads is
        /// serialized.
        /// </summary>
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("")]
        public string Host
        {
            // The indexer key must match the property name, since the base finds the setting by
            // that name.
            get { return (string)this["Host"]; }
            set { this["Host"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("")]
        public string Database
        {
            get { return (string)this["Database"]; }
            set { this["Database"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("")]
        public string Username
        {
            get { return (string)this["Username"]; }
            set { this["Username"] = value; }
        }

        /// <summary>
        /// "False" is converted to bool on first read, so UseSSL is false until set and saved.
        /// </summary>
        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("False")]
        public bool UseSSL
        {
            get { return (bool)this["UseSSL"]; }
            set { this["UseSSL"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("")]
        public string LogPath
        {
            get { return (string)this["LogPath"]; }
            set { this["LogPath"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("False")]
        public bool PrintEnabled
        {
            get { return (bool)this["PrintEnabled"]; }
            set { this["PrintEnabled"] = value; }
        }
    }
}
