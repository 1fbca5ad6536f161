/*
 * Declares a network of robots within a cell. It owns its teams, links controllers by association
 * and names one controller as time master.
 */
namespace BelneVel.Atoms.Device
{
    using Syritia.Atom;
    using Syritia.ObjectStore.DomainObjects;
    using System.ComponentModel;
    using System.Drawing.Design;

    public interface IRobotsNetwork : INamedDomainModule, IDomainModule, IDomainObject, INamedDomainObject, INotifyPropertyChanged
    {
        [Composition, Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
        IDomainObjectList<IRoboTeam> RoboTeams { get; }

        /// <summary>
        /// This is the other end of IDeviceController.Network; unlike IRoboTeam.Controllers, this
        /// list has a setter.
        /// </summary>
        [Association(AssociationRole.Ancestor, "Network")]
        IDomainObjectList<IDeviceController> Controllers { get; set; }

        [Composition(CompositionRole.Composite)]
        ICell Cell { get; }

        /// <summary>
        /// A plain association with no named opposite end, so IDeviceController has no property
        /// pointing back to a network as its time master.
        /// </summary>
        [Association]
        IDeviceController TimeMaster { get; set; }
    }
}
