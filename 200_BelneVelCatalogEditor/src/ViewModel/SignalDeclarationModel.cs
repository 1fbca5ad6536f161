/*
 * Exposes the fields of a signal declaration for binding. Getters cast the domain object to
 * ISignalDeclaration and read directly, so a domain object of another type throws
 * InvalidCastException. Setters go through VMBase.SetPropertyOfObject, which finds the property by
 * its name string inside a "Change property" transaction.
 */
using System;
using System.ComponentModel;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.Atom;
using BelneVel.Atoms.Device;
using Syritia.ObjectStore.Model;
using Syritia.UIFramework;
using BelneVel.AtomsServicesInterfaces;

namespace BelneVel.CatalogEditor.ViewModel
{
    public class SignalDeclarationModel : VMBase
    {
        /// <summary>
        /// Adds no state of its own; the ObjectChanged notification is wired up by the VMBase
        /// constructor.
        /// </summary>
        public SignalDeclarationModel(IDomainObject domainObject, IObjectStore objectStore, IAtomsServices atomsServices)
            : base(domainObject, objectStore, atomsServices)
        {
        }

        /// <summary>
        /// Each setter passes a name that must match a public property on the domain object's
        /// runtime type, because the lookup is done by reflection.
        /// </summary>
        public string DisplayName
        {
            get
            {
                return ((ISignalDeclaration)this.domainObject).DisplayName;
            }
            set
            {
                SetPropertyOfObject("DisplayName", value);
            }
        }

        public string Address
        {
            get
            {
                return ((ISignalDeclaration)this.domainObject).Address;
            }
            set
            {
                SetPropertyOfObject("Address", value);
            }
        }

        public IecType IecType
        {
            get
            {
                return ((ISignalDeclaration)this.domainObject).IecType;
            }
            set
            {
                SetPropertyOfObject("IecType", value);
            }
        }

        public IOType IOType
        {
            get
            {
                return ((ISignalDeclaration)this.domainObject).IOType;
            }
            set
            {
                SetPropertyOfObject("IOType", value);
            }
        }

        public Boolean Predefined
        {
            get
            {
                return ((ISignalDeclaration)this.domainObject).Predefined;
            }
            set
            {
                SetPropertyOfObject("Predefined", value);
            }
        }
    }
}
