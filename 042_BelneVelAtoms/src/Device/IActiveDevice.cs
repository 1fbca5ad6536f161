/*
 * Declares an active physical device with product data. It owns its device interfaces and points
 * back to the controller whose ActiveDevices list holds it.
 */
namespace BelneVel.Atoms.Device
{
    using System.ComponentModel;
    using System.Drawing.Design;
    using Syritia.ObjectStore.DomainObjects;
    using BelneVel.Atoms.PhysicalObject;

    public interface IActiveDevice : IPhysicalObject, INamedDomainModule, IDomainModule, IDomainObject, INamedDomainObject, INotifyPropertyChanged, IProductData
    {
        [Composition, Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
        IDomainObjectList<IDeviceInterface> DeviceInterfaces { get; }
        /// <summary>
        /// This is getter only. It mirrors IDeviceController.ActiveDevices, which names this
        /// property as its other end.
        /// </summary>
        [Association(AssociationRole.Descendent, "ActiveDevices", 0, 1)]
        IDeviceController Controller { get; }
    }
}
