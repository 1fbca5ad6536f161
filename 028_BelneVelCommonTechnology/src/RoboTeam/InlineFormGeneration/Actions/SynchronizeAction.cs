/*
 * Rewrites the statements of a movement so they are synchronized or unsynchronized according to a
 * sync setting. The blob factory wraps the statements in a blob, a synchronizer chosen for that
 * blob edits it, and the blob's resulting statements replace the contents of the passed
 * StatementList in place.
 */
using BelneVel.Common.Technology.AbstractionLayer.BlobCreation;
using BelneVel.Common.Technology.Krl;
using BelneVel.Common.Technology.MovementBasics;
using BelneVel.Common.Technology.RoboTeam.InlineFormGeneration.CodeGeneration;
using BelneVel.Common.Technology.RoboTeam.InlineFormGeneration.CodeGeneration.Interfaces;
using BelneVel.Common.Technology.RoboTeam.InlineFormGeneration.CodeGeneration.SyncCommand;
using BelneVel.Common.Technology.RoboTeam.TeamConfiguration;
using BelneVel.Common.Tracing;
using BelneVel.Krl;
using MovementBase = BelneVel.Common.Technology.MovementBasics.MovementBase;
using System.Collections.Generic;

namespace BelneVel.Common.Technology.RoboTeam.InlineFormGeneration.Actions
{
	public class SynchronizeAction : IIlfModifyAction
	{
		private readonly IBlobFactory blobFactory;

		private readonly StatementList statementList;

		private readonly SyncSetting syncSetting;

		private readonly MovementBase moveBase;

		private readonly MovementBase movementBase;

		private readonly ISynchronizerFactory synchronizerFactory;

		private readonly PrettyTraceSource trace = TraceSourceFactory.GetSource("RoboTeam");

		public SynchronizeAction(IBlobFactory blobFactory, ISynchronizerFactory synchronizerFactory, StatementList statementList, SyncSetting syncSetting, MovementBase moveBase)
		{
			this.blobFactory = blobFactory;
			this.synchronizerFactory = synchronizerFactory;
			this.syncSetting = syncSetting;
			this.moveBase = moveBase;
			this.statementList = statementList;
		}

		public void Execute()
		{
			// The blob gets a separate list, so clearing statementList below does not clear the
			// list handed to the factory.
			List<Statement> statements = new List<Statement>(statementList);
			BlobBase blob = blobFactory.GetBlob(statements);
			if (blob == null)
			{
				// When the factory returns no blob, only an error is traced and statementList
				// keeps its original statements.
				trace.WriteError("OnlyMovementBlobSupported");
			}
			else
			{
				SyncConfiguration syncConfig = new SyncConfiguration
				{
					Bitmask = syncSetting.SyncBitMask,
					SyncListString = syncSetting.SyncListString,
					SyncMark = syncSetting.SyncMark,
					DisplaySyncListString = syncSetting.DisplaySyncListString
				};
				IMovementSynchronizer synchronizer = synchronizerFactory.GetSynchronizer(blob);
				// IsSyncActive alone chooses the path; unsynchronizing does not use the bitmask,
				// list strings or mark in syncConfig.
				if (syncSetting.IsSyncActive)
				{
					synchronizer.SynchronizeMovement(blob, syncConfig, moveBase);
				}
				else
				{
					synchronizer.UnsynchronizeMovement(blob, moveBase);
				}
				// There is no return value: callers holding this StatementList see the rewritten
				// statements directly.
				statementList.Clear();
				statementList.AddRange(blob.Statements);
			}
		}
	}
}
