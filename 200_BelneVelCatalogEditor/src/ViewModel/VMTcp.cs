/*
 * Edits a TCP domain object: its name directly, and its offset frame through a VMModelFrame on the
 * same object and store.
 */
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.Kinematic;
using BelneVel.AtomsServicesInterfaces;

namespace BelneVel.CatalogEditor.ViewModel
{
    /// <summary>
    /// View model of a TCP: its display name and its offset frame.
    /// </summary>
    public class VMTcp : VMBase
    {
        public VMTcp(IDomainObject domainObject, IObjectStore objectStore, IAtomsServices atomsServices)
            : base(domainObject, objectStore, atomsServices)
        {
            // Built once here, so Tcp always names the Offset property of this object.
            Tcp = new VMModelFrame("Offset", domainObject, objectStore, atomsServices);
        }

        public string DisplayName
        {
            // Throws InvalidCastException when the object is not an IGeometricTcp.
            get { return ((IGeometricTcp)this.domainObject).DisplayName; }
            set { this.SetPropertyOfObject("DisplayName", value); }
        }

        public VMModelFrame Tcp { get; private set; }
    }
}
