/*
 * Abstract base for Profinet variable merge services. A subclass supplies the variable names and
 * an optional text formatter. This class implements transfer, reset, difference listing and
 * equality on top of MergeProfinetHelpers, and it logs the outcome of each transfer or reset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.CoreUtil.Logging;
using BelneVel.Dtms.Common.Helpers;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Utils;
using BelneVel.Merge;

namespace BelneVel.FieldbusMerge.Model.Profinet.MergeServices
{
   internal abstract class MergeProfinetVariablesService : IConfigMergeService
   {
      public MergeProfinetVariablesService()
      {
         Logger = new MessageLogger("General", "BelneVel.FieldbusMerge.Properties.Resources");
      }

      /// <summary>
      /// Enumerated afresh on each call; it must yield at least one name, or the difference and
      /// equality checks throw.
      /// </summary>
      protected abstract IEnumerable<string> VariableNames { get; }
      protected readonly IMessageLogger Logger;
      /// <summary>
      /// May return null, in which case GetTextFormated uses the default name/value format.
      /// </summary>
      protected abstract Func<string, string, string> GetFormatedText { get; }

      #region IConfigMergeService Member

      public virtual bool TransportInformation(MergeAction action, IActiveDtmTreeNode source, IActiveDtmTreeNode target)
      {
         // UseLeft and UseRight both copy from source to target, so the caller sets the direction
         // by argument order. DeleteRight clears the target's variables, and any other action
         // throws ArgumentOutOfRangeException.
         switch (action)
         {
            case MergeAction.UseLeft:
            case MergeAction.UseRight:
               var result = MergeProfinetHelpers.TransferParameters(source, target, VariableNames.ToArray());
               if (result)
               {
                  // The same resource key is logged as info on success and as error on failure.
                  Logger.AddInfo("TransferedVariablesFromTo", source.DisplayName, target.DisplayName);
               }
               else
               {
                  Logger.AddError("TransferedVariablesFromTo", source.DisplayName, target.DisplayName);
               }
               return result;
            case MergeAction.DeleteRight:
               result = MergeProfinetHelpers.ResetParameters(target, VariableNames.ToArray());
               if (result)
               {
                  Logger.AddInfo("ResetVariablesIn", target.DisplayName);
               }
               else
               {
                  Logger.AddError("ResetVariablesIn", target.DisplayName);
               }
               return result;
            default:
               throw new ArgumentOutOfRangeException("action", action, null);
         }
      }

      public virtual IEnumerable<IDifferenceInformation> GetDetailedDifferencesInformation(Predicate<DifferenceInformationType> filter, IActiveDtmTreeNode source, IActiveDtmTreeNode target)
      {
         // The filter runs lazily on each item, after the helper has built its sorted list.
         return MergeProfinetHelpers.GetDifferencesInformation(source, target, GetTextFormated, VariableNames.ToArray()).Where(x => filter(x.DiffType));
      }

      private string GetTextFormated(string variableName, string variableValue)
      {
         return GetFormatedText != null ? GetFormatedText(variableName, variableValue) :
            DifferenceHelpers.GetFormatedNameValueText(variableName, variableValue);
      }

      public virtual bool HasSameInformation(IActiveDtmTreeNode source, IActiveDtmTreeNode target)
      {
         // The virtual check applies only when both nodes are proxies; either side virtual then
         // counts as different without comparing variables.
         if (source is IDtmTreeNodeProxy realSource && target is IDtmTreeNodeProxy realTarget)
         {
            if(realSource.IsVirtual || realTarget.IsVirtual)
            {
               return false;
            }
         }
         return MergeProfinetHelpers.HasSameInformation(source, target, VariableNames.ToArray());
      }

      #endregion
   }
}
