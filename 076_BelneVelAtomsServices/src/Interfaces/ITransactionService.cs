namespace BelneVel.AtomsServices.Interfaces
{
    /// <summary>
    /// Handles the transaction.
    /// </summary>
    public interface ITransactionService
    {
        #region properties
        
        /// <summary>
        /// Determines if a transaction is active.
        /// </summary>
        bool IsTransactionActive { get; }

        #endregion

        #region methods

        /// <summary>
        /// Invokes the transaction for a given transaction string to a new instance of an implementation
        /// of the <see cref="ILandaliaTransaction"/> interface.
        /// 
        /// The AutoStart-Parameter is used to determine, if transaction should immediately start after generation. If the transaction
        /// is not started immediately it has to be started manually before it is safe to use (e.g. to commit it) via
        /// the <see cref="ILandaliaTransaction.Begin"/> method.
        /// </summary>
        /// <param name="transactionString">The transaction that should be invoked..</param>
        /// <param name="autoStart">If true the invoked transaction is started immediately
        /// after its creation.</param>
        /// <returns>A transaction handle that can then be used to end or roll back the transaction.</returns>
        ILandaliaTransaction GetTransaction(string transactionString = null, bool autoStart = true);

        #endregion
    }
}
