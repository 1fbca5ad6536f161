/*
 * A leaf of the Profinet merge tree that compares and merges the variables selected by the SNMP
 * interface type between a target and a source DTM node. Its variable-merge service decides
 * equality once, and the node caches that result. The node forwards difference queries to the
 * service and yields one merge task that carries it.
 */
using System;
using BelneVel.Dtms.Common.Helpers;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Model.Common.MergeNodes;
using System.Collections.Generic;
using BelneVel.FieldbusMerge.Model.Profinet.MergeServices;
using BelneVel.FieldbusMerge.Model.Profinet.MergeTasks;
using BelneVel.FieldbusMerge.Properties;

namespace BelneVel.FieldbusMerge.Model.Profinet.MergeNodes
{
   class ProfinetConfigurationSnmpMergeNode : BaseConfigurationFieldbusMergeNode
   {
      /// <summary>
      /// Null until first read; the cached answer is not recomputed after either node changes.
      /// </summary>
      private bool? areConfigurationsDifferent;
      private readonly IConfigMergeService mergeService;

      public ProfinetConfigurationSnmpMergeNode(BaseFieldbusMergeNode parent, IDtmTreeNodeProxy targetDtm, IDtmTreeNodeProxy sourceDtm)
         : base(parent, targetDtm, sourceDtm)
      {
         mergeService = new MergeProfinetVariablesFromTypeServiceImpl(typeof(ISnmpProperties));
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
         get { return Resources.password; }
      }

      public override string Name
      {
         get { return Resources.MergeNodeSnmp; }
      }

      public override IEnumerable<IDifferenceInformation> GetDifferenceInformation(Predicate<DifferenceInformationType> filter)
      {
         return mergeService.GetDetailedDifferencesInformation(filter, Source, Target);
      }

      public override IEnumerable<IDtmMergeActionTask> GetMergeActionTask()
      {
         // GetMergeAction is read only when this single-item sequence is enumerated.
         yield return new ProfinetMergeServiceTask(SignalMerger, GetMergeAction(), Target, Source, mergeService);
      }
      #endregion Overrides of BaseConfigurationFieldbusMergeNode
   }
}
