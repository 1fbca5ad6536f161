namespace BelneVel.AFApplicationCore.Properties
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// Strongly typed access to the strings of Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get { return resourceMan ?? (resourceMan = new ResourceManager("BelneVel.AFApplicationCore.Properties.Resources", typeof(Resources).Assembly)); }
        }

        /// <summary>
        /// Null: the current UI culture is used.
        /// </summary>
        internal static CultureInfo Culture { get; }

        internal static string AboutBoxTitle
        {
            get { return ResourceManager.GetString("AboutBoxTitle", Culture); }
        }

        internal static string BuildTime
        {
            get { return ResourceManager.GetString("BuildTime", Culture); }
        }

        internal static string CloseActiveEditor
        {
            get { return ResourceManager.GetString("CloseActiveEditor", Culture); }
        }

        internal static string CloseActiveEditorDefault
        {
            get { return ResourceManager.GetString("CloseActiveEditorDefault", Culture); }
        }

        internal static string CloseActiveEditorToolTip
        {
            get { return ResourceManager.GetString("CloseActiveEditorToolTip", Culture); }
        }

        internal static string ErrorAnotherInstanceIsRunningAndNotReady
        {
            get { return ResourceManager.GetString("ErrorAnotherInstanceIsRunningAndNotReady", Culture); }
        }

        internal static string ErrorDialogsAreOpen
        {
            get { return ResourceManager.GetString("ErrorDialogsAreOpen", Culture); }
        }

        internal static string ErrorUIComponentNotFound
        {
            get { return ResourceManager.GetString("ErrorUIComponentNotFound", Culture); }
        }

        internal static string ErrorUserCategoryNotDefined
        {
            get { return ResourceManager.GetString("ErrorUserCategoryNotDefined", Culture); }
        }

        internal static string ExtensionInstallerErrorComponentCannotBeLoaded
        {
            get { return ResourceManager.GetString("ExtensionInstallerErrorComponentCannotBeLoaded", Culture); }
        }

        internal static string ExtensionInstallerErrorComponentNotIComponent
        {
            get { return ResourceManager.GetString("ExtensionInstallerErrorComponentNotIComponent", Culture); }
        }

        internal static string ExtensionInstallerErrorConfigFileNotValid
        {
            get { return ResourceManager.GetString("ExtensionInstallerErrorConfigFileNotValid", Culture); }
        }

        internal static string ExtensionInstallerErrorConflictsWith
        {
            get { return ResourceManager.GetString("ExtensionInstallerErrorConflictsWith", Culture); }
        }

        internal static string ExtensionInstallerErrorInternalError
        {
            get { return ResourceManager.GetString("ExtensionInstallerErrorInternalError", Culture); }
        }

        internal static string ExtensionInstallerErrorUnableToInstallOptionBecauseOfCorruptParent
        {
            get { return ResourceManager.GetString("ExtensionInstallerErrorUnableToInstallOptionBecauseOfCorruptParent", Culture); }
        }

        internal static string ExtensionInstallerErrorUnableToInstallOptionBecauseOfNotExistingKopFile
        {
            get { return ResourceManager.GetString("ExtensionInstallerErrorUnableToInstallOptionBecauseOfNotExistingKopFile", Culture); }
        }

        internal static string localUrl
        {
            get { return ResourceManager.GetString("localUrl", Culture); }
        }

        internal static string OpenErrorReportDirQuestion
        {
            get { return ResourceManager.GetString("OpenErrorReportDirQuestion", Culture); }
        }

        internal static string OptionProfileNotFound
        {
            get { return ResourceManager.GetString("OptionProfileNotFound", Culture); }
        }

        internal static string RestartQuestion
        {
            get { return ResourceManager.GetString("RestartQuestion", Culture); }
        }

        internal static string TheApplicationCrashedHeader
        {
            get { return ResourceManager.GetString("TheApplicationCrashedHeader", Culture); }
        }
    }
}
