/*
 * Bundles what one synchronization run needs: the preparation, modification tree, source and
 * destination targets, action factory, manager and optional KRL file system. Execute passes the
 * job to the sync manager. The operating context is created from the destination only on first
 * access, and Dispose releases it together with the action factory.
 */
using System;
using System.Collections.Generic;

using JetBrains.Annotations;

using BelneVel.Krl2.Io;
using BelneVel.WorkOnline.Contracts;

namespace BelneVel.WorkOnline.Synchronization
{
	/// <summary>
	/// This class contains all information required to synchronize a connection target with another.
	/// Create a new instance of this class for each synchronization operation.
	/// </summary>
	/// <remarks>
	/// After all information was assigned to a newly created instance, invoke the <see cref="Execute" /> method.
	/// </remarks>
	public class SyncJob : IDisposable
	{
		private readonly IJobPreparation preparation;
		private readonly IModificationTree modificationTree;
		private readonly IConnectionTarget source;
		private readonly IConnectionTarget destination;
		private readonly ISyncActionFactory syncActionFactory;
		private readonly ISyncManager syncManager;
		private readonly ISynchronizableKrlFileSystem syncKrlFileSystem;
		private bool disposed;
		/// <summary>
		/// This field stays null until OperatingContext is first read, so Dispose frees it only if
		/// it was ever created.
		/// </summary>
		private IOperatingContext operatingContext;

		/// <summary>
		/// Only the four [NotNull] arguments are checked. syncKrlFileSystem may be null, and
		/// Execute and Dispose use syncManager and syncActionFactory as given.
		/// </summary>
		public SyncJob(
			[NotNull] IJobPreparation preparation,
			[NotNull] IModificationTree modificationTree,
			[NotNull] IConnectionTarget source,
			[NotNull] IConnectionTarget destination,
			ISyncActionFactory syncActionFactory,
			ISyncManager syncManager,
			[CanBeNull] ISynchronizableKrlFileSystem syncKrlFileSystem)
		{
			if (preparation == null) { throw new ArgumentNullException(nameof(preparation)); }

			if (modificationTree == null) { throw new ArgumentNullException(nameof(modificationTree)); }

			if (source == null) { throw new ArgumentNullException(nameof(source)); }

			if (destination == null) { throw new ArgumentNullException(nameof(destination)); }

			this.preparation = preparation;
			this.modificationTree = modificationTree;
			this.source = source;
			this.destination = destination;
			this.syncActionFactory = syncActionFactory;
			this.syncManager = syncManager;
			this.syncKrlFileSystem = syncKrlFileSystem;
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		public IConnectionTarget Destination => destination;

		public IModificationTree ModificationTree => modificationTree;

		public IOperatingContext OperatingContext => operatingContext ?? (operatingContext = destination.CreateOperatingContext());

		public IJobPreparation Preparation => preparation;

		public IConnectionTarget Source => source;

		public ISyncActionFactory SyncActionFactory => syncActionFactory;

		/// <summary>
		/// The items are read through Preparation on every access and are not stored in the job.
		/// </summary>
		public IList<SyncItem> SyncItems => Preparation.SyncItems;

		[CanBeNull]
		public ISynchronizableKrlFileSystem SyncKrlFileSystem => syncKrlFileSystem;

		// Hands this job over to the sync manager
		public void Execute() => syncManager.Synchronize(this);

		/// <summary>
		/// The disposed flag turns a second call into a no-op. With disposing false, nothing is
		/// released, because the job holds only managed objects.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!disposed)
			{
				if (disposing)
				{
					operatingContext?.Dispose();
					SyncActionFactory.Dispose();
				}
			}

			disposed = true;
		}
	}
}
