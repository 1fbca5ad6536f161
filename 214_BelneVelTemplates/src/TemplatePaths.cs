using System.IO;
using Syritia.Components;

namespace BelneVel.Templates
{
    /// <summary>
    /// Folders searched for *.template files: the user's own and the one shared by all users.
    /// </summary>
    public static class TemplatePaths
    {
        #region Public Properties

        public static string UserTemplates => Path.Combine(ApplicationPaths.UserDataPath, "Templates");

        public static string CommonTemplates => Path.Combine(ApplicationPaths.ApplicationDataPath, "Templates");

        #endregion
    }
}
