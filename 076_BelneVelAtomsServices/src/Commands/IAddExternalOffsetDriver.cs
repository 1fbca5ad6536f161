using Syritia.ObjectStore;

using JetBrains.Annotations;

using BelneVel.Atoms.KinematicMachine;

namespace BelneVel.AtomsServices.Commands
{
    /// <summary>
    /// Command for adding an external offset driver with given parameters to a <see cref="IKinematicMachine"/>.
    /// </summary>
    public interface IAddExternalOffsetDriver : ICommand
    {
        /// <summary>
        /// Gets or sets the current debug level of the external driver
        /// </summary>
        int Debug { get; set; }
        
        /// <summary>
        /// Gets or sets the display name of the external offset driver
        /// </summary>
        string DisplayName { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the external driver is static (constant)
        /// </summary>
        bool IsStatic { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="IKinematicMachine"/> the external offset driver was connected to
        /// </summary>
        IKinematicMachine KinematicMachine {get; set; }

        /// <summary>
        /// Gets or sets the point of interest of the <see cref="IKinematicMachine">Kinematic Machine</see>
        /// </summary>
        PointValues PointOfInterest { get; set; }
        
        /// <summary>
        /// Gets or sets the value of the <see cref="Sidestep"/> point
        /// </summary>
        Sidestep Sidestep { get; set; }

        /// <summary>
        /// Gets or sets the distance from the software end barrier where to be able to exeute the sidestep
        /// </summary>
        double SidestepDistance { get; set; }

        /// <summary>
        /// Gets or sets the software end barrier the external driver can be moved before axes collide
        /// </summary>
        double SoftwareEndBarrier { get; set; }

        /// <summary>
        /// Executes the command, returns the created external offset driver
        /// </summary>
        /// <param name="kinematicMachine">Kinematic machine the external offset driver is connected to</param>
        /// <param name="displayName">Display name of the external offset driver</param>
        /// <param name="sidestep">Sidestep point for the external offset drive</param>
        /// <param name="sidestepDistance">Distance to software end barrier</param>
        /// <param name="pointOfInterest">Point of interest on kinematic machine to know every offset is measured from a particular known point</param>
        /// <param name="softwareEndBarrier">Software end barrier the external driver can be moved before axes collide</param>
        /// <param name="debug">debug value of the external offset driver</param>
        /// <param name="isStatic">flag if offsetValue of the driver is static</param>
        /// <returns>Created external offset driver</returns>
        [CanBeNull]
        IExternalOffsetDriver Execute([NotNull] IKinematicMachine kinematicMachine, [NotNull] string displayName, Sidestep sidestep, double sidestepDistance, PointValues pointOfInterest, double softwareEndBarrier, int debug, bool isStatic);
    }
}
