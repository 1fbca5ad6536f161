using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.CoreUtil.Logging;
using BelneVel.MadaConfig.ViewModel;
using System;
using System.Linq;

namespace BelneVel.MadaConfig.ViewModel
{
    /// <summary>
    /// Base class for all MadaEditor ViewModels
    /// </summary>
    public abstract class VMBase : BelneVel.Common.ViewModel.PropertyChangedNotifier, IDisposable
    {
        /// <summary>
        /// The domain object this view model edits; properties are read and written by name against
        /// its runtime type.
        /// </summary>
        protected IDomainObject domainObject;

        /// <summary>
        /// Reference to all IActive-Devices stored in Session state (NC Active)
        /// </summary>
        protected IObjectStore objectStore;

        private MessageLogger logger = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="VMBase" /> class.
        /// </summary>
        /// <param name="domainObject">The domainObject.</param>
        /// <param name="objectStore">The objectStore.</param>
        public VMBase(IDomainObject domainObject, IObjectStore objectStore)
        {
            this.domainObject = domainObject;
            this.objectStore = objectStore;
        }

        /// <summary>
        /// The finalizer passes false so derived classes can tell finalizer cleanup from explicit
        /// disposal.
        /// </summary>
        ~VMBase()
        {
            Dispose(false);
        }

        /// <summary>
        /// Gets the logger.
        /// </summary>
        /// <value>
        /// The logger.
        /// </value>
        private MessageLogger Logger
        {
            // Created on first access with a fixed category and resource name.
            get { return logger ?? (logger = new MessageLogger("CodeGeneration", "BelneVel.MadaConfig.Properties.Resources")); }
        }

        /// <summary>
        /// Called when [dispose].
        /// </summary>
        /// <param name="disposing">if set to <c>true</c> [disposing].</param>
        protected virtual void Dispose(bool disposing)
        {
        }

        /// <summary>
        /// extract parameter with name <paramref name="parameterName"/> from a given parameter list. Do NOT create a new parameter.
        /// </summary>
        /// <param name="madaParameterList">The mada parameter list.</param>
        /// <param name="parameterName">Name of the parameter.</param>
        /// <returns>the mada parameter with the <paramref name="parameterName"/></returns>
        protected IMadaParameter GetMadaParameter(IDomainObjectList<IMadaParameter> madaParameterList, string parameterName)
        {
            // Gives the first match for a name compared ordinally and case-sensitively, and null
            // when no parameter has that name.
            return madaParameterList.FirstOrDefault(p => p.ParameterName == parameterName);
        }

        /// <summary>
        /// Gets the property of object.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns>the value of the property</returns>
        protected object GetPropertyOfObject(string propertyName)
        {
            // An unknown property name makes GetProperty return null, and the call then throws
            // NullReferenceException.
            return this.domainObject.GetType().GetProperty(propertyName).GetValue(this.domainObject, null);
        }

        /// <summary>
        /// Sets the property of object.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="value">The value.</param>
        protected void SetPropertyOfObject(string propertyName, object value)
        {
            // The returned flag records whether this call opened the transaction; it is passed on
            // to both commit and rollback.
            bool newTransaction = objectStore.CurrentTransactionDomain.StartTransactionIf("Change property");
            try
            {
                var property = this.domainObject.GetType().GetProperty(propertyName);
                if (property.GetValue(this.domainObject, null) == value)
                {
                    objectStore.CurrentTransactionDomain.CommitTransaction(newTransaction);
                    return;
                }

                property.SetValue(this.domainObject, value, null);

                // Make the changes active
                objectStore.CurrentTransactionDomain.CommitTransaction(newTransaction);
            }
            catch (Exception e)
            {
                // Any failure, including an unknown property name, is logged and rolled back
                // rather than rethrown, so callers never see an exception.
                DebugLogger.WriteError(e);
                objectStore.CurrentTransactionDomain.RollbackTransaction(newTransaction);
            }
        }

        /// <summary>
        /// dispose owned resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);

            // The finalizer is suppressed once the object has been disposed explicitly.
            GC.SuppressFinalize(this);
        }
    }
}
