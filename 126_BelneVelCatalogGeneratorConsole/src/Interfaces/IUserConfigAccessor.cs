namespace BelneVel.CatalogGeneratorConsole.Interfaces
{
    /// <summary>
    ///     IUserConfigAccessor provides functionality to update the users configuration.
    /// </summary>
    public interface IUserConfigAccessor
    {
        /// <summary>
        ///     Gets a user setting.
        /// </summary>
        /// <typeparam name="T">
        ///     The type of the setting value.
        /// </typeparam>
        /// <param name="key">
        ///     The key.
        /// </param>
        /// <returns>
        ///     The user setting value casted to T.
        /// </returns>
        T GetUserSetting<T>(string key);

        /// <summary>
        ///     Saves this instance.
        /// </summary>
        void Save();

        /// <summary>
        ///     Sets a user setting.
        /// </summary>
        /// <param name="key">
        ///     The key.
        /// </param>
        /// <param name="value">
        ///     The value.
        /// </param>
        void SetUserSetting(string key, object value);
    }
}
