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
   /// <summary>
   /// Merge node for the PROFINET device stack of the controller (the controller acting as a
   /// PROFINET device), compared and transferred by the device stack service.
   /// </summary>
   class ProfinetDeviceStackMergeNode : BaseConfigurationFieldbusMergeNode
   {
      /// <summary>
      /// Cached result of the first comparison, as in the sibling nodes.
      /// </summary>
      private bool? areConfigurationsDifferent;
      private readonly IConfigMergeService mergeService;

      public ProfinetDeviceStackMergeNode(BaseFieldbusMergeNode parent, IDtmTreeNodeProxy targetDtm, IDtmTreeNodeProxy sourceDtm)
         : base(parent, targetDtm, sourceDtm)
      {
         mergeService = new MergeProfinetDeviceStackService(SignalMerger);
      }

      #region Overrides of BaseConfigurationFieldbusMergeNode

      /// <summary>
      /// This leaf has no children, so the overall result equals the local one.
      /// </summary>
      public override bool AreConfigurationsDifferent => AreConfigurationsDifferentLocal;

      public override bool AreConfigurationsDifferentLocal
      {
         get
         {
            if (!areConfigurationsDifferent.HasValue)
            {
               areConfigurationsDifferent = !mergeService.HasSameInformation(Source, Target);
            }
            return areConfigurationsDifferent.Value;
         }
      }

      public override System.Drawing.Icon Icon
      {
         get { return Resources.Device_Configuration; }
      }

      public override string Name
      {
         get { return Resources.MergeNodeProfinetDeviceStack; }
      }

      public override IEnumerable<IDifferenceInformation> GetDifferenceInformation(Predicate<DifferenceInformationType> filter)
      {
         return mergeService.GetDetailedDifferencesInformation(filter, Source, Target);
      }

      public override IEnumerable<IDtmMergeActionTask> GetMergeActionTask()
      {
         // One task carries the chosen action; the service copies the stack settings or switches
         // the stack off.
         yield return new ProfinetMergeServiceTask(SignalMerger, GetMergeAction(), Target, Source, mergeService);
      }
      #endregion Overrides of BaseConfigurationFieldbusMergeNode
   }
}
