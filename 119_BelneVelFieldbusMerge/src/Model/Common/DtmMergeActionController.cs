/*
 * Runs a set of merge tasks in a fixed order by the DtmType of each task's target (Gateway, then
 * Subnetwork, then Blank, then Device) and then aligns the target project's version with the
 * source's. The constructor keeps a lazily filtered view of the tasks. GetPriorityActionGroups
 * wraps that view in one PriorityActionGroup per type, and each group filters it again whenever it
 * is enumerated. Errors from post actions and from the version step are logged instead of being
 * thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Security;
using BelneVel.CoreUtil.Logging;
using BelneVel.Dtms.Base.Resources;
using Syritia.Fdt.Container;
using BelneVel.FieldbusMerge.Interfaces;

namespace BelneVel.FieldbusMerge.Model.Common
{
    internal class DtmMergeActionController : IDtmMergeActionController<IDtmMergeActionTask>
    {
        /// <summary>
        /// Receives the error messages that DoMerge catches instead of rethrowing them.
        /// </summary>
        private readonly IMessageLogger logger;

        /// <summary>
        /// Initializes a new instance of the <see cref="DtmMergeActionController"/> class.
        /// </summary>
        public DtmMergeActionController(IEnumerable<IDtmMergeActionTask> mergeActionTasks)
        {
            if (mergeActionTasks == null)
            {
                throw new ArgumentNullException(nameof(mergeActionTasks));
            }

            // Where is deferred, so null entries are skipped each time the collection is
            // enumerated, and the caller's sequence is read again on every pass.
            DtmMergeActionTaskCollection = mergeActionTasks.Where(x => x != null);
            logger = new MessageLogger("General", null);
        }

        /// <inheritdoc />
        public IEnumerable<IDtmMergeActionTask> DtmMergeActionTaskCollection { get; }

        /// <inheritdoc />
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public void DoMerge(IMergeContainerPair containerPair)
        {
            // Groups come in priority order, so every gateway task runs before any subnetwork
            // task, and so on; a task whose target type is none of the four is never run.
            foreach (IGrouping<DtmType, IDtmMergeActionTask> groups in GetPriorityActionGroups())
            {
                foreach (IDtmMergeActionTask mergeActionTask in groups.AsEnumerable())
                {
                    // ExecuteMerge is called outside the try, so an exception it throws reaches
                    // the caller; only the returned post action, which may be null, is guarded.
                    var postAction = mergeActionTask.ExecuteMerge();

                    try
                    {
                        postAction?.Invoke();
                    }
                    catch (Exception exception)
                    {
                        var message = string.Format(Dtms.Base.Resources.Resources.Base_UnhandeledException, exception.GetType().Name, exception.Message);
                        logger.AddError(message);
                        // Returning here ends the whole merge: no later task runs and the project
                        // version step is skipped.
                        return;
                    }
                }
            }

            // Reached only after every group has run; a version string that System.Version cannot
            // parse throws inside this call and is logged.
            try
            {
                SetMinimumFdtProjectVersion(containerPair);
            }
            catch (Exception exception)
            {
                var message = string.Format(Dtms.Base.Resources.Resources.Base_UnhandeledException, exception.GetType().Name, exception.Message);
                logger.AddError(message);
            }
        }
        /// <summary>
        /// Clears version, date and notes together; with the version empty,
        /// SetMinimumFdtProjectVersion then returns before any parsing.
        /// </summary>
        private static void ResetFdtProjectVersion(IProject fdtProject)
        {
            fdtProject.Version = string.Empty;
            fdtProject.Date = string.Empty;
            fdtProject.Notes = null;
        }

        private static void SetMinimumFdtProjectVersion(IMergeContainerPair mergeContainerPair)
        {
            IProject fdtSourceProject = mergeContainerPair.SourceFdtContainer.Project;
            IProject fdtTargetProject = mergeContainerPair.TargetFdtContainer.Project;

            // An unversioned source makes the target unversioned too; the following check then
            // returns because the target version is now empty.
            if (string.IsNullOrEmpty(fdtSourceProject.Version))
            {
                ResetFdtProjectVersion(fdtTargetProject);
            }

            if (string.IsNullOrEmpty(fdtTargetProject.Version))
            {
                return;
            }

            // Example: target "2.1" and source "1.4" give 2.1 > 1.4, so the target takes "1.4"
            // with the source's date and notes; with target "1.4" and source "2.1" nothing
            // changes, so the target keeps the lower of the two.
            var targetVersion = new Version(fdtTargetProject.Version);
            var sourceVersion = new Version(fdtSourceProject.Version);

            if (targetVersion > sourceVersion)
            {
                fdtTargetProject.Version = fdtSourceProject.Version;
                fdtTargetProject.Date = fdtSourceProject.Date;
                fdtTargetProject.Notes = fdtSourceProject.Notes;
            }
        }

        private IEnumerable<IGrouping<DtmType, IDtmMergeActionTask>> GetPriorityActionGroups()
        {
            yield return new PriorityActionGroup(DtmType.Gateway, DtmMergeActionTaskCollection);
            yield return new PriorityActionGroup(DtmType.Subnetwork, DtmMergeActionTaskCollection);
            yield return new PriorityActionGroup(DtmType.Blank, DtmMergeActionTaskCollection);
            yield return new PriorityActionGroup(DtmType.Device, DtmMergeActionTaskCollection);
        }

        /// <summary>
        /// A grouping whose contents are computed on each enumeration: all tasks whose target's
        /// DtmType equals Key, in collection order.
        /// </summary>
        private class PriorityActionGroup : IGrouping<DtmType, IDtmMergeActionTask>
        {
            private readonly IEnumerable<IDtmMergeActionTask> allGroups;

            public PriorityActionGroup(DtmType type, IEnumerable<IDtmMergeActionTask> groups)
            {
                Key = type;
                allGroups = groups;
            }

            /// <inheritdoc/>
            public IEnumerator<IDtmMergeActionTask> GetEnumerator()
            {
                return allGroups.Where(x => x.Target.DtmType == Key).GetEnumerator();
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }

            public DtmType Key { get; }
        }
    }
}
