/*
 * Base view model parallel to VMBase, but derived directly from ViewModelBase with the name
 * "MadaConfig". It keeps the domain object, object store and services given to it, and exposes the
 * domain object's Description when it is an INamedDomainObject. Its reflection-based property
 * access writes inside an OsTrans and reads with logging and a null result on failure.
 * GetMadaParameter picks a named entry out of a parameter list.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.UIFramework;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.Kinematic;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.Common.ViewModel;
using BelneVel.AtomsServices;
using System.Reflection;
using BelneVel.Atoms;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.CatalogEditor.ViewModel
{
    public class VMMadaBase : ViewModelBase
    {
        protected IDomainObject domainObject;
        protected IUIFramework2 uiFramework;
        protected IObjectStore objectStore;
        protected IAtomsServices atomsServices;
        protected MessageLogger logger;

        #region Constructor

        public VMMadaBase(IDomainObject domainObject, IObjectStore objectStore, IAtomsServices atomsServices)
            : base("MadaConfig") 
        {
            this.domainObject = domainObject;
            this.objectStore = objectStore;
            this.atomsServices = atomsServices;
        }

        ~VMMadaBase()
        {
            Dispose(false);
        }
        #endregion

        #region Properties

        /// <summary>
        /// Null when the domain object does not implement INamedDomainObject, and Description then
        /// throws NullReferenceException.
        /// </summary>
        protected INamedDomainObject NamedDomainObject
        {
            get { return this.domainObject as INamedDomainObject; }
        }

        protected IObjectStore ObjectStore
        {
            get { return objectStore; }
        }

        public string Description
        {
            get { return NamedDomainObject.Description; }
            // Writes directly rather than through SetPropertyOfObject, so no OsTrans wraps this
            // change. The notification fires only when the text actually changes.
            set
            {
                if (NamedDomainObject.Description != value)
                {
                    NamedDomainObject.Description = value;
                    FirePropertyChanged("Description");
                }
            }
        }

        /// <summary>
        /// Created on first access and reused after that.
        /// </summary>
        private MessageLogger Logger
        {
            get
            {
                if (this.logger == null)
                {
                    this.logger = new MessageLogger("CodeGeneration", "BelneVel.MadaConfig.Properties.Resources");
                }

                return this.logger;
            }
        }
        #endregion

        #region methods

        /// <summary>
        /// Same pattern as in VMBase: equal values are not written again, and an unknown property
        /// name throws before EndUpdate is reached.
        /// </summary>
        protected void SetPropertyOfObject(string propertyName, Object value)
        {
            using (OsTrans osTrans = new OsTrans(this.objectStore, "Change property"))
            {
                PropertyInfo propinfo = this.domainObject.GetType().GetProperty(propertyName);
                if (!Object.Equals(propinfo.GetValue(this.domainObject, null), value))
                {
                    propinfo.SetValue(this.domainObject, value, null);
                }

                osTrans.EndUpdate();
            }
        }

        /// <summary>
        /// Logs any failure and returns null, so callers cannot distinguish a missing property from
        /// a null value.
        /// </summary>
        protected Object GetPropertyOfObject(string propertyName)
        {
            try
            {
                PropertyInfo propinfo = this.domainObject.GetType().GetProperty(propertyName);
                return propinfo.GetValue(this.domainObject, null);
            }
            catch (Exception exp)
            {
                DebugLogger.WriteError(exp);
                return null;
            }
        }

        /// <summary>
        /// Returns the first parameter whose ParameterName matches exactly (ordinal and
        /// case-sensitive), or null if none matches; later duplicates are ignored.
        /// </summary>
        protected IMadaParameter GetMadaParameter(IDomainObjectList<IMadaParameter> madaParameterList, string parameterName)
        {
            return madaParameterList.FirstOrDefault( p  => p.ParameterName == parameterName);
        }

        #endregion
    }
}
