/*
 * Declares a robot controller as a persisted domain module. It holds identity and firmware fields,
 * owned lists (field bus nodes, components, files, resources, signal groups, options and
 * connections) and two-way associations to teams, networks, active devices and other controllers.
 * Composition lists hold objects this controller owns. Association lists and references link to
 * objects owned elsewhere, and each is mirrored by a property on the other type that names this
 * side. Safety master and slaves relate controllers to each other through a pair of properties on
 * this same interface.
 */
namespace BelneVel.Atoms.Device
{
    using Syritia.Atom;
    using Syritia.ObjectStore.DomainObjects;
    using BelneVel.Atoms.Kinematic;
    using System;
    using System.ComponentModel;
    using System.Drawing.Design;

    [TypeConverter(typeof(GenericExpandableTypeConverter))]
    public interface IDeviceController : INamedDomainModule, IDomainModule, IDomainObject, INamedDomainObject, INotifyPropertyChanged, IProductData
    {
        /// <summary>
        /// Shown read-only in property grids by ReadOnly(true), although the interface keeps a
        /// setter for code.
        /// </summary>
        [Persistent, ReadOnly(true)]
        string Identifier { get; set; }

        [Persistent]
        string BaseAddress { get; set; }

        [Composition, Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
        IDomainObjectList<IFieldBusNode> FieldBusNodes { get; }

        [Persistent]
        string FirmwareType { get; set; }
        [Persistent]
        string FirmwareVersion { get; set; }
        [Persistent]
        string Language { get; set; }
        [Persistent]
        bool IsOutOfDate { get; set; }
        [Persistent]
        string ControllerType { get; set; }

        /// <summary>Gets the product data (serial number, name, vendor ...) of the controller.</summary>
        IProductData ProductData { get; }
        [Persistent]
        string ControllerGeneration { get; set; }

        /// <summary>
        /// This is the other end of IActiveDevice.Controller. The attribute names that property,
        /// and IActiveDevice.Controller names this list back.
        /// </summary>
        [Association(AssociationRole.Ancestor, "Controller"), Editor(typeof(AssociationEditor), typeof(UITypeEditor))]
        IDomainObjectList<IActiveDevice> ActiveDevices { get; }

        [Composition, Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
        IDomainObjectList<IControllerComponent> ControllerComponents { get; }

        [Composition]
        IDomainObjectList<IExternalFile> ExternalFiles { get; }

        /// <summary>
        /// Marked Obsolete, so any use raises a compiler warning; signals are meant to be read
        /// through Resources instead.
        /// </summary>
        [Obsolete("Use the new, more generic IResourceListDescription & IResourceListElement interfaces to access the signals of a controller.")]
        [Composition, Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
        IDomainObjectList<IIOSignal> Signals { get; }

        [Composition, Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
        IDomainObjectList<IResourceListDescription> Resources { get; }

        [Composition, Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
        IDomainObjectList<ISignalsGroup> SignalGroups { get; }

        /// <summary>
        /// Mirrors IRoboTeam.Controllers. Team here and Network below both name a Controllers list,
        /// but on different types, IRoboTeam and IRobotsNetwork.
        /// </summary>
        [Association(AssociationRole.Descendent, "Controllers", 0, 1)]
        IRoboTeam Team { get; }

        [Association(AssociationRole.Descendent, "Controllers", 0, 1)]
        IRobotsNetwork Network { get; }

        /// <summary>
        /// Self-association: SafetyMaster and SafetySlaves are the two ends on this same interface,
        /// each naming the other, so one controller can reference another as its master.
        /// </summary>
        [Association(AssociationRole.Descendent, "SafetySlaves", 0, 1)]
        IDeviceController SafetyMaster { get; }

        [Association(AssociationRole.Ancestor, "SafetyMaster"), Editor(typeof(AssociationEditor), typeof(UITypeEditor))]
        IDomainObjectList<IDeviceController> SafetySlaves { get; set; }

        /// <summary>
        /// Options and SupportedFeatures share the element type IOptionDescription but are separate
        /// owned lists.
        /// </summary>
        [Composition, Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
        IDomainObjectList<IOptionDescription> Options { get; }

        [Composition, Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
        IDomainObjectList<IOptionDescription> SupportedFeatures { get; }

        [Composition(1, 1)]
        IControllerSafetyDescription SafetyDescription { get; }

        /// <summary>
        /// Owned connection objects. IInterfaceConnection is one IDomainObjectConnection kind, and
        /// it adds source and sink channel indices.
        /// </summary>
        [Composition]
        IDomainObjectList<IDomainObjectConnection> Connections { get; }
    }
}
