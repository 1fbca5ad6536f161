using System.IO;
using Syritia.Components;

namespace BelneVel.Inspection.VersionIndependent
{
    /// <summary>
    /// The folders where WorkVisual keeps the user's inspection plans and where the batch
    /// execution looks for projects and writes its reports when none is configured.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Gets the folder of the inspection plans of the user.
        /// </summary>
        public static string InspectionPlansDirectoryPath => Path.Combine(ApplicationPaths.UserDataPath, "InspectionPlans");

        /// <summary>
        /// Gets the folder searched for projects when the batch execution names none.
        /// </summary>
        public static string DefaultProjectFolderDirectoryPath => Path.Combine(ApplicationPaths.UserDataPath, "Projects");

        /// <summary>
        /// Gets the folder the batch execution writes its reports to when it names none.
        /// </summary>
        public static string DefaultReportFolderDirectoryPath => Path.Combine(ApplicationPaths.UserDataPath, "InspectionReports");
    }
}
