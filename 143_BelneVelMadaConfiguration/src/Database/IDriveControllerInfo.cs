using System.Collections.Generic;

namespace BelneVel.MadaConfiguration.Database
{
    /// <summary>
    ///     Describes a drive controller.
    /// </summary>
    public interface IDriveControllerInfo
    {
        #region Properties

        /// <summary>
        ///     The channels of the drive controller.
        /// </summary>
        IList<DriveChannel> Channels { get; }

        /// <summary>
        ///     The id of the drive controller.
        /// </summary>
        int Id { get; }

        /// <summary>
        ///     The name of the drive controller.
        /// </summary>
        string Name { get; }

        /// <summary>
        ///     The parameters of the drive controller.
        /// </summary>
        IList<DriveControllerParameter> Parameters { get; }
        #endregion
    }
}
