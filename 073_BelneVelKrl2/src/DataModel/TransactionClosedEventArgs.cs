using System;
using BelneVel.Krl2.Annotations;

namespace BelneVel.Krl2.DataModel
{
	/// <summary>
	/// Contains information about a transaction that just completed.
	/// </summary>
	public class TransactionClosedEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="TransactionClosedEventArgs"/> class.
		/// </summary>
		/// <param name="transaction">The <see cref="ITransaction"/> that has been committed.</param>
		/// <param name="commitChanges">A value indicating whether the changes have been committed or reverted.</param>
		public TransactionClosedEventArgs([NotNull] ITransaction transaction, bool commitChanges)
		{
			if (transaction == null)
			{
				throw new ArgumentNullException("transaction");
			}
			Transaction = transaction;
			CommitChanges = commitChanges;
		}

		/// <summary>
		/// Gets a value indicating whether the changes were committed or reverted.
		/// </summary>
		/// <value><c>True</c> when changes should be committed; otherwise <c>false</c>.</value>
		public bool CommitChanges { get; }

		/// <summary>
		/// Gets the commited or reverted <see cref="ITransaction"/>.
		/// </summary>
		public ITransaction Transaction { get; }
	}
}
