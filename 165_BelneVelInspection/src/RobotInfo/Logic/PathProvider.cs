/*
 * Returns the SafeDevDescr folder under the application startup path, or null when no startup path
 * is set.
 */
using BelneVel.AFApplicationCore;
using BelneVel.Inspection.RobotInfo.Contracts.Operation;
using System.IO;

namespace BelneVel.Inspection.RobotInfo.Logic
{
    public class PathProvider : IPathProvider
    {
        #region Methods

        public string GetSafeDevDescrDirectoryPath()
        {
            if (string.IsNullOrEmpty(TheApplication.ApplicationStartupPath)) return null;
            return Path.Combine(TheApplication.ApplicationStartupPath, "SafeDevDescr");
        }

        #endregion Methods
    }
}
