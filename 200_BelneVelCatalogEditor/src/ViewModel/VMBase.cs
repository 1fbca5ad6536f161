/*
 * Base for the catalog editor's element view models. It holds the domain object, object store and
 * services handed in, raises PropertyChanged, and reads or writes domain properties by name
 * through reflection. Writes are wrapped in an OsTrans so each change forms one object-store
 * transaction, while reads log any failure and return null.
 */
using System;
using System.ComponentModel;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using Syritia.ObjectStore;

namespace BelneVel.CatalogEditor.ViewModel
{
    public partial class VMBase : Common.ViewModel.ViewModelBase
    {
        protected readonly IDomainObject domainObject;
        protected readonly IObjectStore objectStore;
        protected readonly BelneVel.AtomsServicesInterfaces.IAtomsServices atomsServices;

        public VMBase(IDomainObject domainObject, IObjectStore objectStore, BelneVel.AtomsServicesInterfaces.IAtomsServices atomsServices)
            : base("CatalogEditorElementEditor")
        {
            this.domainObject = domainObject;
            this.objectStore = objectStore;
            this.atomsServices = atomsServices;

            // A null domain object is accepted here, and then no change notification is wired up.
            if ( domainObject != null)
            {
                domainObject.ObjectChanged += OnObject_ObjectChanged;
            }
        }

        /// <summary>
        /// Any change on the domain object is reported under the single name "all" rather than
        /// property by property.
        /// </summary>
        private void OnObject_ObjectChanged(object sender, ObjectChangedEventArgs e)
        {
            FirePropertyChanged("all");
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void FirePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        protected void SetPropertyOfObject(string propertyName, Object value)
        {
            using (AtomsServices.OsTrans trans = new AtomsServices.OsTrans(this.objectStore, "Change property"))
            {
                System.Reflection.PropertyInfo propinfo = this.domainObject.GetType().GetProperty(propertyName);
                // Writes only when the value differs; Object.Equals treats two nulls or equal
                // boxed values as unchanged. An unknown name leaves propinfo null and throws, so
                // EndUpdate is skipped and the using block only disposes the transaction.
                if (!Object.Equals(propinfo.GetValue(this.domainObject, null), value))
                {
                    propinfo.SetValue(this.domainObject, value, null);
                }
                trans.EndUpdate();
            }
        }

        /// <summary>
        /// Returns null both for a missing property and for a failure, after logging it, so callers
        /// cannot tell these apart from a real null.
        /// </summary>
        protected Object GetPropertyOfObject(string propertyName)
        {
            try
            {
                System.Reflection.PropertyInfo propinfo = this.domainObject.GetType().GetProperty(propertyName);
                return propinfo.GetValue(this.domainObject, null);
            }
            catch (Exception exp)
            {
                CoreUtil.Logging.DebugLogger.WriteError(exp);
                return null;
            }
        }

    }
}
