/*
 * A leaf of the Profinet merge tree that compares and merges the variables selected by the
 * device-name interface type between a target and a source DTM node. The node asks its
 * variable-merge service once whether the sides match and caches the answer. It forwards
 * difference queries to that service and yields one task that carries it.
 */
using BelneVel.Dtms.Common.Helpers;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Model.Common.MergeNodes;
using System;
using System.Collections.Generic;
using BelneVel.FieldbusMerge.Model.Profinet.MergeServices;
using BelneVel.FieldbusMerge.Model.Profinet.MergeTasks;
using BelneVel.FieldbusMerge.Properties;

namespace BelneVel.FieldbusMerge.Model.Profinet.MergeNodes
{
   class ProfinetConfigurationDeviceNameMergeNode : BaseConfigurationFieldbusMergeNode
   {
      /// <summary>
      /// Null until AreConfigurationsDifferentLocal is first read; the first answer is kept for the
      /// node's lifetime.
      /// </summary>
      private bool? areConfigurationsDifferent;
      private readonly IConfigMergeService mergeService;

      public ProfinetConfigurationDeviceNameMergeNode(BaseFieldbusMergeNode parent, IDtmTreeNodeProxy targetDtm, IDtmTreeNodeProxy sourceDtm) 
         : base(parent, targetDtm, sourceDtm)
      {
         mergeService = new MergeProfinetVariablesFromTypeServiceImpl(typeof(IDeviceNamedPropertes));
      }

      #region Overrides of BaseConfigurationFieldbusMergeNode

      /// <summary>
      /// No children, so the overall state equals the local one.
      /// </summary>
      public override bool AreConfigurationsDifferent => AreConfigurationsDifferentLocal;

      public override bool AreConfigurationsDifferentLocal
      {
         get
         {
            if (!areConfigurationsDifferent.HasValue)
            {
               areConfigurationsDifferent = !mergeService.HasSameInformation(Target, Source);
            }
            return areConfigurationsDifferent.Value;
         }
      }

      public override System.Drawing.Icon Icon
      {
         get { return Resources.Rename; }
      }

      public override string Name
      {
         get { return Resources.MergeNodeDeviceName; }
      }

      public override IEnumerable<IDifferenceInformation> GetDifferenceInformation(Predicate<DifferenceInformationType> filter)
      {
         return mergeService.GetDetailedDifferencesInformation(filter, Source, Target);
      }

      public override IEnumerable<IDtmMergeActionTask> GetMergeActionTask()
      {
         // Exactly one task is yielded, and GetMergeAction is read lazily when the sequence is
         // enumerated.
         yield return new ProfinetMergeServiceTask(SignalMerger, GetMergeAction(), Target, Source, mergeService);
      }
      #endregion Overrides of BaseConfigurationFieldbusMergeNode
   }
}
