/*
 * Merges a whole Profinet device DTM node against its counterpart. A device-configuration merge
 * service decides and describes the differences, and its equality answer is computed once and
 * cached. The merge task is chosen from the node's merge action.
 */
using System.Collections.Generic;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Model.Common;
using BelneVel.FieldbusMerge.Model.Common.MergeNodes;
using BelneVel.FieldbusMerge.Model.Common.MergeServices;
using BelneVel.FieldbusMerge.Model.Common.MergeTasks;
using BelneVel.FieldbusMerge.Model.Profinet.MergeTasks;
using BelneVel.Merge;

namespace BelneVel.FieldbusMerge.Model.Profinet.MergeNodes
{
   class ProfinetDtmMergeNode : BaseConfigurationFieldbusMergeNode
   {
      private readonly IConfigMergeService mergeService;
      private bool? areConfigurationsDifferent;
      internal ProfinetDtmMergeNode(BaseFieldbusMergeNode parent, IDtmTreeNodeProxy targetDtm, IDtmTreeNodeProxy sourceDtm)
         : base(parent, targetDtm, sourceDtm)
      {
         mergeService = new MergeDeviceConfigurationService(SignalMerger);
      }

      #region Overrides of BaseConfigurationFieldbusMergeNode
      public override bool AreConfigurationsDifferent => AreConfigurationsDifferentLocal;

      public override bool AreConfigurationsDifferentLocal
      {
         get
         {
            if (!areConfigurationsDifferent.HasValue)
            {
               // Unlike the Profinet configuration leaf nodes, this passes Source first and Target
               // second.
               areConfigurationsDifferent = !mergeService.HasSameInformation(Source, Target);
            }
            return areConfigurationsDifferent.Value;
         }
      }

      public override IEnumerable<BelneVel.Dtms.Common.Helpers.IDifferenceInformation> GetDifferenceInformation(System.Predicate<BelneVel.Dtms.Common.Helpers.DifferenceInformationType> filter)
      {
         return mergeService.GetDetailedDifferencesInformation(filter, Source, Target);
      }

      public override IEnumerable<IDtmMergeActionTask> GetMergeActionTask()
      {
         MergeAction mergeAction = GetMergeAction();
         // UseRight merges through the service and UseLeft adds the source device. None yields
         // nothing, and every other action becomes a ProfinetDeviceMergeTask.
         switch (mergeAction)
         {
            case MergeAction.UseRight:
               yield return new ProfinetMergeServiceTask(SignalMerger, GetMergeAction(), Target, Source, mergeService);
               break;
            case MergeAction.UseLeft:
               // With a virtual target parent two add tasks are yielded, Base before Selection;
               // otherwise only the Selection add is yielded.
               if (Target.Parent.IsVirtual)
               {
                  yield return new DeviceAddTask(SignalMerger, Target, Source, ChildrenTagCollectionSelection.Base);
               }
               yield return new DeviceAddTask(SignalMerger, Target, Source, ChildrenTagCollectionSelection.Selection);
               break;
            case MergeAction.None:
               break;
            default:
               yield return new ProfinetDeviceMergeTask(SignalMerger, mergeAction, Target, Source);
               break;
         }
      }

      #endregion Overrides of BaseConfigurationFieldbusMergeNode
   }
}
