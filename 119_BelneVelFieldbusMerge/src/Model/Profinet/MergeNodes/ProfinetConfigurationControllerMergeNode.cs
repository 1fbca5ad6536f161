/*
 * A leaf of the Profinet merge tree that compares and merges one set of controller variables
 * between a target and a source DTM node. A variable-merge service is built in the constructor
 * from an interface type and two extra variable names. The node asks that service once whether the
 * two sides match and caches the answer. Difference queries pass straight through to the service,
 * and the same service goes into the single merge task the node yields.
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
   class ProfinetConfigurationControllerMergeNode : BaseConfigurationFieldbusMergeNode
   {
      /// <summary>
      /// Null until AreConfigurationsDifferentLocal is first read, then fixed, so later edits to
      /// either node are not reflected.
      /// </summary>
      private bool? areConfigurationsDifferent;
      private readonly IConfigMergeService mergeService;

      internal ProfinetConfigurationControllerMergeNode(BaseFieldbusMergeNode parent, IDtmTreeNodeProxy targetDtm, IDtmTreeNodeProxy sourceDtm)
         : base(parent, targetDtm, sourceDtm)
      {
         mergeService = new MergeProfinetVariablesFromTypeServiceImpl(typeof(IProfinetConfigurationController), "MasterBusTimeout", "MasterBusCycleTime");
      }

      #region Overrides of BaseConfigurationFieldbusMergeNode

      /// <summary>
      /// The node has no children, so its overall difference state is its local one.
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
         get { return Resources.Controller; }
      }

      public override string Name
      {
         get { return Resources.MergeNodeController; }
      }

      public override IEnumerable<IDifferenceInformation> GetDifferenceInformation(Predicate<DifferenceInformationType> filter)
      {
         return mergeService.GetDetailedDifferencesInformation(filter, Source, Target);
      }

      public override IEnumerable<IDtmMergeActionTask> GetMergeActionTask()
      {
         // Because this is an iterator, GetMergeAction is read when the sequence is enumerated,
         // not when the method is called.
         yield return new ProfinetMergeServiceTask(SignalMerger, GetMergeAction(), Target, Source, mergeService);
      }
      #endregion Overrides of BaseConfigurationFieldbusMergeNode
   }
}
