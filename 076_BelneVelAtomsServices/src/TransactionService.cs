/*
 * Creates LandaliaTransaction objects over one object store and can start each one at once. Each
 * is named by the caller's string or, when none is given, by the calling method found on the
 * stack.
 */
namespace BelneVel.AtomsServices
{
    using System;
    using System.Diagnostics;
    using System.Reflection;

    using Syritia.ObjectStore;

    using BelneVel.AtomsServices.Interfaces;

    public class TransactionService : ITransactionService
    {
        #region Constants and Fields
        private readonly IObjectStore objectStore;
        #endregion

        #region Constructors and Destructors
        public TransactionService(IObjectStore objectStore)
        {
            this.objectStore = objectStore;
        }
        #endregion

        #region Public Properties
        public bool IsTransactionActive
        {
            get
            {
                return this.objectStore.CurrentTransactionDomain.IsTransactionActive;
            }
        }
        #endregion

        #region Public Methods and Operators
        public ILandaliaTransaction GetTransaction(string transactionString = null, bool autostart = true)
        {
            string transactionStringFromStack = transactionString ?? GetTransactionStringFromStack();
            var transaction = new LandaliaTransaction(this.objectStore, transactionStringFromStack);
            // With autostart the transaction is already begun, so the caller has to Commit it, or
            // dispose it to roll back.
            if (autostart)
            {
                transaction.Begin();
            }

            return transaction;
        }
        #endregion

        #region Methods

        private static string GetTransactionStringFromStack()
        {
            StackFrame[] stackTrace = new StackTrace().GetFrames();
            if (stackTrace != null)
            {
                // Frame 0 is this method and frame 1 is GetTransaction, so frame 2 is its caller,
                // giving a name such as "Namespace.Type.Method".
                MethodBase methodBase = stackTrace[2].GetMethod();
                Type type = methodBase.ReflectedType;
                return string.Format("{0}.{1}", type.FullName, methodBase.Name);
            }

            return string.Format("OsTrans: {0}", Guid.NewGuid());
        }
        #endregion
    }
}
