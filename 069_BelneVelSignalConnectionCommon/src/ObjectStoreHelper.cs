using System;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServicesInterfaces;

namespace BelneVel.SignalConnection.Common
{
    /// <summary>
    /// Helper class to handle issues with the object store
    /// </summary>
    [System.CLSCompliant(false)]
    public static class ObjectStoreHelper
    {
        /// <summary>
        /// Gets a property from the given parent object.
        /// </summary>
        /// <typeparam name="T">Type of the property value.</typeparam>
        /// <param name="atomsServices">The atoms services.</param>
        /// <param name="parent">The parent object.</param>
        /// <param name="name">The property name.</param>
        /// <returns>The value of the property.</returns>
        public static T GetProperty<T>(this IAtomsServices atomsServices, IDomainObject parent, string name)
        {
            return atomsServices.GetPropertyValue<T>(parent, name);
        }

        /// <summary>
        /// Gets the value of the optional property.
        /// </summary>
        /// <typeparam name="T">Type of the property value.</typeparam>
        /// <param name="atomsServices">The atoms services.</param>
        /// <param name="parent">The parent.</param>
        /// <param name="name">The name.</param>
        /// <param name="defaultValue">The value to return if the property doesn't exist.</param>
        /// <returns>The value of the property.</returns>
        public static T GetOptionalProperty<T>(this IAtomsServices atomsServices, IDomainObject parent, string name, T defaultValue)
        {
            // A missing property returns the default without calling GetPropertyValue.
            if (!atomsServices.ContainsProperty(parent, name))
            {
                return defaultValue;
            }

            try
            {
                return atomsServices.GetPropertyValue<T>(parent, name);
            }
            catch (ArgumentException)
            {
                // An ArgumentException from reading, for example a stored value of a different
                // type, is also treated as a missing property.
                return defaultValue;
            }
        }

        /// <summary>
        /// Sets the property.
        /// </summary>
        /// <typeparam name="T">Type of the property.</typeparam>
        /// <param name="atomsServices">The atoms services.</param>
        /// <param name="objectStore">The object store.</param>
        /// <param name="parent">The parent.</param>
        /// <param name="name">The name.</param>
        /// <param name="value">The value.</param>
        public static void SetProperty<T>(this IAtomsServices atomsServices, IObjectStore objectStore, IDomainObject parent, string name, T value)
        {
            bool transactionStarted = false;

            try
            {
                // The returned flag is passed to commit and rollback, so the domain can tell
                // whether this call opened the transaction.
                transactionStarted = objectStore.CurrentTransactionDomain.StartTransactionIf("KrcIoAdapter.ChangeObjectStore");
                atomsServices.CreateProperty(parent, name, value);
                objectStore.CurrentTransactionDomain.CommitTransaction(transactionStarted);
            }
            catch (Exception)
            {
                objectStore.CurrentTransactionDomain.RollbackTransaction(transactionStarted);
                // Rethrows with the original stack after the rollback.
                throw;
            }
        }

        /// <summary>
        /// Deletes the property.
        /// </summary>
        /// <param name="atomsServices">The atoms services.</param>
        /// <param name="objectStore">The object store.</param>
        /// <param name="parent">The parent.</param>
        /// <param name="name">The name.</param>
        public static void DeleteProperty(this IAtomsServices atomsServices, IObjectStore objectStore, IDomainObject parent, string name)
        {
            if (!atomsServices.ContainsProperty(parent, name))
            {
                return;
            }

            bool transactionStarted = false;

            try
            {
                transactionStarted = objectStore.CurrentTransactionDomain.StartTransactionIf("KrcIoAdapter.DeleteProperty");
                parent.DeleteProperty(name);
                objectStore.CurrentTransactionDomain.CommitTransaction(transactionStarted);
            }
            catch (Exception)
            {
                objectStore.CurrentTransactionDomain.RollbackTransaction(transactionStarted);
                throw;
            }
        }
    }
}
