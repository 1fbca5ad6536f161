/*
 * Compares the CTK configuration hashes of a source and a target EtherCAT config, and on request
 * lists which slot-to-module assignments and module parameters differ. Execute passes the incoming
 * result through only while the two hashes match, so a chain of comparisons ends true only if
 * every stage agrees. GetDetailChanges reads each side's EtherCAT data, checks the change flags
 * from comparing them, and builds difference entries with the two static helpers. Description
 * stays null until GetDetailChanges has taken the module-parameter branch. Every entry lists the
 * target value before the source value.
 */
using System;
using BelneVel.FieldbusMerge.Model.Common.Pipelines;
using BelneVel.FieldbusMerge.Model.EtherCat.MergeServices.Interfaces;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Dtms.Common.Helpers;
using BelneVel.Dtms.Common.Interfaces.EtherCat;
using BelneVel.Dtms.Common.Interfaces.EtherCat.Modules;
using BelneVel.FieldbusMerge.Utils;

namespace BelneVel.FieldbusMerge.Model.EtherCat.MergeServices.ConfigPartComparison
{
  public class CtkConfigHashComparer : IDetailedComparison<bool>
  {
    private readonly Func<bool> compareDc;

    private readonly IEtherCatConfig sourceConfig;

    private readonly IEtherCatConfig targetConfig;

    public CtkConfigHashComparer(IEtherCatConfig source, IEtherCatConfig target, IPipeline<IEtherCatConfig> transferPipeline)
    {
      this.sourceConfig = source;
      this.targetConfig = target;
      // Both hashes are requested each time the delegate runs, not once here, and they are
      // compared with string equality, so two null hashes count as equal.
      this.compareDc = () => source.GetCtkHashConfig() == target.GetCtkHashConfig();
    }

    public bool Execute(bool input)
    {
      // With equal hashes, input true gives true and input false gives false; with unequal hashes
      // the result is false whatever the input.
      return this.compareDc() ? input : false;
    }

    public IEnumerable<IDifferenceInformation> GetDetailChanges()
    {
      var differences = new List<IDifferenceInformation>();
      var sourceData = this.sourceConfig.ToolkitConfig.ReadEtherCatData();
      var targetData = this.targetConfig.ToolkitConfig.ReadEtherCatData();
      // Both flag checks below are independent, so one call can produce a slot entry, a parameter
      // entry, both or neither.
      var compareResult = sourceData.Compare(targetData);
      
      if (compareResult.Contains(EChangeFlag.CHANGE_SLOT_CONFIG))
      {
        var sourceSlotPairs = this.sourceConfig.ToolkitConfig.GetSlotModulePairs();
        var targetSlotPairs = this.targetConfig.ToolkitConfig.GetSlotModulePairs();
        // Target is passed first, which puts the target module in the first value column of each
        // entry.
        var modulePairDifferences = GetDiffModulePair(targetSlotPairs, sourceSlotPairs);
        // All slot differences are grouped under one "Module" entry, and this entry is added even
        // when no slot differs.
        differences.Add(new DifferenceInformation("Module", modulePairDifferences, DifferenceInformationType.Modified));
      }

      if (compareResult.Contains(EChangeFlag.CHANGE_MODULE_CONFIG))
      {
        var sourceModuleParameters = this.sourceConfig.ToolkitConfig.GetModuleParameters();
        var targetModuleParameters = this.targetConfig.ToolkitConfig.GetModuleParameters();
        // The category comes from the first target parameter, or from the first source parameter
        // when the target list is empty.
        this.Description = targetModuleParameters.Any() ? targetModuleParameters.First().GetLocalizedCategory() : sourceModuleParameters.First().GetLocalizedCategory();
        var modulePairDifferences = GetDiffModuleParameters(targetModuleParameters, sourceModuleParameters).ToList();
        // Unlike the slot branch, the parameter group is added only when it holds at least one
        // entry.
        if (modulePairDifferences.Any())
          differences.Add(new DifferenceInformation(this.Description, modulePairDifferences, DifferenceInformationType.Modified));
      }

      return differences;
    }

    public string Description { get; private set; }

    /// <summary>
    /// Compares slots by position over the longer list; a slot present on one side only is shown
    /// against the placeholder "default".
    /// </summary>
    private static IEnumerable<IDifferenceInformation> GetDiffModulePair(IList<ISlotModulePair> target, IList<ISlotModulePair> source)
    {
      var differences = new List<IDifferenceInformation>();

      // Example: 3 target slots and 2 source slots compare positions 0 and 1 directly, and
      // position 2 yields the target module against "default".
      for (var i = 0; i < Math.Max(target.Count, source.Count); i++)
      {
        if (i >= source.Count)
        {
          differences.Add(new DifferenceInformation($"Slot: {target[i].Slot}", $"Module ident: {target[i].Module}", "default"));
          continue;
        }
        if (i >= target.Count)
        {
          differences.Add(new DifferenceInformation($"Slot: {source[i].Slot}", "default", $"Module ident: {source[i].Module}"));
          continue;
        }
        // Equal module idents at the same position produce no entry.
        if (target[i].Module != source[i].Module && target[i].Module != source[i].Module)
          differences.Add(new DifferenceInformation($"Slot: {target[i].Slot}", $"Module ident: {target[i].Module}", $"Module ident: {source[i].Module}"));
      }
      return differences;
    }

    /// <summary>
    /// Parameters are matched by Description; of parameters sharing a description in one list,
    /// only the first is compared.
    /// </summary>
    private static IEnumerable<IDifferenceInformation> GetDiffModuleParameters(IList<IModuleParameter> target, IList<IModuleParameter> source)
    {
      var differences = new List<IDifferenceInformation>();
       
      if (target == null && source == null)
        return differences;

      if (target == null)
      {
        // With no target list, every source parameter is reported as Added, with its description
        // and no values.
        differences.AddRange(from moduleParameter in source select new DifferenceInformation($"{moduleParameter.Description}:", DifferenceInformationType.Added));
        return differences;
      }

      if (source == null)
      {
        differences.AddRange(from moduleParameter in target select new DifferenceInformation($"{moduleParameter.Description}:", DifferenceInformationType.Removed));
        return differences;
      }

      // Grouping first keeps ToDictionary from throwing on repeated descriptions; the first
      // parameter of each group is the one kept.
      var targetDic = target.GroupBy(x => x.Description).ToDictionary(g => g.Key, g => g.First());
      var sourceDic = source.GroupBy(x => x.Description).ToDictionary(g => g.Key, g => g.First());

      foreach (var modifiedModuleParameter in targetDic)
      {
        if (sourceDic.ContainsKey(modifiedModuleParameter.Key))
        {
          // An entry is added for every shared description, whether or not the two values are
          // equal.
          differences.Add(new DifferenceInformation($"{modifiedModuleParameter.Key}:", modifiedModuleParameter.Value.Value, sourceDic[modifiedModuleParameter.Key].Value));
          // Removing matched keys leaves only source-only parameters for the loop below.
          sourceDic.Remove(modifiedModuleParameter.Key);
          continue;
        }
        // A target-only parameter shows "default" in the source column.
        differences.Add(new DifferenceInformation($"{modifiedModuleParameter.Key}:", modifiedModuleParameter.Value.Value, "default"));
      }

      foreach (var remModuleParameter in sourceDic)
      {
        // A source-only parameter shows "default" in the target column.
        differences.Add(new DifferenceInformation($"{remModuleParameter.Key}:", "default", remModuleParameter.Value.Value));
      }
      return differences;
    }
  }
}
