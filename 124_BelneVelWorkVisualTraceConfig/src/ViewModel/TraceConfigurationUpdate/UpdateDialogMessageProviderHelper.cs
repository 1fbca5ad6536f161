/*
 * Static helpers that turn update instructions into dialog content and log lines.
 * GetTriggerMessages groups trigger instructions into one trigger area made of module rows with
 * trigger feature rows beneath them. It uses GetMessageForUpdateInstructionReason for the reason
 * texts and GetUpdateFeaturesCount for the totals. WriteUpdateMessages walks areas built this way
 * and logs one info line per feature. BuildRangeFromListOfIds compresses integer ids into range
 * strings through a private pipeline that sorts, groups and picks endpoints, and Join formats each
 * range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Logging;
using BelneVel.WorkVisual.Trace.Config.DataContracts;
using BelneVel.WorkVisual.Trace.Config.Properties;
using BelneVel.WorkVisual.Trace.Config.Util.Extensions;
using BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfigurationUpdate.Adapters;
using BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfigurationUpdate.Adapters.Triggers;


namespace BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfigurationUpdate
{
  /// <summary>
  /// Provides functions to build update messages.
  /// </summary>
  public static class UpdateDialogMessageProviderHelper
  {
    /// <summary>
    /// Converts a list of integers to a list of ranges in string format.
    /// </summary>
    /// <param name="ids">The list of ids.</param>
    /// <returns>The list of ranges.</returns>
    [NotNull]
    public static IEnumerable<string> BuildRangeFromListOfIds([NotNull] IEnumerable<int> ids)
    {
      // Materialized once, so the Any check and the grouping do not enumerate the source twice.
      var list = ids.ToList();

      if (ids != null && list.Any())
      {
        // For input {7, 3, 4, 5, 3}, deduplicating and sorting gives 3, 4, 5, 7 before
        // GroupIdFollowingRanges splits that sequence into groups.
        var groupedIds = GroupingCollectionOfIntegers(list);
        var forRanges = SelectFirstAndLastItemFromGroupings(groupedIds);

        // Each group's first and last ids are joined with " - ". A group {3, 4, 5} gives "3 - 5",
        // while a single-id group {7} gives just "7" because its equal endpoints collapse to one.
        return forRanges.Select(g => Join(g, " - "));
      }

      // Empty input yields an empty sequence, never null, matching the NotNull contract on the
      // return.
      return Enumerable.Empty<string>();
    }

    /// <summary>
    /// Gets the message for <see cref="UpdateInstructionReason"></see>
    /// </summary>
    /// <param name="reason">The <see cref="UpdateInstructionReason"/></param>
    /// <returns>The message</returns>
    public static string GetMessageForUpdateInstructionReason(UpdateInstructionReason reason)
    {
      // NotSpecified and any value not listed map to an empty string, so callers get blank reason
      // text rather than an exception.
      switch (reason)
      {
        case UpdateInstructionReason.ChannelNotFound:
          return Resources.UpdateInstructionReasonChannelNotFound;
        case UpdateInstructionReason.EndIdOutOfRange:
          return Resources.UpdateInstructionReasonEndIdOutOfRange;
        case UpdateInstructionReason.ModuleNotFound:
          return Resources.UpdateInstructionReasonModuleNotFound;
        case UpdateInstructionReason.NotSpecified:
          return string.Empty;
        case UpdateInstructionReason.NumberChannelsToSmall:
          return Resources.UpdateInstructionReasonNumberChannelsToSmall;
        case UpdateInstructionReason.ParameterMismatch:
          return Resources.UpdateInstructionReasonParameterMismatch;
        case UpdateInstructionReason.RateNotFound:
          return Resources.UpdateInstructionReasonRateNotFound;
        case UpdateInstructionReason.StartIdDifferent:
          return Resources.UpdateInstructionReasonStartIdDifferent;
        case UpdateInstructionReason.TriggerNotFound:
          return Resources.UpdateInstructionReasonTriggerNotFound;
        default:
          return string.Empty;
      }
    }

    /// <summary>
    /// Builds one trigger area from the instructions. A module row is created the first time its
    /// name appears, and later instructions with the same name are appended under it. Module order
    /// therefore follows first appearance in the input.
    /// </summary>
    public static UpdateAreaAdapter GetTriggerMessages(IEnumerable<TraceConfigUpdateInstructionFeatureTriggerAdapter> updateInstructionFeatureTriggerAdapters)
    {
      UpdateAreaAdapter updateAreaTriggers = new UpdateAreaAdapter(UpdateAreaType.Triggers);

      foreach (var updateInstructionFeatureTriggerAdapter in updateInstructionFeatureTriggerAdapters)
      {
        // Module names are matched with ordinal Equals, so names that differ only in case become
        // separate module rows.
        var updateModule = updateAreaTriggers.UpdateModules.FirstOrDefault(uf => uf.DisplayName.Equals(updateInstructionFeatureTriggerAdapter.ModuleName));
        if (updateModule == null)
        {
          updateModule = new ModuleUpdateAdapter(updateInstructionFeatureTriggerAdapter.ModuleName);
          updateAreaTriggers.UpdateModules.Add(updateModule);
        }

        string displayFeature;
        // A trigger without a name is shown as the localized id label, a space and its TriggerId;
        // for id 12 that is the label followed by " 12".
        if (string.IsNullOrEmpty(updateInstructionFeatureTriggerAdapter.Name))
        {
          displayFeature = string.Format("{0} {1}", Resources.UpdateDialogId, updateInstructionFeatureTriggerAdapter.TriggerId);

          updateModule.UpdateFeatures.Add(new TriggerUpdateAdapter(displayFeature, updateInstructionFeatureTriggerAdapter.UpdateInstructionType)
                                          {
                                            Reason = GetMessageForUpdateInstructionReason(updateInstructionFeatureTriggerAdapter.Reason)
                                          });
        }
        else
        {
          updateModule.UpdateFeatures.Add(new TriggerUpdateAdapter(updateInstructionFeatureTriggerAdapter.Name, updateInstructionFeatureTriggerAdapter.UpdateInstructionType)
                                          {
                                            Reason = GetMessageForUpdateInstructionReason(updateInstructionFeatureTriggerAdapter.Reason)
                                          });
        }

      }

      // Counts are taken after every feature is added. ChangeCount counts Move instructions and
      // RemoveCount counts Remove ones, so rows with any other instruction type appear in the tree
      // but in neither total.
      updateAreaTriggers.ChangeCount = GetUpdateFeaturesCount(updateAreaTriggers.UpdateModules, UpdateInstructionType.Move);
      updateAreaTriggers.RemoveCount = GetUpdateFeaturesCount(updateAreaTriggers.UpdateModules, UpdateInstructionType.Remove);

      return updateAreaTriggers;
    }

    public static int GetUpdateFeaturesCount(IEnumerable<UpdateModuleBaseAdapter> updateModuleBaseAdapters, UpdateInstructionType updateInstructionType)
    {
      // A null sequence counts as zero. Otherwise the features of all modules are flattened and
      // filtered by instruction type, so two modules with 2 and 1 Remove rows give 3.
      if (updateModuleBaseAdapters == null)
      {
        return 0;
      }
      return updateModuleBaseAdapters.SelectMany(um => um.UpdateFeatures.Where(uf => uf.UpdateInstructionType == updateInstructionType)).Count();
    }

    /// <summary>
    /// Wrapper for string.Join. Usefull if you want to join items, which aren't of type string.
    /// Here every item is converted into string with .ToString method.
    /// </summary>
    /// <typeparam name="TItem">The type of the items.</typeparam>
    /// <param name="enumerable">The items, which should be joined.</param>
    /// <param name="separator">Separator, for example <see cref="string.Empty"/>, ' ' or ','</param>
    /// <returns>The string which is the concatenation of the string representation of every element in value, each separated by the separator string.</returns>
    public static string Join<TItem>([NotNull] IEnumerable<TItem> enumerable, [NotNull] string separator)
    {
      // Every item is converted with ToString before joining; for example, ids 3 and 5 with
      // separator " - " give "3 - 5".
      return string.Join(separator, enumerable.Select(x => x.ToString()).ToArray());
    }

    public static void WriteUpdateMessages(IEnumerable<UpdateAreaAdapter> updateAreas)
    {
      foreach (var updateArea in updateAreas)
      {
        foreach (var updateModule in updateArea.UpdateModules)
        {
          foreach (var updateFeature in updateModule.UpdateFeatures)
          {
            // The log resource key is the area type name directly followed by the instruction type
            // name, so a Triggers area with a Remove instruction yields "TriggersRemove".
            string resources = "{0}{1}".FormatInvariant(updateArea.UpdateAreaType, updateFeature.UpdateInstructionType);

            // One info line per feature, passing the module and feature display names as the
            // message arguments.
            MessageLogger.WriteInfo("General", resources, null, updateModule.DisplayName, updateFeature.DisplayName);
          }
        }
      }
    }

    private static IEnumerable<IEnumerable<int>> GroupingCollectionOfIntegers(IEnumerable<int> ids)
    {
      // Duplicates are removed and ids are sorted ascending before grouping, so input order and
      // repeats do not affect the result.
      return ids.Distinct()
                .OrderBy(x => x)
                .GroupIdFollowingRanges();
    }

    private static IEnumerable<IEnumerable<int>> SelectFirstAndLastItemFromGroupings(IEnumerable<IEnumerable<int>> groups)
    {
      // Distinct collapses a single-id group's identical first and last items into one id, so that
      // range prints without a separator.
      return groups.Select(group => new[] { group.First(), group.Last() }.Distinct());
    }
  }
}
