/*
 * Edits a base frame. DisplayName is read from IGeometricFrame and written by name through VMBase,
 * and Frame is a VMModelFrame built in the constructor over the same domain object, object store
 * and services with the name "Offset".
 */
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.Kinematic;
using BelneVel.AtomsServicesInterfaces;

namespace BelneVel.CatalogEditor.ViewModel
{
    public class VMBaseFrame : VMBase
    {
        public VMBaseFrame(IDomainObject domainObject, Syritia.ObjectStore.IObjectStore objectStore, IAtomsServices atomsServices)
            : base(domainObject, objectStore, atomsServices)
        {
            Frame = new VMModelFrame("Offset", domainObject, objectStore, atomsServices);
        }

        public string DisplayName
        {
            get
            {
                return ((IGeometricFrame)this.domainObject).DisplayName;
            }
            set
            {
                this.SetPropertyOfObject("DisplayName", value);
            }
        }

        public VMModelFrame Frame { get; set; }
    }
}
