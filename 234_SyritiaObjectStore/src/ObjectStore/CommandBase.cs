using System;

namespace Syritia.ObjectStore
{
	/// <summary>
	/// Runs <see cref="DoExecute"/> as one transaction of the store's current transaction domain:
	/// committed when it returns, rolled back when it throws.
	/// </summary>
	public abstract class CommandBase : ICommand
	{
		protected CommandBase(IObjectStore objectStore)
		{
			this.ObjectStore = objectStore;
		}

		public IObjectStore ObjectStore { get; }

		public abstract string CommandName { get; }

		public virtual string CommandDescription => this.CommandName;

		public virtual void Execute()
		{
			var domain = this.ObjectStore?.CurrentTransactionDomain;
			if (domain == null)
			{
				this.DoExecute();
				return;
			}

			var transaction = domain.StartTransaction(this.CommandName);
			try
			{
				this.DoExecute();
			}
			catch
			{
				domain.RollbackTransaction();
				throw;
			}

			domain.CommitTransaction();
			this.Committed(transaction);
		}

		public virtual void Committed(ITransaction transaction)
		{
		}

		protected abstract void DoExecute();
	}
}
