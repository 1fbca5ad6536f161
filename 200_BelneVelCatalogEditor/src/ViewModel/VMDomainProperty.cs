/*
 * Typed layer over a domain property view model that gives its stored value as T.
 */
using Syritia.Atom;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using Syritia.UIFramework;
using BelneVel.Atoms;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServicesInterfaces;

namespace BelneVel.CatalogEditor.ViewModel
{
    public class VMDomainProperty<T> : VMDomainProperty
    {
        public VMDomainProperty(IDomainProperty domainObject, IObjectStore objectStore, IAtomsServices atomsServices)
            : base(domainObject, objectStore, atomsServices)
        { }

        /// <summary>
        /// Reading casts DomainParameter.Value to T, so a stored value of another type throws
        /// InvalidCastException. Writing hands the value to SetProperty under the name "Value".
        /// </summary>
        public T Value
        {
            get
            {
                return (T)DomainParameter.Value;
            }
            set
            {
                SetProperty("Value", value);
            }
        }
    }
}
