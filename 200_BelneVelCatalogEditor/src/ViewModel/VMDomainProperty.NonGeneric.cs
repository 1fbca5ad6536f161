using System;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using BelneVel.AtomsServicesInterfaces;

namespace BelneVel.CatalogEditor.ViewModel
{
    /// <summary>
    /// View model of one parameter (a domain property): its name, its type as one of the names of
    /// <see cref="VMDataTypes"/> and its value; every write goes through a store transaction.
    /// </summary>
    public class VMDomainProperty : VMBase
    {
        public VMDomainProperty(IDomainProperty domainObject, IObjectStore objectStore, IAtomsServices atomsServices)
            : base(domainObject, objectStore, atomsServices)
        {
        }

        public IDomainProperty DomainParameter
        {
            get { return (IDomainProperty)this.domainObject; }
        }

        public string Name
        {
            get { return DomainParameter.Name; }
            set { SetProperty("Name", value); }
        }

        /// <summary>
        /// A new type resets the value to that type's default.
        /// </summary>
        public string Type
        {
            get { return VMDataTypes.GetName(DomainParameter.ValueType); }
            set
            {
                var type = VMDataTypes.GetType(value);
                if (type == DomainParameter.ValueType)
                {
                    return;
                }
                using (var trans = new AtomsServices.OsTrans(this.objectStore, "Change property"))
                {
                    DomainParameter.ValueType = type;
                    DomainParameter.Value = type == typeof(string) ? string.Empty : Activator.CreateInstance(type);
                    trans.EndUpdate();
                }
            }
        }

        /// <summary>
        /// The value as text in the current culture.
        /// </summary>
        public string Value
        {
            get { return Convert.ToString(ValueObject); }
        }

        public object ValueObject
        {
            get { return DomainParameter.Value; }
            set { SetProperty("Value", value); }
        }

        protected void SetProperty<T>(string propertyName, T value)
        {
            SetPropertyOfObject(propertyName, value);
        }
    }
}
