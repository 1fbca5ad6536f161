using System;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.AtomsServices.ExtensionMethods;

namespace BelneVel.AtomsServices
{
    /// <summary>
    /// Manages BeginUpdate and EndUpdate calls
    /// </summary>
    public class OsTrans : IDisposable
    {
        /// <summary>
        /// Set to null once the transaction is committed or rolled back. Null marks the instance as
        /// finished.
        /// </summary>
        private IObjectStore objectStore;
        private readonly string transactionString;
        private bool transactionStarted;

        public OsTrans(IDomainObject obj)
            : this(obj.GetService<IObjectStore>(), "Modify object: " + obj.Name)
        {
        }

        public OsTrans(IDomainObject domainObject, string transactionString)
            : this(domainObject.GetService<IObjectStore>(), transactionString)
        {
        }

        public OsTrans(IObjectStore objectStore, string transactionString)
        {
            // A null store throws before any transaction is started.
            this.objectStore = objectStore ?? throw new ArgumentException("Must not be null", "objectStore");
            this.transactionString = transactionString;
            BeginUpdate();
        }

        private void BeginUpdate()
        {
            // The flag returned here is handed back on commit and rollback, so the closing call
            // matches what this start did.
            transactionStarted = objectStore.CurrentTransactionDomain.StartTransactionIf(transactionString);
        }

        /// <summary>
        /// Use EndUpdate() from within the using statement only if a nested transaction must be updated.
        /// </summary>
        public void EndUpdate()
        {
            if (objectStore == null)
            {
                throw new InvalidOperationException("The class is diposed. EndUpdate must be called only once.");
            }

            objectStore.CurrentTransactionDomain.CommitTransaction(transactionStarted);
            // prevent clearing cache (all domain objects!!!) when exiting using-statement or destructing
            objectStore = null;
        }

        /// <summary>
        /// Dispose without a prior EndUpdate rolls back. After EndUpdate it does nothing.
        /// </summary>
        private void RollbackUpdate()// called when class is disposed
        {
            // prevent rolling back twice
            if (objectStore != null)
            {
                objectStore.CurrentTransactionDomain.RollbackTransaction(transactionStarted);
                objectStore = null;
            }
        }

        /// <summary>
        /// In a using block, call EndUpdate to keep the changes. Otherwise leaving the block rolls
        /// them back.
        /// </summary>
        public void Dispose()
        {
            RollbackUpdate();
        }
    }
}
