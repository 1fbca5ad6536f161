/*
 * Base for sync actions: it runs an optional pre-sync step, then the destination work of a
 * subclass, then an optional post-sync step, in that order. If the pre-sync step or TargetExecute
 * throws, the pre-sync step is rolled back and the exception is rethrown, so the post-sync step
 * runs only after success. The parameters object is fixed at construction and handed to both the
 * pre-sync and post-sync steps.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.WorkOnline.Contracts;

using BelneVel.WorkOnline.Synchronization.PostSyncActions;
using BelneVel.WorkOnline.Synchronization.SyncActionParameters;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.WorkOnline.Synchronization.SyncActions
{
    public abstract class SyncAction : ISyncAction
    {
        /// <summary>
        /// Shared across all instances and created on first use by TraceLogger.
        /// </summary>
        private static BelneVel.CoreUtil.Logging.IOutputWindow logger;

        private readonly IPostSyncAction postSyncAction;

        protected abstract void TargetExecute(IConnectionTarget source, IConnectionTarget destination);

        protected SyncAction([NotNull] ISyncActionParameters parameters, IPostSyncAction postSyncAction)
        {
            if (parameters == null)
            {
                throw new ArgumentNullException("parameters");
            }

            this.postSyncAction = postSyncAction;
            // Defaults to true. Setting it to false lets the pre-sync and post-sync steps run
            // without TargetExecute touching the destination.
            this.ExecuteOnDestination = true;
            this.Parameters = parameters;
        }

        protected SyncAction([NotNull] ISyncActionParameters parameters)
            : this(parameters, null)
        {
        }

        /// <summary>
        /// Looks only at the direct parent. It returns true when the parent has at least one
        /// DeleteDirectorySyncAction, and false when there is no parent or its action list is null
        /// or empty.
        /// </summary>
        public static bool HasParentSyncItemWithDeletedSyncAction(SyncItem syncItem)
        {
            if (syncItem.Parent == null)
            {
                return false;
            }

            if (syncItem.Parent.SynchronizationActions == null || !syncItem.Parent.SynchronizationActions.Any())
            {
                return false;
            }

            if (syncItem.Parent.SynchronizationActions.Any(action => action is DeleteDirectorySyncAction))
            {
                return true;
            }

            return false;
        }

        public void Execute(IConnectionTarget source, IConnectionTarget destination)
        {
            try
            {
                if (this.PreSyncAction != null)
                {
                    this.PreSyncAction.Execute(Parameters, source, destination);
                }

                if (this.ExecuteOnDestination)
                {
                    this.TargetExecute(source, destination);
                }
            }
            catch (Exception)
            {
                // A failure during Rollback is logged and swallowed, so the original exception,
                // rethrown below with its stack trace, is the one that propagates.
                try
                {
                    if (this.PreSyncAction != null)
                    {
                        this.PreSyncAction.Rollback();
                    }
                }
                catch (Exception ex)
                {
                    DebugLogger.WriteError(ex);
                }

                throw;
            }

            // Outside the try, so an exception from the post-sync action propagates without a
            // rollback.
            this.OnExecuteCompleted(this.Parameters, source, destination);
        }

        public bool ExecuteOnDestination { get; set; }

        public IPostSyncAction PostSyncAction
        {
            get { return this.postSyncAction; }
        }

        public IPreSyncAction PreSyncAction { get; set; }

        protected internal ISyncActionParameters Parameters { get; private set; }

        protected IOutputWindow TraceLogger
        {
            get
            {
                return logger ?? (logger = OutputWindow.GetInstance("BelneVel.WorkOnline"));
            }
        }

        private void OnExecuteCompleted(ISyncActionParameters parameters, IConnectionTarget source, IConnectionTarget destination)
        {
            if (this.PostSyncAction != null)
            {
                this.PostSyncAction.Execute(parameters, source, destination);
            }
        }
    }
}
