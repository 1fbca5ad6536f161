/*
 * Compares one EtherCAT terminal on the target and source sides and produces its difference
 * entries and merge task. The comparison is done by an EtherCatFdtConfigMergeService and cached
 * after the first read, and a virtual side always counts as different. Unlike the other leaf nodes
 * here, GetMergeActionTask yields a task for every action. An Add under a virtual target parent
 * becomes a VirtualNodeAddTask; every other case becomes an EtherCatTerminalMergeTask.
 */
using System.Collections.Generic;
using BelneVel.Dtms.Common.Helpers;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Model.Common;
using BelneVel.FieldbusMerge.Model.Common.MergeTasks;
using BelneVel.FieldbusMerge.Model.EtherCat.MergeServices;
using BelneVel.FieldbusMerge.Model.EtherCat.MergeTasks;
using BelneVel.FieldbusMerge.Utils;
using BelneVel.Merge;

namespace BelneVel.FieldbusMerge.Model.EtherCat.MergeNodes
{
    internal class EtherCatTerminalMergeNode : BaseConfigurationFieldbusMergeNode
    {
        private readonly IConfigMergeService mergeService;

        /// <summary>
        /// Cached comparison result. It stays null until the first read with two real nodes.
        /// </summary>
        private bool? areConfigurationsDifferent;

        internal EtherCatTerminalMergeNode(IFieldbusMergeNode parent, IDtmTreeNodeProxy target, IDtmTreeNodeProxy source) : base(parent, target, source)
        {
            mergeService = new EtherCatFdtConfigMergeService(SignalMerger);
        }

        /// <summary>
        /// Terminals have no children, so the overall difference is the local comparison.
        /// </summary>
        public override bool AreConfigurationsDifferent => AreConfigurationsDifferentLocal;

        public override bool AreConfigurationsDifferentLocal
        {
            get
            {
                // A terminal present on one side only is always a difference; this result is not
                // cached.
                if (Target.IsVirtual || Source.IsVirtual)
                {
                    return true;
                }

                if (!areConfigurationsDifferent.HasValue)
                {
                    areConfigurationsDifferent = !mergeService.HasSameInformation(Source, Target);
                }

                return areConfigurationsDifferent.Value;
            }
        }

        public override IEnumerable<IDifferenceInformation> GetDifferenceInformation(System.Predicate<DifferenceInformationType> filter)
        {
            switch (GetMergeAction())
            {
                case MergeAction.NoAction:
                    yield break;

                case MergeAction.Change:
                    // Change lists the service's filtered differences. Add names the source
                    // terminal and Delete names the target terminal.
                    foreach (var difference in mergeService.GetDetailedDifferencesInformation(filter, Source, Target))
                    {
                        yield return difference;
                    }

                    break;

                case MergeAction.Add:
                    yield return new DifferenceInformation(Source.DisplayName, DifferenceInformationType.Added);
                    break;

                case MergeAction.Delete:
                    yield return new DifferenceInformation(Target.DisplayName, DifferenceInformationType.OnlyInOld);
                    break;
            }
        }

        public override IEnumerable<IDtmMergeActionTask> GetMergeActionTask()
        {
            var mergeAction = GetMergeAction();
            if (mergeAction == MergeAction.Add)
            {
                // When the target parent is itself virtual, the add becomes a VirtualNodeAddTask
                // on the target proxy. The as cast gives null if Target is not a
                // VirtualDtmTreeNodeProxy.
                if (Target.Parent.IsVirtual)
                {
                    yield return new VirtualNodeAddTask(SignalMerger, Target as VirtualDtmTreeNodeProxy);
                }
                else
                {
                    yield return new EtherCatTerminalMergeTask(SignalMerger, mergeService, mergeAction, Target, Source);
                }
            }
            else
            {
                // Change, Delete and NoAction all produce a terminal task, leaving NoAction
                // handling to the task.
                yield return new EtherCatTerminalMergeTask(SignalMerger, mergeService, mergeAction, Target, Source);
            }
        }
    }
}
