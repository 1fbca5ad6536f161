namespace BelneVel.KRCModel.Language
{
    public delegate void ConfigChangedEventHandler(object sender, System.EventArgs e);

    /// <summary>
    /// Interface for KRC texts created by admins
    /// </summary>
    public interface IUserText
    {
        /// <summary>
        /// Event that is raised when the konfiguration has changed
        /// </summary>
        event ConfigChangedEventHandler ConfigChanged;

        /// <summary>
        /// Gets the config text.
        /// </summary>
        /// <param name="module">Module.</param>
        /// <param name="key">Key.</param>
        string GetConfigString(string module, string key);
        /// <summary>
        /// Gets the config text.
        /// </summary>
        /// <param name="ignorUnkownKey">if set to <c>true</c> [ignore unkown key].</param>
        /// <param name="module">Module.</param>
        /// <param name="key">Key.</param>
        string GetConfigString(bool ignorUnkownKey, string module, string key);

        /// <summary>
        /// Reloads the configuration texts.
        /// </summary>
        bool RefreshConfDB();
        /// <summary>
        /// Argument order differs from GetConfigString: text comes first, then module and key.
        /// </summary>
        bool SetConfigString(string text, string module, string key);
    }
}
