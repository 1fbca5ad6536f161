/*
 * Stores this assembly's per-user settings through the .NET application settings system. One
 * shared, synchronized instance is exposed as Default. Each property reads and writes the settings
 * indexer under its own name, and the attribute values give the defaults used until the user saves
 * other values.
 */
namespace BelneVel.WorkOnline.Properties
{
    using System.Configuration;

    /// <summary>
    /// The user settings of the assembly: tree options, the size of the synchronization dialog
    /// and the last target folder of a folder connection.
    /// </summary>
    public sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance so concurrent reads and writes through Default are
        /// serialized.
        /// </summary>
        private static readonly Settings DefaultInstance = (Settings)Synchronized(new Settings());

        /// <summary>
        /// The settings of the current user.
        /// </summary>
        public static Settings Default => DefaultInstance;

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool ShowDeletedNodes
        {
            // The indexer key must equal the property name; nameof keeps the two in step. The
            // stored value is unboxed to the declared type.
            get { return (bool)this[nameof(this.ShowDeletedNodes)]; }
            set { this[nameof(this.ShowDeletedNodes)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool WatchOnlineChanges
        {
            get { return (bool)this[nameof(this.WatchOnlineChanges)]; }
            set { this[nameof(this.WatchOnlineChanges)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("800")]
        public double SyncDialogWidth
        {
            // The default text "800" is converted to a double by the settings system.
            get { return (double)this[nameof(this.SyncDialogWidth)]; }
            set { this[nameof(this.SyncDialogWidth)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("600")]
        public double SyncDialogHeight
        {
            get { return (double)this[nameof(this.SyncDialogHeight)]; }
            set { this[nameof(this.SyncDialogHeight)] = value; }
        }

        /// <summary>
        /// The empty default means no target folder has been remembered yet.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string LastTargetPath
        {
            get { return (string)this[nameof(this.LastTargetPath)]; }
            set { this[nameof(this.LastTargetPath)] = value; }
        }
    }
}
