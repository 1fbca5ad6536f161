namespace BelneVel.AFApplicationCore.ExtensionHandling.DataContracts
{
    ///<summary>
    /// Defines the Installation error object.
    ///</summary>
    public class InstallationExtensionError
    {
        ///<summary>
        /// The construct.
        ///</summary>
        ///<param name="errorMessage">The error message.</param>
        ///<param name="extensionName">The extension name.</param>
        ///<param name="installationMode">The installation mode of the extension.</param>
        public InstallationExtensionError(string errorMessage, string extensionName, InstallationMode installationMode)
        {
            // The values are set only here and cannot change afterwards, because the setters are
            // private.
            ErrorMessage = errorMessage;
            // ExtensionName is matched against dependency names in HasExtensionCorruptParent, so
            // it must match the name used in Dependencies.
            ExtensionName = extensionName;
            InstallationMode = installationMode;
        }

        ///<summary>
        /// The extension name.
        ///</summary>
        public string ExtensionName { get; private set; }

        ///<summary>
        /// The error description.
        ///</summary>
        public string ErrorMessage { get; private set; }
        
        /// <summary>
        /// Gets the installation mode.
        /// </summary>
        /// <value>
        /// The installation mode.
        /// </value>
        public InstallationMode InstallationMode { get; private set; }
    }
}
