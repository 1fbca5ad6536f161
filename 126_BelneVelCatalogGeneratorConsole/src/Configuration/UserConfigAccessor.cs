using BelneVel.CatalogGeneratorConsole.Interfaces;
using BelneVel.CatalogGeneratorConsole.Properties;

namespace BelneVel.CatalogGeneratorConsole.Configuration
{
    /// <summary>
    ///     Accessor for the User Configuration
    /// </summary>
    public class UserConfigAccessor : IUserConfigAccessor
    {
        /// <summary>
        ///     Gets a user setting.
        /// </summary>
        /// <typeparam name="T">The type of the setting value.</typeparam>
        /// <param name="key">The key.</param>
        /// <returns>
        ///     The user setting value casted to T.
        /// </returns>
        public T GetUserSetting<T>(string key)
        {
            // The cast is unboxing, so T must match the stored setting type exactly; an unknown
            // key throws SettingsPropertyNotFoundException.
            return (T)Settings.Default[key];
        }

        /// <summary>
        ///     Saves this instance.
        /// </summary>
        public void Save()
        {
            // Only user-scoped settings are persisted; application-scoped values are unaffected.
            Settings.Default.Save();
        }

        /// <summary>
        ///     Sets a user setting.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        public void SetUserSetting(string key, object value)
        {
            // Changes stay in memory until Save is called.
            Settings.Default[key] = value;
        }
    }
}
