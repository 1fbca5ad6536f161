/*
 * Declares one node of a field bus tree. Each node owns its children through ChildNodes and
 * reaches its parent through ParentNode. It both references a shared IFieldBusDescription and can
 * own one of its own.
 */
namespace BelneVel.Atoms.Device
{
    using Syritia.ObjectStore.DomainObjects;
    using System.ComponentModel;
    using System.Drawing.Design;

    public interface IFieldBusNode : INamedDomainObject, IDomainObject, INotifyPropertyChanged
    {
        [Persistent]
        string MaterialNumber { get; set; }

        [Persistent]
        string Vendor { get; set; }

        /// <summary>
        /// Unlike the persisted fields, this property carries KeepImplementation and has no setter;
        /// ownership runs downward through ChildNodes.
        /// </summary>
        [KeepImplementation]
        IFieldBusNode ParentNode { get; }

        [Persistent]
        string SystemTag { get; set; }

        [Composition, Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
        IDomainObjectList<IFieldBusNode> ChildNodes { get; }

        /// <summary>
        /// FieldBusDescription is an association to a description held elsewhere, while
        /// CompositeFieldBusDescription below is a composition the node owns.
        /// </summary>
        [Association(1)]
        IFieldBusDescription FieldBusDescription { get; set; }

        [Composition(0, 1)]
        IFieldBusDescription CompositeFieldBusDescription { get; set; }
    }
}
