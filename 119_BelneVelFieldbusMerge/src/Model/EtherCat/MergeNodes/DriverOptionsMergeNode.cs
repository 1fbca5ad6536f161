/*
 * Compares the driver option settings of a target and a source DTM node, then turns the result
 * into difference entries and at most one merge task. A DriverOptionsConfigMergeService, created
 * once per node, does the comparison. Its result is cached after the first read, except that a
 * virtual side always counts as different. GetMergeAction, from the base class, picks the branch
 * in both GetDifferenceInformation and GetMergeActionTask. Only a Change action produces a task, a
 * DriverOptionsMergeTask that carries this node's service.
 */
using System.Collections.Generic;
using BelneVel.Dtms.Common.Helpers;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Model.Common;
using BelneVel.FieldbusMerge.Model.EtherCat.MergeServices;
using BelneVel.FieldbusMerge.Model.EtherCat.MergeTasks;
using BelneVel.FieldbusMerge.Properties;
using BelneVel.FieldbusMerge.Utils;
using BelneVel.Merge;

namespace BelneVel.FieldbusMerge.Model.EtherCat.MergeNodes
{
    internal class DriverOptionsMergeNode : BaseConfigurationFieldbusMergeNode
    {
        private readonly IConfigMergeService mergeService;

        /// <summary>
        /// Cached comparison result. It stays null until AreConfigurationsDifferentLocal is first
        /// read with two real nodes, and later reads reuse it instead of asking the service again.
        /// </summary>
        private bool? areConfigurationsDifferent;

        public DriverOptionsMergeNode(IFieldbusMergeNode parent, IDtmTreeNodeProxy target, IDtmTreeNodeProxy source) : base(parent, target, source)
        {
            mergeService = new DriverOptionsConfigMergeService();
        }

        /// <summary>
        /// This node adds no children, so its overall difference is the local one.
        /// </summary>
        public override bool AreConfigurationsDifferent => AreConfigurationsDifferentLocal;

        public override bool AreConfigurationsDifferentLocal
        {
            get
            {
                // A virtual side means the settings exist on one side only, which counts as a
                // difference without any comparison. This check runs before the cache and its
                // answer is never stored.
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

        public override System.Drawing.Icon Icon => Resources.DriverOptions;

        public override string Name => Resources.EtherCat_DriverSettings;

        public override IEnumerable<IDifferenceInformation> GetDifferenceInformation(System.Predicate<DifferenceInformationType> filter)
        {
            switch (GetMergeAction())
            {
                case MergeAction.NoAction:
                    yield break;

                case MergeAction.Change:
                    // The service supplies the detailed differences, narrowed by the caller's
                    // filter. Add and Delete instead produce one entry named after whichever side
                    // holds the item.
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

            switch (mergeAction)
            {
                case MergeAction.Change:
                    yield return new DriverOptionsMergeTask(SignalMerger, mergeService, mergeAction, Target, Source);
                    break;
                // NoAction, Add and Delete yield no task from this node.
                case MergeAction.NoAction:
                case MergeAction.Add:
                case MergeAction.Delete:
                    break;
            }
        }
    }
}
