using Syritia.ObjectStore;

namespace BelneVel.CodeGeneration
{
	/// <summary>
	/// TransactionHelper
	/// </summary>
	/// <example>
	/// <code>
	/// using(TransactionHelper th = new TransactionHelper(domain, "LaUT_TransName") ){
	/// 		//do stuff...
	/// 		th.Commit();
	/// 	}
	/// </code>
	/// </example>
	public class TransactionHelper : System.IDisposable
	{
		#region Member Variables

		/// <summary>
		/// Stays false unless Commit finishes, so Dispose rolls back after an exception or a
		/// forgotten Commit.
		/// </summary>
		private bool committed;

		private readonly ITransactionDomain domain;

		#endregion

		#region Cstor

		/// <summary>
		/// Constructor for TransactionHelper
		/// </summary>
		/// <param name="domain" type="ITransactionDomain">
		///     <para>
		///         The transaction domain.
		///     </para>
		/// </param>
		/// <param name="name" type="string">
		///     <para>
		///         The name of the transaction (don't use commas!)
		///     </para>
		/// </param>
		/// <example>
		/// <code>
		/// using (TransactionHelper th = new TransactionHelper(domain, transactionName)) {
		///     //do stuff...
		///     th.Commit();
		/// }
		/// </code>
		/// </example>
		public TransactionHelper(ITransactionDomain domain, string name)
		{
			this.domain = domain;
			// The transaction is open once the constructor returns; pair it with using so it is
			// always ended.
			domain.StartTransaction(name);
		}

		#endregion

		#region Member Functions (public)

		/// <summary>
		/// Commits the TransactionHelper
		/// </summary>
		public void Commit()
		{
			// Flag is set only after the commit returns; a failing commit still leads to a
			// rollback in Dispose.
			domain.CommitTransaction();
			committed = true;
		}

		#endregion

		#region Implementation of System.IDisposable

		/// <summary>
		/// Disposes the TransactionHelper
		/// </summary>
		public virtual void Dispose()
		{
			if (!committed) domain.RollbackTransaction();
		}

		#endregion
	}
}
