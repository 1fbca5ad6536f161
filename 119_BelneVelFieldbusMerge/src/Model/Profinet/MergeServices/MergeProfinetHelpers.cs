/*
 * Extension helpers that compare, copy and clear named DTM variables between two active DTM tree
 * nodes, then save the changed node. Each operation fetches the DtmVariables of the nodes and
 * looks up every requested name with FindElement, acting only on names it finds. Difference
 * reports pair the formatted target value with the formatted source value and come back sorted.
 */
using System.Collections.Generic;
using System.Linq;
using Syritia.Fdt.Container;
using BelneVel.Dtms.Common.Helpers;
using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Model.Profinet.Utils;
using BelneVel.FieldbusMerge.Utils;

namespace BelneVel.FieldbusMerge.Model.Profinet.MergeServices
{
   public static class MergeProfinetHelpers
   {
      /// <summary>
      /// Exact ordinal, case-sensitive match on the name; returns the first hit, or null when none
      /// matches.
      /// </summary>
      public static DtmVariable FindElement(DtmVariables dtmVariables, string dtmVariableName)
      {
         return dtmVariables.DtmVariable.FirstOrDefault(x => string.Equals(x.name, dtmVariableName));
      }

      /// <summary>
      /// This is an iterator, so the argument checks and lookups run only when the result is first
      /// enumerated, not at the call.
      /// </summary>
      public static IEnumerable<IDifferenceInformation> GetDifferencesInformation(this IActiveDtmTreeNode source, IActiveDtmTreeNode target, System.Func<string, string, string> formatDisplayText, params string[] variableNames)
      {
         if (source == null)
         {
            throw new ParameterIsNullException("Parameter source is null!");
         }
         if (target == null)
         {
            throw new ParameterIsNullException("Parameter target is null!");
         }
         if (!variableNames.Any())
         {
            throw new ParameterIsNullException("No any variableNames!");
         }

         var dtmVariablesSource = source.GetDtmVariables();
         var dtmVariablesTarget = target.GetDtmVariables();

         var diffs = new List<System.Tuple<string, string>>();

         foreach (var dtmVariableName in variableNames)
         {
            var sourceDtmVariable = FindElement(dtmVariablesSource, dtmVariableName);
            var targetDtmVariable = FindElement(dtmVariablesTarget, dtmVariableName);

            // A name missing on either side is skipped and never counts as a difference.
            if (sourceDtmVariable == null || targetDtmVariable == null)
            {
               continue;
            }

            // Example: target text "a" and source text "b" for name N give the pair (format(N,
            // "a"), format(N, "b")), target side first.
            if (!sourceDtmVariable.Value.Variant.Equals(targetDtmVariable.Value.Variant))
            {
               var targetVariant = GetVariantText(targetDtmVariable.Value.Variant);
               var sourceVariant = GetVariantText(sourceDtmVariable.Value.Variant);
               diffs.Add(new System.Tuple<string, string>(formatDisplayText(dtmVariableName, targetVariant),
                  formatDisplayText(dtmVariableName, sourceVariant)));
            }
         }

         // Ordinal sort on the formatted target text makes the output order independent of the
         // order of variableNames.
         diffs.Sort((x, y) => string.CompareOrdinal(x.Item1, y.Item1));
         foreach (var tuple in diffs)
         {
            yield return new DifferenceInformation(tuple.Item1, tuple.Item2);
         }
      }

      /// <summary>
      /// Not an iterator, so these checks throw at the call; the formatter keeps just the value
      /// text, since only whether any difference exists matters.
      /// </summary>
      public static bool HasSameInformation(this IActiveDtmTreeNode source, IActiveDtmTreeNode target, params string[] variableNames)
      {
         if (source == null)
         {
            throw new ParameterIsNullException("Parameter source is null!");
         }
         if (target == null)
         {
            throw new ParameterIsNullException("Parameter target is null!");
         }
         if (!variableNames.Any())
         {
            throw new ParameterIsNullException("No any variableNames!");
         }
         return !GetDifferencesInformation(source, target, (n, v) => v, variableNames).Any();
      }

      /// <summary>
      /// Gives each named variable a new empty Value and saves only if every name was found. On the
      /// first missing name it returns false without saving, and variables cleared before it keep
      /// their empty value in memory.
      /// </summary>
      public static bool ResetParameters(this IActiveDtmTreeNode target, params string[] variableNames)
      {
         var dtmVariablesTarget = target.GetDtmVariables();

         foreach (var dtmVariableName in variableNames)
         {
            if (!ResetDtmVariable(dtmVariablesTarget, dtmVariableName))
            {
               return false;
            }
         }

         return target.Save();
      }

      /// <summary>
      /// A name present on both sides gets the source Value plus its dependent variables. A name
      /// present only on the target is removed there, and a name present only on the source is
      /// ignored. The result is that of Save.
      /// </summary>
      public static bool TransferParameters(this IActiveDtmTreeNode source, IActiveDtmTreeNode target, params string[] variableNames)
      {
         var dtmVariablesTarget = target.GetDtmVariables();
         var dtmVariablesSource = source.GetDtmVariables();

         foreach (var dtmVariableName in variableNames)
         {
            var sourceDtmVariable = FindElement(dtmVariablesSource, dtmVariableName);
            var targetDtmVariable = FindElement(dtmVariablesTarget, dtmVariableName);

            // both have same variable
            if (sourceDtmVariable != null && targetDtmVariable != null)
            {
               targetDtmVariable.Value = sourceDtmVariable.Value;
               TransferDependences(dtmVariableName, dtmVariablesSource, dtmVariablesTarget);
            }
            // source doesn't have variable but target
            else if (targetDtmVariable != null)
            {
               // DtmVariable is an array, so removal rebuilds it through a list.
               var variablesList = dtmVariablesTarget.DtmVariable.ToList();
               variablesList.Remove(targetDtmVariable);
               dtmVariablesTarget.DtmVariable = variablesList.ToArray();
            }
         }


         return target.Save();
      }

      private static string GetVariantText(Variant valueVariant)
      {
         // String data takes precedence; an enumerator entry name may be null, and a variant with
         // neither yields an empty string.
         if (valueVariant.StringData != null)
         {
            return valueVariant.StringData.string_1;
         }
         if (valueVariant.EnumeratorVariable != null)
         {
            return valueVariant.EnumeratorVariable.Variable?.EnumeratorEntry?.name;
         }
         return string.Empty;
      }

      private static bool ResetDtmVariable(DtmVariables variables, string variableName)
      {
         var variable = FindElement(variables, variableName);
         if (variable != null)
         {
            variable.Value = new Value();
            return true;
         }
         return false;
      }

      private static void TransferDependences(string variableName, DtmVariables sourceDtmVariables, DtmVariables targetDtmVariables)
      {
         // Transferring "ProfiSafeMode" also copies "NumberOfSafeIOs" when both sides have it,
         // keeping the two in step.
         if (variableName.Equals("ProfiSafeMode"))
         {
            var sourceVariable = FindElement(sourceDtmVariables, "NumberOfSafeIOs");
            var targetVariable = FindElement(targetDtmVariables, "NumberOfSafeIOs");
            if (sourceVariable != null && targetVariable != null)
            {
               targetVariable.Value = sourceVariable.Value;
            }
         }
      }
   }
}
