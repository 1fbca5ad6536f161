using BelneVel.Atoms.KinematicMachine;
using BelneVel.Common.LockHandling;
using System;

namespace BelneVel.MadaConfiguration.ViewModel
{
    /// <summary>
    /// ViewModel of one drive: the parameters of the drive and of its slave drives.
    /// </summary>
    public sealed class DriveViewModel : DomainObjectViewModel<IDrive>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DriveViewModel" /> class.
        /// </summary>
        /// <param name="drive">The drive.</param>
        /// <param name="serviceProvider">The service provider.</param>
        /// <param name="resolveResource">The resource resolver.</param>
        public DriveViewModel(IDrive drive, IServiceProvider serviceProvider, Func<string, string> resolveResource) : this(drive, serviceProvider, resolveResource, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DriveViewModel" /> class.
        /// </summary>
        /// <param name="drive">The drive.</param>
        /// <param name="serviceProvider">The service provider.</param>
        /// <param name="resolveResource">The resource resolver.</param>
        /// <param name="canParameterEditCondition">The parameter edit condition (may be null).</param>
        public DriveViewModel(IDrive drive, IServiceProvider serviceProvider, Func<string, string> resolveResource, LockCondition canParameterEditCondition) : base(drive, serviceProvider, resolveResource, canParameterEditCondition)
        {
            // The drive is numbered 1; its slaves follow with their own groups.
            AddDriveParameters(string.Empty, drive.DisplayName, drive, 1);
        }
    }
}
