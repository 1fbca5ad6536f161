/*
 * Wraps one object-store transaction for single use: Begin asks the current transaction domain to
 * start a transaction under the given name and remembers whether one was started, and Commit or
 * Rollback pass that flag back to the domain. Once Commit or Rollback has run, the object is
 * spent: Begin and Commit throw, and Dispose rolls back only if nothing has ended the transaction
 * yet.
 */
namespace BelneVel.AtomsServices
{
    using System;

    using Syritia.ObjectStore;

    using BelneVel.AtomsServices.Interfaces;

    public class LandaliaTransaction : ILandaliaTransaction
    {
        #region Constants and Fields
        private readonly IObjectStore objectStore;

        private readonly string transactionString;

        /// <summary>
        /// Set by Commit or Rollback; once true, Begin and Commit throw and Rollback does nothing.
        /// </summary>
        private bool transactionEnded;

        private bool transactionStarted;
        #endregion

        #region Constructors and Destructors
        public LandaliaTransaction(IObjectStore objectStore, string transactionString)
        {
            if (objectStore == null)
            {
                throw new InvalidOperationException("The ObjectStore must be provided");
            }

            this.objectStore = objectStore;
            this.transactionString = transactionString;
        }
        #endregion

        #region Public Methods and Operators
        public void Dispose()
        {
            // Disposing without a Commit rolls back; after Commit this does nothing because
            // transactionEnded is already set.
            this.Rollback();
        }

        public void Begin()
        {
            this.CheckTransactionUsage();
            this.transactionStarted = this.objectStore.CurrentTransactionDomain.StartTransactionIf(this.transactionString);
        }

        public void Commit()
        {
            this.CheckTransactionUsage();
            this.objectStore.CurrentTransactionDomain.CommitTransaction(this.transactionStarted);
            this.transactionEnded = true;
        }

        public void Rollback()
        {
            if (!this.transactionEnded)
            {
                this.objectStore.CurrentTransactionDomain.RollbackTransaction(this.transactionStarted);
                this.transactionEnded = true;
            }
        }
        #endregion

        #region Methods

        private void CheckTransactionUsage()
        {
            if (this.transactionEnded)
            {
                throw new InvalidOperationException("A Transaction can only be used once");
            }
        }
        #endregion
    }
}
