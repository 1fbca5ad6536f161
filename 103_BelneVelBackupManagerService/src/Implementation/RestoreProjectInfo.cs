using BelneVel.Contracts;

namespace BelneVel.BackupManagerService.Implementation
{
    /// <summary>
    /// Project data used when restoring.
    /// </summary>
    public class RestoreProjectInfo
    {
        /// <summary>
        /// Name of robot cell from project.
        /// For example 'Station_2'.
        /// </summary>
        public string CellName
        {
            get; set;
        }

        /// <summary>
        /// Name of controller from project.
        /// For example 'KRC4_Station-2'.
        /// </summary>
        public string ControllerName
        {
            get; set;
        }

        /// <summary>
        /// Version of controller.
        /// X.Y.Z-D.
        /// </summary>
        public Version FirmwareVersion
        {
            get; set;
        }
    }
}
