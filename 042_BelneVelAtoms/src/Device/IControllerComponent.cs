/*
 * Declares a controller component with product data and a type string. It is owned by an
 * IDeviceController and owns a list of field bus descriptions.
 */
namespace BelneVel.Atoms.Device
{
    using Syritia.ObjectStore.DomainObjects;
    using System.ComponentModel;
    using System.Drawing.Design;

    public interface IControllerComponent : INamedDomainModule, IDomainModule, IDomainObject, INamedDomainObject, INotifyPropertyChanged, IProductData
    {
        [Persistent]
        string ComponentType { get; set; }
        /// <summary>
        /// Read-only back-reference to the controller whose ControllerComponents composition holds
        /// this component.
        /// </summary>
        [Composition(CompositionRole.Composite)]
        IDeviceController DeviceController { get; }
        /// <summary>
        /// Unlike most composition lists here, this one has a setter, so the whole list can be
        /// replaced.
        /// </summary>
        [Composition, Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
        IDomainObjectList<IFieldBusDescription> FieldBusDescriptions { get; set; }
    }
}
