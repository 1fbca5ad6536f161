/*
 * Declares a team of controllers owned by a robots network, with two flags and owned semaphores;
 * its controllers are linked by association, not owned.
 */
namespace BelneVel.Atoms.Device
{
    using Syritia.ObjectStore.DomainObjects;
    using BelneVel.Atoms.Actions;
    using System.ComponentModel;
    using System.Drawing.Design;

    public interface IRoboTeam : INamedDomainObject, IDomainObject, INotifyPropertyChanged
    {
        [Persistent]
        bool WorkspaceRestore { get; set; }

        [Persistent]
        bool IsSharedPendantDisabled { get; set; }

        /// <summary>
        /// This is the ancestor end. IDeviceController.Team names this list, and since Team is a
        /// single reference, a controller refers to at most one team.
        /// </summary>
        [Association(AssociationRole.Ancestor, "Team"), Editor(typeof(AssociationEditor), typeof(UITypeEditor))]
        IDomainObjectList<IDeviceController> Controllers { get; }

        [Composition, Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
        IDomainObjectList<ISemaphore> Semaphores { get; }

        /// <summary>
        /// Back-reference to the network whose RoboTeams composition holds this team.
        /// </summary>
        [Composition(CompositionRole.Composite)]
        IRobotsNetwork Network { get; }
    }
}
